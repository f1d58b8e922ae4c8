/*
 * Registers a kinematic wave river calculation model with the CommonMP/HYMCO model framework by
 * answering its factory queries. For the one model kind it recognizes, it builds four things: the
 * calculation model, its calculation info, a property description with default parameters and
 * data-transfer patterns, and initial-state info with a default initial flow. For any other kind
 * these methods return null. The two property-building methods also return null unless
 * EqualFactory accepts the library ID passed in. GetCalModelInfoList supplies the catalogue entry
 * through the inherited model info list, and every display label comes from the localized resource
 * strings.
 */
using jp.or.talnonix.Properties;

namespace jp.or.talnonix.KinematicWaveRiverModel
{
	/// <summary>
	/// m_csCalModelInforList, used at the end, is a field inherited from McBasicModelFactoryBase.
	/// </summary>
	public class KinematicWaveRiverModelFactory : CommonMP.HYMCO.Interface.Model.McBasicModelFactoryBase
	{
		public KinematicWaveRiverModelFactory()
		{

		}
		#region -- ﾌｧｸﾄﾘｰ -----------------------------------------
		public override CommonMP.HYSSOP.CoreImpl.HSData.HySID CreateFactoryID()
		{
			// Returns the shared define, so every instance of this factory reports the same ID.
			return KinematicWaveRiverDefine.KinematicWaveRiverModel_Factory;
		}
		#endregion

		#region -- 計算ﾓﾃﾞﾙ --------------------------------------
		/// <summary>
		/// Returns a fresh model only for KINEMATIC_WAVE_River_KIND; any other kind yields null, so
		/// callers must check the result.
		/// </summary>
		public override CommonMP.HYMCO.Interface.Model.McCalModel CreateCalModel( CommonMP.HYSSOP.CoreImpl.HSData.HySObjectKind csModelKind )
		{
			CommonMP.HYMCO.Interface.Model.McCalModel csResult = null;
			if( csModelKind == KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND )
			{
				csResult = new KinematicWaveRiverModel();
			}			
			return csResult;
		}
		/// <summary>
		/// Pairs with CreateCalModel: it uses the same kind test and returns null for other kinds.
		/// Unlike the two property methods, it does not check a library ID.
		/// </summary>
		public override CommonMP.HYMCO.Interface.Data.McCalInfo CreateCalInfo( CommonMP.HYSSOP.CoreImpl.HSData.HySObjectKind csModelKind )
		{
			CommonMP.HYMCO.Interface.Data.McCalInfo csResult = null;
			if( csModelKind == KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND )
			{
				csResult = new KinematicWaveRiverCalInfo();
			}
		
			return csResult;
		}
		#endregion

