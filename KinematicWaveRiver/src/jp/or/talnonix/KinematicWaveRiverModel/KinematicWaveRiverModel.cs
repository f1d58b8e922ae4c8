/*
 * Routes river discharge along a reach split into equal cells, using an explicit kinematic wave
 * scheme built on Manning's equation, as a forecast model in the CommonMP HYMCO framework.
 * SetProperty points m_KMdlInf at the base class's calculation info and fills it with cell count,
 * roughness, slope, length and width. It therefore has to run before the connection checks, which
 * sort ports by pattern ID and store their positions in that same object. Given an McInitialInfo,
 * Initialize then puts every cell at the normal depth of one initial discharge. Each Calculate
 * step turns the summed upstream inputs into a boundary depth for cell 0, adds lateral inputs to
 * their target cells and advances the other depths from the previous values; DataFusion then
 * writes discharge, depth and velocity to the last-cell and all-cell output ports.
 * KinematicWaveRiverCalInfo holds all of this state and deep-copies it in Clone.
 */
using System;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.Interface.HSData;


namespace jp.or.talnonix.KinematicWaveRiverModel {

////////////////////////////////////////////////////////////////////////////////
//
//
//    Class name  : KinematicWaveRiverModel
//
//    Description : キネマティックウェーブ河道モデル
//
////////////////////////////////////////////////////////////////////////////////
public class KinematicWaveRiverModel : McForecastModelBase
{
    /// <summary>
    /// Typed view of the base class's m_csCalInfo, assigned only in SetProperty. Every other method
    /// here reads and writes model state through it, so SetProperty has to run before any of them.
    /// </summary>
    private  KinematicWaveRiverCalInfo  m_KMdlInf;  //!< キネマティックウェーブモデル計算情報

    /////////////////////////////////
    //
    // Function Name : ReceiveConnectionCheck
    //
    // Description   : 入力に関する接続情報のチェックを行う
    //
    // Inputs        : csErrorInf     -  エラー情報
    //                 lInputDataNum   - 受け取るデータのポート数
    //                 csInputCellData - 受取データ情報
    // Returns       : 正常(TRUE)、エラー(FALSE)
    //
    /////////////////////////////////
    protected override bool ReceiveConnectionCheck(
                                ref McStructErrorInfo csErrorInf,
                                long          lInputDataNum,
                                McReceiveCellDataIF[]  csInputCellData)
    {
        // Each problem found is added to csErrorInf and clears bRet without stopping the loop, so
        // one pass reports every bad port.
        bool  bRet = true;

        //--------------------
        // データ数のチェック
        //--------------------
        if(lInputDataNum == 0)
        {
            // With no input ports Calculate would sum no upstream discharge. Unlike the send side,
            // which only warns on zero ports, this is reported as an error.
            csErrorInf.AddCheckErrorData(GetID(), KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND,
                                     "No receive data.");
            bRet = false;
        }

        //-------------------------------
        // 受信データに関する必須情報
        //-------------------------------

        // 入力ポートの初期化
        m_KMdlInf.m_lTopInDataNum  = 0;
        // The counters are reset before counting so that a repeated check does not add to the
        // totals of an earlier run.
        m_KMdlInf.m_lSideInDataNum = 0;

        for(long i = 0; i < lInputDataNum; i++)
        {
            // A plain pattern ID and its .Point variant land in the same upstream group; only the
            // group is kept, not which of the two IDs matched.
            if(KinematicWaveRiverDefine.IN_PATTERN_TOP.Equals(csInputCellData[i].GetReceivePatternID()) ||
               KinematicWaveRiverDefine.IN_PATTERN_TOP_P.Equals(csInputCellData[i].GetReceivePatternID()))
            {
                m_KMdlInf.m_lTopInDataNum += 1;
            }
            else if(KinematicWaveRiverDefine.IN_PATTERN_LATERAL.Equals(csInputCellData[i].GetReceivePatternID()) ||
               KinematicWaveRiverDefine.IN_PATTERN_LATERAL_P.Equals(csInputCellData[i].GetReceivePatternID()))
            {
                m_KMdlInf.m_lSideInDataNum += 1;
            }
            else
            {
                // Any other pattern ID is an error. The message carries the upstream element's ID
                // so that the connection can be located.
                csErrorInf.AddCheckErrorData(GetID(), KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND,
                                         "Unexpected receive data type. (Received from " + csInputCellData[i].GetUpperElementID() + ")");
                bRet = false;
            }

            //----------------------------
            // 受信側データ次元数のチェック
            //----------------------------
            long  lTopLen = 0;
            long  lJCellNum = 0;
            long  lLoopLen = 0;
            long  lVarLen = 0;
            // GetDimension's result is compared with 1, and the cell count and variable count come
            // back through the ref arguments.
            long  lDimCheck = csInputCellData[i].GetDimension(
                                          ref lTopLen,
                                          ref lJCellNum,
                                          ref lLoopLen,
                                          ref lVarLen);
            // Only a one-dimensional, single-cell input is checked. It needs at least one variable
            // because Calculate reads variable 0; other shapes pass without a check here.
            if( lDimCheck == 1 && lTopLen == 1 && lVarLen < 1)
            {
                csErrorInf.AddCheckErrorData(GetID(), KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND,
                                         "Variable number in the Cells is too short. (Received from " + csInputCellData[i].GetUpperElementID() + ")");
                bRet = false;
            }
        }

        // エラーがない場合
        if(bRet)
        {
           //---------------------
           // 受信データのインデックス設定
           //---------------------
            McModelCellCorrespondenceInf  csMdlCelInfo = null;     // コアモデル間対応情報
            // The arrays are sized from the counts of the first pass and filled by a second pass
            // that applies the same pattern tests in the same port order, so k and kl stop exactly
            // at the array lengths. They are rebuilt only when no error was found; after a failed
            // check they keep what they held before.
            m_KMdlInf.m_lTopInIdx = new long[m_KMdlInf.m_lTopInDataNum];
            m_KMdlInf.m_lSideInIdx = new long[m_KMdlInf.m_lSideInDataNum];
            // m_lInQIdx runs parallel to m_lSideInIdx: entry kl is the river cell that the kl-th
            // lateral port feeds.
            m_KMdlInf.m_lInQIdx = new long[m_KMdlInf.m_lSideInDataNum];
            long k = 0;
            long kl = 0;
            for (long i = 0; i < lInputDataNum; i++)
            {
                csMdlCelInfo  =
                          csInputCellData[i].GetCellIDData();
                if (KinematicWaveRiverDefine.IN_PATTERN_TOP.Equals(csInputCellData[i].GetReceivePatternID()) ||
                     KinematicWaveRiverDefine.IN_PATTERN_TOP_P.Equals(csInputCellData[i].GetReceivePatternID()))
                {
                    // Stores the port's position i in csInputCellData, which Calculate uses to
                    // read that port.
                    m_KMdlInf.m_lTopInIdx[k] = i;
                    k++;
                }
                else if (KinematicWaveRiverDefine.IN_PATTERN_LATERAL.Equals(csInputCellData[i].GetReceivePatternID()) ||
                     KinematicWaveRiverDefine.IN_PATTERN_LATERAL_P.Equals(csInputCellData[i].GetReceivePatternID()))
                {
                    m_KMdlInf.m_lSideInIdx[kl] = i;
                    if (csMdlCelInfo != null)
                    {
                        long  lCellIdxNum = 0;
                        // Only the first cell correspondence is used, and its lower-model index in
                        // dimension 1 becomes the target cell. Calculate uses the value as an
                        // index into m_dInQ, so it has to lie in 0 .. m_lCelNumber - 1.
                        McModelCellCorrespondenceInf.McCellIdxInf[] csCellIdx =  csMdlCelInfo.GetCellIdxInf(ref lCellIdxNum);

                        if (lCellIdxNum > 0)
                        {
                            m_KMdlInf.m_lInQIdx[kl] = csCellIdx[0].m_lLowerModelCellIndexDim1;
                        }
                        else
                        {
                            // A mapping with no entries falls back to the configured default cell,
                            // as does a port with no mapping at all below.
                            m_KMdlInf.m_lInQIdx[kl] = m_KMdlInf.m_lDefaultInLQ;
                        }
                    }
                    else
                    {
                        m_KMdlInf.m_lInQIdx[kl] = m_KMdlInf.m_lDefaultInLQ;
                    }
                    kl++;
                }
            }
        }
        return bRet;
    }

