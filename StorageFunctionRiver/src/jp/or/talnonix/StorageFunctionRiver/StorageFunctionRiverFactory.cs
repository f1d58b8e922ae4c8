/*
 * Serves as the model factory for a single model kind, SFR_MODEL_KIND. The framework asks it for
 * the calculation model, its calculation data, a property object with default parameters and link
 * patterns, an initial-state object, and a catalogue entry. Every creator method compares the
 * requested kind with SFR_MODEL_KIND and returns null for any other kind, and the two property
 * creators also return null when the library ID fails EqualFactory. The property object holds
 * scalar settings through AddInfoType and SetInfo, and a three-row parameter table through
 * SetInfoSQData, which StorageFunctionRiverPropertyInfo later writes to and reads from XML. Labels
 * come from the Resources class, so they follow the resource culture.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using CommonMP.HYSSOP.CoreImpl;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.CoreImpl.HSTools;
using CommonMP.HYSSOP.CoreImpl.HSController;
using CommonMP.HYSSOP.Interface.HSData;

using CommonMP.HYMCO.Interface;
using static CommonMP.HYMCO.Interface.McDefine;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.CoreImpl.Data;
using jp.or.talnonix.Properties;

namespace jp.or.talnonix.StorageFunctionRiver {
	/// <summary>
	/// モデルファクトリ：StorageFunctionRiver
	/// </summary>
	public class StorageFunctionRiverFactory : McBasicModelFactoryBase {
		///-------------------------
		/// 主な派生クラスの実装関数
		///-------------------------
		/// <summary>
		/// ファクトリIDの初期化
		/// </summary>
		/// <returns>ファクトリのID</returns>
		public override HySID CreateFactoryID() {
			return (StorageFunctionRiverDefine.MODEL_FACTORY_LIB_ID);
		} //CreateFactoryID

		/// <summary>
		/// モデルを作成する
		/// </summary>
		/// <param name="csModelKind"></param>
		/// <returns></returns>
		public override McCalModel CreateCalModel(HySObjectKind csModelKind) {

			//生成するモデル
			McBasicCalculateModelBase csModel = null;
			//生成するモデルの判別
			if (csModelKind.Equals(StorageFunctionRiverDefine.SFR_MODEL_KIND)) {
				// Only SFR_MODEL_KIND produces a model; any other kind leaves csModel null, and
				// that null is returned to the caller.
				csModel = new StorageFunctionRiver();
			}

			return csModel; //返す
		} //CreateCalModel

		/// <summary>
		/// モデルの計算に必要なデータを作成する
		/// </summary>
		/// <param name="csModelKind">モデルの種類</param>
		/// <returns>計算に必要なデータ</returns>
		public override McCalInfo CreateCalInfo(HySObjectKind csModelKind) {

			McCalInfo csObj = null;
			if (csModelKind.Equals(StorageFunctionRiverDefine.SFR_MODEL_KIND)) {
				// This uses the same kind check as CreateCalModel, so an unknown kind yields null
				// rather than a default info object.
				csObj = new StorageFunctionRiverCalInfo();
			}

			return csObj;
		}

		/// <summary>
		/// モデルプロパティの設定用オブジェクトを作成する
		/// </summary>
		/// <param name="csLibraryID">モデルライブラリID</param>
		/// <param name="csModelKind">モデルの種類</param>
		/// <returns>モデルプロパティ</returns>
		public override McCellModelPropertyIF CreateModelProperty(HySID csLibraryID, HySObjectKind csModelKind) {

			//ライブラリIDの認証
			if (!EqualFactory(csLibraryID)) {
				// A library ID rejected by EqualFactory gets no property object, and this check
				// runs before the kind is looked at.
				return null;
			}

			StorageFunctionRiverPropertyInfo csNewProperty = null;
			if (csModelKind.Equals(StorageFunctionRiverDefine.SFR_MODEL_KIND)) {
				//----------------------------------------
				//コアモデルのフィールドの初期値の設定
				//----------------------------------------
				int iCnt = 3;

				// iCnt, 3, is stored as m_lParaNum and also sizes each of the three table arrays
				// below, so the declared parameter count matches the number of rows XmlOUT writes.
				csNewProperty = new StorageFunctionRiverPropertyInfo(csLibraryID, csModelKind);
				//計算間隔
				csNewProperty.SetStepTime(3600);
				//カテゴリ:()
				//項目
				csNewProperty.AddInfoType("m_lParaNum", Resources.STRING_PARA_NUM, ValKind.VAL_KIND_INTEGER);
				// Each AddInfoType registers a key with its label and value kind, and the
				// following SetInfo stores the default under that same key: m_lParaNum is an
				// integer, while m_dTl and m_dTlz are doubles defaulting to 0.5.
				csNewProperty.SetInfo("m_lParaNum", iCnt);
				csNewProperty.AddInfoType("m_dTl", Resources.STRING_PARA_DATA1, ValKind.VAL_KIND_DOUBLE);
				csNewProperty.SetInfo("m_dTl", 0.5);
				csNewProperty.AddInfoType("m_dTlz", Resources.STRING_PARA_DATA2, ValKind.VAL_KIND_DOUBLE);
				csNewProperty.SetInfo("m_dTlz", 0.5);
				// The table is keyed by column name and each array is indexed by row, so row 0 is
				// m_dSK 28.3, m_dP 0.6, m_dQl 240, and row 2 is 4.2, 0.91, 99999.
				SortedList<String, object> csData = new SortedList<string, object>();
				double[] dbTempW = new double[iCnt];
				dbTempW[0] = 28.3;
				dbTempW[1] = 19.4;
				dbTempW[2] = 4.2;
				csData.Add("m_dSK", dbTempW);

				dbTempW = new double[iCnt];
				dbTempW[0] = 0.6;
				dbTempW[1] = 0.79;
				dbTempW[2] = 0.91;
				csData.Add("m_dP", dbTempW);

				dbTempW = new double[iCnt];
				dbTempW[0] = 240;
				dbTempW[1] = 520;
				dbTempW[2] = 99999;
				csData.Add("m_dQl", dbTempW);
				// The list itself is stored, not copied, so later changes to csData would show in
				// the property object.
				csNewProperty.SetInfoSQData(csData);

				//入力
				//each node
				McTranInfoPattern csTranInfoPattern;
				// The first receive pattern, INFLOW, uses the one-dimensional cell series layout,
				// and each of its cells carries one item: a water flow in m3/s.
				csTranInfoPattern = csNewProperty.CreateTranInforPattern(
					StorageFunctionRiverDefine.INFLOW,
					McTranInfoDefine.D1_CELL_SERIAL,
					Resources.STRING_INPUT_CATEGORY) as McTranInfoPattern;
				HySDataCharacteristicInCell csDataCharInCell;
				csDataCharInCell = csTranInfoPattern.CreateCellDataCharacteristic(1);
				csDataCharInCell.SetDataKind(
					0, Resources.STRING_INPUT_DATA,
					HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
				csTranInfoPattern.SetCellDataCharacteristic(csDataCharInCell);
				// Linear interpolation is set on the two receive patterns only; the send patterns
				// below set no interpolation type.
				csTranInfoPattern.SetInterpolateType(HySDefine.InterpolateType.LINEAR);
				//モデルへ追加
				csNewProperty.AddReceivePattern(csTranInfoPattern);


				//特定ノード
				csTranInfoPattern = csNewProperty.CreateTranInforPattern(
					StorageFunctionRiverDefine.INFLOW_P,
					McTranInfoDefine.SINGLE_CELL_SERIAL,
					Resources.STRING_INPUT_CATEGORY) as McTranInfoPattern;
				// INFLOW_P repeats the same single flow item, but on a single-cell series for one
				// node.
				csDataCharInCell = csTranInfoPattern.CreateCellDataCharacteristic(1);
				csDataCharInCell.SetDataKind(
					0, Resources.STRING_INPUT_DATA,
					HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
				csTranInfoPattern.SetCellDataCharacteristic(csDataCharInCell);
				csTranInfoPattern.SetInterpolateType(HySDefine.InterpolateType.LINEAR);
				//モデルへ追加
				csNewProperty.AddReceivePattern(csTranInfoPattern);

				//出力
				//each node
				csTranInfoPattern = csNewProperty.CreateTranInforPattern(
					StorageFunctionRiverDefine.OUTFLOW,
					McTranInfoDefine.D1_CELL_SERIAL,
					Resources.STRING_OUTPUT_CATEGORY) as McTranInfoPattern;
				// Each outgoing cell carries three items, and the count 3 matches the indices 0 to
				// 2 set below: indices 0 and 1 are flows in m3/s, and index 2 is a water volume in
				// m3.
				csDataCharInCell = csTranInfoPattern.CreateCellDataCharacteristic(3);
				csDataCharInCell.SetDataKind(
					0, Resources.STRING_OUTPUT_DATA1,
					HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
				csDataCharInCell.SetDataKind(
					1, Resources.STRING_OUTPUT_DATA2,
					HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
				csDataCharInCell.SetDataKind(
					2, Resources.STRING_OUTPUT_DATA3,
					HySDataKindDefine.WATER_VOLUME, "m3");
				csTranInfoPattern.SetCellDataCharacteristic(csDataCharInCell);
				//モデルへ追加
				csNewProperty.AddSendPattern(csTranInfoPattern);

				//特定ノード
				csTranInfoPattern = csNewProperty.CreateTranInforPattern(
					StorageFunctionRiverDefine.OUTFLOW_P,
					McTranInfoDefine.SINGLE_CELL_SERIAL,
					Resources.STRING_OUTPUT_CATEGORY) as McTranInfoPattern;
				// OUTFLOW_P mirrors the three items of OUTFLOW on a single-cell series, so both
				// send patterns describe the same data layout.
				csDataCharInCell = csTranInfoPattern.CreateCellDataCharacteristic(3);
				csDataCharInCell.SetDataKind(
					0, Resources.STRING_OUTPUT_DATA1,
					HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
				csDataCharInCell.SetDataKind(
					1, Resources.STRING_OUTPUT_DATA2,
					HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
				csDataCharInCell.SetDataKind(
					2, Resources.STRING_OUTPUT_DATA3,
					HySDataKindDefine.WATER_VOLUME, "m3");
				csTranInfoPattern.SetCellDataCharacteristic(csDataCharInCell);
				//モデルへ追加
				csNewProperty.AddSendPattern(csTranInfoPattern);
			}
			// Null here means the kind did not match; otherwise the result carries the scalar
			// settings, the parameter table and four transfer patterns.
			return csNewProperty;
		}

		/// <summary>
		/// モデル初期情報を作成する
		/// </summary>
		/// <param name="csLibraryID">モデルライブラリID</param>
		/// <param name="csModelKind">モデルの種類</param>
		/// <returns>モデルプロパティ</returns>
		public override McPropertyInfoRoot CreateModelInitialInfo(HySID csLibraryID, HySObjectKind csModelKind) {

			//ライブラリIDの認証
			if (!EqualFactory(csLibraryID)) {
				// This is the same library ID check as in CreateModelProperty, again returning
				// null before the kind is tested.
				return null;
			}

			McInitialInfo csNewProperty = null;
			// The initial state holds two doubles, inflow 34.0 and outflow 40.0, registered with
			// AddInfoType and SetInfo like the scalar settings of the property object.
			if (csModelKind.Equals(StorageFunctionRiverDefine.SFR_MODEL_KIND)) {
				//--------------------------------
				//初期値の設定
				//--------------------------------
				csNewProperty = new StorageFunctionRiverInitialData(csLibraryID, csModelKind);

				//-------------------------------
				//コアモデルのフィールドの初期値の設定
				//-------------------------------
				//初期流入量
				csNewProperty.AddInfoType("m_dInitFlow_In",
					Resources.STRING_INIT_DATA1,
					ValKind.VAL_KIND_DOUBLE);
				csNewProperty.SetInfo("m_dInitFlow_In", 34.0);
				//初期流出量
				csNewProperty.AddInfoType("m_dInitFlow_Out",
					Resources.STRING_INIT_DATA2,
					ValKind.VAL_KIND_DOUBLE);
				csNewProperty.SetInfo("m_dInitFlow_Out", 40.0);
				
			}
			// As with the other creators, an unknown kind returns null.
			return csNewProperty;
		}

		/// <summary>
		/// 計算モデルライセンスリストを作成する
		/// </summary>
		/// <returns>ライセンスリスト</returns>
		public override HySDataLinkedList GetCalModelInfoList() {

			//情報の生成
			McModelInfo csNewInfo = null;
			//計算モデル
			csNewInfo = new McModelInfo(
				GetFactoryID(),
				McModelLibraryDefine.DIVISION_CALCULATION_MODEL,				//モデル分野
				McModelLibraryDefine.MODEL_CLASSIFICATION_CAL_RIVER,				//モデル分類
				StorageFunctionRiverDefine.SFR_MODEL_KIND,						//モデル種別
				StorageFunctionRiverDefine.SFR_MODEL_NAME);						//モデル名
			//モデルバージョン
			csNewInfo.SetVersionInf("1.0");
			//モデルの概要
			csNewInfo.SetSummaryInf(Resources.STRING_MODEL_SUMMARY);
			//アイコン名
			csNewInfo.SetIconName(new HySString(StorageFunctionRiverDefine.SFR_MODEL_KIND.ToString()));
			//開発者
			csNewInfo.SetCreatorInf("TALNONIX");
			//マニュアルファイル名
			csNewInfo.SetManualFileName(StorageFunctionRiverDefine.SFR_MODEL_MANUAL_FILENAME);
			// The new entry is appended to the inherited list and the whole list is returned, so
			// each call adds one more entry to it.
			m_csCalModelInforList.AddLast(csNewInfo);
			return m_csCalModelInforList;
		}
	}
}
