/*
 * Models a reservoir without gates as a cell model. Each step it adds up the inflow from every
 * receiving cell and converts the current stage to a stored volume through a stage–volume (H–V)
 * table. It then sums the outflow read off one or more stage–discharge (H–Q) curves at that stage,
 * moves the volume by the net flow times the step length, and converts the volume back to a stage.
 * SetProperty must run first: it binds m_csRMInf to the shared calculation info, sets the step
 * length and loads the tables from CSV files. The connection checks record which send cells take
 * outflow, stage or storage; Initialize seeds the stage, Calculate advances the state kept in
 * m_csRMInf, and DataFusion copies the stored outflow, stage and storage to the send cells.
 */
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.CoreImpl.Tool;
using CommonMP.HYMCO.Interface.Data;
using static CommonMP.HYMCO.Interface.McDefine;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.Interface.HSData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace jp.or.talnonix.DamNoGateDischarging
{
    /// <summary>
    /// 無堰式調整池モデル
    /// </summary>
    public class DamNoGateDischargingModel : McStateCalModelBase
    {
        // 計算情報
        private DamNoGateDischargingCalInfo m_csRMInf;

        /// <summary>
        /// 入力および出力セルデータの接続チェックをします。
        /// </summary>
        /// <param name="csErrorInf"> エラーリスト </param>
        /// <param name="lInputDataNum"> 入力データ数 </param>
        /// <param name="csInputCellData"> 入力データ </param>
        /// <returns> 処理結果 </returns>
        protected override bool ReceiveConnectionCheck(ref McStructErrorInfo csErrorInf, long lInputDataNum, McReceiveCellDataIF[] csInputCellData)
        {
            // A check with no links, or with any link whose pattern is neither IN pattern, fails.
            // Every link is still inspected, so all errors are reported together.
            bool ret = true;

            if (0 == lInputDataNum)
            {
                csErrorInf.AddCheckErrorData(GetID(),
                    DamNoGateDischargingDefine.NATURAL_MODEL_KIND, "No receive data");
                ret = false;
            }

            // The count is rebuilt from zero on every check, so a repeated check does not add onto
            // an earlier total.
            m_csRMInf.m_lInDataNum = 0;

            for (long iRecv = 0; iRecv < lInputDataNum; iRecv++)
            {
                if (DamNoGateDischargingDefine.IN_PATTERN.Equals(csInputCellData[iRecv].GetReceivePatternID()) || DamNoGateDischargingDefine.IN_PATTERN_P.Equals(csInputCellData[iRecv].GetReceivePatternID()))
                {
                    // IN
                    m_csRMInf.m_lInDataNum++;
                }
                else
                {
                    csErrorInf.AddCheckErrorData(GetID(), DamNoGateDischargingDefine.NATURAL_MODEL_KIND,
                        "Unexpected receive data type. (Received from " + csInputCellData[iRecv].GetUpperElementID().ToString() + ")");
                    ret = false;
                }
            }
            if (ret)
            {
                // The index list is filled only when every link passed. m_lInIndx[k] is the
                // position in csInputCellData of the k-th inflow link, so two IN links give {0,
                // 1}.
                m_csRMInf.m_lInIndx = new long[m_csRMInf.m_lInDataNum];
                long iInNum = 0;
                for (long iRecv = 0; iRecv < lInputDataNum; iRecv++)
                {
                    if (DamNoGateDischargingDefine.IN_PATTERN.Equals(csInputCellData[iRecv].GetReceivePatternID()) || DamNoGateDischargingDefine.IN_PATTERN_P.Equals(csInputCellData[iRecv].GetReceivePatternID()))
                    {
                        // IN
                        m_csRMInf.m_lInIndx[iInNum] = iRecv;
                        iInNum++;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 送出データセルのバッファを準備します
        /// </summary>
        /// <param name="csErrorInf"> エラーリスト </param>
        /// <param name="lOutputDataNum"> 出力データ数 </param>
        /// <param name="csOutputCellData"> 出力データ </param>
        /// <returns> 処理結果 </returns>
        protected override bool SendConnectionCheck(ref McStructErrorInfo csErrorInf, long lOutputDataNum, McSendCellDataIF[] csOutputCellData)
        {
            // Each index array is sized for the case where every send cell falls into that one
            // kind, and the matching DataNum counter says how many leading slots are filled. For
            // sends ordered flow, stage, flow, the flow list is {0, 2} with count 2 and the stage
            // list is {1} with count 1.
            bool ret = true;
            m_csRMInf.m_lOutFlowDataNum = 0;
            m_csRMInf.m_lOutFlowIndx = new long[lOutputDataNum];
            m_csRMInf.m_lOutStageDataNum = 0;
            m_csRMInf.m_lOutStageIndx = new long[lOutputDataNum];
            m_csRMInf.m_lOutStorageDataNum = 0;
            m_csRMInf.m_lOutStorageIndx = new long[lOutputDataNum];
            for (long iSend = 0; iSend < lOutputDataNum; iSend++)
            {
                if (DamNoGateDischargingDefine.OUT_FLOW_PATTERN.Equals(csOutputCellData[iSend].GetSendPatternID()) || DamNoGateDischargingDefine.OUT_FLOW_PATTERN_P.Equals(csOutputCellData[iSend].GetSendPatternID()))
                {
                    // OUT_FLOW
                    m_csRMInf.m_lOutFlowIndx[m_csRMInf.m_lOutFlowDataNum++] = iSend;
                }
                else if (DamNoGateDischargingDefine.OUT_STAGE_PATTERN.Equals(csOutputCellData[iSend].GetSendPatternID()) || DamNoGateDischargingDefine.OUT_STAGE_PATTERN_P.Equals(csOutputCellData[iSend].GetSendPatternID()))
                {
                    // OUT_STAGE
                    m_csRMInf.m_lOutStageIndx[m_csRMInf.m_lOutStageDataNum++] = iSend;
                }
                else if (DamNoGateDischargingDefine.OUT_STORAGE_PATTERN.Equals(csOutputCellData[iSend].GetSendPatternID()) || DamNoGateDischargingDefine.OUT_STORAGE_PATTERN_P.Equals(csOutputCellData[iSend].GetSendPatternID()))
                {
                    // OUT_STORAGE
                    m_csRMInf.m_lOutStorageIndx[m_csRMInf.m_lOutStorageDataNum++] = iSend;
                }
                else
                {
                    // An unknown send pattern marks the check as failed, but the loop goes on over
                    // the rest.
                    csErrorInf.AddCheckErrorData(GetID(), DamNoGateDischargingDefine.NATURAL_MODEL_KIND, "Unexpected send data type");
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// モデル初期化処理
        /// </summary>
        /// <param name="csInitialData"></param>
        /// <param name="lInputDataNum"></param>
        /// <param name="csInputCellData"></param>
        /// <returns>処理結果</returns>
        protected override bool Initialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            // ret is true only when the initial data is an McInitialInfo, from which m_dInitStage
            // is read under that name.
            bool ret = false;

            // 初期化処理を行います
            McInitialInfo InitialData = csInitialData as McInitialInfo;
            // The working stage is set from m_dInitStage even when the cast fails. In that case it
            // takes whatever value m_dInitStage already held.
            if (InitialData != null)
            {
                InitialData.GetInfo("m_dInitStage", ref m_csRMInf.m_dInitStage);
                ret = true;
            }

            // StartUp処理はありません．
            m_csRMInf.m_dHdam = m_csRMInf.m_dInitStage;

            return ret;
        }

        /// <summary>
        /// モデル初期化処理
        /// </summary>
        /// <param name="csInitialData">初期値情報</param>
        /// <param name="lInputDataNum">入力セル数</param>
        /// <param name="csInputCellData">入力セル</param>
        /// <returns>処理結果</returns>
        protected override bool OnlineInitialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            // Online restart takes no initial values, so the stage carried in m_csRMInf is left as
            // it is.
            return true;
        }

        /// <summary>
        /// モデル計算
        /// </summary>
        /// <param name="lInputDataNum">入力セル数</param>
        /// <param name="csInputCellData">入力セル</param>
        /// <returns>処理結果</returns>
        protected override long Calculate(long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            // 初期化
            HySCellData[] cellData = null;                  // セルデータを一時的に格納する配列

            // 計算で使用する変数の値を取得する
            double dltt = m_csDltTime.GetTime();            // 計算間隔
            // The stage carried from the previous step, or from Initialize on the first step, is
            // the starting point. Storage and outflow start at zero and are filled by damHVQ.
            double dHdam = m_csRMInf.m_dHdam;               // 貯水池水位
            double dStorage = 0.0;                          // 貯水量
            double dQout = 0.0;                             // 流出流量
            double dqin_n = 0.0;                            // 流入流量の合計
            // Every receive cell is summed, not only those listed in m_lInIndx. Only the first
            // value of the first interpolated cell of each is used.
            for (long Iloop = 0; Iloop < lInputDataNum; Iloop++)
            {
                // 入力されたセルデータより流入流量を取得し合計する
                cellData = csInputCellData[Iloop].GetInterpolatedCellD1();
                dqin_n += csInputCellData[Iloop].Data(cellData[0], 0);
            }

            // damHVQ updates dQout, dHdam and dStorage in place from the tables loaded by
            // SetProperty.
            damHVQ(dltt,
                dqin_n,
                ref dQout,
                ref dHdam,
                ref dStorage,
                m_csRMInf.m_dDamcon,
                m_csRMInf.m_ldamHV,
                m_csRMInf.m_ddamH,
                m_csRMInf.m_ddamV,
                m_csRMInf.m_lHQtbl,
                m_csRMInf.m_ldamHQ,
                m_csRMInf.m_ddamHH,
                m_csRMInf.m_ddamQQ);

            // 計算結果の保存
            m_csRMInf.m_dQout = dQout;
            // Saving the new stage is what carries state into the next step. DataFusion later
            // reads these three stored values.
            m_csRMInf.m_dHdam = dHdam;
            m_csRMInf.m_dStorage = dStorage;

            return 0;
        }

        /// <summary>
        /// モデル出力データの計算
        /// </summary>
        /// <param name="lOutputDataNum">出力セル数</param>
        /// <param name="csOutputCellData">出力セル</param>
        /// <returns>処理結果</returns>
        protected override long DataFusion(long lOutputDataNum, ref McSendCellDataIF[] csOutputCellData)
        {
            // 初期化
            HySCellData[] cellData = null;

            for (long iSend = 0; iSend < lOutputDataNum; iSend++)
            {
                // Each send cell gets one scalar in the first value of its first cell, chosen by
                // the same pattern pairs as SendConnectionCheck. A cell with any other pattern is
                // prepared but left unwritten.
                cellData = csOutputCellData[iSend].PrepareSendCellD1();
                if (DamNoGateDischargingDefine.OUT_FLOW_PATTERN.Equals(csOutputCellData[iSend].GetSendPatternID()) || DamNoGateDischargingDefine.OUT_FLOW_PATTERN_P.Equals(csOutputCellData[iSend].GetSendPatternID()))
                {
                    cellData[0].m_dData[0] = m_csRMInf.m_dQout;
                }
                else if (DamNoGateDischargingDefine.OUT_STAGE_PATTERN.Equals(csOutputCellData[iSend].GetSendPatternID()) || DamNoGateDischargingDefine.OUT_STAGE_PATTERN_P.Equals(csOutputCellData[iSend].GetSendPatternID()))
                {
                    cellData[0].m_dData[0] = m_csRMInf.m_dHdam;
                }
                else if (DamNoGateDischargingDefine.OUT_STORAGE_PATTERN.Equals(csOutputCellData[iSend].GetSendPatternID()) || DamNoGateDischargingDefine.OUT_STORAGE_PATTERN_P.Equals(csOutputCellData[iSend].GetSendPatternID()))
                {
                    cellData[0].m_dData[0] = m_csRMInf.m_dStorage;
                }
            }

            return 0;
        }

        /// <summary>
        /// データセットとして、プロパティ情報を取得します
        /// </summary>
        /// <param name="csCellMdlPropertyInfo">プロパティ情報</param>
        /// <returns>処理結果</returns>
        public override bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            //------------------------------
            // プロパティ情報の取得
            //------------------------------
            bool bRes = false;
            // The shared calculation info is cast here, so SetProperty must run before the
            // connection checks, Initialize and Calculate, which all use m_csRMInf.
            m_csRMInf = (DamNoGateDischargingCalInfo)m_csCalInfo;

            // 取得した値をメンバーに格納しておく
            DamNoGateDischargingPropertyData proItem = csCellMdlPropertyInfo as DamNoGateDischargingPropertyData;
            if (proItem != null)
            {
                long tbl_id;
                // The step time from the property becomes the interval that Calculate passes to
                // damHVQ.
                m_csDltTime = new HySTime(proItem.GetStepTime());
                proItem.GetInfo("m_sHvFile", ref m_csRMInf.m_sHvFile);
                proItem.GetInfo("m_lHQtbl", ref m_csRMInf.m_lHQtbl);
                proItem.GetInfo("m_dDamcon", ref m_csRMInf.m_dDamcon);
                SortedList<string, object> damHQ = new SortedList<string, object>();
                proItem.GetInfoData(ref damHQ);
                // The H–Q file names come from the "m_s2" entry of the free-form property list
                // filled by XmlIN. A list without that key makes the SortedList indexer throw
                // here.
                string[] hqFiles = (string[])damHQ["m_s2"];
                bRes = true;

                //--------------
                // HVファイル
                //--------------
                string hvFile = m_csRMInf.m_sHvFile;
                // Paths are made relative to the project group directory after every ".\" is
                // removed, so ".\HVtable.csv" becomes the group directory followed by
                // \HVtable.csv.
                hvFile = hvFile.Replace(@".\", "");
                hvFile = GetProjectGroupDirectory().ToString() + @"\" + hvFile;
                // A missing file stops SetProperty at once with false, before any table is read.
                if (!File.Exists(hvFile))
                {
                    McLog.DebugOut(m_csSimTime, m_csElement.GetID(), "DamNoGateDischargingModel", "SetProperty", "Cannot open data file(" + hvFile + ")");
                    return false;
                }
                m_csRMInf.m_sHvFile = hvFile;

                //--------------
                // HQファイル
                //--------------
                m_csRMInf.m_sHqFile = new string[m_csRMInf.m_lHQtbl];
                // The number of H–Q files comes from m_lHQtbl. The "m_s2" list must hold at least
                // that many entries, or indexing throws.
                for (tbl_id = 0; tbl_id < m_csRMInf.m_lHQtbl; tbl_id++)
                {
                    string hqFile = hqFiles[tbl_id];
                    hqFile = hqFile.Replace(@".\", "");
                    hqFile = GetProjectGroupDirectory().ToString() + @"\" + hqFile;
                    if (!File.Exists(hqFile))
                    {
                        McLog.DebugOut(m_csSimTime, m_csElement.GetID(), "DamNoGateDischargingModel", "SetProperty", "Cannot open data file(" + hqFile + ")");
                        return false;
                    }
                    m_csRMInf.m_sHqFile[tbl_id] = hqFile;
                }
            }
            else
            {
                // プロパティに値が入っていない場合：デバッグ用のデフォルト値として設定
                m_csDltTime = new HySTime(3600.0);
                // On this path the file names stay bare, so StreamReader opens them relative to
                // the process working directory. bRes stays false here, so the call returns false
                // even when the tables load.
                m_csRMInf.m_sHvFile = "HVtable.csv";
                m_csRMInf.m_lHQtbl = 3;
                m_csRMInf.m_dDamcon = 200.0;
                m_csRMInf.m_sHqFile = new string[m_csRMInf.m_lHQtbl];
                m_csRMInf.m_sHqFile[0] = "HQtable01.csv";
                m_csRMInf.m_sHqFile[1] = "HQtable02.csv";
                m_csRMInf.m_sHqFile[2] = "HQtable03.csv";
            }
            //------------------------------
            // HVファイルの読み込み
            //------------------------------
            m_csRMInf.m_ldamHV = 0;
            // i counts the data rows stored so far; it is reset and reused as the row cursor for
            // each H–Q file.
            string rb = "";
            long i = 0;
            try
            {
                using (StreamReader sr = new StreamReader(m_csRMInf.m_sHvFile, Encoding.GetEncoding("Shift_JIS")))
                {
                    while ((rb = sr.ReadLine()) != null)
                    {
                        string[] line = rb.Split(',');
                        // The first line read is taken as the header, and its second column gives
                        // the row count: a 5 there sizes both arrays to 5. After that, only lines
                        // whose first field starts with a digit are stored as stage, volume pairs;
                        // other lines are skipped.
                        if (m_csRMInf.m_ldamHV == 0)
                        {
                            m_csRMInf.m_ldamHV = long.Parse(line[1]);
                            m_csRMInf.m_ddamH = new double[m_csRMInf.m_ldamHV];
                            m_csRMInf.m_ddamV = new double[m_csRMInf.m_ldamHV];
                        }
                        else
                        if (line[0].Trim().Length > 0 && char.IsDigit(line[0].Trim(), 0))
                        {
                            m_csRMInf.m_ddamH[i] = double.Parse(line[0]);
                            m_csRMInf.m_ddamV[i] = double.Parse(line[1]);
                            i++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any read or parse failure, including more data rows than the header declared, is
                // written to the console and turns the result false. The arrays keep whatever was
                // read before the failure.
                Console.WriteLine(ex.Message);
                bRes = false;
            }

            //------------------------------
            // HQファイルの読み込み
            //------------------------------
            m_csRMInf.m_ldamHQ = new long[m_csRMInf.m_lHQtbl];
            // A zero count marks a table as not yet having read its header line.
            for (long iLoop = 0; iLoop < m_csRMInf.m_lHQtbl; iLoop++)
            {
                m_csRMInf.m_ldamHQ[iLoop] = 0;
            }
            rb = "";
            try
            {
                // The H–Q arrays are fixed at 600 columns, and rows past that raise an exception
                // that fails SetProperty.
                m_csRMInf.m_ddamHH = new double[m_csRMInf.m_lHQtbl, 600];
                m_csRMInf.m_ddamQQ = new double[m_csRMInf.m_lHQtbl, 600];
                for (long tbl_id = 0; tbl_id < m_csRMInf.m_lHQtbl; tbl_id++)
                {
                    i = 0;
                    using (StreamReader sr = new StreamReader(m_csRMInf.m_sHqFile[tbl_id], Encoding.GetEncoding("Shift_JIS")))
                    {
                        while ((rb = sr.ReadLine()) != null)
                        {
                            string[] line = rb.Split(',');
                            // As for the H–V file, the first line's second column gives the row
                            // count of this curve, and later lines starting with a digit give
                            // stage, discharge pairs. damHVQ uses this count as its loop bound.
                            if (m_csRMInf.m_ldamHQ[tbl_id] == 0)
                            {
                                m_csRMInf.m_ldamHQ[tbl_id] = long.Parse(line[1]);
                            }
                            else if (line[0].Trim().Length > 0 && char.IsDigit(line[0].Trim(), 0))
                            {
                                m_csRMInf.m_ddamHH[tbl_id, i] = double.Parse(line[0]);
                                m_csRMInf.m_ddamQQ[tbl_id, i] = double.Parse(line[1]);
                                i++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// データセットとして、プロパティ情報を取得する、計算中のオンライン動作用
        /// </summary>
        /// <param name="csCellMdlPropertyInfo">プロパティ情報</param>
        /// <returns>処理結果</returns>
        public override bool SetOnlineProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            // プロパティ情報の取得
            bool bRes = false;
            // Nothing is read online; success only requires the property to be an
            // McCellModelPropertyInfo.
            McCellModelPropertyInfo proItem = csCellMdlPropertyInfo as McCellModelPropertyInfo;
            if (proItem != null)
            {
                // 何も取得しない
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// 無堰式調整池からの流出流量を計算するサブルーチン
        /// </summary>
        /// <param name="ddt">計算時間間隔</param>
        /// <param name="qin_n">流入流量</param>
        /// <param name="dQout">流出流量</param>
        /// <param name="dH">湛水深</param>
        /// <param name="dV">貯水量</param>
        /// <param name="damcon">堤防高</param>
        /// <param name="ldamHV">タルファイルHVデータ数</param>
        /// <param name="ddamH">ダム貯水池水位</param>
        /// <param name="ddamV">ダム貯水量</param>
        /// <param name="lhqtbl">タルファイルHQテーブル数</param>
        /// <param name="ldamHQ">ダムHQ表：個数</param>
        /// <param name="ddamHH">ダム流出HQ表：貯水池水位</param>
        /// <param name="ddamQQ">ダム流出HQ表：流出量</param>
        public void damHVQ(double ddt,
            double qin_n,
            ref double dQout,
            ref double dH,
            ref double dV,
            double damcon,
            long ldamHV,
            double[] ddamH,
            double[] ddamV,
            long lhqtbl,
            long[] ldamHQ,
            double[,] ddamHH,
            double[,] ddamQQ)
        {
            // Hd defaults to the incoming stage, so when the new volume falls at or below the
            // first tabulated volume, the stage is left unchanged.
            double Hd = dH;
            double Hb;
            // Vb stays 0 if the stage lies outside every (H[k-1], H[k]] interval, for example
            // exactly at the first tabulated stage or above the last one.
            double Vb = 0;
            double Qout_n;
            double qout = 0;
            double vdam = 0;
            double dd;

            Hb = dH;
            for (long iLoop = 1; iLoop < ldamHV; iLoop++)
            {
                // Linear interpolation in the H–V table. With H = 0, 10, 20 and V = 0, 1000, 3000,
                // a stage of 15 gives 5·3000/10 + 5·1000/10 = 2000.
                if (Hb > ddamH[iLoop - 1] && Hb <= ddamH[iLoop])
                {
                    Vb = (Hb - ddamH[iLoop - 1]) * ddamV[iLoop] / (ddamH[iLoop] - ddamH[iLoop - 1]) + (ddamH[iLoop] - Hb) * ddamV[iLoop - 1] / (ddamH[iLoop] - ddamH[iLoop - 1]);
                    break;
                }
            }

            // ループ2 洪水吐き放流量の計算
            Qout_n = 0.0;
            // Outflow is the sum, over all H–Q curves, of each curve's discharge at the current
            // stage. A curve whose range does not contain the stage adds nothing.
            for (long iCurve = 0; iCurve < lhqtbl; iCurve++)
            {
                for (long iLoop = 0; iLoop < ldamHQ[iCurve]; iLoop++)
                {
                    // Continuing the example, a curve with HH = 10, 20 and QQ = 0, 50 gives 0 +
                    // 50·(15−10)/(20−10) = 25 at stage 15.
                    if (Hb > ddamHH[iCurve, iLoop] && Hb <= ddamHH[iCurve, iLoop + 1])
                    {
                        Qout_n = Qout_n + ddamQQ[iCurve, iLoop] + (ddamQQ[iCurve, iLoop + 1] - ddamQQ[iCurve, iLoop]) * (Hb - ddamHH[iCurve, iLoop]) / (ddamHH[iCurve, iLoop + 1] - ddamHH[iCurve, iLoop]);
                        break;
                    }
                    else
                    if (Hb == ddamHH[iCurve, 0] && ddamQQ[iCurve, 0] != 0.0)
                    {
                        // A stage exactly equal to a curve's first tabulated stage lies in none of
                        // its open-left intervals, so it takes the first discharge directly, but
                        // only when that discharge is nonzero.
                        Qout_n = Qout_n + ddamQQ[iCurve, 0];
                        break;
                    }
                }
            }
            qout = Qout_n;

            // Net inflow times the step length is the volume change. Inflow 35 and outflow 25 over
            // a step of 100 add 1000, taking 2000 to 3000.
            vdam = qin_n - qout;
            vdam = vdam * ddt;
            dd = Vb + vdam;
            // dV holds the unclamped new volume unless the crest branch below replaces it.
            dV = dd;

            for (long iLoop = 1; iLoop < ldamHV; iLoop++)
            {
                // A volume above the largest tabulated volume pins the stage to the top of the
                // table instead of extrapolating.
                if (dd > ddamV[ldamHV - 1])
                {
                    Hd = ddamH[ldamHV - 1];
                    break;
                }
                else
                if (dd > ddamV[iLoop - 1] && dd <= ddamV[iLoop])
                {
                    // Inverse interpolation from volume back to stage: 3000 lies in (1000, 3000],
                    // giving 2000·20/2000 + 0·10/2000 = 20.
                    Hd = (dd - ddamV[iLoop - 1]) * ddamH[iLoop] / (ddamV[iLoop] - ddamV[iLoop - 1]) + (ddamV[iLoop] - dd) * ddamH[iLoop - 1] / (ddamV[iLoop] - ddamV[iLoop - 1]);
                    break;
                }
            }

            dd = Hd;
            dH = dd;

            // Reaching damcon caps the stage there, sets outflow equal to inflow so storage stops
            // rising, and recomputes storage at the capped stage. In the example, a damcon of 20
            // gives stage 20, outflow 35 and storage 3000.
            if (dH >= damcon)
            {
                dH = damcon;
                qout = qin_n;
                for (long iLoop = 1; iLoop < ldamHV; iLoop++)
                {
                    if (dH > ddamH[iLoop - 1] && dH <= ddamH[iLoop])
                    {
                        dd = (dH - ddamH[iLoop - 1]) * ddamV[iLoop] / (ddamH[iLoop] - ddamH[iLoop - 1]) + (ddamH[iLoop] - dH) * ddamV[iLoop - 1] / (ddamH[iLoop] - ddamH[iLoop - 1]);
                        dV = dd;
                        break;
                    }
                }
            }
            dQout = qout;

            return;
        }
    }
}
