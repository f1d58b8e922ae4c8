/*
 * Runs a rainfall-to-discharge model that keeps a sliding window of recent rainfall and convolves
 * it with a per-lag response table. SetProperty copies the step time, area and response values
 * from the property info into the shared UnitGraphCalInfo held in m_csCalInfo. Initialize creates
 * the rainfall queue and checks the area, so it must run before Calculate. Each Calculate step
 * sums the rainfall inputs, pushes the sum into the window, convolves, and stores the discharge,
 * which DataFusion then writes to every output cell. GenerateRunoffFunction is static and builds
 * the default response table used by the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.CoreImpl.Tool;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.Interface;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.Interface.HSData;

namespace jp.or.talnonix.UnitGraph
{
	// ==================================================
	// クラス：
	//   UnitGraph
	// 
	// 概要：
	//   Fukunaga法による単位図法モデル
	//
    public class UnitGraph : McStateCalModelBase
    {
        /// <summary>
        /// 入力データチェック(IF(MODEL_ABSTRACT_STATE))
        /// </summary>
        /// <param name="csErrorInf">エラー情報</param>
        /// <param name="lInputDataNum">入力データ数</param>
        /// <param name="csInputCellData">データ受信用IF</param>
        /// <returns>チェック結果[true:正常、false:異常]</returns>
        protected override bool ReceiveConnectionCheck(ref McStructErrorInfo csErrorInf, long lInputDataNum, McReceiveCellDataIF[] csInputCellData)
        {
            // A failed check clears rtn but does not stop the loop, so a single pass records an
            // error for every bad port.
            bool rtn = true;

            // Having no receive port is an error here, while the send side only warns about it.
            if (lInputDataNum == 0)
            {
                csErrorInf.AddCheckErrorData(m_csElement.GetID(), UnitGraphDefine.M_KIND,
                    "No Receive Port");
                rtn = false;
            }
            foreach (McReceiveCellDataIF cell in csInputCellData)
            {
                // A point rainfall pattern is accepted without checking its shape.
                if (cell.GetReceivePatternID().Equals(UnitGraphDefine.IN_RAINFALL_POINT_PTN))
                {
                    ;   // Nothing to do
                }
                else if (cell.GetReceivePatternID().Equals(UnitGraphDefine.IN_RAINFALL_1D_PTN))
                {
                    long vNoCount = 0;
                    long vDataCount = 0;
                    long vlyrCount = 0;
                    long vlstCount = 0;

                    // GetDimension fills the four counts by reference. The 1D pattern passes only
                    // when it is one-dimensional and both vNoCount and vlstCount are at least 1.
                    long dim = cell.GetDimension(ref vNoCount, ref vDataCount, ref vlyrCount, ref vlstCount);
                    if (dim != 1 || vNoCount < 1 || vlstCount < 1)
                    {
                        rtn = false;
                        csErrorInf.AddCheckErrorData(m_csElement.GetID(), UnitGraphDefine.M_KIND,
                            "Unexpected receive pattern. (Received from " + cell.GetUpperElementID().ToString() + ")");
                    }
                }
                else
                {
                    // Any other pattern ID is rejected, and the message names the upstream
                    // element.
                    rtn = false;
                    csErrorInf.AddCheckErrorData(m_csElement.GetID(), UnitGraphDefine.M_KIND,
                        "Unexpected receive pattern. (Received from " + cell.GetUpperElementID().ToString() + ")");
                }
            }

            return rtn;
        }
        /// <summary>
        /// 出力データチェック(IF(MODEL_ABSTRACT_STATE))
        /// </summary>
        /// <param name="csErrorInf">エラー情報</param>
        /// <param name="lOutputDataNum">出力データ数</param>
        /// <param name="csOutputCellData">データ送信用IF</param>
        /// <returns>チェック結果[true:正常、false:異常]</returns>
        protected override bool SendConnectionCheck(ref McStructErrorInfo csErrorInf, long lOutputDataNum, McSendCellDataIF[] csOutputCellData)
        {
            bool rtn = true;

            // Having no send port only adds a warning and leaves rtn true, so the model may still
            // run with no outputs.
            if (lOutputDataNum == 0)
            {
                csErrorInf.AddCheckWarningData(GetID(), UnitGraphDefine.M_KIND,
                    "No send port.");
            }
            foreach (McSendCellDataIF cell in csOutputCellData)
            {
                if (cell.GetSendPatternID().Equals(UnitGraphDefine.OUT_DISCHARGE_POINT_PTN))
                {
                    ;   // Nothing to do
                }
                else if (cell.GetSendPatternID().Equals(UnitGraphDefine.OUT_DISCHARGE_1D_PTN))
                {
                    long vNoCount = 0;
                    long vDataCount = 0;
                    long vlyrCount = 0;
                    long vlstCount = 0;

                    long dim = cell.GetDimension(ref vNoCount, ref vDataCount, ref vlyrCount, ref vlstCount);
                    // This is the same shape rule as for the 1D receive pattern.
                    if (dim != 1 || vNoCount < 1 || vlstCount < 1)
                    {
                        rtn = false;
                        csErrorInf.AddCheckErrorData(GetID(), UnitGraphDefine.M_KIND,
                            "Unexpected send pattern. (Send to " + cell.GetLowerElementID().ToString() + ")");
                    }
                }
                else
                {
                    rtn = false;
                    csErrorInf.AddCheckErrorData(GetID(), UnitGraphDefine.M_KIND,
                        "Unexpected send pattern. (Send to " + cell.GetLowerElementID().ToString() + ")");
                }
            }

            return rtn;
        }

        /// <summary>
        /// モデルの初期化(IF(MODEL_INITIAL))
        /// </summary>
        /// <param name="csInitialData">モデルの初期条件情報</param>
        /// <param name="lInputDataNum">入力データ数</param>
        /// <param name="csInputCellData">データ受信用IF</param>
        /// <returns>正常終了:true、異常終了:false</returns>
        protected override bool Initialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            UnitGraphCalInfo work = m_csCalInfo as UnitGraphCalInfo;
            // A new queue replaces any earlier one, so every Initialize starts with an empty
            // rainfall history.
            work.m_PrecipArray = new Queue<double>(UnitGraphCalInfo.RecordSize);    // 畳み込み積分用の降水量データ

            // 物理パラメータの妥当性チェック
            McStructErrorInfo csErrorInfo = null;
            // csErrorInfo is null, so CheckParameters only logs a failure. Because &&
            // short-circuits, CheckVariables is skipped when the parameters fail.
            return (CheckParameters(ref csErrorInfo) && CheckVariables(ref csErrorInfo));
        }
        /// <summary>
        /// オンラインモデルの初期化(IF(MODEL_ABSTRACT))
        /// </summary>
        /// <param name="csInitialData">モデルの初期条件情報</param>
        /// <param name="lInputDataNum">入力データ数</param>
        /// <param name="csInputCellData">データ受信用IF</param>
        /// <returns>正常終了:true、異常終了:false</returns>
        protected override bool OnlineInitialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            // Online initialization does no work and always reports success.
            return true;
        }

        /// <summary>
        /// データ計算処理(IF(MODEL_ABSTRACT_STATE))
        /// </summary>
        /// <param name="lInputDataNum">入力データ数</param>
        /// <param name="csInputCellData">データ受信用IF</param>
        /// <returns>終了コード</returns>
        protected override long Calculate(long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            UnitGraphCalInfo work = m_csCalInfo as UnitGraphCalInfo;

            //-----------------------------------------------------
            // 1) Get inflow
            double dt = work.m_TimeStep / 3600.0;   // Time Step (s -> h)
            // The rainfall from every connected input is added together. Cells whose pattern ID
            // matches neither rainfall pattern contribute nothing.
            double rainIn = 0.0;
            foreach (McReceiveCellDataIF cell in csInputCellData)
            {
                if (cell.GetReceivePatternID().Equals(UnitGraphDefine.IN_RAINFALL_POINT_PTN))
                {
                    // Only item 0 of the interpolated cell is read.
                    HySCellData cellData = cell.GetInterpolatedCell(0);
                    rainIn += cell.Data(cellData, 0);
                }
                else if (cell.GetReceivePatternID().Equals(UnitGraphDefine.IN_RAINFALL_1D_PTN))
                {
                    HySCellData[] cells1d = cell.GetInterpolatedCellD1();
                    // For a 1D input, only item 0 of the first cell in the array is used.
                    rainIn += cell.Data(cells1d[0], 0);
                }
            }

            //-----------------------------------------------------
            // 2) Add rainIn to array
            if (work.m_PrecipArray.Count == UnitGraphCalInfo.RecordSize)
            {
                // Dropping the oldest value before enqueueing caps Count at RecordSize, so the
                // window never grows past the response table's length.
                work.m_PrecipArray.Dequeue();
            }
            work.m_PrecipArray.Enqueue(rainIn);

            //-----------------------------------------------------
            // 3) Calculate
            double qLocal = 0.0;
            // The queue enumerates from oldest to newest, and ii counts down from Count-1. The
            // newest rainfall therefore pairs with m_RunoffFunction[0]. Example: a queue holding
            // r0, r1, r2 (oldest first) gives r0*f[2] + r1*f[1] + r2*f[0].
            int ii = work.m_PrecipArray.Count - 1;
            foreach (double precip in work.m_PrecipArray)
            {
                qLocal += precip * work.m_RunoffFunction[ii];            // Rainfall "rate" * Runoff function
                ii--;
            }
            // m_TimeStep is in seconds and dt is in hours. Example: a 3600 s step gives dt = 1.0,
            // so the sum is unchanged.
            qLocal *= dt;   // Multiply timestep

            // The result is kept in the shared info until DataFusion sends it. An area of 0 makes
            // the discharge zero.
            work.m_DischargeTotal = qLocal * work.m_Area;

            // Calculate always returns 0.
            return 0;	// 正常終了
        }
        ///********************************************************************

        /// <summary>
        /// 計算結果伝送(IF(MODEL_ABSTRACT_STATE))
        /// </summary>
        /// <param name="lOutputDataNum">出力データ数</param>
        /// <param name="csOutputCellData">データ送信用IF</param>
        /// <returns>終了コード</returns>
        protected override long DataFusion(long lOutputDataNum, ref McSendCellDataIF[] csOutputCellData)
        {
            UnitGraphCalInfo work = m_csCalInfo as UnitGraphCalInfo;

            // データ変換・送信
            foreach (McSendCellDataIF cell in csOutputCellData)
            {
                // The same total goes into item 0 of the first cell of every output, whether its
                // pattern is point or 1D.
                HySCellData[] cells1d = cell.PrepareSendCellD1();

                cells1d[0].m_dData[0] = work.m_DischargeTotal;
            }
            return (0);	// 正常終了
        }
        ///********************************************************************

        /// <summary>
        /// オフラインモデルの物理パラメータの受け渡し(IF(MODEL_OFFLINE))
        /// </summary>
        /// <param name="csCellMdlPropertyInfo">物理パラメータ情報</param>
        /// <returns>実行結果[true:正常、false:異常]</returns>
        public override bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            UnitGraphCalInfo work = m_csCalInfo as UnitGraphCalInfo;

            // Any property object that is not McCellModelPropertyInfo makes this return false and
            // leaves all fields unchanged.
            McCellModelPropertyInfo propertyInfo = csCellMdlPropertyInfo as McCellModelPropertyInfo;

            if (propertyInfo != null)
            {
                // The same step time in seconds feeds both the framework's time step and
                // m_TimeStep, which Calculate converts to hours.
                m_csDltTime = new HySTime(propertyInfo.GetStepTime());
                work.m_TimeStep = propertyInfo.GetStepTime();
                // GetInfo writes the stored value directly into the field through the ref
                // argument.
                propertyInfo.GetInfo("m_Area", ref work.m_Area);
                for (int ii = 0; ii < UnitGraphCalInfo.RecordSize; ii++)
                {
                    // Keys run from m_RunoffFunc_0 to m_RunoffFunc_{RecordSize-1}. They are the
                    // same names the factory registers, and value ii fills m_RunoffFunction[ii].
                    string varName = string.Format("m_RunoffFunc_{0}", ii);
                    propertyInfo.GetInfo(varName, ref work.m_RunoffFunction[ii]);
                }

                return (true);
            }
            else
            {
                return (false);
            }
        }

        /// <summary>
        /// オンラインモデルの物理パラメータの受け渡し(IF(MODEL_ONLINE))
        /// </summary>
        /// <param name="csCellMdlPropertyInfo">物理パラメータ情報</param>
        /// <returns>実行結果[true:正常、false:異常]</returns>
        public override bool SetOnlineProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            // Only the type of the argument is checked, and no values are copied.
            bool rtn = false;

            McCellModelPropertyInfo propertyInfo = csCellMdlPropertyInfo as McCellModelPropertyInfo;
            if (propertyInfo != null)
            {
                rtn = true;
            }
            return rtn;
        }

        /// <summary>
        /// 変数の妥当性チェック
        /// </summary>
        /// <param name="csErrorInfo">エラー情報</param>
        /// <returns>true:正常 , false:不正</returns>
        private bool CheckVariables(ref McStructErrorInfo csErrorInfo)
        {
            // No variables are checked, so this always succeeds.
            bool bRet = true;

            return (bRet);
        }
        /// <summary>
        /// 物理パラメータの妥当性チェック
        /// </summary>
        /// <param name="csErrorInfo">エラー情報</param>
        /// <returns>true:正常 , false:不正</returns>
        private bool CheckParameters(ref McStructErrorInfo csErrorInfo)
        {
            UnitGraphCalInfo work = m_csCalInfo as UnitGraphCalInfo;

            bool bRet = true;
            // Only a negative area is rejected. Zero passes, and the response values are not
            // checked at all.
            if (work.m_Area < 0.0)
            {
                // An error entry is added only when the caller supplies error info. The log line
                // below is written in either case.
                if (csErrorInfo != null)
                {
                    csErrorInfo.AddCheckErrorData(m_csElement.GetID(), UnitGraphDefine.M_KIND, Properties.Resources.STRING_AREA_OUT_OF_RANGE);
                }
                McLog.DebugOut(this.GetSimulationTime(), GetID(), McLog.SYSTEM, " SetProperty Exception Catch", " in (" + this.ToString() + ") :: " + Properties.Resources.STRING_AREA_OUT_OF_RANGE);
                bRet = false;
            }
            return (bRet);
        }

        /// <summary>
        /// Each entry is (1/3.6) * alpha^(n+1) / n! * (dt*ii)^n * exp(-alpha*dt*ii). Example with
        /// the factory defaults alpha=1/3, n=1, dt=1: f[0]=0 and f[3]=(1/3.6)*(1/9)*3*e^-1, about
        /// 0.0341, which is where this curve peaks because t*exp(-t/3) is largest at t=3. With n=0,
        /// Math.Pow(0,0) is 1, so f[0]=alpha/3.6.
        /// </summary>
        public static double[] GenerateRunoffFunction(double alpha, int n, double dt, int arraySize)
        {
            double[] func = new double[arraySize];
            for (int ii = 0; ii < arraySize; ii++)
            {
                func[ii] = (1.0 / 3.6) * Math.Pow(alpha, n + 1) / Factorial(n) * Math.Pow(dt * ii, n) * Math.Exp(-alpha * dt * ii);

            }
            return func;
        }

        /// <summary>
        /// This is a lookup for 0 through 10 only. Any other n, including a negative one, throws
        /// ArgumentOutOfRangeException, which limits the shape parameter GenerateRunoffFunction
        /// accepts.
        /// </summary>
        private static int Factorial(int i)
        {
            switch (i)
            {
                case 0:
                    return 1;
                case 1:
                    return 1;
                case 2:
                    return 2;
                case 3:
                    return 6;
                case 4:
                    return 24;
                case 5:
                    return 120;
                case 6:
                    return 720;
                case 7:
                    return 5040;
                case 8:
                    return 40320;
                case 9:
                    return 362880;
                case 10:
                    return 3628800;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    };
}
