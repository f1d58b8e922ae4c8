/*
 * Supplies the host with everything needed to run the Muskingum routing model: the model object,
 * its calculation-state object, a property set holding step time, K, X and the port patterns, and
 * an initial-value set holding starting storage. Each creation method compares the requested kind
 * with M_KIND and returns null on a mismatch; the property and initial-value methods also check
 * the library ID through EqualFactory. The pattern IDs registered here are the same ones the
 * model's connection checks, Calculate and DataFusion compare against, so the port shapes declared
 * here and the model's reads must stay in step. GetCalModelInfoList adds the model's descriptive
 * entry to the inherited list.
 */
using System;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.Interface;
using CommonMP.HYSSOP.Interface.HSData;
using CommonMP.HYSSOP.CoreImpl;

namespace jp.or.talnonix.MuskingumModel
{
    public class MuskingumModelFactory : McBasicModelFactoryBase
    {
         /// <summary>
        /// このファクトリのIDを返す.
        /// </summary>
        /// <returns>このファクトリのID.</returns>
        public override HySID CreateFactoryID()
        {
            // Returns M_LIB, the library ID that CreateModelProperty and CreateModelInitialInfo
            // pass to EqualFactory.
            return MuskingumModelDefine.M_LIB;
        }

        /// <summary>
        /// 計算モデルを生成し、そのインスタンスを返す.
        /// </summary>
        /// <param name="csModelKind">生成する計算モデルの種類.</param>
        /// <returns>対応する計算モデルのインスタンス参照先.</returns>
        public override McCalModel CreateCalModel(HySObjectKind csModelKind)
        {
            McCalModel csMdlTemp = null;

            // An unknown kind returns null, which the host takes as "not this factory".
            if (csModelKind.Equals(MuskingumModelDefine.M_KIND))
            {
                // The model casts its state to MuskingumModelCalInfo, so the state object for this
                // kind has to come from CreateCalInfo below.
                csMdlTemp = new MuskingumModel();
            }

            return csMdlTemp;
        }

        /// <summary>
        /// 計算モデルの計算情報領域を生成し、そのインスタンスを返す.
        /// </summary>
        /// <param name="csModelKind">生成する計算情報領域の計算モデル種類.</param>
        /// <returns>対応する計算情報領域のインスタンス参照先.</returns>
        public override McCalInfo CreateCalInfo(HySObjectKind csModelKind)
        {
            McCalInfo csCalInfoTemp = null;

            // Only the kind is checked here, not the library ID, the same as in CreateCalModel.
            if (csModelKind.Equals(MuskingumModelDefine.M_KIND))
            {
                // A fresh state object has every numeric field at zero except the denominator,
                // which starts at 1. SetProperty and Initialize fill in the real values.
                csCalInfoTemp = new MuskingumModelCalInfo();
            }

            return csCalInfoTemp;
        }

