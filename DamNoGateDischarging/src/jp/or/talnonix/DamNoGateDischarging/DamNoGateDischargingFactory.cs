/*
 * Builds what the host needs for one dam model kind: the calculation model, its calculation info,
 * its property data (with defaults and send/receive data patterns) and its initial values. Each
 * create method compares the requested model kind with NATURAL_MODEL_KIND and returns null when
 * they differ. The property and initial-info methods also first reject any library ID that
 * EqualFactory does not accept. GetCalModelInfoList describes the model for listing. The defaults
 * set here are only starting values held in the returned objects: a one-hour step, the HV and HQ
 * table file names, m_dDamcon 200.0 and an initial stage of 100.0.
 */
using System;
using System.Collections.Generic;

using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYSSOP.CoreImpl;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;
using jp.or.talnonix.DamNoGateDischarging.Properties;
using CommonMP.HYSSOP.Interface.HSData;


namespace jp.or.talnonix.DamNoGateDischarging
{
    /// <summary>
    /// ライブラリファクトリ
    /// @note 物理値スレッド依存実装
    /// @note finalクラス
    /// </summary>
    public class DamNoGateDischargingFactory : McBasicModelFactoryBase
    {
        //-******************************************************
        //---共通API
        /// <summary>
        /// [共通API]ファクトリIDの取得
        /// </summary>
        /// <returns>ライブラリID</returns>
        public override HySID CreateFactoryID()
        {
            // Every call returns the same static HySID instance from DamNoGateDischargingDefine.
            return DamNoGateDischargingDefine.NATURAL_MODEL_LIB;
        }

        /// <summary>
        /// [モデルAPI]計算モデル自体の生成
        /// </summary>
        /// <param name="csModelKind">モデル種類</param>
        /// <returns>計算モデル自体ポインタ</returns>
        public override McCalModel CreateCalModel( HySObjectKind csModelKind)
        {
            // Any other model kind gets null, and no library ID check is made here, unlike in
            // CreateModelProperty and CreateModelInitialInfo.
            McBasicCalculateModelBase pCalModel = null;

            if( csModelKind.Equals(DamNoGateDischargingDefine.NATURAL_MODEL_KIND))
            {
                pCalModel = new DamNoGateDischargingModel();
            }
            return pCalModel;
        }

        /// <summary>
        /// [モデルAPI]計算情報の生成
        /// </summary>
        /// <param name="csModelKind">モデル種類</param>
        /// <returns>計算情報ポインタ</returns>
        public override McCalInfo CreateCalInfo( HySObjectKind csModelKind )
        {
            // Follows the same rule as CreateCalModel: a new DamNoGateDischargingCalInfo for the
            // matching kind, otherwise null.
            McCalInfo pCalInfo = null;
            if( csModelKind.Equals(DamNoGateDischargingDefine.NATURAL_MODEL_KIND) )
            {
                pCalInfo = new DamNoGateDischargingCalInfo( );
            }
            return pCalInfo;
        }

