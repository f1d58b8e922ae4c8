/*
 * Runs a lumped storage-function runoff model: each step takes one rainfall value from the single
 * receive port, updates soil storage, solves two storage equations for direct and excess-rainfall
 * flow, and combines them into one discharge. SetProperty must run first, because it binds
 * m_SFBinf to the framework's calculation info and loads the parameters and step length;
 * Initialize then zeroes the state and sets the last output time to the simulation time. Calculate
 * reads rainfall lagged by Tl hours, advances the output time and stores the result in
 * m_SFBinf.m_dQout, which DataFusion copies to every send port. SFBasin holds the three stateless
 * formulas Calculate chains in order.
 */
using System;

using CommonMP.HYSSOP.CoreImpl;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.CoreImpl.HSTools;
using CommonMP.HYSSOP.Interface;
using CommonMP.HYSSOP.Interface.HSData;

using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.Interface.Data;


namespace jp.or.talnonix.StorageFunctionBasinForDevelop
{
	/***************************************************************/
	/// <summary>
	/// 水位流量計算クラス
	/// </summary>
	public class StorageFunctionBasinModel : McStateCalModelBase
	{		
		/// <summary>
		///	流出解析モデル情報
		/// </summary>
		private StorageFunctionBasinCalInfo m_SFBinf;			

		/*===============================================================*/
		/// <summary>
		/// 流入データチェック
		/// 流入ポイント数・流入データ種別の検査を行う
		/// </summary>
		/// <param name="csErrorInf">エラー情報</param>
		/// <param name="lInputDataNum">流入ポイント数</param>
		/// <param name="csInputCellData">流入データ配列</param>
		/// <returns>true：検査OK、false：検査NG</returns>
		protected override bool ReceiveConnectionCheck(ref McStructErrorInfo csErrorInf, long lInputDataNum, McReceiveCellDataIF[] csInputCellData)
		{
			// Starts true so that a single port with pattern IN_RAINFALL_P passes without any
			// further check.
			bool bResult = true;

			// 流入ポイントがあるか検査する
			if(lInputDataNum == 0)
			{
				// Zero receive ports and more than one are both errors, and return at once.
				csErrorInf.AddCheckErrorData(m_csElement.GetID(), StorageFunctionBasinDefine.SF_BASIN_KIND, "No Receive Port");
				return false;
			}
			else if(lInputDataNum > 1)
			{
				csErrorInf.AddCheckErrorData(m_csElement.GetID(), StorageFunctionBasinDefine.SF_BASIN_KIND, "Too many Receive Ports. (Not support multi-Receive Ports)");
				return false;
			}
			else if(lInputDataNum == 1)
			{
                // Only a port not in the point pattern goes on to the checks below.
                if (StorageFunctionBasinDefine.IN_RAINFALL_P.Equals(csInputCellData[0].GetReceivePatternID()) != true)
                {
                    // □：最低限流れ込むデータは、単一の雨量データであることを確認
                    if (StorageFunctionBasinDefine.IN_RAINFALL.Equals(csInputCellData[0].GetReceivePatternID())==true)
                    {
                        bResult = true;
						long lCellNum = 0, lDim2 = 0, lDim3 = 0, lDataNum = 0;
						// GetDimension fills the sizes by reference; only the cell count is
						// tested, since Calculate reads cell 0 of the array.
						csInputCellData[0].GetDimension(ref lCellNum, ref lDim2, ref lDim3, ref lDataNum);
						if(lCellNum < 1)
						{
                            bResult = false;
							csErrorInf.AddCheckErrorData(m_csElement.GetID(), StorageFunctionBasinDefine.SF_BASIN_KIND, "Unexpected receive data type. (Received from " + m_csInputData[0].GetUpperElementID().ToString() + ")");
						}

                    }
                    else
                    {
                        // Any other pattern ID is an error, named with the upstream element's ID
                        // taken from m_csInputData.
                        bResult = false;
                        csErrorInf.AddCheckErrorData(m_csElement.GetID(), StorageFunctionBasinDefine.SF_BASIN_KIND, "Unexpected receive data type. (Received from " + m_csInputData[0].GetUpperElementID().ToString() + ")");
                    }
                }
			}
			return bResult;
		}