		#region -- ﾓﾃﾞﾙ情報 ------------------------------------
		/// <summary>
		/// Describes the model's editable parameters and its data links; null comes back both for a
		/// library ID that EqualFactory rejects and for an unknown kind.
		/// </summary>
		public override CommonMP.HYMCO.Interface.Data.McCellModelPropertyIF CreateModelProperty( CommonMP.HYSSOP.CoreImpl.HSData.HySID csLibraryID, CommonMP.HYSSOP.CoreImpl.HSData.HySObjectKind csModelKind )
		{
			if( this.EqualFactory(csLibraryID) == false )
			{
				return null;
			}
			CommonMP.HYMCO.CoreImpl.Data.McCellModelPropertyInfo csResult = null;
			if(  csModelKind == KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND )
			{
				csResult = new CommonMP.HYMCO.CoreImpl.Data.McCellModelPropertyInfo( csLibraryID, csModelKind );
				// Sets a default step time of 60.0. Each AddInfoType below declares a key, a label
				// and a value kind, and the SetInfo after it gives that key its default.
				csResult.SetStepTime( 60.0 );

					// The cell count is declared LONG and the geometry and roughness values
					// DOUBLE, so each default literal matches its kind (60 against 100000.0).
					csResult.AddInfoType("m_lCelNumber", Resources.STRING_CELNUMBER, CommonMP.HYMCO.Interface.McDefine.ValKind.LONG);
					csResult.SetInfo("m_lCelNumber", 60);
					csResult.AddInfoType("m_dLength", Resources.STRING_LENGTH, CommonMP.HYMCO.Interface.McDefine.ValKind.DOUBLE);
					csResult.SetInfo("m_dLength", 100000.0);
					csResult.AddInfoType("m_dWidth", Resources.STRING_WIDTH, CommonMP.HYMCO.Interface.McDefine.ValKind.DOUBLE);
					csResult.SetInfo("m_dWidth", 200.0);
					csResult.AddInfoType("m_dSlope", Resources.STRING_SLOPE, CommonMP.HYMCO.Interface.McDefine.ValKind.DOUBLE);
					csResult.SetInfo("m_dSlope", 0.0005);
					csResult.AddInfoType("m_dRough", Resources.STRING_ROUGHNESS, CommonMP.HYMCO.Interface.McDefine.ValKind.DOUBLE);
					csResult.SetInfo("m_dRough", 0.03);
					// The default cell of lateral inflow is declared as LONG, because it is a cell
					// index rather than a physical quantity.
					csResult.AddInfoType("m_inLQ", Resources.STRING_INFLOW, CommonMP.HYMCO.Interface.McDefine.ValKind.LONG);

					//受取ﾊﾟﾀｰﾝ
					csResult.SetInfo("m_inLQ", 30);
					// Four receive patterns follow, each built the same way: create the pattern,
					// give it one slot for flow rate in m3/sec, choose linear interpolation, then
					// register it.
					CommonMP.HYMCO.CoreImpl.Data.McTranInfoPattern csInPattern;
					// The as cast yields null if the returned object is not a McTranInfoPattern,
					// and the next call on csInPattern would then throw NullReferenceException.
					csInPattern = csResult.CreateTranInforPattern(KinematicWaveRiverDefine.IN_PATTERN_TOP, CommonMP.HYMCO.Interface.McTranInfoDefine.D1_CELL_SERIAL, Resources.STRING_INPUT_CATEGORY) as CommonMP.HYMCO.CoreImpl.Data.McTranInfoPattern;
					CommonMP.HYSSOP.CoreImpl.HSData.HySDataCharacteristicInCell csDataCharacteristic;
					
					// The argument 1 sizes the characteristic to one value, so only index 0 is
					// set. It is attached with SetCellDataCharacteristic before AddReceivePattern
					// registers the pattern.
					csDataCharacteristic = csInPattern.CreateCellDataCharacteristic( 1 );
					csDataCharacteristic.SetDataKind( 0, Resources.STRING_FLOWRATE, CommonMP.HYSSOP.CoreImpl.HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/sec");
					csInPattern.SetCellDataCharacteristic( csDataCharacteristic );
					csInPattern.SetInterpolateType(CommonMP.HYSSOP.CoreImpl.HySDefine.InterpolateType.Linear );
					csResult.AddReceivePattern(csInPattern);

			
				//----側方流量(輸送式)
					csInPattern = csResult.CreateTranInforPattern(KinematicWaveRiverDefine.IN_PATTERN_LATERAL, CommonMP.HYMCO.Interface.McTranInfoDefine.D1_CELL_SERIAL, Resources.STRING_INPUT_LATERAL ) as CommonMP.HYMCO.CoreImpl.Data.McTranInfoPattern;
					// This has the same layout as the IN_PATTERN_TOP input, still D1_CELL_SERIAL,
					// but is registered under IN_PATTERN_LATERAL with the lateral-input label.
					csDataCharacteristic = csInPattern.CreateCellDataCharacteristic( 1 );
					csDataCharacteristic.SetDataKind( 0, Resources.STRING_FLOWRATE, CommonMP.HYSSOP.CoreImpl.HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/sec" );
					csInPattern.SetCellDataCharacteristic( csDataCharacteristic );
					csInPattern.SetInterpolateType(CommonMP.HYSSOP.CoreImpl.HySDefine.InterpolateType.Linear );
					csResult.AddReceivePattern(csInPattern);

			
			
					// The _P variants repeat the top and lateral inputs with SINGLE_CELL_SERIAL
					// instead of D1_CELL_SERIAL, so both link forms are offered for each input.
					csInPattern = csResult.CreateTranInforPattern(KinematicWaveRiverDefine.IN_PATTERN_TOP_P, CommonMP.HYMCO.Interface.McTranInfoDefine.SINGLE_CELL_SERIAL, Resources.STRING_INPUT_CATEGORY ) as CommonMP.HYMCO.CoreImpl.Data.McTranInfoPattern;
					csDataCharacteristic = csInPattern.CreateCellDataCharacteristic( 1 );
					csDataCharacteristic.SetDataKind( 0, Resources.STRING_FLOWRATE, CommonMP.HYSSOP.CoreImpl.HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/sec" );
					csInPattern.SetCellDataCharacteristic( csDataCharacteristic );
					csInPattern.SetInterpolateType(CommonMP.HYSSOP.CoreImpl.HySDefine.InterpolateType.Linear );
					csResult.AddReceivePattern(csInPattern);

			
			
					csInPattern = csResult.CreateTranInforPattern(KinematicWaveRiverDefine.IN_PATTERN_LATERAL_P, CommonMP.HYMCO.Interface.McTranInfoDefine.SINGLE_CELL_SERIAL, Resources.STRING_INPUT_LATERAL ) as CommonMP.HYMCO.CoreImpl.Data.McTranInfoPattern;
					csDataCharacteristic = csInPattern.CreateCellDataCharacteristic( 1 );
					csDataCharacteristic.SetDataKind( 0, Resources.STRING_FLOWRATE, CommonMP.HYSSOP.CoreImpl.HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/sec" );
					csInPattern.SetCellDataCharacteristic( csDataCharacteristic );
					csInPattern.SetInterpolateType(CommonMP.HYSSOP.CoreImpl.HySDefine.InterpolateType.Linear );
					csResult.AddReceivePattern(csInPattern);

			
			
			
					//送信ﾊﾟﾀｰﾝ
					CommonMP.HYMCO.CoreImpl.Data.McTranInfoPattern csOutPattern;
					// Three send patterns follow. Each carries three values at indices 0, 1 and 2:
					// flow rate (m3/sec), water level (m) and velocity (m/sec). Unlike the receive
					// patterns, none sets an interpolation type.
					csOutPattern = csResult.CreateTranInforPattern(KinematicWaveRiverDefine.OUT_PATTERN_ALL, CommonMP.HYMCO.Interface.McTranInfoDefine.D1_CELL_SERIAL, Resources.STRING_OUTPUT_CELL) as CommonMP.HYMCO.CoreImpl.Data.McTranInfoPattern;
					//既定値
					CommonMP.HYSSOP.CoreImpl.HSData.HySDataCharacteristicInCell csOutCharacteristic;
					// The count 3 matches the three SetDataKind indices below, so adding a value
					// would need both the count and a new index.
					csOutCharacteristic = csOutPattern.CreateCellDataCharacteristic( 3 );
					csOutCharacteristic.SetDataKind( 0, Resources.STRING_FLOWRATE, CommonMP.HYSSOP.CoreImpl.HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/sec");
					csOutCharacteristic.SetDataKind( 1, Resources.STRING_WLEVEL, CommonMP.HYSSOP.CoreImpl.HySDataKindDefine.WATER_LEVEL, "m");			
					csOutCharacteristic.SetDataKind( 2, Resources.STRING_VELOCITY, CommonMP.HYSSOP.CoreImpl.HySDataKindDefine.SCALOR_VELOCITY, "m/sec");
					csOutPattern.SetCellDataCharacteristic(csOutCharacteristic);
					csResult.AddSendPattern(csOutPattern);
					//Cell側送信ﾊﾟﾀｰﾝ
					csOutPattern = csResult.CreateTranInforPattern(KinematicWaveRiverDefine.OUT_PATTERN_BOTTOM_1D, CommonMP.HYMCO.Interface.McTranInfoDefine.D1_CELL_SERIAL, Resources.STRING_OUTPUT_CATEGORY) as CommonMP.HYMCO.CoreImpl.Data.McTranInfoPattern;
					//既定値
					csOutCharacteristic = csOutPattern.CreateCellDataCharacteristic( 3 );
					csOutCharacteristic.SetDataKind( 0, Resources.STRING_FLOWRATE, CommonMP.HYSSOP.CoreImpl.HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/sec");
					csOutCharacteristic.SetDataKind( 1, Resources.STRING_WLEVEL, CommonMP.HYSSOP.CoreImpl.HySDataKindDefine.WATER_LEVEL, "m");			
					csOutCharacteristic.SetDataKind( 2, Resources.STRING_VELOCITY, CommonMP.HYSSOP.CoreImpl.HySDataKindDefine.SCALOR_VELOCITY, "m/sec");
					csOutPattern.SetCellDataCharacteristic(csOutCharacteristic);
					csResult.AddSendPattern(csOutPattern);

					// This is the SINGLE_CELL_SERIAL counterpart of OUT_PATTERN_BOTTOM_1D and
					// carries the same three values.
					csOutPattern = csResult.CreateTranInforPattern(KinematicWaveRiverDefine.OUT_PATTERN_BOTTOM, CommonMP.HYMCO.Interface.McTranInfoDefine.SINGLE_CELL_SERIAL, Resources.STRING_OUTPUT_CATEGORY) as CommonMP.HYMCO.CoreImpl.Data.McTranInfoPattern;
					//既定値
					csOutCharacteristic = csOutPattern.CreateCellDataCharacteristic( 3 );
					csOutCharacteristic.SetDataKind( 0, Resources.STRING_FLOWRATE, CommonMP.HYSSOP.CoreImpl.HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/sec");
					csOutCharacteristic.SetDataKind( 1, Resources.STRING_WLEVEL, CommonMP.HYSSOP.CoreImpl.HySDataKindDefine.WATER_LEVEL, "m");			
					csOutCharacteristic.SetDataKind( 2, Resources.STRING_VELOCITY, CommonMP.HYSSOP.CoreImpl.HySDataKindDefine.SCALOR_VELOCITY, "m/sec");
					csOutPattern.SetCellDataCharacteristic(csOutCharacteristic);
					csResult.AddSendPattern(csOutPattern);
					
			}
		
			// Holds null when the kind did not match; otherwise it holds the property info with
			// its parameters and seven patterns.
			return csResult;
		}

		/// <summary>
		/// Describes the initial state, with the same library-ID and kind checks as
		/// CreateModelProperty, each returning null on failure.
		/// </summary>
		public override CommonMP.HYMCO.Interface.Data.McPropertyInfoRoot CreateModelInitialInfo( CommonMP.HYSSOP.CoreImpl.HSData.HySID csLibraryID, CommonMP.HYSSOP.CoreImpl.HSData.HySObjectKind csModelKind )
		{
			if( this.EqualFactory(csLibraryID) == false )
			{
				return null;
			}
			CommonMP.HYMCO.CoreImpl.Data.McInitialInfo csResult = null;
			if( csModelKind == KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND )
			{
				csResult = new CommonMP.HYMCO.CoreImpl.Data.McInitialInfo( csLibraryID, csModelKind );
				csResult.AddInfoType("Q_Initial", Resources.STRING_QINIT, CommonMP.HYMCO.Interface.McDefine.ValKind.DOUBLE );
				// Gives Q_Initial a default of 200.0, written as a double literal to match its
				// DOUBLE kind.
				csResult.SetInfo("Q_Initial", 200.0  );

				}
		
			return csResult;
		}
		#endregion
		/// <summary>
		/// Builds one McModelInfo describing this model, appends it to the inherited
		/// m_csCalModelInforList and returns that list, so each call adds one more entry.
		/// </summary>
		public override CommonMP.HYSSOP.CoreImpl.HSData.HySDataLinkedList GetCalModelInfoList()
		{
			CommonMP.HYMCO.CoreImpl.Data.McModelInfo csModelInfo;
			// Identifies the entry by this factory's ID, the calculation-model division, the
			// CAL_RIVER_MODELS category, the model kind and its display name.
			csModelInfo = new CommonMP.HYMCO.CoreImpl.Data.McModelInfo(this.GetFactoryID(), CommonMP.HYMCO.Interface.McModelLibraryDefine.DIVISION_CALCULATION_MODEL,
				new CommonMP.HYSSOP.CoreImpl.HSData.HySObjectKind("CAL_RIVER_MODELS"), KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND, KinematicWaveRiverDefine.KINEMATIC_WAVE_River_NAME );
			csModelInfo.SetVersionInf( "Ver1.0 " );
			csModelInfo.SetSummaryInf(Resources.STRING_SUMINF);
			csModelInfo.SetCreatorInf(Resources.STRING_CREATOR);
			// The icon and the manual are named by plain strings, which this code passes on
			// without checking.
			csModelInfo.SetIconName("jp.or.talnonix.KinematicWaveRiver" );
			csModelInfo.SetManualFileName("jp.or.talnonix.KinematicWaveRiver.pdf");
			this.m_csCalModelInforList.AddLast(csModelInfo);
			return this.m_csCalModelInforList;
		}
	}
}
