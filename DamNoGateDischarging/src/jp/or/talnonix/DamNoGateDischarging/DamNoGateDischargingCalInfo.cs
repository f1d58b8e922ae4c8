/*
 * Holds the calculation settings and working state for one ungated dam: a reservoir storage curve
 * (H-V), one or more discharge curves (H-Q), dam levels and flows, and index arrays for inflow,
 * outflow, stage and storage data. Clone makes a new instance and fills it through CopyInfo, which
 * copies every array element by element so the copy shares no arrays with its source. Each count
 * field sets the size of its matching array, so the source's counts must not exceed its array
 * lengths.
 */
using System;
using CommonMP.HYMCO.Interface.Data;

namespace jp.or.talnonix.DamNoGateDischarging
{
    [Serializable]
    public class DamNoGateDischargingCalInfo : McCalInfo
    {
        #region メンバ変数
        /// <summary>ダム貯水池容量曲線(H-V)ファイル名</summary>
        public string m_sHvFile = "";						
        /// <summary>ダム貯水池容量曲線(H-V)のデータ個数</summary>
        public long m_ldamHV;								
        /// <summary>ダム貯水池容量曲線(H-V)のHデータ</summary>
        public double[] m_ddamH;							
        /// <summary>ダム貯水池容量曲線(H-V)のVデータ</summary>
        public double[] m_ddamV;							
        /// <summary>ダム放流曲線(H-Q)ファイル個数</summary>
        public long m_lHQtbl;								
        /// <summary>ダム放流曲線(H-Q)ファイル名</summary>
        public string[] m_sHqFile;							
        /// <summary>ダム放流曲線(H-Q)ファイルデータ（ファイル単位）</summary>
        public long[] m_ldamHQ;								
        /// <summary>ダム放流曲線(H-Q)ファイルデータ（ファイル単位、行単位）</summary>
        public double[,] m_ddamHH;							
        /// <summary>ダム放流曲線(H-Q)ファイルデータ（ファイル単位、行単位）</summary>
        public double[,] m_ddamQQ;							
        /// <summary>ダム地点コンクリート高(m)</summary>
        public double m_dDamcon;							
        /// <summary>ダム初期貯水位(m)</summary>
        public double m_dInitStage;							
        /// <summary>ダム下流放流</summary>
        public double m_dQout;							
        /// <summary>ダム地点放流先河川水位</summary>
        public double m_dHdam;							
        /// <summary>ダム貯水池断面積</summary>
        public double m_dStorage;							

        /// <summary>流入量データ数</summary>
        public long m_lInDataNum;							
        /// <summary>流入量データの格納インデックス</summary>
        public long[] m_lInIndx;							

        /// <summary>放流量データ数</summary>
        public long m_lOutFlowDataNum;						
        /// <summary>放流量データの格納インデックス</summary>
        public long[] m_lOutFlowIndx;						

        /// <summary>貯水位データ数</summary>
        public long m_lOutStageDataNum;						
        /// <summary>貯水位データの格納インデックス</summary>
        public long[] m_lOutStageIndx;						

        /// <summary>貯水量データ数</summary>
        public long m_lOutStorageDataNum;					
        /// <summary>貯水量データの格納インデックス</summary>
        public long[] m_lOutStorageIndx;					
        #endregion


        #region パブリック関数
        /// <summary>
        /// Returns an independent copy built by calling CopyInfo on a fresh instance.
        /// </summary>
        public override McCalInfo Clone()
        {
            DamNoGateDischargingCalInfo newCalInfo = new DamNoGateDischargingCalInfo();

            newCalInfo.CopyInfo(this);

            return newCalInfo;
        }