		/*===============================================================*/
		/// <summary>
		/// 流出データチェック
		/// 送信ポイント数・送信データ種別の検査を行う
		/// </summary>
		/// <param name="csErrorInf">エラー情報</param>
		/// <param name="lOutputDataNum">送信ポイント数</param>
		/// <param name="csOutputCellData">送信データ配列</param>
		/// <returns>true：検査OK、false：検査NG</returns>
		protected override bool SendConnectionCheck(ref McStructErrorInfo csErrorInf, long lOutputDataNum, McSendCellDataIF[] csOutputCellData)
		{
			// Stays true on zero ports, which is only a warning, so an unconnected model still
			// passes.
			bool bResult = true;

			// 送信ポイントがあるか検査する
			if (lOutputDataNum == 0)
			{
				// 見つからない場合は単なる警告として処理する
				csErrorInf.AddCheckWarningData(this.GetID(), StorageFunctionBasinDefine.SF_BASIN_KIND, "No send port.");
			}

			// Checks every port rather than stopping at the first bad one, so each wrong pattern
			// gets its own error entry.
			for (long i = 0; i < lOutputDataNum; i++)
			{
                // 出力データ種別の検査
                if (StorageFunctionBasinDefine.DISCHARGE_P.Equals(csOutputCellData[i].GetSendPatternID()) != true &&
					StorageFunctionBasinDefine.DISCHARGE.Equals(csOutputCellData[i].GetSendPatternID()) != true)
				{
					bResult = false;
					csErrorInf.AddCheckErrorData(this.GetID(), StorageFunctionBasinDefine.SF_BASIN_KIND, "Unexpected send data type.");
				}
			}

			return bResult;
		}
		#region モデルの前処理/後処理/初期化処理の記述