    /////////////////////////////////
    //
    // Function Name : SendConnectionCheck
    //
    // Description   : 出力側からの接続情報のチェック
    //
    // Inputs        : csErrorInf     -  エラー情報
    //                 lOutputDataNum   - 出力ポートのデータ数
    //                 csOutputCellData - 出力データ情報
    // Returns       : 正常(TRUE)、エラー(FALSE)
    //
    /////////////////////////////////
    protected override bool SendConnectionCheck(
                                   ref McStructErrorInfo csErrorInf,
                                   long          lOutputDataNum,
                                   McSendCellDataIF[]    csOutputCellData)
    {
        // Mirrors ReceiveConnectionCheck. The first loop counts and validates the ports; the
        // second runs only when there are no errors and records each port's position.
        bool bRet = true;       // エラーチェック結果

        //----------------------
        // 出力データ数チェック
        //----------------------

        if(lOutputDataNum == 0)
        {
            // Zero send ports only produces a warning. The model can still run, and DataFusion
            // then writes nothing.
            csErrorInf.AddCheckWarningData(GetID(), KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND,
                                    "No send port.");
        }

        // 出力データの設定
        m_KMdlInf.m_lLastOutDataNum = 0;
        // Reset so that a repeated check starts counting from zero.
        m_KMdlInf.m_lAllOutDataNum = 0;
        for(long i = 0; i < lOutputDataNum; i++)
        {
            if(KinematicWaveRiverDefine.OUT_PATTERN_BOTTOM.Equals(csOutputCellData[i].GetSendPatternID()))
            {
                // BottomOut and BottomOut1D both count as last-cell outputs, and DataFusion
                // handles them identically.
                m_KMdlInf.m_lLastOutDataNum += 1;
            }
            else if(KinematicWaveRiverDefine.OUT_PATTERN_BOTTOM_1D.Equals(csOutputCellData[i].GetSendPatternID()))
            {
                m_KMdlInf.m_lLastOutDataNum += 1;
            }
            else if(KinematicWaveRiverDefine.OUT_PATTERN_ALL.Equals(csOutputCellData[i].GetSendPatternID()))
            {
                m_KMdlInf.m_lAllOutDataNum += 1;
            }
            else
            {
                csErrorInf.AddCheckErrorData(GetID(), KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND,
                                         "Unexpected send data type.");
                bRet = false;
            }

            //-------------------
            // 出力変数数のチェック
            //-------------------
            long  lTopLen = 0;
            long  lJCellNum = 0;
            long  lLoopLen = 0;
            long  lVarLen = 0;
            // The same dimension query as on the receive side. Both one-dimensional shapes below
            // need at least three variables per cell, because DataFusion writes discharge, depth
            // and velocity to slots 0, 1 and 2.
            long  lDimCheck = csOutputCellData[i].GetDimension(
                                          ref lTopLen,
                                          ref lJCellNum,
                                          ref lLoopLen,
                                          ref lVarLen); 
            // Single-cell port. It is enough for a last-cell output, and also for an all-cell
            // output when the reach has exactly one cell.
            if(lDimCheck == 1 && lTopLen == 1)
            {
                // A one-cell port cannot take every cell of a longer reach.
                if(KinematicWaveRiverDefine.OUT_PATTERN_ALL.Equals(csOutputCellData[i].GetSendPatternID()) && m_KMdlInf.m_lCelNumber > lTopLen)
                {
                     csErrorInf.AddCheckErrorData(GetID(), KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND,
                         "Cell dimention(" + csOutputCellData[i].GetTranInfoKind() + ") is too short. (send to " + csOutputCellData[i].GetLowerElementID() + ")");
                     bRet = false;
                }
                if(lVarLen < 3)
                {
                     csErrorInf.AddCheckErrorData(GetID(), KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND,
                         "Variable number in the Cells is too short. (Send To " + csOutputCellData[i].GetLowerElementID() + ")");
                     bRet = false;
                
                }
            }
            else if (lDimCheck == 1 && lTopLen > 1)
            {
                //---------------------
                // Cell数のチェック
                //---------------------
                if(m_KMdlInf.m_lCelNumber > lTopLen)
                {
                     // A multi-cell port must have at least as many cells as the reach, since
                     // DataFusion writes indices 0 .. m_lCelNumber - 1 for AllCellOut. The test is
                     // not limited to that pattern, so a multi-cell BottomOut port shorter than
                     // the reach is rejected too. Example: 50 river cells into a 40-cell port is
                     // an error; into a 60-cell port it passes. Shapes with more than one
                     // dimension are not checked.
                     csErrorInf.AddCheckErrorData(GetID(), KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND,
                         "Cell dimention(" + csOutputCellData[i].GetTranInfoKind() + ") is too short. (send to " + csOutputCellData[i].GetLowerElementID() + ")");
                     bRet = false;
                
                }
                if(lVarLen < 3)
                {
                    csErrorInf.AddCheckErrorData(GetID(), KinematicWaveRiverDefine.KINEMATIC_WAVE_River_KIND,
                        "Variable number in the Cells is too short. (Send To " + csOutputCellData[i].GetLowerElementID() + ")");
                    bRet = false;
                }
            }
        }

        //-------------------------
        // 送信データのインデックス設定
        //-------------------------
        if(bRet)
        {
            // Sized from the counts of the first loop. The second loop applies the same pattern
            // tests in port order, so k and kl stop at these sizes.
            m_KMdlInf.m_lLastOutIdx = new long[m_KMdlInf.m_lLastOutDataNum];
            m_KMdlInf.m_lAllOutIdx = new long[m_KMdlInf.m_lAllOutDataNum];
            long k = 0;
            long kl = 0;
            for (long i = 0; i < lOutputDataNum; i++)
            {
                if(KinematicWaveRiverDefine.OUT_PATTERN_BOTTOM.Equals(csOutputCellData[i].GetSendPatternID()))
                {
                    // Stores port position i, which DataFusion uses to look up the port.
                    m_KMdlInf.m_lLastOutIdx[k] = i;
                    k++;
                }
                else if(KinematicWaveRiverDefine.OUT_PATTERN_BOTTOM_1D.Equals(csOutputCellData[i].GetSendPatternID()))
                {
                    m_KMdlInf.m_lLastOutIdx[k] = i;
                    k++;
                }
                else if (KinematicWaveRiverDefine.OUT_PATTERN_ALL.Equals(csOutputCellData[i].GetSendPatternID()))
                {
                    m_KMdlInf.m_lAllOutIdx[kl] = i;
                    kl++;
                }
            }
        }
        return bRet;
    }

