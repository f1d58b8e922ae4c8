/*
 * Runs a storage-function river element inside a model framework. Each step sums the inflow of all
 * input ports, routes it with NonLnStfn.nlsf, and sends the lagged outflow, current outflow and
 * storage. All state lives in the calculation info bound by SetProperty, so SetProperty must run
 * before Initialize, ReadyCalculation and Calculate. Initialize sets the starting flows,
 * ReadyCalculation derives the starting storage from them, and each Calculate rolls its results
 * into the previous-step fields of the next call. A time-keyed history delays the sent outflow by
 * m_dTlz hours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.CoreImpl.Tool;
using CommonMP.HYSSOP.Interface.HSData;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.CoreImpl.HSTools;

namespace jp.or.talnonix.StorageFunctionRiver
{
    public class StorageFunctionRiver : McStateCalModelBase
    {
        /// <summary>
        /// The framework's calculation info cast to this model's type in SetProperty; its CopyInfo
        /// copies each value kept between steps.
        /// </summary>
        private StorageFunctionRiverCalInfo m_csSFRInf;

        /// <summary>
        /// Fails when there is no input or when any input port fails its check.
        /// </summary>
        override protected bool ReceiveConnectionCheck(ref McStructErrorInfo csErrorInf, long lInputDataNum, McReceiveCellDataIF[] csInputCellData)
        {
            bool bRtn = true;

            if (lInputDataNum == 0)
            {
                csErrorInf.AddCheckErrorData(m_csElement.GetID(), StorageFunctionRiverDefine.SFR_MODEL_KIND, "No Receive Port");
                bRtn = false;
            }
            for (long i = 0; i < lInputDataNum; i++)
            {
                // InFlow ports must report at least one element in the first dimension. InFlow_P
                // ports pass unchecked, though Calculate still adds their first value to the
                // inflow.
                if (StorageFunctionRiverDefine.INFLOW.Equals(csInputCellData[i].GetReceivePatternID()))
                {
                    //データ数の取得
                    long lDim = -1;
                    long lDim2 = -1;
                    long lDim3 = -1;
                    long lDim4 = -1;
                    csInputCellData[i].GetDimension(ref lDim, ref lDim2, ref lDim3, ref lDim4);

                    //データレングス
                    if (lDim < 1)
                    {
                        bRtn = false;
                        csErrorInf.AddCheckErrorData(this.GetID(), StorageFunctionRiverDefine.SFR_MODEL_KIND, "Cell Dimension is too short. (Send To " + csInputCellData[i].GetUpperElementID().ToString() + ")");
                    }
                }
                else if (StorageFunctionRiverDefine.INFLOW_P.Equals(csInputCellData[i].GetReceivePatternID()))
                {
                }
                else
                {
                    bRtn = false;
                    csErrorInf.AddCheckErrorData(m_csElement.GetID(), StorageFunctionRiverDefine.SFR_MODEL_KIND, "Unexpected receive data type. (Received from " + csInputCellData[i].GetUpperElementID().ToString() + ")");
                }
            }

            return bRtn;
        }

        override protected bool SendConnectionCheck(ref McStructErrorInfo csErrorInf, long lOutputDataNum, McSendCellDataIF[] csOutputCellData)
        {
            bool bRtn = true;

            // A missing send port is only a warning and leaves the result true.
            if (lOutputDataNum == 0)
            {
                csErrorInf.AddCheckWarningData(this.GetID(), StorageFunctionRiverDefine.SFR_MODEL_KIND, "No send port.");
            }

            for (long i = 0; i < lOutputDataNum; i++)
            {
                if (StorageFunctionRiverDefine.OUTFLOW.Equals(csOutputCellData[i].GetSendPatternID()))
                {

                    m_csSFRInf.m_lOutPutPortNum++;
                    //データ数の取得
                    long lDim = -1;
                    long lDim2 = -1;
                    long lDim3 = -1;
                    long lDim4 = -1;
                    csOutputCellData[i].GetDimension(ref lDim, ref lDim2, ref lDim3, ref lDim4);

                    //データレングス
                    if (lDim < 1)
                    {
                        bRtn = false;
                        csErrorInf.AddCheckErrorData(this.GetID(), StorageFunctionRiverDefine.SFR_MODEL_KIND, "Cell Dimension is too short. (Send To " + csOutputCellData[i].GetLowerElementID().ToString() + ")");
                    }
                }
                else if (StorageFunctionRiverDefine.OUTFLOW_P.Equals(csOutputCellData[i].GetSendPatternID()))
                {
                }
                else
                {
                    bRtn = false;
                    csErrorInf.AddCheckErrorData(this.GetID(), StorageFunctionRiverDefine.SFR_MODEL_KIND, "Unexpected send data type.");
                }

            }

            return bRtn;
        }

        //主に使用するのはパラメータ。入力ポート情報を参照することも可能
        override protected bool Initialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {

            bool bRtn = false;

            // Starting flows are read only from an McInitialInfo; otherwise the method returns
            // false but still sets up the history and clock below.
            McInitialInfo tmpInfo = csInitialData as McInitialInfo;
            if (null != tmpInfo)
            {
                bRtn = true;
                Double tmpInitOutFlow = 0;
                Double tmpInitInFlow = 0;
                tmpInfo.GetInfo("m_dInitFlow_In", ref tmpInitInFlow);
                tmpInfo.GetInfo("m_dInitFlow_Out", ref tmpInitOutFlow);
                
                m_csSFRInf.m_dQin = tmpInitInFlow;
                // Both outflow fields start at the initial outflow: ReadyCalculation derives
                // storage from m_dQout, and Calculate passes m_dQoutp to nlsf.
                m_csSFRInf.m_dQoutp = tmpInitOutFlow;
                m_csSFRInf.m_dQout = tmpInitOutFlow;

            }

            // A fresh table empties the history, so the next Calculate seeds the lagged outflow
            // from the current one.
            m_csSFRInf.m_hashQout = new SortedList<string, double>();
            m_csSFRInf.m_csLastDataOutTime = new HySTime(0);
            m_csSFRInf.m_csLastDataOutTime.SetTime(m_csSimTime);

            return bRtn;

        }//override protected bool Initialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData) {

        override protected bool OnlineInitialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {

            return true;

        }//override protected bool OnlineInitialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData) {

        override protected long Calculate(long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {


            NonLnStfn nlStfn = new NonLnStfn();

            double q1 = 0;
            double q2 = 0;
            double ss = 0;
            HySCellData[] csRcvDt = null;
            
            for (long i = 0; i < lInputDataNum; i++)
            {
                // Each port contributes the first value of its first interpolated cell, and the
                // sum is the step's inflow q1.
                csRcvDt = csInputCellData[i].GetInterpolatedCellD1();

                q1 = q1 + csInputCellData[i].Data(csRcvDt[0], 0);

            }


            // The arguments are the previous step's storage, inflow and outflow plus this step's
            // inflow q1; ss and q2 receive the new storage and outflow.
            int nret = nlStfn.nlsf(m_csSFRInf.m_dDT, m_csSFRInf.m_dSc, m_csSFRInf.m_dPc,m_csSFRInf.m_dTl, m_csSFRInf.m_dQl,m_csSFRInf.m_lParaNum,m_csSFRInf.m_dSSp, m_csSFRInf.m_dQin,q1,m_csSFRInf.m_dQoutp,ref ss,ref q2);
            // On failure, a blocking message box is shown and -1 is returned before any state
            // changes, so the previous step's values remain.
            if (nret != 0)
            {
                McLog.DebugOut(m_csSimTime, m_csElement.GetID(), "StorageFunctionRiverModel", "Calculate::nlsf", Properties.Resources.STRING_MSG_ERROR1);
                MessageBox.Show(Properties.Resources.STRING_MSG_ERROR1 + System.Environment.NewLine + this.GetID().ToString(), StorageFunctionRiverDefine.SFR_MODEL_NAME.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);

                return -1;
            }

            m_csSFRInf.m_dQin = q1;

            m_csSFRInf.m_dQoutp = q2;
            m_csSFRInf.m_dQout = q2;

            m_csSFRInf.m_dSSp = ss;
            m_csSFRInf.m_dSS = ss;

            // The history is empty only on the first call after Initialize, because the insertion
            // below follows this test; the lagged outflow then starts at the current outflow.
            if (m_csSFRInf.m_hashQout.Count == 0)
            {
                m_csSFRInf.m_dQoutTlz = m_csSFRInf.m_dQout;
            }

            string qkey = HySCalendar.GetString(m_csSFRInf.m_csLastDataOutTime, HySCalendar.FORMAT.YMDhms).ToString();

            HySTime lagTime = new HySTime(0);
            
            lagTime.SetTime(m_csSFRInf.m_csLastDataOutTime);
            // The outflow is filed under the output time shifted by m_dTlz hours and read back
            // when the output clock reaches that key. With one-hour steps and m_dTlz 2, the
            // outflow computed at T is sent as the lagged outflow at T + 2 h.
            lagTime.AddTime(m_csSFRInf.m_dTlz * 3600);
            string lagKey = HySCalendar.GetString(lagTime, HySCalendar.FORMAT.YMDhms).ToString();

            m_csSFRInf.m_hashQout[lagKey] = q2;

            if (m_csSFRInf.m_hashQout.ContainsKey(qkey))
            {
                m_csSFRInf.m_dQoutTlz = m_csSFRInf.m_hashQout[qkey];
            }
            else
            {
                // Without an exact key, the scan goes back from the entry before the newest and
                // takes the entry just after the first key earlier than now. For example, with
                // m_dTlz 1.5 and one-hour steps, at 02:00 the keys are 01:30, 02:30 and 03:30, and
                // 02:30 is used. This needs key order to match time order and the keys to parse
                // with DateTime.Parse; if no key is earlier, m_dQoutTlz keeps its value.
                DateTime CLOTime = DateTime.Parse(qkey);
                for (int i = m_csSFRInf.m_hashQout.Count - 2; i >= 0; i--)
                {
                    string key = m_csSFRInf.m_hashQout.Keys[i];
                    DateTime keyTime = DateTime.Parse(key);

                    if (CLOTime > keyTime)
                    {
                        //CLOTime > lastkey 最終キーより前
                        //more than last-key
                        m_csSFRInf.m_dQoutTlz = m_csSFRInf.m_hashQout.Values[i + 1];
                        break;
                    }
                }
            }

            // Advancing the clock after the lookup makes the next call's key one step later.
            m_csSFRInf.m_csLastDataOutTime.AddTime(m_csDltTime.TotalSec());

            

            return 0;

        }//override protected long Calculate(long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData) {

        override protected long DataFusion(long lOutputDataNum, ref McSendCellDataIF[] csOutputCellData)
        {
            //出力エリアの1次元目数値データ取得
            HySCellData[] tmpData = null;

            for (long i = 0; i < lOutputDataNum; i++)
            {
                tmpData = csOutputCellData[i].PrepareSendCellD1();
                
                
                // Every output port gets the same three values: lagged outflow, current outflow
                // and storage.
                tmpData[0].m_dData[0] = m_csSFRInf.m_dQoutTlz;
                tmpData[0].m_dData[1] = m_csSFRInf.m_dQout;
                tmpData[0].m_dData[2] = m_csSFRInf.m_dSS;
            
            }
            return 0;

        }// override protected long DataFusion(long lOutputDataNum, ref McSendCellDataIF[] csOutputCellData) {

        public override bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            bool bRtn = false;

            // Binds the model's state to the framework's calculation info; every other method
            // reads and writes through m_csSFRInf.
            m_csSFRInf = (StorageFunctionRiverCalInfo)m_csCalInfo;

            StorageFunctionRiverPropertyInfo info = csCellMdlPropertyInfo as StorageFunctionRiverPropertyInfo;
            if (null != info)
            {
                m_csDltTime = new HySTime(info.GetStepTime());

                bRtn = true;
                info.GetInfo("m_lParaNum", ref m_csSFRInf.m_lParaNum);
                info.GetInfo("m_dTl", ref m_csSFRInf.m_dTl);
                info.GetInfo("m_dTlz", ref m_csSFRInf.m_dTlz);

                SortedList<string, object> dic = new SortedList<string, object>();

                info.GetInfoSQData(ref dic);

                // A missing key throws here, and so does a value that is not a double[].
                m_csSFRInf.m_dSc = (Double[])dic["m_dSK"];
                m_csSFRInf.m_dPc = (Double[])dic["m_dP"];
                m_csSFRInf.m_dQl = (Double[])dic["m_dQl"];
            }

            // The step length divided by 3600 becomes the dtk of nlsf's continuity equation; this
            // runs even when info is not the expected type.
            m_csSFRInf.m_dDT =m_csDltTime.GetTime()/3600;

            return bRtn;

        }//public virtual bool SetProperty(McCellModelPropertyInfo csCellMdlPropertyInfo) {

        public override bool SetOnlineProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            bool bRtn = false;

            // Reads nothing; succeeds only when the property object is a McCellModelPropertyInfo.
            McCellModelPropertyInfo info = csCellMdlPropertyInfo as McCellModelPropertyInfo;

            if (null != info)
            {
                bRtn = true;
            }

            return bRtn;

        }// public virtual bool SetOnlineProperty(McCellModelPropertyIF csCellMdlPropertyInfo) {

        public override bool ReadyCalculation()
        {
            // Starting storage comes from the starting outflow on the first segment whose limit is
            // at least that outflow; for example, k 10, p 0.5, tl 1 and outflow 4 give 16. If the
            // outflow exceeds every limit, m_dSS keeps its earlier value.
            for (long i = 0; i < m_csSFRInf.m_lParaNum; i++)
            {
                if (m_csSFRInf.m_dQout <= m_csSFRInf.m_dQl[i])
                {
                    m_csSFRInf.m_dSS = m_csSFRInf.m_dSc[i] * Math.Pow(m_csSFRInf.m_dQout, m_csSFRInf.m_dPc[i]) - m_csSFRInf.m_dTl * m_csSFRInf.m_dQout;
                    break;
                }
            }
            // Seeds the previous-step fields so the first Calculate starts from this state.
            m_csSFRInf.m_dSSp = m_csSFRInf.m_dSS;
            m_csSFRInf.m_dQoutp = m_csSFRInf.m_dQout;

            return true;
        }

        public override bool SuspendCalculation()
        {

            return true;
        }

        public override bool CompleteCalculation()
        {

            return true;
        }

        public override void ChangeDeltaTimeAutomatically()
        {
        }

    }
}//namespace jp.or.talnonix.StorageFunctionRiver {