        /// <summary>
        /// プロパティ情報を生成し、そのインスタンスを返す.
        /// </summary>
        /// <param name="csLibraryID">生成する計算モデルのライブラリID.</param>
        /// <param name="csModelKind">生成する計算モデルの種類.</param>
        /// <returns>対応するプロパティ情報のインスタンス参照先.</returns>
        public override McCellModelPropertyIF CreateModelProperty(HySID csLibraryID, HySObjectKind csModelKind)
        {
            // 自分のファクトリでなければnullを戻す
            if (!EqualFactory(csLibraryID))	return null;

            if (csModelKind.Equals(MuskingumModelDefine.M_KIND))
            {
                // The set is built with the caller's library ID and the matched kind, and
                // EqualFactory has already accepted that library ID.
                McCellModelPropertyInfo csInfo = new McCellModelPropertyInfo(csLibraryID, csModelKind);

                // Default step of 3600 s, which is one hour in Calculate.
                csInfo.SetStepTime(3600);

                // 時間タイプ情報の登録
                csInfo.SetInfo("m_lArrayNum", (long)100);

                // 汎用属性情報の登録
                csInfo.AddInfoType("m_CoefK", Properties.Resources.STRING_COEF_K_WITH_UOM, McDefine.ValKind.DOUBLE);
                // The key strings "m_CoefK" and "m_CoefX" must match exactly the keys SetProperty
                // passes to GetInfo, or the coefficients it computes will not reflect these
                // entries.
                csInfo.SetInfo("m_CoefK", 1.0);
                csInfo.AddInfoType("m_CoefX", Properties.Resources.STRING_COEF_X, McDefine.ValKind.DOUBLE);
                // Defaults K=1 h and X=0.2 give positive C0, C1 and C2 for a one-hour step.
                csInfo.SetInfo("m_CoefX", 0.2);

                // 流入流量パターン情報：地点のみ
                McTranInfoPattern pattern = csInfo.CreateTranInforPattern(
                    MuskingumModelDefine.IN_DISCHARGE_POINT_PTN,
                    McTranInfoDefine.SINGLE_CELL_SERIAL,
                    Properties.Resources.STRING_DISCHARGE_WITH_UOM) as McTranInfoPattern;
                // Each flow pattern declares one value per cell, and Calculate reads only index 0
                // of it.
                HySDataCharacteristicInCell flowDataCharacteristic = pattern.CreateCellDataCharacteristic(1);
                flowDataCharacteristic.SetDataKind(0, Properties.Resources.STRING_DISCHARGE, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, Properties.Resources.STRING_UOM_M3_PER_S);
                pattern.SetCellDataCharacteristic(flowDataCharacteristic);
                // Inflows are interpolated across the source cell's time span, because the
                // upstream step may differ from this one.
                pattern.SetInterpolateType(HySDefine.InterpolateType.ORGCELLBASE_LR);
                // Registering this pattern ID is what lets ReceiveConnectionCheck accept point
                // inflow links. Any pattern ID it does not list is rejected there.
                csInfo.AddReceivePattern(pattern);

                // 流入流量パターン情報：1次元
                pattern = csInfo.CreateTranInforPattern(
                    MuskingumModelDefine.IN_DISCHARGE_1D_PTN,
                    McTranInfoDefine.D1_CELL_SERIAL,
                    Properties.Resources.STRING_DISCHARGE_WITH_UOM) as McTranInfoPattern;
                // The 1D inflow is read through GetInterpolatedCellD1, and Calculate uses only
                // cell 0, which ReceiveConnectionCheck requires to exist.
                flowDataCharacteristic = pattern.CreateCellDataCharacteristic(1);
                flowDataCharacteristic.SetDataKind(0, Properties.Resources.STRING_DISCHARGE, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, Properties.Resources.STRING_UOM_M3_PER_S);
                pattern.SetCellDataCharacteristic(flowDataCharacteristic);
                // Uses the same interpolation as the point inflow, so both inflow kinds are
                // sampled over the source cell's span in the same way.
                pattern.SetInterpolateType(HySDefine.InterpolateType.ORGCELLBASE_LR);
                csInfo.AddReceivePattern(pattern);

                // 出力流量パターン情報：地点のみ
                pattern = csInfo.CreateTranInforPattern(
                    MuskingumModelDefine.OUT_DISCHARGE_POINT_PTN,
                    McTranInfoDefine.SINGLE_CELL_SERIAL,
                    Properties.Resources.STRING_DISCHARGE_WITH_UOM) as McTranInfoPattern;
                flowDataCharacteristic = pattern.CreateCellDataCharacteristic(1);
                flowDataCharacteristic.SetDataKind(0, Properties.Resources.STRING_DISCHARGE, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, Properties.Resources.STRING_UOM_M3_PER_S);
                pattern.SetCellDataCharacteristic(flowDataCharacteristic);
                // No interpolation type is set on the send patterns. Only the two receive patterns
                // get one.
                csInfo.AddSendPattern(pattern);

                // 出力流量パターン情報：1次元
                pattern = csInfo.CreateTranInforPattern(
                    MuskingumModelDefine.OUT_DISCHARGE_1D_PTN,
                    McTranInfoDefine.D1_CELL_SERIAL,
                    Properties.Resources.STRING_DISCHARGE_WITH_UOM) as McTranInfoPattern;
                flowDataCharacteristic = pattern.CreateCellDataCharacteristic(1);
                flowDataCharacteristic.SetDataKind(0, Properties.Resources.STRING_DISCHARGE, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, Properties.Resources.STRING_UOM_M3_PER_S);
                pattern.SetCellDataCharacteristic(flowDataCharacteristic);
                // DataFusion handles this pattern and the point outflow in one branch and writes
                // the outflow into cell 0 of both.
                csInfo.AddSendPattern(pattern);

                // 出力貯留量更新パターン情報：1次元
                pattern = csInfo.CreateTranInforPattern(
                    MuskingumModelDefine.OUT_MODEL_STATE_1D_PTN,
                    McTranInfoDefine.D1_CELL_SERIAL,
                    Properties.Resources.STRING_MODEL_STATE) as McTranInfoPattern;
                flowDataCharacteristic = pattern.CreateCellDataCharacteristic(1);
                // A single cell is declared here, yet DataFusion can write up to three values when
                // more cells exist.
                flowDataCharacteristic.SetDataKind(0, Properties.Resources.STRING_MODEL_STATE, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, Properties.Resources.STRING_UOM_NONE);
                pattern.SetCellDataCharacteristic(flowDataCharacteristic);
                // SendConnectionCheck rejects a link on this pattern unless it has one dimension
                // and at least one cell.
                csInfo.AddSendPattern(pattern);


                return csInfo;
            }
            else return null;
        }