    /////////////////////////////////
    //
    // Function Name : Initialize
    //
    // Description   : 初期化処理
    //                                     
    // Parameters    : csInitialData   -  入力する初期化データへの参照
    //               : lInputDataNum   - 受け取るデータのポート数
    //               : csInputCellData -受取データ情報
    // Returns       : 正常(TRUE)、エラー(FALSE)
    //
    /////////////////////////////////
    protected override bool Initialize(               
                           ref McPropertyInfoRoot   csInitialData,
                           long                   lInputDataNum,
                           ref McReceiveCellDataIF[]   csInputCellData)
    {
        //----------------
        // 初期値の保存
        //----------------
    	McInitialInfo  csInitInfo = csInitialData as McInitialInfo;
		// State is set only when the initial data is an McInitialInfo. Otherwise the arrays keep
		// the values SetProperty gave them (depth 1, velocity and discharge 0), and the method
		// still returns true.
		if(csInitInfo != null)
		{
            //--------------------
            // 流量の初期値取得
            //--------------------
            double Po = 0;
	        double Q = 0;

	        // The base of the power is zero, so the expression evaluates to exactly 200. That is
	        // the discharge handed to GetInfo, which can replace it with a stored Q_Initial.
	        Q = 200 + 1800 * Math.Pow((0 * Math.Exp(1)), 10); // ボレリ
	        csInitInfo.GetInfo("Q_Initial", ref Q);
			
	        // A zero discharge would give zero depth and fall into the zero-velocity branch.
	        // Replacing it with 1e-20 keeps the depth positive, so the cell takes the velocity
	        // branch.
	        if (Q == 0) Q = 1e-20;
	        double dV = 0;
	        for (long i = 0; i < m_KMdlInf.m_lCelNumber; i++) {
				// Manning's equation for a wide channel, solved for depth with unit-width
				// discharge q = Q / width: h = (n² q² / S)^0.3. Example: Q = 200, width 200, n =
				// 0.03 and S = 0.0005 give q = 1, n² q² / S = 1.8 and h ≈ 1.193.
				Po = Math.Pow(m_KMdlInf.m_dRough[i] * m_KMdlInf.m_dRough[i] * (Q / m_KMdlInf.m_dWidth) * (Q / m_KMdlInf.m_dWidth) / m_KMdlInf.m_dSlope[i], 0.3);
				if(Po > 0)
	            {
					// Velocity is q / h, which matches the Manning velocity used in Calculate.
					// With the numbers above, 1 / 1.193 ≈ 0.838.
					dV = Q / m_KMdlInf.m_dWidth / Po;
				}
	            else
	            {
					dV = 0; 	
			   }
				m_KMdlInf.m_dH[i] = Po;
				m_KMdlInf.m_dV[i] = dV;
	            // Each cell gets the same discharge, so the reach starts in uniform flow wherever
	            // roughness and slope match between cells.
	            m_KMdlInf.m_dQ[i] = Q;
            }
		}
        return true;
    }

