/*
 * Registers the unit graph model with the framework and builds everything it needs for the kind
 * M_KIND. It answers with this library's ID, creates a UnitGraph paired with a UnitGraphCalInfo,
 * and assembles a default property set. That set holds a 1-hour step, an area of 1.0 and a
 * response table from UnitGraph.GenerateRunoffFunction, stored under the key names that
 * UnitGraph.SetProperty reads back. It also declares the two rainfall receive patterns and the two
 * discharge send patterns whose IDs the model's connection checks accept. It returns model
 * information so the model can be listed.
 */
using System;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.Interface;
using CommonMP.HYSSOP.CoreImpl;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.Interface.HSData;
using CommonMP.HYMCO.CoreImpl.Tool;

namespace jp.or.talnonix.UnitGraph
{
	// ==================================================
	// クラス：
	//   UnitGraphFactory
	// 
	// 概要：
	//   モデルファクトリークラス定義　(モデル構成情報定義)
	//
	public class UnitGraphFactory : McBasicModelFactoryBase
	{
		public override HySID CreateFactoryID()
		{
            // Returns the library ID defined in UnitGraphDefine.
            return (UnitGraphDefine.M_LIB);
		}
        ///********************************************************************
        /// <summary>
        /// シミュレーションモデルの作成(IF(MODEL_FACTORY))
        /// </summary>
        /// <param name="csModelKind"> (I) モデルの種類情報

        /// <returns>シミュレーションモデルのポインタ(ない場合はnull)
        /// </returns>
        /// ********************************************************************
        public override McCalModel CreateCalModel(HySObjectKind csModelKind)
		{
            McCalModel rtn = null;

            // Any kind other than M_KIND yields null.
            if (csModelKind.Equals(UnitGraphDefine.M_KIND))
            {
                rtn = new UnitGraph();
            }

			return (rtn);
		}
        ///********************************************************************
        /// <summary>
        /// モデル内計算情報の作成(IF(MODEL_FACTORY))
        /// </summary>
        /// <param name="csModelKind"> (I) モデルの種類情報

        /// <returns>モデル内計算情報のポインタ(ない場合はnull)
        /// </returns>
        /// ********************************************************************
        public override McCalInfo CreateCalInfo(HySObjectKind csModelKind)
		{
            McCalInfo rtn = null;

            if (csModelKind.Equals(UnitGraphDefine.M_KIND))
            {
                // UnitGraph casts its m_csCalInfo to UnitGraphCalInfo, so this method and
                // CreateCalModel must produce the pair for the same kind.
                rtn = new UnitGraphCalInfo();
            }

			return (rtn);
		}
        ///********************************************************************
        /// <summary>
        /// モデル物理パラメータの作成(IF(MODEL_FACTORY))
        /// </summary>
        /// <param name="csLibraryID">ライブラリのID
        /// <param name="csModelKind"> (I) モデルの種類情報

