/*
 * Holds one river element's parameters and step-to-step state in a serializable object. The
 * parameters are the segment count, tl, the lag m_dTlz and the per-segment k, p and flow-limit
 * arrays. The state is current and previous storage and outflow, inflow, the lagged-outflow
 * history and the output clock. Clone builds a new instance and fills it through CopyInfo, which
 * copies the arrays element by element and clones the clock, so the copy shares none of them.
 */
using System;
using System.Collections.Generic;

using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYSSOP.Interface.HSData;

namespace jp.or.talnonix.StorageFunctionRiver
{
    [Serializable]
    public class StorageFunctionRiverCalInfo : McCalInfo
    {
        public long m_lArrayNum;
        public long m_lParaNum;

        public double m_dTl;
        public double m_dTlz;

        public double[] m_dSc;
        public double[] m_dPc;
        /// <summary>
        /// Segment searches pick the first limit at least the flow, so the order of this array
        /// decides the segment.
        /// </summary>
        public double[] m_dQl;

        public long m_lDim;

        public double m_dSS;
        public double m_dQout;
        public double m_dQoutTlz;

        /// <summary>
        /// Step length divided by 3600, passed to nlsf as dtk.
        /// </summary>
        public double m_dDT;
        public double m_dSSp;
        public double m_dQoutp;

        public SortedList<string, double> m_hashQout; //●過去時刻の流総を記録
        //入力ポート情報
        public long m_lInDataNum;
        public long[] m_lInIndx;
        public double m_dQin;

        //出力ポート情報●
        public long m_lOutDataNum;
        public long[] m_lOutIndx;

        public HySTime m_csLastDataOutTime;

        public long m_lOutPutPortNum;

        //McCalInfoの抽象メソッドの実装と説明
        override public McCalInfo Clone()
        {
            StorageFunctionRiverCalInfo csCpInfo = new StorageFunctionRiverCalInfo();
            csCpInfo.CopyInfo(this);

            return csCpInfo;
        }

        override public bool CopyInfo(McCalInfo csOrgInfo)
        {
            // Throws InvalidCastException when the source is another McCalInfo type.
            StorageFunctionRiverCalInfo csOrg = (StorageFunctionRiverCalInfo)csOrgInfo;

            this.m_lArrayNum = csOrg.m_lArrayNum;
            this.m_lParaNum = csOrg.m_lParaNum;

            this.m_dTl = csOrg.m_dTl;
            this.m_dTlz = csOrg.m_dTlz;

            // Arrays are sized by m_lParaNum already copied above, so that assignment must stay
            // first; the port index arrays are not copied.
            this.m_dSc = new double[m_lParaNum];
            this.m_dPc = new double[m_lParaNum];
            this.m_dQl = new double[m_lParaNum];
            for (long i = 0; i < m_lParaNum; i++)
            {
                // Each source array needs at least m_lParaNum items.
                this.m_dSc[i] = csOrg.m_dSc[i];
                this.m_dPc[i] = csOrg.m_dPc[i];
                this.m_dQl[i] = csOrg.m_dQl[i];
            }
            this.m_dQin = csOrg.m_dQin;
            this.m_dQout = csOrg.m_dQout;
            this.m_dQoutTlz = csOrg.m_dQoutTlz;
            this.m_lDim = csOrg.m_lDim;
            this.m_dSS = csOrg.m_dSS;

            this.m_lOutPutPortNum = csOrg.m_lOutPutPortNum;

            // A null source clock throws here.
            this.m_csLastDataOutTime = csOrg.m_csLastDataOutTime.Clone();

            this.m_dDT = csOrg.m_dDT;
            this.m_dSSp = csOrg.m_dSSp;
            this.m_dQoutp = csOrg.m_dQoutp;

            // The lagged-outflow history is copied, so entries added by either copy stay its own.
            this.m_hashQout = csOrg.m_hashQout == null ? null : new SortedList<string, double>(csOrg.m_hashQout);

            return true;
        }
    }//public class --- {

}//namespace --- {
