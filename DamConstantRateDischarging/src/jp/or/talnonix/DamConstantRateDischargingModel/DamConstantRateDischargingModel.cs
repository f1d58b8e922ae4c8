/*
 * Simulates a dam that passes inflow until it exceeds a constant rate Qc and then releases a
 * fraction of the excess, with level and storage found from an H-V table. SetProperty binds the
 * typed state, reads the parameters and loads the table from a CSV file. The connection checks
 * then validate the inflow inputs and sort outputs into flow, level and storage slot lists.
 * Initialize sets the starting level, and each Calculate sums the inflows and runs
 * damConstRateConstDisc to pick outflow, balance storage and derive the new level. DataFusion
 * copies the three results to their slots, and all of this shares m_csRMInf, which SetProperty
 * must assign first.
 */
using System;
using System.Collections.Generic;
using System.IO;

using CommonMP.HYSSOP.Interface.HSData;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.CoreImpl.Tool;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYSSOP.CoreImpl.HSData;

namespace jp.or.talnonix.DamConstantRateDischargingModel {
    //------------------------------------------------------------------------------
    // クラス名 DamConstantRateDischargingModel
    //
    // モデルクラス
    //------------------------------------------------------------------------------
    public class DamConstantRateDischargingModel : McStateCalModelBase {
        //--------------------
        // Calcurate内部用
        private DamConstantRateDischargingCalInfo m_csRMInf = null;

        protected override bool ReceiveConnectionCheck(
            ref McStructErrorInfo csErrorInf,
            long lInputDataNum, McReceiveCellDataIF[] csInputCellData) {

            bool bRet = true;

            // A dam with no inflow connection is rejected at once.
            if (lInputDataNum == 0) {
                csErrorInf.AddCheckErrorData(this.GetID(), DamConstantRateDischargingDefine.DamConstantRateDischarging_MODEL_KIND,
                    "No receive data");
                return false;
            }

            // Every input is checked, so all mismatching upstream elements are reported before
            // false is returned.
            for (long i = 0; i < lInputDataNum; i++) {
                if (!(DamConstantRateDischargingDefine.IN_PATTERN.Equals(csInputCellData[i].GetReceivePatternID())) &&
                    !(DamConstantRateDischargingDefine.IN_PATTERN_P.Equals(csInputCellData[i].GetReceivePatternID()) )) {
                    csErrorInf.AddCheckErrorData(this.GetID(), DamConstantRateDischargingDefine.DamConstantRateDischarging_MODEL_KIND,
                      "Unexpected receive data type. (Received from " + csInputCellData[i].GetUpperElementID().ToString() + ")");
                    bRet = false;
                }
            }

            return bRet;
        }