    /////////////////////////////////
    //
    // Function Name : OnlineInitialize
    //
    // Description   : 初期化処理
    //                                     
    // Parameters    : csInitialData   -  入力する初期化データへの参照
    //               : lInputDataNum   - 受け取るデータのポート数
    //               : csInputCellData -受取データ情報
    // Returns       : 正常(TRUE)、エラー(FALSE)
    //
    /////////////////////////////////
    protected override bool OnlineInitialize(
                  ref McPropertyInfoRoot csInitialData,
                  long                 lInputDataNum,
                  ref McReceiveCellDataIF[]  csInputCellData)
    {
        // Online initialization leaves the state as it is and always returns true.
        return true;
    }

    /////////////////////////////////
    //
    // Function Name : Calculate
    //
    // Description   : 計算を行う
    //
    // Parameters    : lInputDataNum   - 受け取るデータのポート数
    //               : csInputCellData - 入力データ情報
    // Returns       : 常にゼロ
    //
    /////////////////////////////////
    protected override long Calculate(
                                  long            lInputDataNum,
                                  ref McReceiveCellDataIF[]  csInputCellData)
    {
        // dQ sums all upstream inputs and dInQ holds one lateral port's value at a time. lCIdx
        // selects variable 0, the only variable ReceiveConnectionCheck requires.
        double dInQ = 0;
        double dQ = 0;
        long lCIdx = 0;
        //----------------
        // 頭首工下流側の出力量
        //----------------
        HySCellData  csCelData = null;
        for (long i = 0; i < m_KMdlInf.m_lTopInDataNum; i++) {
        	// Each upstream port adds the value read from the cell that GetInterpolatedCell(0)
        	// returns, so several TopIn ports add up. With no upstream port dQ stays 0, and cell 0
        	// then gets zero depth and zero velocity.
        	csCelData = csInputCellData[m_KMdlInf.m_lTopInIdx[i]].GetInterpolatedCell(0);
        	dQ += csInputCellData[m_KMdlInf.m_lTopInIdx[i]].Data(csCelData, lCIdx);
    	}
        // 各セルの内挿流量リセット
        for (long i = 0; i < m_KMdlInf.m_lCelNumber; i++) {
        	// Lateral inflow is rebuilt from the inputs at each step, so the previous step's
        	// values are cleared before accumulating.
        	m_KMdlInf.m_dInQ[i] = 0;
        }
        //------------------
        // 横流入量の積み上げ
        //------------------
        for (long i = 0; i < m_KMdlInf.m_lSideInDataNum; i++) {
        	csCelData = csInputCellData[m_KMdlInf.m_lSideInIdx[i]].GetInterpolatedCell(0);
        	dInQ = csInputCellData[m_KMdlInf.m_lSideInIdx[i]].Data(csCelData, lCIdx);
        	// The port value is divided by the river width to give inflow per unit width. It is
        	// added with +=, so several lateral ports mapped to one cell add up. Example: two
        	// ports of 50 each into cell 20 with width 200 give m_dInQ[20] = 0.5.
        	m_KMdlInf.m_dInQ[m_KMdlInf.m_lInQIdx[i]] += dInQ / m_KMdlInf.m_dWidth;
		}
        //頭首工下流側の単位幅流量
        double dInUnitQ = dQ / m_KMdlInf.m_dWidth;
        //時間刻み
        double dDeltaT = m_csDltTime.GetTime();
        //各メッシュの水位

        double[] dHBuf = new double[m_KMdlInf.m_lCelNumber];
        //---------------------
        //　水位の計算
        //---------------------
        dHBuf[0] = Math.Pow(m_KMdlInf.m_dRough[0] * m_KMdlInf.m_dRough[0] * dInUnitQ * dInUnitQ / m_KMdlInf.m_dSlope[0], 0.3);
        // Cell 0 is a boundary and is not routed: dHBuf[0] just above is the Manning normal depth
        // of the summed upstream unit discharge. It is written to m_dH[0] now, before the loop
        // below reads it.
        m_KMdlInf.m_dH[0] = dHBuf[0];
        // Manning velocity v = (1/n) h^(2/3) S^(1/2). For h ≈ 1.193, n = 0.03 and S = 0.0005 this
        // gives about 0.838, so v·h returns q = 1.
        m_KMdlInf.m_dV[0] = (1.0 / m_KMdlInf.m_dRough[0]) * Math.Pow(m_KMdlInf.m_dH[0], 2.0/3.0) * Math.Pow(m_KMdlInf.m_dSlope[0], 0.5);
        double dStage;
        for (long i = 1; i < m_KMdlInf.m_lCelNumber; i++) 
        {
            // Explicit upwind step of the kinematic wave equation. 5/3·v is the wave celerity of
            // Manning flow in a wide channel, the depth difference looks one cell upstream, and
            // lateral inflow of cell i - 1 enters as a source. For i = 1 the difference uses the
            // new boundary depth; for later cells both depths are from the previous step. Example:
            // v = 0.838, h[i] = 1.20, h[i-1] = 1.19, cell length 2000 and no lateral inflow give
            // dStage ≈ 6.98e-6.
            dStage = 5.0 / 3.0 * m_KMdlInf.m_dV[i] * (m_KMdlInf.m_dH[i] - m_KMdlInf.m_dH[i - 1]) / m_KMdlInf.m_dCelLength
        	 - m_KMdlInf.m_dInQ[i - 1] / m_KMdlInf.m_dCelLength;
            // New depths go to dHBuf, so the loop keeps reading old depths for the upstream
            // neighbour. Continuing the example with dDeltaT = 72, the depth falls by about 5.0e-4
            // to 1.1995; a lateral term of 0.5 / 2000 would instead raise it by 0.018.
            dHBuf[i] = m_KMdlInf.m_dH[i] - dStage * dDeltaT;
        }
        for (long i = 0; i < m_KMdlInf.m_lCelNumber; i++) {
            // Copied back only after every cell is computed, so no cell in this step sees another
            // cell's new depth, apart from cell 0, which was set above.
            m_KMdlInf.m_dH[i] = dHBuf[i];
        }
        for (long i = 0; i < m_KMdlInf.m_lCelNumber; i++) {
	        // Velocity and discharge are recomputed from the new depths only after every depth has
	        // been updated. The next step's upwind term then uses velocities that match this step's
	        // depths.
	        m_KMdlInf.m_dV[i] = ( 1.0/ m_KMdlInf.m_dRough[i]) * Math.Pow(m_KMdlInf.m_dH[i],2.0/3.0) * Math.Pow(m_KMdlInf.m_dSlope[i],0.5);
			// Discharge is velocity times depth times width, which keeps it consistent with the
			// depth and velocity that DataFusion sends.
			m_KMdlInf.m_dQ[i] = m_KMdlInf.m_dV[i] * m_KMdlInf.m_dH[i] * m_KMdlInf.m_dWidth;
        }
        // Always returns 0; there is no failure path here.
        return 0;
    }

