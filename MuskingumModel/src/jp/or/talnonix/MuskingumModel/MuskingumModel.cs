/*
 * Routes a discharge through one reach with the Muskingum method, as a state-calculation cell
 * model. SetProperty reads the step time and the K and X parameters and derives the routing
 * coefficients into the MuskingumModelCalInfo held in m_csCalInfo. Initialize resets the flows,
 * loads the initial storage and checks those coefficients, so it relies on SetProperty having
 * filled them first. Each Calculate sums the inflow from all recognised receive ports and advances
 * outflow and storage one step, and DataFusion then writes those stored results to the send ports.
 * The two connection checks validate only port patterns and dimensions.
 */
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.CoreImpl.Tool;
using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.Interface.HSData;
using System;

namespace jp.or.talnonix.MuskingumModel
{
    /// <summary>
    /// モデル本体
    /// </summary>
    public class MuskingumModel : McStateCalModelBase
    {
        /// <summary>
        /// データ受け取り時の接続確認を行うチェック関数.
        /// </summary>
        /// <param name="csErrorInf">エラー時に記述するエラー情報への参照.</param>
        /// <param name="lInputDataNum">入力ポート数.</param>
        /// <param name="csInputCellData">入力ポート情報へのインスタンス配列.</param>
        /// <returns></returns>
        protected override bool ReceiveConnectionCheck(ref McStructErrorInfo csErrorInf, long lInputDataNum, McReceiveCellDataIF[] csInputCellData)
        {
            // Each failing check below clears the result, but the loop keeps going, so every bad
            // port is reported in one pass rather than stopping at the first.
            bool isResult = true;

            // 入力ポート数の確認
            if (lInputDataNum == 0)
            {
                // 入力ポートが接続されていない
                csErrorInf.AddCheckErrorData(m_csElement.GetID(),
                    MuskingumModelDefine.M_KIND, "No Receive Port");
                // A model without any receive port is an error here, whereas a missing send port
                // only raises a warning in SendConnectionCheck.
                isResult = false;
            }

            // 入力ポート情報により、対応する処理を行う。
            foreach (McReceiveCellDataIF csReceiveCellDataIF in csInputCellData)
            {
                // 流量入力データ
                if (csReceiveCellDataIF.GetReceivePatternID().Equals(MuskingumModelDefine.IN_DISCHARGE_POINT_PTN))
                {
                    // 特に接続確認は行わない
                }
                // 流量入力データ（1次元）
                else if (csReceiveCellDataIF.GetReceivePatternID().Equals(MuskingumModelDefine.IN_DISCHARGE_1D_PTN))
                {
                    // GetDimension fills these by reference; the port passes only when it reports
                    // one dimension and both dataKit and dataK are at least 1, so dim 1 with
                    // dataKit 1 and dataK 3 passes while dataK 0 fails.
                    long dataKit = 0, dataI = 0, dataJ = 0, dataK = 0;
                    long dim = csReceiveCellDataIF.GetDimension(ref dataKit, ref dataI, ref dataJ, ref dataK);

                    if ((dim != 1) || (dataKit < 1) || (dataK < 1))
                    {
                        isResult = false;
                        csErrorInf.AddCheckErrorData(m_csElement.GetID(),
                            MuskingumModelDefine.M_KIND, "Unexpected receive pattern. " +
                            "(Received from " + csReceiveCellDataIF.GetUpperElementID() + ")");
                    }
                }
                else
                {
                    // Any pattern other than the two discharge inputs is rejected, and the
                    // upstream element is named so the mismatched link can be traced.
                    isResult = false;
                    csErrorInf.AddCheckErrorData(m_csElement.GetID(),
                        MuskingumModelDefine.M_KIND, "Unexpected receive pattern. " +
                        "(Received from " + csReceiveCellDataIF.GetUpperElementID() + ")");
                }
            }

            return isResult;
        }