        protected override bool SendConnectionCheck(
            ref McStructErrorInfo csErrorInf,
            long lOutputDataNum, McSendCellDataIF[] csOutputCellData) {

            bool bRet = true;
            List<long> csListOutFlw = new List<long>();
            List<long> csListOutStage = new List<long>();
            List<long> csListOutStorage = new List<long>();


            // Each output slot is sorted by its send pattern; the plain and .Point forms land in
            // the same list, so one list may hold several slots that all get the same value.
            for (long i = 0; i < lOutputDataNum; i++) {
                if (DamConstantRateDischargingDefine.OUT_FLOW_PATTERN.Equals(csOutputCellData[i].GetSendPatternID()) || DamConstantRateDischargingDefine.OUT_FLOW_PATTERN_P.Equals(csOutputCellData[i].GetSendPatternID())) {
                    csListOutFlw.Add(i);
                } else if (DamConstantRateDischargingDefine.OUT_STAGE_PATTERN.Equals(csOutputCellData[i].GetSendPatternID()) || DamConstantRateDischargingDefine.OUT_STAGE_PATTERN_P.Equals(csOutputCellData[i].GetSendPatternID())) {
                    csListOutStage.Add(i);
                } else if (DamConstantRateDischargingDefine.OUT_STORAGE_PATTERN.Equals(csOutputCellData[i].GetSendPatternID()) || DamConstantRateDischargingDefine.OUT_STORAGE_PATTERN_P.Equals(csOutputCellData[i].GetSendPatternID())) {
                    csListOutStorage.Add(i);
                } else {
                    csErrorInf.AddCheckErrorData(this.GetID(), DamConstantRateDischargingDefine.DamConstantRateDischarging_MODEL_KIND,
                        "Unexpected send data type");
                    bRet = false;
                }
            }

            // The index lists are stored only when every slot was recognised; otherwise the lists
            // already in m_csRMInf stay as they were.
            if (bRet) {
                m_csRMInf.m_lOutDataQNum = csListOutFlw.Count;
                m_csRMInf.m_lOutQIndx = csListOutFlw.ToArray();
                m_csRMInf.m_lOutDataHNum = csListOutStage.Count;
                m_csRMInf.m_lOutHIndx = csListOutStage.ToArray();
                m_csRMInf.m_lOutDataVNum = csListOutStorage.Count;
                m_csRMInf.m_lOutVIndx = csListOutStorage.ToArray();
            }

            return bRet;
        }
        //-----------------------
        // 初期化
        protected override bool Initialize(ref McPropertyInfoRoot csInitialData,
            long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData) {
            bool bRet = false;

            //---------下記属性対応出来ているか確認--------
            // ･ダム下流区間初期状態
            McInitialInfo csInitialInfo = csInitialData as McInitialInfo;
            // Only McInitialInfo supplies the initial stage; any other type leaves m_dInit
            // unchanged and makes the method report false, though the reset below still runs.
            if (csInitialInfo != null) {
                csInitialInfo.GetInfo("m_dInitStage", ref m_csRMInf.m_dInit);
                bRet = true;
            }


            //---------------------------

            m_csRMInf.m_dQout = 0;
            // The run starts at the initial stage with zero outflow, storage and inflow; these
            // zeros are the previous-step values for the first Calculate.
            m_csRMInf.m_dHdam = m_csRMInf.m_dInit;
            m_csRMInf.m_dStorage = 0;
            m_csRMInf.m_dQin = 0;


            return bRet;
        }
        //-----------------------
        // オンライン初期化
        protected override bool OnlineInitialize(ref McPropertyInfoRoot csInitialData,
            long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData) {
            return true;
        }

        //-----------------------
        // 計算
        protected override long Calculate(long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData) {

            // 時間ステップ長さの取得
            double deltaT = m_csDltTime.GetTime();

            //----------------------
            // 入力値取得

            // 入力データの宣言及び初期化
            HySCellData[] tmpCellData = null;

            // All connected inflows are summed into one dam inflow from the first value of each
            // input's first interpolated cell, so 40 and 60 give 100.
            double damin = 0;
            // A storage outside the H-V table keeps the previous level.
            double QR_D_sub = 0, Hdam_sub = m_csRMInf.m_dHdam;
            // Receives the new storage volume from the routine.
            double dvol = 0;

            for (long ii = 0; ii < lInputDataNum; ii++) {
                tmpCellData = csInputCellData[ii].GetInterpolatedCellD1();
                damin += csInputCellData[ii].Data(tmpCellData[0], 0);    // 流入量

            }
            // Passes the previous inflow, outflow and level as the b-values; QR_D_sub and Hdam_sub
            // come back as this step's outflow and level, and the held-discharge value and flag
            // are updated in place inside m_csRMInf.
            damConstRateConstDisc(deltaT, damin, m_csRMInf.m_dQin,
                ref QR_D_sub, m_csRMInf.m_dQout, m_csRMInf.m_dQc,
                m_csRMInf.m_da, m_csRMInf.m_dQmax, m_csRMInf.m_dDamH1, m_csRMInf.m_dDamH2,
                ref Hdam_sub, ref m_csRMInf.m_dHdam, m_csRMInf.m_ldamHV,
                m_csRMInf.m_ddamH, m_csRMInf.m_ddamV, m_csRMInf.m_bato,
                ref dvol, ref m_csRMInf.m_dQ_tds, ref m_csRMInf.m_bflg_tds);

            // These results become the previous-step values for the next call and the values
            // DataFusion sends out.
            m_csRMInf.m_dQout = QR_D_sub;
            m_csRMInf.m_dHdam = Hdam_sub;
            m_csRMInf.m_dStorage = dvol;
            m_csRMInf.m_dQin = damin;

            return 0;
        }