    /////////////////////////////////
    //
    // Function Name : DataFusion
    //
    // Description   : データの統合を行う
    //
    // Parameters    : lOutputDataNum   - 出力ポートのデータ数
    //                 csOutputCellData - 出力データ情報
    // Returns       : 常にゼロ
    //
    /////////////////////////////////
    protected override long DataFusion(
                                  long     lOutputDataNum,
                                  ref McSendCellDataIF[]  csOutputCellData)
    {
        HySCellData[] csSendData = null;
        for (long i = 0; i < m_KMdlInf.m_lLastOutDataNum; i++) {
        	// Each last-cell port gets a single cell whose slots 0, 1 and 2 take the discharge,
        	// depth and velocity of the most downstream cell, index m_lCelNumber - 1.
        	csSendData = csOutputCellData[m_KMdlInf.m_lLastOutIdx[i]].PrepareSendCellD1();
        	csSendData[0].m_dData[0] = m_KMdlInf.m_dQ[m_KMdlInf.m_lCelNumber - 1];
        	csSendData[0].m_dData[1] = m_KMdlInf.m_dH[m_KMdlInf.m_lCelNumber - 1];
        	csSendData[0].m_dData[2] = m_KMdlInf.m_dV[m_KMdlInf.m_lCelNumber - 1];
		}
        for (long i = 0; i < m_KMdlInf.m_lAllOutDataNum; i++) {
        	// All-cell ports get one cell per river cell in reach order. For one-dimensional
        	// ports, SendConnectionCheck requires at least m_lCelNumber cells and three variables,
        	// so the writes fit.
        	csSendData = csOutputCellData[m_KMdlInf.m_lAllOutIdx[i]].PrepareSendCellD1();
        	for (long j = 0; j < m_KMdlInf.m_lCelNumber; j++) {
				csSendData[j].m_dData[0] = m_KMdlInf.m_dQ[j];
	        	csSendData[j].m_dData[1] = m_KMdlInf.m_dH[j];
	        	csSendData[j].m_dData[2] = m_KMdlInf.m_dV[j];
	        }
        }
        return 0;        
    }

