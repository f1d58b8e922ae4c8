/*
 * Builds everything the framework needs to host the storage-function basin model: an ID for the
 * factory, the calculation model and its calculation-info object, a property template with default
 * parameters and data patterns, an empty initial-info object, and a catalogue entry. Each creator
 * compares the requested kind against StorageFunctionBasinDefine.SF_BASIN_KIND and returns null
 * for any other kind. The property and initial-info creators first reject a library ID that
 * EqualFactory does not accept. The parameter keys and pattern IDs set up here are the same
 * strings and HySIDs the model reads in SetProperty and tests in its connection checks, so both
 * sides have to change together. StorageFunctionBasinDefine holds those shared identifiers.
 */
using System;

using CommonMP.HYSSOP.CoreImpl;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.CoreImpl.HSTools;
using CommonMP.HYSSOP.Interface;
using CommonMP.HYSSOP.Interface.HSData;

using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.Interface.Data;

namespace jp.or.talnonix.StorageFunctionBasinForDevelop
{
	/// <summary>
	/// 水位流量ファクトリークラスの定義部
	/// </summary>
	public class StorageFunctionBasinFactory : McBasicModelFactoryBase
	{
		public override HySID CreateFactoryID()
		{
            // Returns the shared static HySID from StorageFunctionBasinDefine, so every instance
            // reports the same factory ID.
            return StorageFunctionBasinDefine.StorageFunctionBasin_Factory;
		}

		/// <summary>
		/// Factoryが作成できる計算モデルを生成して返す
		/// </summary>
		/// <param name="csModelKind">モデル種別</param>
		/// <returns>計算モデル</returns>
		public override McCalModel CreateCalModel(HySObjectKind csModelKind)
		{
			// モデル種別SF_BASIN_KINDのモデルを作る(一つのFactoryで複数のモデルを作れる)
            McBasicCalculateModelBase csModel = null;
            // Only SF_BASIN_KIND yields a model; any other kind leaves csModel null and the caller
            // receives null.
            if (StorageFunctionBasinDefine.SF_BASIN_KIND.Equals(csModelKind) == true)
			{
				csModel = new StorageFunctionBasinModel();
			}
            return csModel;
		}

		/// <summary>
		/// 計算用情報を作る
		/// </summary>
		/// <param name="csModelKind">モデル種別</param>
		/// <returns>計算用情報</returns>
		public override McCalInfo CreateCalInfo(HySObjectKind csModelKind)
		{
			McCalInfo csCalInfo = null;
            // モデル種別SF_BASIN_KINDの情報を作る(一つのFactoryで複数の計算情報のインスタンスを作れる)
            if (StorageFunctionBasinDefine.SF_BASIN_KIND.Equals(csModelKind) == true)
            {
                // The info object comes out with every field at its default; the model fills the
                // parameters in SetProperty and the state in Initialize.
                csCalInfo = new StorageFunctionBasinCalInfo();
            }
			return csCalInfo;
		}