        /// <summary>
        /// データ送信時の接続確認を行うチェック関数.
        /// </summary>
        /// <param name="csErrorInf">エラー時に記述するエラー情報への参照.</param>
        /// <param name="lOutputDataNum">出力ポート数.</param>
        /// <param name="csOutputCellData">出力ポート情報へのインスタンス配列.</param>
        /// <returns></returns>
        protected override bool SendConnectionCheck(ref McStructErrorInfo csErrorInf, long lOutputDataNum, McSendCellDataIF[] csOutputCellData)
        {
            // Send checks mirror the receive checks, except that an empty set of send ports leaves
            // the result true.
            bool isResult = true;

            // 出力ポート数の確認
            if (lOutputDataNum == 0)
            {
                // 出力ポートが接続されていない
                csErrorInf.AddCheckWarningData(this.GetID(),
                    MuskingumModelDefine.M_KIND, "No send port.");
            }

            // 出力ポート情報により、対応する処理を行う。
            foreach (McSendCellDataIF csSendCellDataIF in csOutputCellData)
            {
                // 流出出力データ
                if (csSendCellDataIF.GetSendPatternID().Equals(MuskingumModelDefine.OUT_DISCHARGE_POINT_PTN))
                {
                    // 特に接続確認は行わない
                }
                // 流出出力データ（1次元）
                else if (csSendCellDataIF.GetSendPatternID().Equals(MuskingumModelDefine.OUT_DISCHARGE_1D_PTN))
                {
                    // Discharge and state outputs share the same one-dimensional requirement:
                    // dimension 1 and dataKit and dataK of at least 1.
                    long dataKit = 0, dataI = 0, dataJ = 0, dataK = 0;
                    long dim = csSendCellDataIF.GetDimension(ref dataKit, ref dataI, ref dataJ, ref dataK);

                    if ((dim != 1) || (dataKit < 1) || (dataK < 1))
                    {
                        isResult = false;
                        csErrorInf.AddCheckErrorData(this.GetID(),
                            MuskingumModelDefine.M_KIND, "Unexpected send pattern. " +
                            "(Send to " + csSendCellDataIF.GetLowerElementID() + ")");
                    }
                }
                // 状態出力データ（1次元）
                else if (csSendCellDataIF.GetSendPatternID().Equals(MuskingumModelDefine.OUT_MODEL_STATE_1D_PTN))
                {
                    long dataKit = 0, dataI = 0, dataJ = 0, dataK = 0;
                    long dim = csSendCellDataIF.GetDimension(ref dataKit, ref dataI, ref dataJ, ref dataK);

                    if ((dim != 1) || (dataKit < 1) || (dataK < 1))
                    {
                        isResult = false;
                        csErrorInf.AddCheckErrorData(this.GetID(),
                            MuskingumModelDefine.M_KIND, "Unexpected send pattern. " +
                            "(Send to " + csSendCellDataIF.GetLowerElementID() + ")");
                    }
                }
                else
                {
                    // Only the three send patterns defined in MuskingumModelDefine are accepted.
                    isResult = false;
                    csErrorInf.AddCheckErrorData(this.GetID(),
                        MuskingumModelDefine.M_KIND, "Unexpected send pattern. " +
                        "(Send to " + csSendCellDataIF.GetLowerElementID() + ")");
                }
            }

            return isResult;
        }

        /// <summary>
        /// 初期化処理.
        /// 計算モデルの初期化を行う。
        /// </summary>
        /// <param name="csInitialData">初期化に指定するデータ</param>
        /// <param name="lInputDataNum">入力バッファ数</param>
        /// <param name="csInputCellData">入力バッファに格納されたデータ</param>
        /// <returns>初期化可否</returns>
        protected override bool Initialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            // The cast relies on m_csCalInfo being a MuskingumModelCalInfo; otherwise csCalInfo is
            // null and the next assignment throws.
            MuskingumModelCalInfo csCalInfo = m_csCalInfo as MuskingumModelCalInfo;