    /////////////////////////////////
    //
    // Function Name : SetProperty
    //
    // Description   : モデルのプロパティ設定
    //
    // Inputs        : csCellMdlPropertyInfo - モデルのプロパティ
    // Returns       : 正常(TRUE)、エラー(FALSE)
    //
    /////////////////////////////////
    public override bool SetProperty(
        McCellModelPropertyIF csCellMdlPropertyInfo)
    {
        //------------------------------
        // モデルが使用する内部情報の作成
        //------------------------------
        m_KMdlInf = (KinematicWaveRiverCalInfo)m_csCalInfo;

        //----------
        // 入力保存
        //----------
        McCellModelPropertyInfo  csMdlProperty = csCellMdlPropertyInfo as McCellModelPropertyInfo;
        // The cast just above throws unless m_csCalInfo is a KinematicWaveRiverCalInfo. Property
        // values are read only when the argument is an McCellModelPropertyInfo; otherwise the
        // fixed values of the else branch are used.
        if(csMdlProperty != null)
        {
            //----------------------
            // 時間の取り出しと保存
            //----------------------
            m_csDltTime = new HySTime(csMdlProperty.GetStepTime());

            //-----------------------------
            // Cell数（標高数）の取得
            //-----------------------------
            csMdlProperty.GetInfo(
                        "m_lCelNumber",
                        ref  m_KMdlInf.m_lCelNumber);

            //-----------------------------
            // 河道粗度の取得
            //-----------------------------
            double dDefCalPRough = 0.03;       // チュートリアル用の値
            // Roughness and slope are read as one value each and copied to every cell below. 0.03
            // and 0.0005 are the values GetInfo receives when it is called.
            csMdlProperty.GetInfo("m_dRough",
                                           ref  dDefCalPRough);
            //-----------------------------
            // 河道勾配の取得
            //-----------------------------
            double dDefCalPSlope = 0.0005;       // チュートリアル用の値
            csMdlProperty.GetInfo("m_dSlope",
                                           ref  dDefCalPSlope);
			
			// The arrays are sized from the m_lCelNumber just read, one entry per cell. Depth
			// starts at 1, and velocity, discharge and lateral inflow at 0, until Initialize sets
			// a flow state. m_dCelLength below is m_dLength divided by this count, so it is
			// computed only after m_dLength is read.
			m_KMdlInf.m_dH = new double[m_KMdlInf.m_lCelNumber];
			m_KMdlInf.m_dV = new double[m_KMdlInf.m_lCelNumber];
			m_KMdlInf.m_dQ = new double[m_KMdlInf.m_lCelNumber];
            m_KMdlInf.m_dRough = new double[m_KMdlInf.m_lCelNumber];
            m_KMdlInf.m_dSlope = new double[m_KMdlInf.m_lCelNumber];
            m_KMdlInf.m_dInQ = new double[m_KMdlInf.m_lCelNumber];
            for(long i = 0; i < m_KMdlInf.m_lCelNumber; i++)
            {
            	m_KMdlInf.m_dH[i] = 1;
                 m_KMdlInf.m_dV[i] = 0;
                 m_KMdlInf.m_dQ[i] = 0;
                m_KMdlInf.m_dRough[i] = dDefCalPRough;
                m_KMdlInf.m_dSlope[i] = dDefCalPSlope;
        		m_KMdlInf.m_dInQ[i] = 0;
            }
            //---------------------
            // 対象区間の長さ
            //---------------------
            csMdlProperty.GetInfo(
                        "m_dLength",
                        ref  m_KMdlInf.m_dLength);
            //---------------------
            // セルの長さ
            //---------------------
            m_KMdlInf.m_dCelLength = m_KMdlInf.m_dLength / m_KMdlInf.m_lCelNumber;

            //---------------------
            // 対象区間の川幅
            //---------------------
            csMdlProperty.GetInfo(
                        "m_dWidth",
                        ref  m_KMdlInf.m_dWidth);

            //---------------------
            // 横流入時のインデックス
            //---------------------
            csMdlProperty.GetInfo(
                        "m_inLQ",
                        ref  m_KMdlInf.m_lDefaultInLQ);
        }
        //-------------------
        // 簡易モデリング用
        //-------------------
        else
        {
            // Fallback for simple modelling: 50 cells over 100000 give a cell length of 2000 and
            // width is 200. Lateral ports without a cell mapping feed cell 20. HySTime(72) is the
            // step that Calculate reads through m_csDltTime.
            m_csDltTime   = new HySTime(72);
            m_KMdlInf.m_lCelNumber = 50;
            m_KMdlInf.m_dH = new double[m_KMdlInf.m_lCelNumber];
			m_KMdlInf.m_dV = new double[m_KMdlInf.m_lCelNumber];
			m_KMdlInf.m_dQ = new double[m_KMdlInf.m_lCelNumber];
            m_KMdlInf.m_dRough = new double[m_KMdlInf.m_lCelNumber];
            m_KMdlInf.m_dSlope = new double[m_KMdlInf.m_lCelNumber];
            m_KMdlInf.m_dInQ = new double[m_KMdlInf.m_lCelNumber];
            
            for(long i = 0; i < m_KMdlInf.m_lCelNumber; i++)
            {
                m_KMdlInf.m_dH[i] = 1;
                m_KMdlInf.m_dV[i] = 0;
                m_KMdlInf.m_dQ[i] = 0;
                m_KMdlInf.m_dRough[i] = 0.03;
                m_KMdlInf.m_dSlope[i] = 0.0005;
                m_KMdlInf.m_dInQ[i] = 0;
            }
            m_KMdlInf.m_dLength = 100000;        // 100 km
            m_KMdlInf.m_dCelLength = m_KMdlInf.m_dLength / m_KMdlInf.m_lCelNumber;
            m_KMdlInf.m_dWidth = 200;            // 200 m
            m_KMdlInf.m_lDefaultInLQ = 20;
        }

        return true;
    }