		/// <summary>
		/// モデル属性情報を作る
		/// </summary>
		/// <param name="csLibraryID">モデルライブラリID</param>
		/// <param name="csModelKind">モデル種別</param>
		/// <returns>モデル属性情報</returns>
		public override McCellModelPropertyIF CreateModelProperty(HySID csLibraryID, HySObjectKind csModelKind)
		{
			// A library ID that this factory does not recognise gets no property template at all.
			if (EqualFactory(csLibraryID) == false)
			{
				return null;
			}

            McCellModelPropertyInfo csModel = null;
			// モデル種別SF_BASIN_KINDについて
            if (StorageFunctionBasinDefine.SF_BASIN_KIND.Equals(csModelKind) == true)
			{

				// SFBasinの属性作成スクリプトを記述
				csModel = new McCellModelPropertyInfo(csLibraryID, csModelKind);
				
				////////// 内部固定情報

				// SFBasinは集中型モデルであるため、基本的にStepTimeは無視してデータの最終時刻で判定する
				// 本来は使われないので、6hrはダミー
				csModel.SetStepTime(360);	// StepTimeの設定 (dt→dv時間に換算して代入するので)
				// Registered as an information entry like the parameters below, but the model's
				// SetProperty never reads this key back.
				csModel.SetInfo("m_lArrayNum", 100);				// MON版以上ではdtu内に複数のデータが存在できるが、特に制限するものではないため変更しない


				////////// 計算用情報
                csModel.AddInfoType(	"m_dArea",  
										Properties.Resources.STRING_AREA,
                                          McDefine.ValKind.VALKIND_DOUBLE);
				// Each parameter is registered with a display label from the resources and a
				// default value; the key strings must equal those SetProperty passes to GetInfo,
				// so "m_dArea" with default 10.0 ends up in StorageFunctionBasinCalInfo.m_dArea.
				csModel.SetInfo("m_dArea", 10.0);

                csModel.AddInfoType("m_dK", Properties.Resources.STRING_COEFFICIENT_K,
                                          McDefine.ValKind.VALKIND_DOUBLE);
				// Defaults K 30.0 and p 0.6 feed Disch1, where the storage term is K times the
				// flow raised to the power p.
				csModel.SetInfo("m_dK", 30.0);

                csModel.AddInfoType("m_dP", Properties.Resources.STRING_COEFFICIENT_p,
                                          McDefine.ValKind.VALKIND_DOUBLE);
				csModel.SetInfo("m_dP", 0.6);

                csModel.AddInfoType("m_dTl", Properties.Resources.STRING_PARAMETER_Tl,
                                          McDefine.ValKind.VALKIND_DOUBLE);
				// Tl, in hours, shifts back the time at which Calculate looks for rainfall: 0.5
				// moves it back 1800 seconds.
				csModel.SetInfo("m_dTl", 0.5);

                csModel.AddInfoType("m_dF1", Properties.Resources.STRING_PARAMETER_F1,
                                          McDefine.ValKind.VALKIND_DOUBLE);
				// F1 weights Q1 against Q2 in Disch2, which multiplies Q2 by one minus F1 because
				// the model passes 1.0 as the total weight.
				csModel.SetInfo("m_dF1", 0.5);

                csModel.AddInfoType("m_dRsa", Properties.Resources.STRING_PARAMETER_Rsa,
                                          McDefine.ValKind.VALKIND_DOUBLE);
				// Rsa is the storage height that cRsa compares accumulated rainfall against before
				// rainfall starts counting as excess.
				csModel.SetInfo("m_dRsa", 50.0);

                csModel.AddInfoType("m_dQb", Properties.Resources.STRING_PARAMETER_Qb,
                                          McDefine.ValKind.VALKIND_DOUBLE);
				// Qb is added unchanged to every discharge that Disch2 returns.
				csModel.SetInfo("m_dQb", 1.0);

				// 入力(それぞれf1,r1としてモデル内部に保持する)
				// 入力ポイントに複数データが接続する場合は、インデックス番号で判定して利用する

                // 雨量データはPoint型とTimeSeries型の両方を受け付ける
                // Point型の定義
				McTranInfoPattern csTranP = (McTranInfoPattern)csModel.CreateTranInforPattern
											(StorageFunctionBasinDefine.IN_RAINFALL_P,	// 入力データパターン
                                              McTranInfoDefine.SINGLE_CELL_SERIAL,   // データフォーマット
                                              Properties.Resources.STRING_RAINFALLmmhr);				// 単位系はmm/hr以外では使わない予定
				// CellData特性の定義
                HySDataCharacteristicInCell stCellCharasP = csTranP.CreateCellDataCharacteristic(1);
				// 入力１のデータ種別（データの特性を記述する）
                stCellCharasP.SetDataKind(0, Properties.Resources.STRING_RAINFALL, HySDataKindDefine.SCALOR_RAIN_FALL, Properties.Resources.STRING_mmhr);
				// Point form of the rainfall input: a single-cell series with one data kind at
				// index 0, interpolated linearly; Calculate reads it through
				// McTimeSeriesSingleCellTranInfo.
				csTranP.SetCellDataCharacteristic(stCellCharasP);
				// 線形補間を行う
				csTranP.SetInterpolateType(HySDefine.InterpolateType.INTERPOLATE_LINEAR);
				// 入力データパターンにデータの特徴を再設定
				csModel.AddReceivePattern(csTranP);

			    // TimeSeries型の定義
                McTranInfoPattern csTranTS = (McTranInfoPattern)csModel.CreateTranInforPattern
                                            (StorageFunctionBasinDefine.IN_RAINFALL,	// 入力データパターン
                                              McTranInfoDefine.D1_CELL_SERIAL,        // データフォーマット
                                              Properties.Resources.STRING_RAINFALLmmhr);				// 単位系はmm/hr以外では使わない予定
				// CellData特性の定義
                HySDataCharacteristicInCell stCellCharasTS = csTranTS.CreateCellDataCharacteristic(1);
				// 入力１のデータ種別（データの特性を記述する）
                stCellCharasTS.SetDataKind(0, Properties.Resources.STRING_RAINFALL, HySDataKindDefine.SCALOR_RAIN_FALL, Properties.Resources.STRING_mmhr);
				// Series form of the same rainfall on a D1 cell array; Calculate reads only cell 0
				// of it, and ReceiveConnectionCheck checks the cell count for this pattern only.
				csTranTS.SetCellDataCharacteristic(stCellCharasTS);
				// 線形補間を行う
				csTranTS.SetInterpolateType(HySDefine.InterpolateType.INTERPOLATE_LINEAR);
				// 入力データパターンにデータの特徴を再設定
				csModel.AddReceivePattern(csTranTS);


				// ////////////////////////////////////
				// ・流出ポイントの設定について
				// ・ここまできて無いのは、入力に
				// 　多彩に可能なため 下流に受け渡したいコンポーネントに渡される形の情報がここにきて無いと
				// 　通常の箱（スプレッドシートの選択等はできない。この作りで最も重要なことは
				// 　旧版MONの水位計算の様に、１つのモデルからポイントに対して複数の出力を行いたい場合は
				// 　以下の工夫を行う必要がある
				// 
				// （１）単一の出力パターンで複数の出力データを作る
				//       作った複数のデータを全てを出力したい分のポイント数だけ分けて
				//       出力しても良い
				// （２）後で出力を増やす場合
				//       ここに出力を追加する。実行時に複数のデータの入力を
				//       受け取る設定をして利用しても良い
				//
				// 推奨するやり方：
				//       リアルタイムのコードには１つしかモデルが存在していない以上
				//       下流に２つモデルが流れている場合は、ここに２つ出力を作って、下流２つの
				//       モデルの入力パターン（ベクトル）を整えておいて対応を行うのが良い。
				// ////////////////////////////////////

				// 出力パターンの設定（ここまでくれば、演算内部で出力するNodeを増やす処理は不要となる）
				// 出力点１（point形式　処理上は扱わないが任意で受け取れるように作るだけ作っといた）
				McTranInfoPattern csTranPOut1 = (McTranInfoPattern)csModel.CreateTranInforPattern
											(StorageFunctionBasinDefine.DISCHARGE_P,// 出力データパターン
                                              McTranInfoDefine.SINGLE_CELL_SERIAL,// データフォーマット
                                              Properties.Resources.STRING_DISCHARGEm3s);
				// CellData特性の定義
                HySDataCharacteristicInCell stCellCharasPOut1 = csTranPOut1.CreateCellDataCharacteristic(1);
				// Both outputs describe the same discharge quantity at index 0, and DataFusion
				// writes m_dQout into whichever of the two ports are connected.
				stCellCharasPOut1.SetDataKind(0,	// 出力を記述　データの特性を記述
                                            Properties.Resources.STRING_DISCHARGE,
                                            HySDataKindDefine.QUANTITY_OF_WATER_FLOW,
                                            Properties.Resources.STRING_m3s);
				csTranPOut1.SetCellDataCharacteristic(stCellCharasPOut1);
				// 出力パターン１に与えられたデータ特徴（出力の大枠を確定させる）
				csModel.AddSendPattern(csTranPOut1);

                // The series form of the discharge output; SendConnectionCheck accepts only
                // DISCHARGE_P and DISCHARGE, so a new send pattern must be added there too.
                McTranInfoPattern csTranTSOut1 = (McTranInfoPattern)csModel.CreateTranInforPattern
                                           (StorageFunctionBasinDefine.DISCHARGE,// 出力データパターン
                                             McTranInfoDefine.D1_CELL_SERIAL,// データフォーマット
                                             Properties.Resources.STRING_DISCHARGEm3s);
                // CellData特性の定義
                HySDataCharacteristicInCell stCellCharasTSOut1 = csTranTSOut1.CreateCellDataCharacteristic(1);
                stCellCharasTSOut1.SetDataKind(0,	// 出力を記述　データの特性を記述
                                            Properties.Resources.STRING_DISCHARGE,
                                            HySDataKindDefine.QUANTITY_OF_WATER_FLOW,
                                            Properties.Resources.STRING_m3s);
                csTranTSOut1.SetCellDataCharacteristic(stCellCharasTSOut1);
                // 出力パターン１に与えられたデータ特徴（出力の大枠を確定させる）
                csModel.AddSendPattern(csTranTSOut1);
			}
			// Returns null when the kind did not match, with no patterns or parameters registered.
			return csModel;
		}
		