            // 計算情報を初期化
            csCalInfo.m_DischargeUpper = 0.0;
            // Flows start at zero, so the first Calculate step draws only on the initial storage
            // and the new inflow.
            csCalInfo.m_DischargeLower = 0.0;
            csCalInfo.m_Storage = 0.0;
            csCalInfo.m_InitStorage = 0.0;

            // モデルの初期情報を取得
            McPropertyInfo csMdlInitInfo = csInitialData as McPropertyInfo;
            // Without a McPropertyInfo as initial data, storage stays at 0.0; otherwise the
            // m_InitStorage entry becomes both the kept initial value and the current storage.
            if (csMdlInitInfo != null)
            {
                // 貯留量
                csMdlInitInfo.GetInfo("m_InitStorage", ref csCalInfo.m_InitStorage);

                // 現在貯留量に値を代入
                csCalInfo.m_Storage = csCalInfo.m_InitStorage;
            }

            // パラメータの値をチェック
            McStructErrorInfo csErrorInfo = null;
            // CheckParameters reads the coefficients computed by SetProperty; because &&
            // short-circuits, CheckVariables runs only when that check passes.
            return CheckParameters(ref csErrorInfo) && CheckVariables(ref csErrorInfo);
        }

        /// <summary>
        /// 初期化処理.
        /// 計算モデルの初期化を行う。
        /// </summary>
        /// <param name="csInitialData">初期化に指定するデータ</param>
        /// <param name="lInputDataNum">入力バッファ数</param>
        /// <param name="csInputCellData">入力バッファに格納されたデータ</param>
        /// <returns>初期化可否</returns>
        protected override bool OnlineInitialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            // Online initialization leaves the current flows and storage untouched and always
            // reports success.
            return true;
        }

        /// <summary>
        /// モデルの計算処理
        /// </summary>
        /// <param name="lInputDataNum">入力バッファ数.</param>
        /// <param name="csInputCellData">入力バッファに格納されたデータ.</param>
        /// <returns>計算を行うことができたか？　できた場合は0、できなかった場合は0以外.</returns>
        protected override long Calculate(long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            MuskingumModelCalInfo csCalInfo = m_csCalInfo as MuskingumModelCalInfo;
            // Inflows from all recognised ports are added together, so two upstream points giving
            // 3.0 and 2.0 yield qIn 5.0; ports with other patterns add nothing, and with no ports
            // qIn stays 0.
            double qIn = 0.0;

            // 入力ポート情報により、対応する処理を行う。
            foreach (McReceiveCellDataIF csReceiveCellData in csInputCellData)
            {
                // 入力：流入データ (地点データ)
                if (csReceiveCellData.GetReceivePatternID().Equals(MuskingumModelDefine.IN_DISCHARGE_POINT_PTN))
                {
                    // セルデータ特性の取得
                    HySCellData csReceiveData = csReceiveCellData.GetInterpolatedCell(0);

                    // A point input holds a single value: the first data item of the interpolated
                    // cell at index 0.
                    qIn += csReceiveCellData.Data(csReceiveData, 0);
                }
                // 入力：流入データ (1次元モデル)
                else if (csReceiveCellData.GetReceivePatternID().Equals(MuskingumModelDefine.IN_DISCHARGE_1D_PTN))
                {
                    // セルデータ特性の取得
                    HySCellData[] csReceiveData = csReceiveCellData.GetInterpolatedCellD1();

                    // For a one-dimensional input only the first cell is taken.
                    qIn += csReceiveCellData.Data(csReceiveData[0], 0);
                }
            }

            // モデルの計算処理
            {
                double dischargeLower = csCalInfo.m_TimeStepInH * csCalInfo.m_CoefCDenominator * (csCalInfo.m_DischargeUpper - csCalInfo.m_DischargeLower) +
                                        2.0 * csCalInfo.m_CoefCDenominator * csCalInfo.m_Storage +
                                        (csCalInfo.m_TimeStepInH - 2.0 * csCalInfo.m_CoefK * csCalInfo.m_CoefX) * 
                                        csCalInfo.m_CoefCDenominator *
                                        qIn;
                // The new outflow is computed from the old values first; only then are inflow,
                // outflow and storage overwritten.
                csCalInfo.m_DischargeUpper = qIn;
                csCalInfo.m_DischargeLower = dischargeLower;
                // Storage follows S = K*(X*I + (1-X)*O); in the example 2*(0.2*5 + 0.8*5) = 10, so
                // a steady inflow leaves the state unchanged.
                csCalInfo.m_Storage = csCalInfo.m_CoefK * (csCalInfo.m_CoefX * qIn + (1.0 - csCalInfo.m_CoefX) * dischargeLower);
            }

            // Zero signals success, and no path here returns a failure code.
            return 0;
        }

        /// <summary>
        /// 出力データの計算処理
        /// </summary>
        /// <param name="lOutputDataNum">出力バッファ数.</param>
        /// <param name="csOutputCellData">出力バッファに格納されたデータ.</param>
        /// <returns>出力データを格納することができたか? できた場合は0、できなかった場合は0以外.</returns>
        protected override long DataFusion(long lOutputDataNum, ref McSendCellDataIF[] csOutputCellData)
        {
            MuskingumModelCalInfo csCalInfo = m_csCalInfo as MuskingumModelCalInfo;

            // 出力ポート情報により、対応する処理を行う。
            foreach (McSendCellDataIF csSendCellData in csOutputCellData)
            {
                // 出力：流出量データ (地点データ)
                if (csSendCellData.GetSendPatternID().Equals(MuskingumModelDefine.OUT_DISCHARGE_POINT_PTN) ||
                    csSendCellData.GetSendPatternID().Equals(MuskingumModelDefine.OUT_DISCHARGE_1D_PTN))
                {
                    // セルデータ特性の取得
                    HySCellData[] csSendData = csSendCellData.PrepareSendCellD1();

                    // Point and one-dimensional discharge outputs are both filled through
                    // PrepareSendCellD1, writing the latest outflow into the first value of the
                    // first cell.
                    csSendData[0].m_dData[0] = csCalInfo.m_DischargeLower;
                }
                // 出力：モデルの状態 (1次元モデル)
                else if (csSendCellData.GetSendPatternID().Equals(MuskingumModelDefine.OUT_MODEL_STATE_1D_PTN))
                {
                    // セルデータ特性の取得
                    HySCellData[] csSendData = csSendCellData.PrepareSendCellD1();

                    // State cells are filled in a fixed order (outflow, upstream inflow, storage)
                    // up to the array length, so a two-cell array gets only the two flows and
                    // cells past the third are left untouched.
                    int i = 0;

                    // 流出量
                    if (csSendData.Length > i)
                    {
                        csSendData[i].m_dData[0] = csCalInfo.m_DischargeLower;
                        i++;
                    }
                    // 上端流量
                    if (csSendData.Length > i)
                    {
                        csSendData[i].m_dData[0] = csCalInfo.m_DischargeUpper;
                        i++;
                    }
                    // 貯留量
                    if (csSendData.Length > i)
                    {
                        csSendData[i].m_dData[0] = csCalInfo.m_Storage;
                        i++;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// プロパティ情報の変更.
        /// </summary>
        /// <param name="csCellMdlPropertyInfo">変更後プロパティ情報.</param>
        /// <returns></returns>
        public override bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            MuskingumModelCalInfo csCalInfo = m_csCalInfo as MuskingumModelCalInfo;

            // プロパティ情報をキャストする
            McCellModelPropertyInfo csCellMdlProperty =
                csCellMdlPropertyInfo as McCellModelPropertyInfo;

            // キャスト後、nullならばエラー
            if (csCellMdlProperty != null)
            {
                // セルの計算間隔を取得
                m_csDltTime = new HySTime(csCellMdlProperty.GetStepTime());
                // The step time is kept both as given and divided by 3600, so a step of 3600
                // becomes 1.0; K is combined with the converted value, so the two must be in the
                // same unit.
                csCalInfo.m_TimeStep = csCellMdlProperty.GetStepTime();
                csCalInfo.m_TimeStepInH = csCalInfo.m_TimeStep / 3600;

                // 必要情報を取得
                csCellMdlProperty.GetInfo("m_CoefK", ref csCalInfo.m_CoefK);
                csCellMdlProperty.GetInfo("m_CoefX", ref csCalInfo.m_CoefX);

                // 計算用係数を求める
                csCalInfo.m_CoefCDenominator = 1 / (2.0 * csCalInfo.m_CoefK * (1 - csCalInfo.m_CoefX) + csCalInfo.m_TimeStepInH);
                // D = 1/(2K(1-X) + Δt) is the shared denominator; with K 2, X 0.2 and Δt 1 it is
                // 1/4.2, giving C0 0.2/4.2, C1 1.8/4.2 and C2 2.2/4.2. Calculate works from D
                // directly, while C0, C1 and C2 feed the sum check in CheckParameters.
                csCalInfo.m_CoefC0 = (csCalInfo.m_TimeStepInH - 2.0 * csCalInfo.m_CoefK * csCalInfo.m_CoefX) * csCalInfo.m_CoefCDenominator;
                csCalInfo.m_CoefC1 = (csCalInfo.m_TimeStepInH + 2.0 * csCalInfo.m_CoefK * csCalInfo.m_CoefX) * csCalInfo.m_CoefCDenominator;
                csCalInfo.m_CoefC2 = (2.0 * csCalInfo.m_CoefK * (1 - csCalInfo.m_CoefX) - csCalInfo.m_TimeStepInH) * csCalInfo.m_CoefCDenominator;

                return true;
            }
            // A property object of another type leaves the step time and coefficients unchanged
            // and reports failure.
            return false;
        }

        /// <summary>
        /// オンライン更新用プロパティの変更.
        /// </summary>
        /// <param name="csCellMdlPropertyInfo">変更後プロパティ情報.</param>
        /// <returns>プロパティが変更できるか？　できるならtrue.</returns>
        public override bool SetOnlineProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            bool isResult = false;

            // プロパティ情報をキャストする
            McCellModelPropertyInfo csCellMdlProperty =
                csCellMdlPropertyInfo as McCellModelPropertyInfo;

            // キャスト後、nullならばエラー
            if (csCellMdlProperty != null)
            {
                // Only the property type is checked; no value is applied during an online update.
                isResult = true;
            }

            return isResult;
        }

        private bool CheckVariables(ref McStructErrorInfo csErrorInfo)
        {
            // No state variables are validated, so this always passes.
            return true;
        }

        private bool CheckParameters(ref McStructErrorInfo csErrorInfo)
        {
            MuskingumModelCalInfo csCalInfo = m_csCalInfo as MuskingumModelCalInfo;
            bool isResult = true;
            // The three coefficients share D, so their sum reduces to (Δt + 2K(1-X))*D, which is 1
            // for any finite nonzero D; the 0.01 tolerance absorbs rounding, and a sum of 0 from
            // coefficients never set by SetProperty fails.
            if ( System.Math.Abs(csCalInfo.m_CoefC0 + csCalInfo.m_CoefC1 + csCalInfo.m_CoefC2 - 1.0) > 0.01 )
            {
                // The error list is optional; Initialize passes null, so on that path only the
                // debug log below records the failure.
                if(csErrorInfo != null)
                {
                    csErrorInfo.AddCheckErrorData(m_csElement.GetID(), MuskingumModelDefine.M_KIND, Properties.Resources.STRING_COEFS_OF_C_INVALID);
                }
                McLog.DebugOut(GetSimulationTime(), this.GetID(), McLog.SYSTEM, 
                    " SetProperty Exception Catch", 
                    " in (" + this.ToString() + ") :: " +  Properties.Resources.STRING_COEFS_OF_C_INVALID);
                isResult = false;
            }
            return isResult;
        }
    }
}