        /*===============================================================*/
		/// <summary>
		/// 初期化処理を行う（流入ポイントが、先頭判定されていない状態で呼ばれる）
		/// </summary>
		/// <returns></returns>
		protected override bool Initialize(	ref McPropertyInfoRoot csInitialData,
											long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
		{
			// 計算用情報の初期化（数値計算用パラメータ出力情報　各出力の初期値確認）
			m_SFBinf.m_csLastDataOutTime	= new HySTime(0);
			// Calculate advances this object with AddTime, so it is a separate HySTime set to the
			// simulation time rather than m_csSimTime itself.
			m_SFBinf.m_csLastDataOutTime.SetTime(m_csSimTime);

			// Storage, excess rainfall, both flow states and the output start at zero; the
			// parameters set by SetProperty are left as they are.
			m_SFBinf.m_dSr					=0.0;
			m_SFBinf.m_dQ1					=0.0;
			m_SFBinf.m_dQ2					=0.0;
			m_SFBinf.m_dRc					=0.0;
			m_SFBinf.m_dQout				=0.0;

			return true;
		}

        /********************************************************************/
        /// <summary>
        /// モデルの初期化を行う（リアルタイム用）
        /// </summary>
        /// <returns>True：問題なし</returns>
        protected override bool OnlineInitialize(   ref McPropertyInfoRoot csInitialData,
													long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            // Online start-up changes nothing, so m_SFBinf keeps whatever state it already holds.
            return true;
        }

        #endregion

		#region モデルの演算処理の記述

		/*===============================================================*/
		/// <summary>
		/// 演算処理（１ポイント入力のみのため、Index番号は必要ない）
		/// </summary>
		/// <returns></returns>
		protected override long Calculate(long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
		{
			// SFBasin keeps no fields, so a new instance per call holds nothing between steps.
			SFBasin newSFB = new SFBasin();
			long i  = 0;

			/////////////////////////////////////////////////
			// 前回演算からのデータの取得（入力データの値取得）
			double dR = 0;
			// Step length in seconds, added to the last output time after rainfall is read.
			double dTime = m_csDltTime.TotalSec();
			HySTime csLastCalTime = new HySTime(0);
			HySTime csBeforeCalTime = new HySTime(0);
			csLastCalTime.SetTime(m_SFBinf.m_csLastDataOutTime);
			// The lookup time is the previous output time minus Tl hours; with Tl 0.5 and a last
			// output at 12:00 the cursor starts at 11:30.
			csLastCalTime.AddTime(m_SFBinf.m_dTl * 3600 * (-1));
			// 流入データのGetTranInfo()
			McTranInfo csTranInfo = csInputCellData[i].GetTranInfo();
			// データの時系列管理を行うマネージャー　（mm/hr）
			McTimeSeriesD1CellArrayTranInfo csTimeSeriesD1CellInfo = csTranInfo as McTimeSeriesD1CellArrayTranInfo;
            // The receive pattern decides which of these two casts is non-null; each ternary below
            // uses the D1 array when present, otherwise the single-cell series.
            McTimeSeriesSingleCellTranInfo csTimeSeriesSingleCellInfo = csTranInfo as McTimeSeriesSingleCellTranInfo;
			// １つのカーソルを移動する形で入力データを利用するには以下を１回行えば良い
			long lCount = csTimeSeriesD1CellInfo != null ? csTimeSeriesD1CellInfo.SetCursor(csLastCalTime) : csTimeSeriesSingleCellInfo.SetCursor(csLastCalTime);
			HySCellData csCell = null;
			// Walks forward from the cursor until it finds data whose last time is at or after the
			// lookup time; if none is found dR stays 0 and the step runs on zero rainfall.
			for(long lLoop = 0; lLoop < lCount; lLoop++)
			{
				// マネージャーが参照している現在のデータを取得する
                csCell = csTimeSeriesD1CellInfo != null ? ((HySD1CellArrayData)csTimeSeriesD1CellInfo.GetCursorData()).GetCellData()[0] : csTimeSeriesSingleCellInfo.GetCursorData();
				///////////////////////////////////////////////////
				// 前回演算における入力データの最終時刻(dt時間先)以降に入力データが来ているかを判定して対応する
                csBeforeCalTime = csTimeSeriesD1CellInfo != null ? ((HySCellArray)csTimeSeriesD1CellInfo.GetCursorData()).GetLastTime() : csTimeSeriesSingleCellInfo.GetLastTime();
				// The equal and later branches both read the value and stop, so the first record
				// not earlier than the lookup time is used.
				if( csBeforeCalTime.Equals(csLastCalTime) == true )
				{
					// マネージャーが参照している現在のデータの最終時刻=演算の最終時刻ならば
					// データ取得
					dR = csInputCellData[i].Data( csCell, 0 );

					// ループ抜け
					break;
				}
				else
				{
					// 最終時刻(dt時間先)以降の場合
					if( csBeforeCalTime.After(csLastCalTime) == true )
					{
						// 単にデータ取得する
						dR = csInputCellData[i].Data( csCell, 0 );

						// ループ抜け
						break;
					}
					else
					{
						// 最終時刻の前だったら
						// マネージャーに入っているデータを回してみる。
                        if (csTimeSeriesD1CellInfo != null)
                        {
                            // Earlier records are skipped by advancing the cursor of whichever
                            // manager is in use.
                            csTimeSeriesD1CellInfo.MoveCursorNext();
                        }
                        else
                        {
                            csTimeSeriesSingleCellInfo.MoveCursorNext();
                        }
					}
				}
			}      
      
			// ///////////////////////////////////////////////
			// 入力ポイントに、雨量データが来ていたら計算
			// データの時刻とカレンダーは、計算開始時刻と同じになっている
			// 集中型モデルは、演算値を計算開始時刻に出力するため、
			// ここで、出力するカレンダーを現在の演算カレンダーｍ_csSimTimeに再設定しておく
			// *****カレンダーの取得タイミング*****
			// 演算処理はsimTimeを増やす前に行われているのでこのタイミングで最終演算カレンダーを更新
			// 送信は律速の後に行われるのでそれに合わせて
			m_SFBinf.m_csLastDataOutTime.AddTime(dTime);

			// dNowTime is the tolerance passed to Disch1, iLoop its iteration limit, and dOutFlow
			// the total weight Disch2 splits between Q1 and Q2.
			double dNowTime  = 0.01;
			int iLoop=1000;
			double dOutFlow=1.0;

			////////////////////////////
			// QOUTの計算
			// ６の結果が流出量が１つのところに入るので、
			// 引き数の上３つは、あわせて利用しなくてはならない
            newSFB.cRsa(ref m_SFBinf.m_dSr,
                        ref m_SFBinf.m_dRc,
                        dR, m_SFBinf.m_dRsa, m_SFBinf.m_dDtr);
            // Q1 responds to the full rainfall dR and starts from its previous value; this runs
            // after cRsa, whose updated m_dRc the Q2 line needs.
            m_SFBinf.m_dQ1 = newSFB.Disch1( m_SFBinf.m_dQ1, dR, m_SFBinf.m_dK, m_SFBinf.m_dP, m_SFBinf.m_dDtr, dNowTime, m_SFBinf.m_dArea, iLoop );
			// Q2 uses the excess rainfall m_dRc; Disch1 returns -99 when it does not converge, and
			// that value is stored as the new state.
			m_SFBinf.m_dQ2 = newSFB.Disch1( m_SFBinf.m_dQ2, m_SFBinf.m_dRc, m_SFBinf.m_dK, m_SFBinf.m_dP, m_SFBinf.m_dDtr, dNowTime, m_SFBinf.m_dArea, iLoop );
			// Combines both flows: with Q1 2, Q2 4, F1 0.5, area 10 and Qb 1, Qout is 1 + (1 + 2)
			// × 10 / 3.6 ≈ 9.33.
			m_SFBinf.m_dQout = newSFB.Disch2( m_SFBinf.m_dQ1, m_SFBinf.m_dQ2,m_SFBinf.m_dF1,dOutFlow,m_SFBinf.m_dArea, m_SFBinf.m_dQb );

			// Always returns 0; the result travels to DataFusion through m_dQout.
			return 0;
		}
			
		/// <summary>
		/// データの融合・設定
		/// </summary>
		/// <returns></returns>
		protected override long DataFusion(	long lOutputDataNum, ref McSendCellDataIF[] csOutputCellData)
		{
			////////////////////////////////////////////////
			// モデルで計算したデータを送信する先で利用する形に整形する
			// モデル内で出力行きになっているデータの数だけ回す
			HySCellData[] csCell = null;
			// ポートの数だけ回す（出力1ポイント）
			for(long i=0; i < lOutputDataNum; i++)
			{
				// 出力されるデータの配列数（出力１なので１がmax）
				csCell = csOutputCellData[ i ].PrepareSendCellD1();
				// 各出力配列数に埋めていく処理
				csCell[0].m_dData[0] =  m_SFBinf.m_dQout;
			}
			// Each connected port, point or series, receives the same m_dQout in the first slot of
			// its first cell; with no ports nothing is written.
			return 0;
		}

		#endregion

		#region モデルの一部変更可能情報の設定/取得/モデル情報の取得

		/// <summary>
		/// モデルの変更可能な情報を受け取る
		/// </summary>
		/// <param name="csCellMdlPropertyInfo">情報</param>
		/// <returns>true：OK　false:その他</returns>
		/// 引数の物はMC-ManaItem→MCCellManafier→MCElementManager→MCModelPropertyWinと
		/// 基本として流れて（設定保存して）くる物
		/// MCモデルに存在するconfigファイルから読んでくると、どうしてもロジック中にconfinファイルを参照する形になり
		/// 再利用できない物ができあがるので、出来るだけこの仕様で書く方がいい
		/// この形であれば更に外部のXML記述ファイルを読んでModelPropertyWinを作ってやると本開発には仕上がる
		public override bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
		{
			// Binds m_SFBinf to the framework's calculation info before anything else, so
			// Initialize and Calculate work on that shared object.
			bool bResult = false;
			// 計算用情報を取得
			m_SFBinf=(StorageFunctionBasinCalInfo)m_csCalInfo;

			// モデル属性情報に変更
            McCellModelPropertyInfo csInfo = csCellMdlPropertyInfo as McCellModelPropertyInfo;

			// A property object of another type leaves the parameters and step time untouched and
			// returns false.
			if( csInfo != null )
			{
				// 演算時刻（dv時間先の0秒、1秒、...のための演算時刻）
				m_csDltTime = new HySTime(csInfo.GetStepTime());

				// 計算用情報３（情報取得用の型に変更して取得）　この個数分＝プロパティで値を入力する側で表示できる数が止まっていく
				csInfo.GetInfo("m_dArea", ref m_SFBinf.m_dArea);
				csInfo.GetInfo("m_dK", ref m_SFBinf.m_dK);
				csInfo.GetInfo("m_dP", ref m_SFBinf.m_dP);
				csInfo.GetInfo("m_dTl", ref m_SFBinf.m_dTl);
				csInfo.GetInfo("m_dF1", ref m_SFBinf.m_dF1);
				csInfo.GetInfo("m_dRsa", ref m_SFBinf.m_dRsa);
				csInfo.GetInfo("m_dQb", ref m_SFBinf.m_dQb);

				bResult = true;
			}

			// dtｒ(h_秒→時間に変換)
			m_SFBinf.m_dDtr= m_csDltTime.GetTime() / 60 / 60;	// 時間に換算

			// By here m_dDtr is the step length in hours, GetTime divided by 3600 (3600 gives
			// 1.0), set even when the property type did not match.
			return bResult;
		}

		/// <summary>
		/// モデルの変更可能な情報を受け取る(オンライン用)
		/// </summary>
		/// <param name="csCellMdlPropertyInfo">情報</param>
		/// <returns>true：OK　false:その他</returns>
		public override bool SetOnlineProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
		{
			bool bResult = false;
			// モデル属性情報に変更
            McCellModelPropertyInfo csInfo = csCellMdlPropertyInfo as McCellModelPropertyInfo;

			if( csInfo != null )
			{
				// Online updates only confirm the property type; no parameter is reloaded.
				bResult = true;
			}
			return bResult;
		}
		#endregion	
	}
    /// <summary>
    /// Stateless formulas: cRsa updates storage, Disch1 solves one storage equation, Disch2
    /// combines the two flows.
    /// </summary>
    public class SFBasin
    {
        public void cRsa(ref  double dsr                 //貯留高（not md）
                        ,ref  double drc//RC（Rsaを超えたところのデータ）
                        , double drr,double drsa, double dtr)
        {

   
            // Once storage has reached Rsa all of the step's rainfall is excess; otherwise only
            // the part that lifts storage past Rsa counts.
            if (dsr >= drsa)
            {
                    dsr = dsr + drr*dtr;
                    drc = drr;
            }
            else
            {
                    dsr = dsr + drr*dtr;
                    if (dsr >= drsa)
                    {
                        // With dsr 40, Rsa 50, rain 20 and dtr 1, storage becomes 60 and drc is
                        // (60 − 50) / 1 = 10.
                        drc = (dsr-drsa)/dtr;
                    }
                    else
                    {
                        drc = 0;
                    }
            }
            
            return;
        }

        /// <summary>
        /// Solves r − (q2 + q1)/2 − k(q2^p − q1^p)/dtr = 0 for the new flow q2 by Newton iteration
        /// from the previous flow dq; flows at or below zero count as zero in the power terms.
        /// </summary>
        public double Disch1(   double dq,
                                double dr,    
                                double sk,    
                                double p,  
                                double dtr,  
                                double derr,  
                                double darea, 
                                int    iloop)

        {
            int i;            
            double dq1,        // ｑの１回前のループの値を入れる変数
                    dq2,               // ｑの今ループ後の値を入れる変数
                    f;                 // 演算結果の入る変数


        //各種流量計算の繰り返し計算。漸化式をニュートン法で解く
            double deps5 = derr * 3.6 / darea;// 収束判定基準値

    //図１、２のループに入る前に変な演算をするので、間に合わせて変数を用意しておく
            dq1 = dq;
            // The first guess is the previous flow; the tolerance deps5 is derr × 3.6 / darea, so
            // 0.01 with area 10 gives 0.0036.
            dq2 = dq1;
            double fdq;

            if (dq1 <= 0.0)
                fdq = 0.0;
            else
                fdq = Math.Pow( dq1, p );
            for(i=1;i<=iloop;i++)
	        {
                if (dq2 <= 0.0)
                    f = 0.0;
                else
                    f = Math.Pow(dq2, p);
                double d1 =  dr - 0.5*(dq2+dq1);  //  図1のｆ = r1 - ( q2+q1)/2-．．
                double d2 = sk*( f - fdq)/dtr;
		        f = d1 - d2; 

		        // 計算比較　演算値が、基準値以下なら抜ける
		        // ここでは、雨量とQのXY比を比較しているため
		        // 基準値はmm表示の高さ×3.6/流域面積で設定している。（値の違いは関係なし）
		        if(Math.Abs(f) <= deps5)
		        {
			        dq = dq2;
			        return dq;
		        }
                if (dq2 <= 0.0)
                    d1 = 0.0;
                else
                    d1 = Math.Pow(dq2, p - 1.0);
                // d3 is the derivative of f with respect to q2: −0.5 − k·p·q2^(p−1)/dtr.
                double d3 = -0.5 - sk * p * d1 / dtr;

                // From dq 0, rain 10, k 30, p 0.6, dtr 1: f is 10 and d3 is −0.5, so the next
                // guess is 20. A step to zero or below is replaced by the mean of the current
                // guess and q1.
                double dq3 = dq2 - f / d3;
                if (dq3 <= 0.0)
                    dq2 = (dq2 + dq1) * 0.5;
                else
                    dq2 = dq3;
	        }

	        // 収束しなかったら、-99にする（エラー的な意味）
	        dq = -99;
	        // After iloop iterations without meeting the tolerance the result is −99, which
	        // Calculate keeps as state.
	        return dq;
        }

        public double Disch2(
                    double dq1,   // Q1値
                    double dq2,   // Q2値
                    double df1,   // F1
                    double dfsa,  // FSA
                    double darea, // 流域面積
                    double dqb)   // qｂ値
        {

            // Weights Q1 by F1 and Q2 by FSA − F1, scales by area / 3.6 and adds base flow Qb.
            double dq = dqb + ( dq1*df1 + dq2*( dfsa - df1 ) ) * darea / 3.6;
            return dq;
        }
    }

}