        /// <summary>
        /// [モデルAPI]モデルプロパティ情報生成
        /// </summary>
        /// <param name="csLibraryID">ライブラリID</param>
        /// <param name="csModelKind">モデル種類</param>
        /// <returns>モデルプロパティポインタ</returns>
        public override McCellModelPropertyIF CreateModelProperty(HySID csLibraryID, HySObjectKind csModelKind)
        {
            //--自分のライブラリでないときは＊無関係
            if(  !EqualFactory(csLibraryID) )
            {
                // A null result tells the caller that this factory does not serve the given
                // library ID, and no property object is built.
                return null;
            }
            //--生成
            DamNoGateDischargingPropertyData pModelProperty = null;

            if( csModelKind == DamNoGateDischargingDefine.NATURAL_MODEL_KIND)
            {
                // The step time of 3600.0 seconds set next gives one-hour calculation steps, which
                // the comment states equals the time step between data patterns.
                pModelProperty = new DamNoGateDischargingPropertyData(csLibraryID, csModelKind);

                ////  計算刻み時間[sec]と計算パターン間の時間ステップは同一
                //// 計算時間間隔を設定
                pModelProperty.SetStepTime(3600.0);

                //--モデルのプロパティ情報を設定
                pModelProperty.AddInfoType("m_sHvFile", Properties.Resources.STRING_HV_DATEBASE, McDefine.ValKind.STRING);
                // Each property entry is first declared with AddInfoType (key, display label,
                // value kind), and SetInfo then stores its default; here the HV table defaults to
                // the file name HVtable.csv.
                pModelProperty.SetInfo("m_sHvFile", "HVtable.csv");

                // The HQ table set count defaults to 3, matching the three file names placed under
                // m_s2 below; it is cast to long to fit ValKind.LONG.
                int iNum = 3;
                pModelProperty.AddInfoType("m_lHQtbl", Resources.STRING_HQ_TABLE_SETS, McDefine.ValKind.LONG);
                pModelProperty.SetInfo("m_lHQtbl", (long)iNum);

                pModelProperty.AddInfoType("m_dDamcon", Resources.STRING_IN_EQ_OUT_LEVEL, McDefine.ValKind.DOUBLE);
                // Crest level at which the outflow equals the inflow, with a default of 200.0.
                pModelProperty.SetInfo("m_dDamcon", 200.0);
                
                // Extra data is passed as a SortedList keyed by name; its m_s2 entry is a string
                // array of the default HQ table files, HQtable01.csv to HQtable03.csv.
                var infoData = new SortedList<string, Object>();
                string[] strArray = { "HQtable01.csv", "HQtable02.csv", "HQtable03.csv" };
                infoData.Add("m_s2", strArray);
                pModelProperty.SetInfoData(infoData);

                // Receive pattern for inflow on a D1_CELL_SERIAL transfer: one data item at index
                // 0, flow in m3/s, linearly interpolated between received times.
                McTranInfoPattern pTranPattern = (McTranInfoPattern)pModelProperty.CreateTranInforPattern(DamNoGateDischargingDefine.IN_PATTERN, McTranInfoDefine.D1_CELL_SERIAL, Resources.STRING_QUANTITY_IN);
                HySDataCharacteristicInCell pCellDataCharacteristic = pTranPattern.CreateCellDataCharacteristic(1);
                pCellDataCharacteristic.SetDataKind(0, Resources.STRING_QUANTITY_IN, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
                pTranPattern.SetCellDataCharacteristic(pCellDataCharacteristic);
                pTranPattern.SetInterpolateType(HySDefine.InterpolateType.LINEAR_INTERPOLATE);                
                pModelProperty.AddReceivePattern(pTranPattern);

                // Repeats the inflow pattern under the .Point name as SINGLE_CELL_SERIAL, so a
                // connection of either transfer shape can be made.
                pTranPattern = (McTranInfoPattern)pModelProperty.CreateTranInforPattern(DamNoGateDischargingDefine.IN_PATTERN_P, McTranInfoDefine.SINGLE_CELL_SERIAL, Resources.STRING_QUANTITY_IN);
                pCellDataCharacteristic = pTranPattern.CreateCellDataCharacteristic(1);
                pCellDataCharacteristic.SetDataKind(0, Resources.STRING_QUANTITY_IN, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
                pTranPattern.SetCellDataCharacteristic(pCellDataCharacteristic);
                pTranPattern.SetInterpolateType(HySDefine.InterpolateType.LINEAR_INTERPOLATE);
                pModelProperty.AddReceivePattern(pTranPattern);

                // The send patterns start here: outflow, stage and storage, each in a
                // D1_CELL_SERIAL and a SINGLE_CELL_SERIAL form; unlike the receive patterns, none
                // of them sets an interpolation type.
                pTranPattern = (McTranInfoPattern)pModelProperty.CreateTranInforPattern(DamNoGateDischargingDefine.OUT_FLOW_PATTERN, McTranInfoDefine.D1_CELL_SERIAL, Resources.STRING_QUANTITY_OUT);
                pCellDataCharacteristic = pTranPattern.CreateCellDataCharacteristic(1);
                pCellDataCharacteristic.SetDataKind(0, Resources.STRING_QUANTITY_OUT, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
                pTranPattern.SetCellDataCharacteristic(pCellDataCharacteristic);
                pModelProperty.AddSendPattern(pTranPattern);

                pTranPattern = (McTranInfoPattern)pModelProperty.CreateTranInforPattern(DamNoGateDischargingDefine.OUT_FLOW_PATTERN_P, McTranInfoDefine.SINGLE_CELL_SERIAL, Resources.STRING_QUANTITY_OUT);
                pCellDataCharacteristic = pTranPattern.CreateCellDataCharacteristic(1);
                pCellDataCharacteristic.SetDataKind(0, Resources.STRING_QUANTITY_OUT, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
                pTranPattern.SetCellDataCharacteristic(pCellDataCharacteristic);
                pModelProperty.AddSendPattern(pTranPattern);

                // Reservoir stage is sent as WATER_LEVEL in metres.
                pTranPattern = (McTranInfoPattern)pModelProperty.CreateTranInforPattern(DamNoGateDischargingDefine.OUT_STAGE_PATTERN, McTranInfoDefine.D1_CELL_SERIAL, Resources.STRING_RESERVOIR_LEVEL);
                pCellDataCharacteristic = pTranPattern.CreateCellDataCharacteristic(1);
                pCellDataCharacteristic.SetDataKind(0, Resources.STRING_RESERVOIR_LEVEL, HySDataKindDefine.WATER_LEVEL, "m");
                pTranPattern.SetCellDataCharacteristic(pCellDataCharacteristic);
                pModelProperty.AddSendPattern(pTranPattern);

                pTranPattern = (McTranInfoPattern)pModelProperty.CreateTranInforPattern(DamNoGateDischargingDefine.OUT_STAGE_PATTERN_P, McTranInfoDefine.SINGLE_CELL_SERIAL, Resources.STRING_RESERVOIR_LEVEL);
                pCellDataCharacteristic = pTranPattern.CreateCellDataCharacteristic(1);
                pCellDataCharacteristic.SetDataKind(0, Resources.STRING_RESERVOIR_LEVEL, HySDataKindDefine.WATER_LEVEL, "m");
                pTranPattern.SetCellDataCharacteristic(pCellDataCharacteristic);
                pModelProperty.AddSendPattern(pTranPattern);

                // Storage is sent as WATER_VOLUME in cubic metres.
                pTranPattern = (McTranInfoPattern)pModelProperty.CreateTranInforPattern(DamNoGateDischargingDefine.OUT_STORAGE_PATTERN, McTranInfoDefine.D1_CELL_SERIAL, Resources.STRING_STORAGE_VOLUME);
                pCellDataCharacteristic = pTranPattern.CreateCellDataCharacteristic(1);
                pCellDataCharacteristic.SetDataKind(0, Resources.STRING_STORAGE_VOLUME, HySDataKindDefine.WATER_VOLUME, "m3");
                pTranPattern.SetCellDataCharacteristic(pCellDataCharacteristic);
                pModelProperty.AddSendPattern(pTranPattern);

                pTranPattern = (McTranInfoPattern)pModelProperty.CreateTranInforPattern(DamNoGateDischargingDefine.OUT_STORAGE_PATTERN_P, McTranInfoDefine.SINGLE_CELL_SERIAL, Resources.STRING_STORAGE_VOLUME);
                pCellDataCharacteristic = pTranPattern.CreateCellDataCharacteristic(1);
                pCellDataCharacteristic.SetDataKind(0, Resources.STRING_STORAGE_VOLUME, HySDataKindDefine.WATER_VOLUME, "m3");
                pTranPattern.SetCellDataCharacteristic(pCellDataCharacteristic);
                pModelProperty.AddSendPattern(pTranPattern);

            }
            // Null here means the library ID matched but the model kind did not.
            return pModelProperty;
        }

        /// <summary>
        /// [モデルAPI]モデル初期値情報生成
        /// </summary>
        /// <param name="csLibraryID">ライブラリID</param>
        /// <param name="csModelKind">モデル種類</param>
        /// <returns>モデル初期値データポインタ</returns>
        public override McPropertyInfoRoot CreateModelInitialInfo( HySID csLibraryID, HySObjectKind csModelKind )
        {
            //--自分のライブラリでないときは＊無関係
            if(  !EqualFactory(csLibraryID) )
            {
                // Uses the same library check as CreateModelProperty: another library's ID yields
                // null.
                return null;
            }

            //--生成
            McInitialInfo pInitialInfo = null;
            if( csModelKind.Equals(DamNoGateDischargingDefine.NATURAL_MODEL_KIND))
            {

                // The initial info carries one double entry, the starting reservoir stage, which
                // defaults to 100.0.
                pInitialInfo = new McInitialInfo(csLibraryID, csModelKind);
                pInitialInfo.AddInfoType("m_dInitStage", Properties.Resources.STRING_RESERVOIR_LEVEL_INI2, McDefine.ValKind.DOUBLE);
                pInitialInfo.SetInfo("m_dInitStage", 100.0);

            }
            return pInitialInfo;
        }

        //-******************************************************
        //---内部実装
        /// <summary>
        /// モデル一覧情報を返す関数
        /// </summary>
        /// <returns>モデル一覧リスト</returns>
        public override HySDataLinkedList GetCalModelInfoList()
        {
            // One McModelInfo entry describes this model in the calculation-model division,
            // grouped under the kind CAL_DAM_MODELS, with this model's kind and its name from
            // resources.
            McModelInfo pInfo = new McModelInfo(this.GetFactoryID(), McModelLibraryDefine.DIVISION_CALCULATION_MODEL, new HySObjectKind("CAL_DAM_MODELS"), DamNoGateDischargingDefine.NATURAL_MODEL_KIND, DamNoGateDischargingDefine.NATURAL_MODEL_NAME);
            pInfo.SetVersionInf("Ver1.0 ");
            pInfo.SetSummaryInf(Properties.Resources.STRING_STATEMODEL_INFO);
            pInfo.SetCreatorInf(Properties.Resources.STRING_Dev);
            pInfo.SetIconName("jp.or.talnonix.DamNoGateDischarging");
            pInfo.SetManualFileName("jp.or.talnonix.DamNoGateDischarging.pdf");

            // The entry is appended on each call to the list held by the base class, and that same
            // list object is returned.
            m_csCalModelInforList.AddLast(pInfo);

            return (m_csCalModelInforList);

        }
    }
}