    /////////////////////////////////
    //
    // Function Name : SetOnlineProperty
    //
    // Description   : モデルのプロパティ設定（オンライン用）
    //
    // Inputs        : csCellMdlPropertyInfo - モデルのプロパティ
    // Returns       : 正常(TRUE)、エラー(FALSE)
    //
    /////////////////////////////////
    public override bool SetOnlineProperty(
        McCellModelPropertyIF csCellMdlPropertyInfo)
    {
        // Online property settings are not read; the state stays as SetProperty left it, and the
        // method returns true.
        return true;
    }
}

/// <summary>
/// Shared identifiers: the factory and model kind IDs, and the pattern IDs that the connection
/// checks compare ports against.
/// </summary>
public class KinematicWaveRiverDefine
{
    //-----------------
    // サンプルモデルファクトリのID
    //-----------------
    public static readonly HySID KinematicWaveRiverModel_Factory
         = new HySID("jp.or.talnonix.KinematicWaveRiver_Factory");

    // property screen DLL ID
    public static HySID PROPERTY_SCREEN_FACTORY_LIB_ID
        = new HySID("Example.ModelPrptyScrnFactory");

    //---------------------------------
    // モデルのプロパティID
    //---------------------------------
    //　モデル種類の定義
    public static readonly HySObjectKind  KINEMATIC_WAVE_River_KIND
        =  new  HySObjectKind("jp.or.talnonix.KinematicWaveRiver_Model");

    // モデルの名称
    public static readonly HySString KINEMATIC_WAVE_River_NAME
              = new HySString(
                    jp.or.talnonix.Properties.Resources.STRING_KINEMATIC_NAME);

    //階層間のデータ交換に関する情報
    // 入力側
    // 上流からの流量
    public static readonly HySID IN_PATTERN_TOP
        = new HySID("TopIn");
    // 横流入の流量
    public static readonly HySID IN_PATTERN_LATERAL
        = new HySID("Lateral");

    // 出力側
    // 最下流部の出力
    public static readonly HySID OUT_PATTERN_BOTTOM
        = new HySID("BottomOut");

    /// <summary>
    /// Treated exactly like OUT_PATTERN_BOTTOM by the checks and by DataFusion: both send the last
    /// cell only.
    /// </summary>
    public static readonly HySID OUT_PATTERN_BOTTOM_1D
        = new HySID("BottomOut1D");
    // 全セルの出力値（2次元出力用）
    public static readonly HySID OUT_PATTERN_ALL
        = new HySID("AllCellOut");

    // 実験的機能 前回出力との比較フラグ
    // データ変換連結用にデータ交換ID公開
    public static readonly HySID IN_OUT_PATTERN_ANY
        = new HySID("ANY");               // 前回と比較無し
    public static readonly HySID IN_OUT_PATTERN_ANY_ONE
        = new HySID("ANY_ONE");           // 前回と比較無し

    /// <summary>
    /// Point variants of the input patterns. The checks and Calculate treat them the same as TopIn
    /// and Lateral.
    /// </summary>
    public static readonly HySID IN_PATTERN_TOP_P
        = new HySID("TopIn.Point");
    public static readonly HySID IN_PATTERN_LATERAL_P
        = new HySID("Lateral.Point");
}

////////////////////////////////////////////////////////////////////////////////
//
//
//    Class name  : KinematicWaveRiverCalInfo
//
//    Description : キネマティックウェーブモデル 計算情報
//
////////////////////////////////////////////////////////////////////////////////
[Serializable]
public class KinematicWaveRiverCalInfo : McCalInfo
{
    /// <summary>
    /// Number of cells. Every per-cell array and the all-cell output size follow from it, and
    /// CopyInfo uses it to size the copies.
    /// </summary>
    public long    m_lCelNumber;            //!< Cell数（標高数）
	/// <summary>
	/// Read by the Manning relations in Initialize and Calculate as flow depth, indexed from 0
	/// (upstream input) to m_lCelNumber - 1 (bottom output).
	/// </summary>
	public double[]  m_dH;              //!< 水位、これは即値
	public double[]  m_dV;              //!< 流速、これは即値
	public double[]  m_dQ;              //!< 流量、これは即値
    public double[]  m_dRough;          //!< 粗度
    public double[]  m_dSlope;          //!< 河床勾配
	
	/// <summary>
	/// These initializers hold only until SetProperty runs. m_dCelLength is recomputed there in
	/// both branches as m_dLength / m_lCelNumber.
	/// </summary>
	public double m_dLength = 1000;      //!< 長さ（メートル）
	public double m_dWidth = 50;         //!< 川幅（メートル）
	public double m_dCelLength = 20;     //!< Cellごとの長さ（メートル）
    /// <summary>
    /// Target cell for lateral ports whose connection carries no cell correspondence;
    /// ReceiveConnectionCheck copies it into m_lInQIdx.
    /// </summary>
    public long    m_lDefaultInLQ;