		/// <summary>
		/// モデル初期情報を作る
		/// </summary>
		/// <param name="csLibraryID">モデルライブラリID</param>
		/// <param name="csModelKind">モデル種別</param>
		/// <returns>モデル初期情報</returns>
		public override McPropertyInfoRoot CreateModelInitialInfo(HySID csLibraryID, HySObjectKind csModelKind)
		{
			if (EqualFactory(csLibraryID) == false)
			{
				return null;
			}

			McInitialInfo csModel = null;
			// モデル種別SF_BASIN_KINDについて
			if (StorageFunctionBasinDefine.SF_BASIN_KIND.Equals(csModelKind) == true)
			{
				// The initial info carries no values; the model's Initialize sets all state itself
				// and does not read it.
				csModel = new McInitialInfo(csLibraryID, csModelKind);
			}
			return csModel;
		}

        /*============================================================*/
        /// <summary>
        /// 計算モデル情報一覧の取得
        /// </summary>
        /// <returns>計算モデル情報一覧</returns>
        public override HySDataLinkedList GetCalModelInfoList()
        {
            // Builds the catalogue entry under the hydrological calculation-model category, keyed
            // by SF_BASIN_KIND and named from the resource string.
            McModelInfo csModelInfo = null;
            // ポートスキャンで取得できるモデル情報へ格納する情報
            csModelInfo = new McModelInfo(GetFactoryID(),	// Factory ID
                                            McModelLibraryDefine.DIVISION_CALCULATION_MODEL,// モデルライブラリ
                                            new HySObjectKind("CAL_HYDROLOGICAL_MODELS"), // モデルライブラリのIndexマップの親カテゴリーを指定する幹となるMapKey
											                      StorageFunctionBasinDefine.SF_BASIN_KIND,	  // モデル種類
                                            StorageFunctionBasinDefine.SFB_MODEL_NAME);   // モデル名

            csModelInfo.SetVersionInf("Ver1.0 ");	// バージョン情報
						csModelInfo.SetSummaryInf(Properties.Resources.STRING_Calculate_Basin_Discharge);	
			csModelInfo.SetCreatorInf("TALNONIX");			// 作者情報
			
            // Icon and manual names are both prefixed with the same string as the factory HySID.
            csModelInfo.SetIconName("jp.or.talnonix.StorageFunctionBasin_Factory/jp.or.talnonix.StorageFunctionBasin");	// アイコン画像ファイル名
            csModelInfo.SetManualFileName("jp.or.talnonix.StorageFunctionBasin_Factory/jp.or.talnonix.StorageFunctionBasin.pdf");

            //////////////////////////////////////////////////
            // ●モデルファクトリの Listへ情報を流し込む処理
            // リンクリストに上記モデル情報を追加
            m_csCalModelInforList.AddLast(csModelInfo);

            // Appends this entry to the inherited list and returns that list object itself, not a
            // copy.
            return m_csCalModelInforList;
        }
	}