        public override bool CopyInfo(McCalInfo csOrgInfo)
        {
            // A source of another McCalInfo type makes this cast throw InvalidCastException, and a
            // null source throws NullReferenceException at the first field read.
            DamNoGateDischargingCalInfo csCast = (DamNoGateDischargingCalInfo)csOrgInfo;

            // ダム貯水池容量曲線(H-V)ファイル名
            m_sHvFile = csCast.m_sHvFile;
            // ダム貯水池容量曲線(H-V)のデータ個数
            m_ldamHV = csCast.m_ldamHV;
            // Arrays are sized from the copied count, not from the source array lengths, so a
            // source array shorter than m_ldamHV throws IndexOutOfRangeException in the loop.
            m_ddamH = new double[m_ldamHV];
            m_ddamV = new double[m_ldamHV];
            for (long i = 0; i < m_ldamHV; i++)
            {
                // ダム貯水池容量曲線(H-V)のHデータ
                m_ddamH[i] = csCast.m_ddamH[i];					
                // ダム貯水池容量曲線(H-V)のVデータ
                m_ddamV[i] = csCast.m_ddamV[i];					
            }

            // ダム放流曲線(H-Q)ファイル個数
            m_lHQtbl = csCast.m_lHQtbl;						
            m_sHqFile = new string[m_lHQtbl];
            m_ldamHQ = new long[m_lHQtbl];
            for (long i = 0; i < m_lHQtbl; i++)
            {
                // ダム放流曲線(H-Q)ファイル名
                m_sHqFile[i] =csCast.m_sHqFile[i];					
                // ダム放流曲線(H-Q)ファイルデータ（ファイル単位）
                m_ldamHQ[i] = csCast.m_ldamHQ[i];					
            }

            // The longest H-Q file sets the second dimension of both rectangular tables. For
            // example, files with 5 and 8 rows give [2,8] arrays, and cells 5 to 7 of file 0 stay
            // 0.0. With no files, lMaxHQ stays 0 and the tables are [0,0].
            long lMaxHQ = 0;
            for (long i = 0; i < m_lHQtbl; i++)
            {
                if (m_ldamHQ[i] > lMaxHQ) lMaxHQ = m_ldamHQ[i];
            }
            // ダム放流曲線(H-Q)ファイルデータ（ファイル単位、行単位）
            m_ddamHH = new double[m_lHQtbl, lMaxHQ];
            m_ddamQQ = new double[m_lHQtbl, lMaxHQ];
            for (long i = 0; i < m_lHQtbl; i++)
            {
                // Only the real rows of each file are copied, so padding cells in the source are
                // not carried over.
                for (long j = 0; j < m_ldamHQ[i]; j++)
                {
                    // ダム放流曲線(H-Q)ファイルデータ（ファイル単位、行単位）
                    m_ddamHH[i, j] = csCast.m_ddamHH[i, j];				
                    m_ddamQQ[i, j] = csCast.m_ddamQQ[i, j];				
                }
            }

            // These scalar levels, flows and area are copied by value.
            m_dDamcon = csCast.m_dDamcon;							
            m_dInitStage = csCast.m_dInitStage;						
            m_dQout = csCast.m_dQout;							
            m_dHdam = csCast.m_dHdam;							
            m_dStorage = csCast.m_dStorage;							
            this.m_lInDataNum = csCast.m_lInDataNum;					
            // Sized from the count just copied, which equals the loop bound taken from the source.
            this.m_lInIndx = new long[m_lInDataNum];
            for (long i = 0; i < csCast.m_lInDataNum; i++)
            {
                this.m_lInIndx[i] = csCast.m_lInIndx[i];				
            }

            this.m_lOutFlowDataNum = csCast.m_lOutFlowDataNum;				
            // The outflow index array follows the same size-then-copy pattern as the inflow
            // indices.
            this.m_lOutFlowIndx = new long[m_lOutFlowDataNum];
            for (long i = 0; i < csCast.m_lOutFlowDataNum; i++)
            {
                this.m_lOutFlowIndx[i] = csCast.m_lOutFlowIndx[i];				
            }

            this.m_lOutStageDataNum = csCast.m_lOutStageDataNum;				
            this.m_lOutStageIndx = new long[m_lOutStageDataNum];
            for (long i = 0; i < csCast.m_lOutStageDataNum; i++)
            {
                this.m_lOutStageIndx[i] = csCast.m_lOutStageIndx[i];			
            }

            this.m_lOutStorageDataNum = csCast.m_lOutStorageDataNum;			
            this.m_lOutStorageIndx = new long[m_lOutStorageDataNum];
            for (long i = 0; i < csCast.m_lOutStorageDataNum; i++)
            {
                this.m_lOutStorageIndx[i] = csCast.m_lOutStorageIndx[i];		
            }

            // Always returns true, because any failure shows up as an exception thrown earlier.
            return true;
        }
        #endregion
    }
}