        /// <summary>
        /// 計算モデルの初期値情報を作成する.
        /// </summary>
        /// <param name="csLibraryID">生成する計算モデルのライブラリID.</param>
        /// <param name="csModelKind">生成する計算モデルの種類.</param>
        /// <returns>対応する初期値情報のインスタンス参照先.</returns>
        public override McPropertyInfoRoot CreateModelInitialInfo(HySID csLibraryID, HySObjectKind csModelKind)
        {
            // Both the library ID and the kind must match. A mismatch on either one returns null.
            if (EqualFactory(csLibraryID) && csModelKind.Equals(MuskingumModelDefine.M_KIND))
            {
                McInitialInfo csInitInfo = new McInitialInfo(csLibraryID, csModelKind);

                // 不要な属性の削除（演算周期の削除
                csInitInfo.RemoveStepTime();

                // 必要なパラメータを与える
                csInitInfo.AddInfoType("m_InitStorage", Properties.Resources.STRING_STORAGE_INIT_WITH_UOM, McDefine.ValKind.DOUBLE);
                // Initialize reads this value as m_InitStorage and copies it into the current
                // storage, so a nonzero default here changes the starting outflow of Calculate.
                csInitInfo.SetInfo("m_InitStorage", 0.0);

                return csInitInfo;
            }
            else return null;
        }

        /// <summary>
        /// 計算モデルのリストを返す.
        /// </summary>
        /// <returns>計算モデルリスト</returns>
        public override HySDataLinkedList GetCalModelInfoList()
        {
            // モデル情報を作成する
            McModelInfo infTemp = new McModelInfo(
                GetFactoryID(), 
                McModelLibraryDefine.DIVISION_CALCULATION_MODEL,
                new HySObjectKind("CAL_RIVER_MODELS"),
                MuskingumModelDefine.M_KIND,
                MuskingumModelDefine.M_NAME);

            // バージョン情報の登録
            infTemp.SetVersionInf(Properties.Resources.STRING_MODEL_VERSION);

            // モデル概要情報の登録
            infTemp.SetSummaryInf(Properties.Resources.STRING_MODEL_SUMMARY);

            // モデル製作者情報の登録
            infTemp.SetCreatorInf(Properties.Resources.STRING_MODEL_CREATOR);

            // 説明用アイコン情報の登録
            infTemp.SetIconName(@"jp.or.talnonix.MuskingumModel_Factory\jp.or.talnonix.MuskingumModel");

            // モデル説明書ファイル情報の登録
            infTemp.SetManualFileName(@"jp.or.talnonix.MuskingumModel_Factory\jp.or.talnonix.MuskingumModel.pdf");

            // リストへの登録
            m_csCalModelInforList.AddLast(infTemp);
            // Each call appends a new entry to the inherited list before returning it. Nothing in
            // this method clears the list first.
            return m_csCalModelInforList;
        }
    }
}