        // データ統合
        protected override long DataFusion(long lOutputDataNum, ref McSendCellDataIF[] csOutputCellData) {
            long lOutIndx = 0;

            // 出力データの宣言及び初期化
            HySCellData[] csOutCellD1FlwData = null;

            // Each outflow slot gets the scalar outflow in element 0 of its first cell; the level
            // and storage loops below do the same with their own values.
            for (int i = 0; i < m_csRMInf.m_lOutDataQNum; i++) {
                lOutIndx = m_csRMInf.m_lOutQIndx[i];
                csOutCellD1FlwData = csOutputCellData[lOutIndx].PrepareSendCellD1();
                csOutCellD1FlwData[0].m_dData[0] = m_csRMInf.m_dQout;
            }

            for (int i = 0; i < m_csRMInf.m_lOutDataHNum; i++) {
                lOutIndx = m_csRMInf.m_lOutHIndx[i];
                csOutCellD1FlwData = csOutputCellData[lOutIndx].PrepareSendCellD1();
                csOutCellD1FlwData[0].m_dData[0] = m_csRMInf.m_dHdam;
            }

            for (int i = 0; i < m_csRMInf.m_lOutDataVNum; i++) {
                lOutIndx = m_csRMInf.m_lOutVIndx[i];
                csOutCellD1FlwData = csOutputCellData[lOutIndx].PrepareSendCellD1();
                csOutCellD1FlwData[0].m_dData[0] = m_csRMInf.m_dStorage ;
            }


            return (0);
        }