    // 入出力情報
    //入力
    //頭首工からの流入
    public long  m_lTopInDataNum;       // TopInのポート数
    /// <summary>
    /// Positions in csInputCellData of the upstream ports, m_lTopInDataNum entries, built by
    /// ReceiveConnectionCheck.
    /// </summary>
    public long []m_lTopInIdx;           // TopInのインデックス
    //横流入
    public long m_lSideInDataNum;       // Lateralのポート数
    public long []m_lSideInIdx;          // Lateralのインデックス
    /// <summary>
    /// Parallel to m_lSideInIdx: the m_dInQ index each lateral port adds into.
    /// </summary>
    public long []m_lInQIdx;             // Lateralを落とし込むインデックス
    /// <summary>
    /// Per-cell lateral inflow per unit width, cleared and rebuilt at the start of each Calculate.
    /// </summary>
    public double[] m_dInQ;              // 横流入を考慮した流量

    //出力
    //流域下流端出力
    public long  m_lLastOutDataNum;     // 提供する重力水位、流量を持つセルの数
    /// <summary>
    /// Positions in csOutputCellData of the last-cell output ports, built by SendConnectionCheck.
    /// </summary>
    public long []m_lLastOutIdx;         // 提供する重力水位、流量を持つセルのインデックス
    //各セル出流入出力
    public long  m_lAllOutDataNum;         // 予測流量、予測水位
    public long []m_lAllOutIdx;          // 予測流量、予測水位のインデックス

    /////////////////////////////////
    //
    // Function Name : Clone
    //
    // Description   : クローンを作成する
    //
    // Inputs        : なし
    // Returns       : 複製した計算情報
    //
    /////////////////////////////////
    public override McCalInfo Clone()
    {
        // Returns an independent copy, because CopyInfo allocates new arrays rather than sharing
        // the originals.
        KinematicWaveRiverCalInfo csNew = new KinematicWaveRiverCalInfo();
        csNew.CopyInfo(this);
        return csNew;
    }

    /////////////////////////////////
    //
    // Function Name : CopyInfo
    //
    // Description   : 情報をコピーする
    //
    // Inputs        : csOrgInfo - オリジナル情報
    // Returns       : 正常(TRUE)、異常(FALSE)
    //
    /////////////////////////////////
    public override bool CopyInfo(McCalInfo csOrgInfo)
    {
		// The cast throws if csOrgInfo is another McCalInfo type. The source's per-cell arrays
		// must hold at least m_lCelNumber entries and its index arrays at least their counts, or
		// the copy loops throw.
		KinematicWaveRiverCalInfo csOrg = (KinematicWaveRiverCalInfo)csOrgInfo;
		
		m_lCelNumber = csOrg.m_lCelNumber;
        m_dH = new double[csOrg.m_lCelNumber];
		m_dV = new double[csOrg.m_lCelNumber];
		m_dQ = new double[csOrg.m_lCelNumber];
        m_dRough = new double[csOrg.m_lCelNumber];
        m_dSlope = new double[csOrg.m_lCelNumber];
        m_dInQ = new double[csOrg.m_lCelNumber];
        for(long i = 0; i < csOrg.m_lCelNumber; i++)
        {
            m_dH[i] = csOrg.m_dH[i];
            m_dV[i] = csOrg.m_dV[i];
            m_dQ[i] = csOrg.m_dQ[i];
            m_dRough[i] = csOrg.m_dRough[i];
            m_dSlope[i] = csOrg.m_dSlope[i];
            m_dInQ[i] = csOrg.m_dInQ[i];
        }
        m_dLength = csOrg.m_dLength;
        m_dWidth = csOrg.m_dWidth;
        m_dCelLength = csOrg.m_dCelLength;
        m_lDefaultInLQ = csOrg.m_lDefaultInLQ;
        //入力ポート情報
        m_lTopInDataNum = csOrg.m_lTopInDataNum;
        // New arrays are sized from the counts, so a source with zero counts copies to empty
        // arrays even if its index arrays were never built.
        m_lTopInIdx = new long[ m_lTopInDataNum ];
        for (long i = 0; i < csOrg.m_lTopInDataNum; i++) {
            m_lTopInIdx[i] = csOrg.m_lTopInIdx[i];
        }


        m_lSideInDataNum = csOrg.m_lSideInDataNum;
        m_lSideInIdx = new long[ m_lSideInDataNum ];
        m_lInQIdx = new long[ csOrg.m_lSideInDataNum ];
        for (long i = 0; i < csOrg.m_lSideInDataNum; i++) {
            m_lSideInIdx[i] = csOrg.m_lSideInIdx[i];
            m_lInQIdx[i] = csOrg.m_lInQIdx[i];
        }

        //出力ポート情報
        m_lLastOutDataNum = csOrg.m_lLastOutDataNum;
        m_lLastOutIdx = new long[ m_lLastOutDataNum ];
        for (long i = 0; i < csOrg.m_lLastOutDataNum; i++) {
            m_lLastOutIdx[i] = csOrg.m_lLastOutIdx[i];
        }
        m_lAllOutDataNum = csOrg.m_lAllOutDataNum;
        m_lAllOutIdx = new long[ m_lAllOutDataNum ];
        for (long i = 0; i < csOrg.m_lAllOutDataNum; i++) {
            m_lAllOutIdx[i] = csOrg.m_lAllOutIdx[i];
        }


        // Returns true whenever no exception is raised.
        return true;
    }
}
}