        /// <returns>モデル物理パラメータのポインタ(ない場合はnull)
        /// </returns>
        /// ********************************************************************
        public override McCellModelPropertyIF CreateModelProperty(HySID csLibraryID, HySObjectKind csModelKind)
		{
            // A library ID that does not match returns null before the kind is even examined.
            if (!EqualFactory(csLibraryID))
            {
                return (null);
            }

            if (csModelKind.Equals(UnitGraphDefine.M_KIND))
            {
                McCellModelPropertyInfo work = new McCellModelPropertyInfo(csLibraryID, csModelKind);

                // The defaults are a 1-hour step, a value of 3 hours giving alpha = 1/3, and a
                // shape parameter of 1. The table peaks at index 3 with about 0.0341.
                double timestep = 1.0; // Hour
                double concTime = 3.0; // Hour
                int nParam = 1; // Shape parameter
                double[] galpha = UnitGraph.GenerateRunoffFunction(1.0 / concTime, nParam, timestep, UnitGraphCalInfo.RecordSize);

                // RecordSize is stored as a long under the key m_lArrayNum.
                work.SetInfo("m_lArrayNum", (long)(UnitGraphCalInfo.RecordSize));
                // 1 hour is stored as 3600 seconds. UnitGraph reads this back and divides by 3600
                // to get dt in hours.
                work.SetStepTime(timestep * 3600.0);
                work.AddInfoType("m_Area", Properties.Resources.STRING_AREA_WITH_UOM, McDefine.ValKind.DOUBLE);
                // The default area of 1.0 passes CheckParameters, which rejects only negative
                // values.
                work.SetInfo("m_Area", 1.0);
                for (int ii = 0; ii < UnitGraphCalInfo.RecordSize; ii++)
                {
                    // These key names must match the ones SetProperty reads. The display label
                    // adds the index and the unit, for example [0] followed by the unit in
                    // brackets.
                    string varName = string.Format("m_RunoffFunc_{0}", ii);
                    work.AddInfoType(varName, Properties.Resources.STRING_RUNOFF_FUNC_VALUE + string.Format("[{0}][", ii)
                        + Properties.Resources.STRING_UOM_M3_PER_S_PER_KM2 + "]",
                        McDefine.ValKind.DOUBLE);
                    work.SetInfo(varName, galpha[ii]);
                }

                // The point rainfall input is a single serial cell with one item of rainfall in
                // mm/h, using the ONE_DIMENSION_LINER interpolate type.
                McTranInfoPattern tranPattern = work.CreateTranInforPattern(UnitGraphDefine.IN_RAINFALL_POINT_PTN,
                    McTranInfoDefine.SINGLE_CELL_SERIAL, Properties.Resources.STRING_RAINFALL_WITH_UOM) as McTranInfoPattern;

                //1セルのアイテム
                HySDataCharacteristicInCell celldata = tranPattern.CreateCellDataCharacteristic(1);
                celldata.SetDataKind(0,
                    Properties.Resources.STRING_RAINFALL, HySDataKindDefine.SCALOR_RAIN_FALL, Properties.Resources.STRING_UOM_MM_PER_H);
                tranPattern.SetCellDataCharacteristic(celldata);

                tranPattern.SetInterpolateType(HySDefine.InterpolateType.ONE_DIMENSION_LINER);
                work.AddReceivePattern(tranPattern);

                // The 1D rainfall input carries the same single item but uses the D1 serial cell
                // layout.
                tranPattern = work.CreateTranInforPattern(UnitGraphDefine.IN_RAINFALL_1D_PTN,
                    McTranInfoDefine.D1_CELL_SERIAL, Properties.Resources.STRING_RAINFALL_WITH_UOM) as McTranInfoPattern;

                //1セルのアイテム
                HySDataCharacteristicInCell celldata1d = tranPattern.CreateCellDataCharacteristic(1);
                celldata1d.SetDataKind(0,
                    Properties.Resources.STRING_RAINFALL, HySDataKindDefine.SCALOR_RAIN_FALL, Properties.Resources.STRING_UOM_MM_PER_H);
                tranPattern.SetCellDataCharacteristic(celldata1d);

                tranPattern.SetInterpolateType(HySDefine.InterpolateType.ONE_DIMENSION_LINER);
                work.AddReceivePattern(tranPattern);


                // Both discharge outputs carry one item of water flow in m3/s. Unlike the receive
                // patterns, they set no interpolate type.
                tranPattern = work.CreateTranInforPattern(UnitGraphDefine.OUT_DISCHARGE_POINT_PTN,
                    McTranInfoDefine.SINGLE_CELL_SERIAL, Properties.Resources.STRING_DISCHARGE_WITH_UOM) as McTranInfoPattern;

                //1セルのアイテム
                HySDataCharacteristicInCell celldata2 = tranPattern.CreateCellDataCharacteristic(1);
                celldata2.SetDataKind(0,
                    Properties.Resources.STRING_DISCHARGE, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, Properties.Resources.STRING_UOM_M3_PER_S);
                tranPattern.SetCellDataCharacteristic(celldata2);

                work.AddSendPattern(tranPattern);

                tranPattern = work.CreateTranInforPattern(UnitGraphDefine.OUT_DISCHARGE_1D_PTN,
                    McTranInfoDefine.D1_CELL_SERIAL, Properties.Resources.STRING_DISCHARGE_WITH_UOM) as McTranInfoPattern;

                //1セルのアイテム
                HySDataCharacteristicInCell celldata3 = tranPattern.CreateCellDataCharacteristic(1);
                celldata3.SetDataKind(0,
                    Properties.Resources.STRING_DISCHARGE, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, Properties.Resources.STRING_UOM_M3_PER_S);
                tranPattern.SetCellDataCharacteristic(celldata3);

                work.AddSendPattern(tranPattern);

                // The returned property set holds the area, the RecordSize response values, and
                // all four patterns.
                return (work);
            }
            return (null);
		}
        ///********************************************************************
        /// <summary>
        /// モデル初期条件情報の作成(IF(MODEL_FACTORY))
        /// </summary>
        /// <param name="csLibraryID">ライブラリのID
        /// <param name="csModelKind"> (I) モデルの種類情報

        /// <returns>モデル初期条件情報のポインタ(ない場合はnull)
        /// </returns>
        /// ********************************************************************
        public override McPropertyInfoRoot CreateModelInitialInfo(HySID csLibraryID, HySObjectKind csModelKind)
        {
            // Both the library ID and the kind must match; otherwise the result is null.
            if (EqualFactory(csLibraryID) && csModelKind.Equals(UnitGraphDefine.M_KIND))
            {
                McInitialInfo initialInfo = new McInitialInfo(csLibraryID, csModelKind);

                //-----計算時間をなくす
                initialInfo.RemoveStepTime();

                return (initialInfo);
            }

            return (null);
        }

        ///********************************************************************
        /// <summary>
        /// シミュレーションモデルの情報を作成(IF(MODEL_FACTORY))
        /// </summary>

        /// <returns>シミュレーションモデルの情報
        /// </returns>
        /// ********************************************************************
        public override HySDataLinkedList GetCalModelInfoList()
		{
            // Lists the model as a calculation model under the CAL_HYDROLOGICAL_MODELS category,
            // with the kind and name from UnitGraphDefine.
            McModelInfo modelInfo = new McModelInfo(GetFactoryID(),
                McModelLibraryDefine.DIVISION_CALCULATION_MODEL,
                new HySObjectKind("CAL_HYDROLOGICAL_MODELS"),
                UnitGraphDefine.M_KIND,
                UnitGraphDefine.M_NAME);

            modelInfo.SetVersionInf(Properties.Resources.STRING_MODEL_VERSION);
            modelInfo.SetSummaryInf(Properties.Resources.STRING_MODEL_SUMMARY);
            modelInfo.SetCreatorInf(Properties.Resources.STRING_MODEL_CREATOR);

            // The icon and manual names are paths under a folder named after the library ID.
            modelInfo.SetIconName("jp.or.talnonix.UnitGraph_Factory\\jp.or.talnonix.UnitGraph");
            modelInfo.SetManualFileName("jp.or.talnonix.UnitGraph_Factory\\jp.or.talnonix.UnitGraph.pdf");

            // Each call appends one more entry to the inherited list, which is not cleared here,
            // and returns that same list.
            m_csCalModelInforList.AddLast(modelInfo);

			return (m_csCalModelInforList);
		}
	};
}