        //-----------------------
        // モデル初期化時に呼ばれる
        public override bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo) {
            bool bRet = false;

            // Bound before anything else, so the typed state exists even when the property info is
            // of another type or the file check fails.
            m_csRMInf = (DamConstantRateDischargingCalInfo)m_csCalInfo;

            McCellModelPropertyInfo csPrptyInf = csCellMdlPropertyInfo as McCellModelPropertyInfo;
            if (csPrptyInf != null) {
                // 演算時間長さを設定
                m_csDltTime = new HySTime(csPrptyInf.GetStepTime());

                //---------下記属性対応出来ているか確認--------

                csPrptyInf.GetInfo("m_dQc", ref m_csRMInf.m_dQc);
                csPrptyInf.GetInfo("m_da", ref m_csRMInf.m_da);
                csPrptyInf.GetInfo("m_dQmax", ref m_csRMInf.m_dQmax);
                csPrptyInf.GetInfo("m_dDamH1", ref m_csRMInf.m_dDamH1);
                csPrptyInf.GetInfo("m_bato", ref m_csRMInf.m_bato);
                csPrptyInf.GetInfo("m_dDamH2", ref m_csRMInf.m_dDamH2);
                csPrptyInf.GetInfo("m_sHvFile", ref m_csRMInf.m_sHvFile);

                bRet = true;

                // HVファイルのパスを求める
                string _filename = m_csRMInf.m_sHvFile;
                // Every ".\\" is removed and the name is joined to the project group directory, so
                // the file name is read as relative to it; for example .\\hv.csv becomes the
                // directory followed by \\hv.csv.
                _filename = _filename.Replace(".\\", "");
                _filename = this.GetProjectGroupDirectory().ToString() + "\\" + _filename;

                // A missing file ends the method with false before any table is read.
                if (!System.IO.File.Exists(_filename))
                {
                    McLog.DebugOut(m_csSimTime, m_csElement.GetID(), "DamConstantRateDischargingModel", "SetProperty", "Cannot open data file(" + _filename + ")");
                    return false;
                }

                m_csRMInf.m_sHvFile = _filename;
                //---------------------------
            }

            // HVファイルのデータ数
            m_csRMInf.m_ldamHV = 0;

            // HVファイルを読み込む
            // HVデータ(容量)を取得
            string line = "";
            int index = 0;
            try
            {
                using (StreamReader reader = new StreamReader(m_csRMInf.m_sHvFile, System.Text.Encoding.GetEncoding("Shift_JIS")))
                {
                    while ((line = reader.ReadLine()) != null)
                    {
                        // The line is split on commas; on the header, the second field gives the
                        // row count, so a second field of 3 allocates three-entry H and V arrays.
                        string[] strAry = line.Split(',');
                        // More data rows than the declared count raise IndexOutOfRangeException,
                        // which the catch below turns into a failed SetProperty.
                        if (m_csRMInf.m_ldamHV == 0)
                        {
                            m_csRMInf.m_ldamHV = long.Parse(strAry[1]);
                            m_csRMInf.m_ddamH = new double[m_csRMInf.m_ldamHV];
                            m_csRMInf.m_ddamV = new double[m_csRMInf.m_ldamHV];
                        }
                        else if (strAry[0].Trim().Length > 0 && char.IsDigit(strAry[0].Trim(), 0))
                        {
                            m_csRMInf.m_ddamH[index] = double.Parse(strAry[0]);
                            m_csRMInf.m_ddamV[index] = double.Parse(strAry[1]);
                            index = index + 1;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // A read error fails the method, so no partly filled table is used.
                Console.WriteLine(Ex.Message);
                bRet = false;
            }

            return bRet;
        }

        //-----------------------------------------------------
        // 計算＆モデル終了毎のオンラインプロパティセット
        public override bool SetOnlineProperty(McCellModelPropertyIF csCellMdlPropertyInfo) {
            bool bRet = false;

            McCellModelPropertyInfo csPrptyInf = csCellMdlPropertyInfo as McCellModelPropertyInfo;
            // Any McCellModelPropertyInfo is accepted, but no value is read, so the parameters
            // stay as SetProperty set them.
            if (csPrptyInf != null) {
                bRet = true;
            }

            return bRet;
        }
        //-----------------------
        //-----------------------
        //-----------------------
        // ダム一定量放流（極値形）

        public void damConstRateConstDisc(double ddt, double QR_U, double QR_U_b, ref double QR_D_sub, double QR_D_b,
            double dQc, double da, double dQmax, double damH1, double damH2, ref double Hdam_sub, ref double Hdam_b,
            long ldamHV, double[] ddamH, double[] ddamV, bool bato, ref double dvol, ref double QR_D_tds, ref bool flg_tds)
        {

            // The routine runs in order: previous storage from the previous level, an outflow
            // choice, a storage balance, the new level, then the H1 override. QR_D is overwritten
            // by every branch, while Hdam keeps the caller's level if the new storage falls
            // outside the table.
            double QR_D = QR_D_sub;
            double Hdam = Hdam_sub;

            double t_vol = 0;
            double t_vol_b = 0;
            double d_vol = 0;

            double QR_D_kijun = 0;


            // ダムの貯水容量
            for (long jj = 1; jj < ldamHV; jj++)
            {
                // Converts the previous level to storage by linear interpolation between the rows
                // that bracket it; with H 0,10 and V 0,1000, a level of 4 gives (4·1000 + 6·0)/10
                // = 400. A level below the first entry, or at or above the last, leaves t_vol_b at
                // 0.
                if (Hdam_b >= ddamH[jj-1] && Hdam_b < ddamH[jj])
                {
                    t_vol_b = ((Hdam_b - ddamH[jj - 1]) * ddamV[jj]
                          + (ddamH[jj] - Hdam_b) * ddamV[jj - 1]) / (ddamH[jj] - ddamH[jj - 1]);
                    break;
                }
            }

            // While inflow is at most Qc and the previous outflow is below Qc, the dam passes
            // inflow straight through and clears the held-discharge flag.
            if (QR_U <= dQc && QR_D_b < dQc)
            {
                QR_D = QR_U;
                flg_tds = false;
            }
            else
            {
                //-------------------------------------
                // 計算用放流量算出
                QR_D_kijun = (QR_U - dQc) * da + dQc;
                // The reference outflow adds the fraction da of the excess over Qc and is capped
                // at Qmax; Qc 100, da 0.5 and inflow 300 give 200, which is cut to 150 if Qmax is
                // 150.
                if (QR_D_kijun >= dQmax)
                    QR_D_kijun = dQmax;

                //-------------------------------------
                if (QR_U <= QR_U_b)
                {
                    // With inflow steady or falling but still above the previous outflow, the
                    // previous outflow is kept, so storage keeps rising.
                    if (QR_U > QR_D_b)
                        QR_D = QR_D_b;
                    else if (bato == true)
                    {

                        // With bato set, the held value is kept while it is not below inflow and
                        // the level is above H2; without a held value, the previous outflow is
                        // kept while the level is above H2. In every other case outflow follows
                        // inflow.
                        if (flg_tds == true)
                        {
                            if (QR_D_tds < QR_U)
                                QR_D = QR_U;
                            else if (Hdam_b > damH2)
                                QR_D = QR_D_tds;
                            else
                                QR_D = QR_U;
                        }
                        else
                        {
                            if (Hdam_b > damH2)
                                QR_D = QR_D_b;
                            else
                                QR_D = QR_U;
                        }
                    }
                    else
                        QR_D = QR_U;
                }
                else
                {
                    // With inflow rising, outflow is the larger of the reference and the previous
                    // outflow, so it never drops during a rise.
                    if (QR_D_kijun >= QR_D_b)
                        QR_D = QR_D_kijun;
                    else
                        QR_D = QR_D_b;
                }

            }

            // The storage change is the flow difference times the step; inflow 300 and outflow 200
            // over a step of 3600 add 360000, and a negative total is clamped to empty.
            d_vol = (QR_U - QR_D) * ddt;
            t_vol = t_vol_b + d_vol;

            if (t_vol <= 0)
                t_vol = 0;

            // ダムの水位
            for (long jj = 1; jj < ldamHV; jj++)
            {
                // Inverse interpolation turns storage back into a level; with the same table, a
                // storage of 250 gives level 2.5.
                if (t_vol >= ddamV[jj-1] && t_vol < ddamV[jj])
                {
                    Hdam = ((t_vol - ddamV[jj - 1]) * ddamH[jj]
                          + (ddamV[jj] - t_vol) * ddamH[jj - 1]) / (ddamV[jj] - ddamV[jj - 1]);
                    break;
                }
            }
            // If the new level would exceed H1, outflow is set to inflow and the level is held at
            // its previous value. On the first such step the previous outflow is saved as QR_D_tds
            // and the flag is set, for the bato branch on later steps.
            if (Hdam > damH1)
            {
                QR_D = QR_U;
                Hdam = Hdam_b;
                if (flg_tds == false)
                {
                    QR_D_tds = QR_D_b;
                    flg_tds = true;
                }
            }

            // Results return through the ref parameters; dvol reports the storage from the balance
            // above.
            QR_D_sub = QR_D;
            Hdam_sub = Hdam;
            dvol = t_vol;

            return;
        }
    }
}
