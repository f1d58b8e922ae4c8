/*
 * Holds the per-element state of the dam model between calculation steps. This covers the
 * parameters read from properties, the H-V table, the running outflow, level, storage and inflow,
 * the held-discharge value and flag, and the output-slot index lists. Clone and CopyInfo give the
 * framework a copy of the parameters, table and running state, with the table copied into new
 * arrays.
 */
using System;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYSSOP.CoreImpl.HSData;

namespace jp.or.talnonix.DamConstantRateDischargingModel {
    [Serializable]
    //-------------------------------------------------------------------
    // 演算時の情報を保存
    // 
    // パラメータ、内部変数、出力データ及びそのポインタ等を設定する
    //-------------------------------------------------------------------
    public class DamConstantRateDischargingCalInfo : McCalInfo {
        //-----
        //パラメータ
        public double m_dQc;
        public double m_da;
        public double m_dQmax;
        public double m_dDamH1;
        public bool m_bato;
        public double m_dDamH2;
        /// <summary>
        /// Row count of the H-V table; m_ddamH and m_ddamV each hold that many entries, and the
        /// model's lookups only find a value lying between two neighbouring entries taken in
        /// ascending order.
        /// </summary>
        public long m_ldamHV;
        public double[] m_ddamH;
        public double[] m_ddamV;
        public double m_dInit;
        public double m_dQout;
        public double m_dHdam;
        public double m_dStorage;
        public double m_dQin;
        /// <summary>
        /// Outflow saved on the first step the level would pass m_dDamH1, and the flag telling that
        /// it is saved; both carry across steps and are cleared once inflow is at most m_dQc and
        /// the previous outflow is below it.
        /// </summary>
        public double m_dQ_tds;
        public bool m_bflg_tds;
        /// <summary>
        /// Indices into the send-cell array for outflow slots, filled by SendConnectionCheck; the H
        /// and V counts and lists do the same for level and storage.
        /// </summary>
        public long m_lOutDataQNum;
        public long[] m_lOutQIndx;
        public long m_lOutDataHNum;
        public long[] m_lOutHIndx;
        public long m_lOutDataVNum;
        public long[] m_lOutVIndx;
        public string m_sHvFile = "";

        public override McCalInfo Clone() {
            DamConstantRateDischargingCalInfo csCalInfo = new DamConstantRateDischargingCalInfo();
            csCalInfo.CopyInfo(this);
            return csCalInfo;
        }

        public override bool CopyInfo(McCalInfo csOrgInfo) {
            // The cast throws InvalidCastException when given any other McCalInfo type.
            DamConstantRateDischargingCalInfo csCalInfo = (DamConstantRateDischargingCalInfo)csOrgInfo;
            this.m_dQc = csCalInfo.m_dQc;
            this.m_da = csCalInfo.m_da;
            this.m_dQmax = csCalInfo.m_dQmax;
            this.m_dDamH1 = csCalInfo.m_dDamH1;
            this.m_bato = csCalInfo.m_bato;
            this.m_dDamH2 = csCalInfo.m_dDamH2;
            this.m_dInit = csCalInfo.m_dInit;
            this.m_sHvFile = csCalInfo.m_sHvFile;
            this.m_ldamHV = csCalInfo.m_ldamHV;
            // New arrays sized from the source's count, so the copy shares no table storage with
            // the original; a count of zero gives empty arrays and skips the loop.
            this.m_ddamH = new double[m_ldamHV];
            this.m_ddamV = new double[m_ldamHV];
            for (long i = 0; i < m_ldamHV; i++) {
                this.m_ddamH[i] = csCalInfo.m_ddamH[i];
                this.m_ddamV[i] = csCalInfo.m_ddamV[i];
            }
            this.m_dQout = csCalInfo.m_dQout;
            this.m_dHdam = csCalInfo.m_dHdam;
            this.m_dStorage = csCalInfo.m_dStorage;
            this.m_dQin = csCalInfo.m_dQin;
            this.m_dQ_tds = csCalInfo.m_dQ_tds;
            this.m_bflg_tds = csCalInfo.m_bflg_tds;
            return (true);
        }
    }
}