    /// <summary>
    /// Shared identifiers for the factory, the model kind and the four data patterns; the factory
    /// registers them and the model compares against them with Equals.
    /// </summary>
    public class StorageFunctionBasinDefine
    {
        /// <summary>
        /// モデル識別用のKey
        /// </summary>
        public static HySID StorageFunctionBasin_Factory = new HySID("jp.or.talnonix.StorageFunctionBasin_Factory");
        /// <summary>
        /// SF_BASIN_KIND is the single model kind every creator in the factory answers to.
        /// </summary>
        public static readonly HySObjectKind SF_BASIN_KIND = new HySObjectKind("jp.or.talnonix.StorageFunctionBasin_Model");
        public static readonly HySString SFB_MODEL_NAME = new HySString(Properties.Resources.STRING_STORAGE_MODEL_NAME);

        // 入力点でのデータのやり取りに使うデータキー（入力）
        public static readonly HySID IN_RAINFALL_P = new HySID("Rainfall.Point");
        public static readonly HySID IN_RAINFALL = new HySID("Rainfall");
        // 出力の受け渡し　各pivotのpoint結果・積分結果
        public static readonly HySID DISCHARGE_P = new HySID("Discharge.Point");
        /// <summary>
        /// The Point and plain IDs pair with the SINGLE_CELL_SERIAL and D1_CELL_SERIAL formats
        /// registered in CreateModelProperty.
        /// </summary>
        public static readonly HySID DISCHARGE = new HySID("Discharge");
    }
}
