/*
 * Simulates a four-tank rainfall-runoff cell that the host framework steps in time. SetProperty
 * stores the step length, outlet coefficients, outlet heights and area in the shared
 * TankModelCalInfo object. Initialize then loads the starting depths and validates all of these
 * values through CheckParameters and CheckVariables. The two connection checks accept only known
 * point or one-dimensional link patterns. Each Calculate call turns received rainfall and
 * evaporation rates into depths for the step, updates the four depths with the flows kept from the
 * previous call, and then computes new flows from the new depths. DataFusion copies those stored
 * results into whichever send cells are connected.
 */
using System;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.Interface.HSData;

using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.CoreImpl.Tool;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;

namespace jp.or.talnonix.TankModel
//*************************************************************
// C TankModel */タンクモデル
//*************************************************************
{
	/// <summary>
	/// Declares no fields of its own. The state each method reads and writes lives in m_csCalInfo,
	/// cast to TankModelCalInfo on every use, so values stored by SetProperty, Initialize and
	/// Calculate persist from one call to the next through that object.
	/// </summary>
	public class TankModel : McStateCalModelBase
	//*************************************************************
	// C TankModel */タンクモデル
	//*************************************************************
	{
#region 接続チェック
		// *** 接続チェック処理 ***
		protected override bool ReceiveConnectionCheck(
									ref McStructErrorInfo csErrorInf,										//[I]		エラーデータ格納先
									long lInputDataNum,														//[I]		受信データ配列数
									McReceiveCellDataIF[] csInputCellData	//[I]		受信データ
									)
		//*************************************************************
		// M ReceiveConnectionCheck */ 受信接続チェック
		//*************************************************************
		{
			// Errors are collected, not returned early. Every received cell is checked and each
			// bad one adds its own message, so the caller sees all the problems at once.
			bool bConnect = true;
			//データ有無チェック
			if ( lInputDataNum == 0 ) 
			{
				// Having no inputs makes the check fail, unlike the send side, where having no
				// ports only warns. The loop below still inspects whatever cells the array holds.
				csErrorInf.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
				        "No Receive Ports.");
				bConnect =  false;
			}

			long lDimension;
			long lPointNum1,lPointNum2,lPointNum3,lNodeNum;

			//もし、ポイント型なら、無条件に受信する
			foreach (McReceiveCellDataIF csCellData in csInputCellData) 
			{
				// Point patterns carry a single value and are accepted without any dimension
				// check. One-dimensional rainfall or evaporation must report dimension 1 with at
				// least one point and one node. Any other pattern ID is rejected.
				if( csCellData.GetReceivePatternID().Equals(TankModelDefine.IN_RAINFALL_POINT_PTN) || 
					csCellData.GetReceivePatternID().Equals(TankModelDefine.IN_EVAPORATION_POINT_PTN)) 
				{
				} 
				else if( csCellData.GetReceivePatternID().Equals(TankModelDefine.IN_RAINFALL_1D_PTN) || 
					csCellData.GetReceivePatternID().Equals(TankModelDefine.IN_EVAPORATION_1D_PTN)) 
				{
					//１次元配列型なら、次元数１、ポイント数１以上を受信する

					lPointNum1 = 0;
					lPointNum2 = 0;
					lPointNum3 = 0;
					lNodeNum = 0;
					// GetDimension returns the dimension count and fills the point and node counts
					// through the ref arguments. The counts are reset to 0 before each call so
					// that each cell is judged on its own numbers.
					lDimension = csCellData.GetDimension(ref lPointNum1, ref lPointNum2, ref lPointNum3, ref lNodeNum);
					if(		lDimension != 1 
						|| lPointNum1 < 1 
						|| lNodeNum < 1 ) 
					{
						bConnect =  false;
						csErrorInf.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
								"Unexpected receive pattern. (Received from "+csCellData.GetUpperElementID().ToString()+")");
					}

				} 
				else 
				{
					//不明なタイムリンク
					bConnect =  false;
					// The sender's ID goes into the message so the offending link can be found in
					// the model layout.
					csErrorInf.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
							"Unexpected receive pattern. (Received from "+csCellData.GetUpperElementID().ToString()+")");
				}
			} //for csInputCellData
			
			// True only if there was at least one input and every cell matched an accepted pattern
			// with valid dimensions.
			return bConnect;
		}
		
		// *** 送信接続チェック処理 ***
		protected override bool SendConnectionCheck(
								ref McStructErrorInfo csErrorInf,										//[I/O]	エラーデータ格納先
								long lOutputDataNum,													//[I]		送信データ配列数
								McSendCellDataIF[] csOutputCellData	//[I]		送受信データ
								)
		//*************************************************************
		// M SendConnectionCheck */ 送信接続チェック
		//*************************************************************
		{
			// Follows the same scheme as the receive check, except that having no send ports only
			// adds a warning and leaves bConnect true.
			bool bConnect = true;
			long lDimension;
			long lPointNum1,lPointNum2,lPointNum3,lNodeNum;

			if(lOutputDataNum == 0)//データ有無チェック
			{
				csErrorInf.AddCheckWarningData(this.GetID(), TankModelDefine.M_KIND,
				        "No send ports.");
			}
			
			foreach (McSendCellDataIF csCellData in csOutputCellData) 
			{
				// The point discharge pattern is accepted unchecked. The four one-dimensional
				// patterns (total discharge, model state, discharge per tank, depth per tank) need
				// dimension 1 and at least one point and one node. DataFusion fills cells in order
				// and stops at the array length, so a one-dimensional cell with fewer points than
				// values simply receives the first ones.
				if( csCellData.GetSendPatternID().Equals(TankModelDefine.OUT_DISCHARGE_POINT_PTN))
				{
				} 
				else if( csCellData.GetSendPatternID().Equals(TankModelDefine.OUT_DISCHARGE_1D_PTN) || 
						csCellData.GetSendPatternID().Equals(TankModelDefine.OUT_MODEL_STATE_1D_PTN) ||	 
						csCellData.GetSendPatternID().Equals(TankModelDefine.OUT_DISCHARGE_PER_TANK_1D_PTN) || 
						csCellData.GetSendPatternID().Equals(TankModelDefine.OUT_DEPTH_PER_TANK_1D_PTN))	
				{
					lPointNum1 = 0;
					lPointNum2 = 0;
					lPointNum3 = 0;
					lNodeNum = 0;
					lDimension = csCellData.GetDimension(ref lPointNum1, ref lPointNum2, ref lPointNum3, ref lNodeNum);
					if(lDimension != 1 || lPointNum1 < 1 || lNodeNum < 1 ) 
					{
						bConnect =  false;
						csErrorInf.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
								"Unexpected send pattern. (Send to "+csCellData.GetLowerElementID().ToString()+")");
					}

				} 
				else 
				{
					//不明なタイムリンク
					bConnect =  false;
					csErrorInf.AddCheckErrorData(this.GetID(), TankModelDefine.M_KIND,
							"Unexpected send pattern. (Send to "+csCellData.GetLowerElementID().ToString()+")");
				}
			}//for csOutputCellData
			// False if any send cell has an unknown pattern or bad dimensions; an empty send list
			// still yields true.
			return bConnect;
		}
#endregion
		// C Initialize */ 初期化処理
		//*************************************************************
		protected override bool Initialize(	ref McPropertyInfoRoot csInitialData,
															long lInputDataNum,
															ref McReceiveCellDataIF[] csInputCellData) 
		{
			// The cast throws InvalidCastException if m_csCalInfo is not a TankModelCalInfo.
			TankModelCalInfo csCalInfo = (TankModelCalInfo) m_csCalInfo;

			//パラメータ＆初期値取り込み
			McPropertyInfo csProperty = csInitialData as McPropertyInfo;
			// When the initial data is not an McPropertyInfo, no depth is read and the working
			// depths keep their current values. The checks below still run.
			if ( csProperty != null )
			{
				csProperty.GetInfo("m_InitDepth1",ref csCalInfo.m_InitDepth1);
				csProperty.GetInfo("m_InitDepth2",ref csCalInfo.m_InitDepth2);
				csProperty.GetInfo("m_InitDepth3",ref csCalInfo.m_InitDepth3);
				csProperty.GetInfo("m_InitDepth4",ref csCalInfo.m_InitDepth4);
				// The working depths start equal to the initial depths. The flow fields m_Q1 to
				// m_Qv3 are not set here, so the first Calculate uses whatever flow values the
				// calc info already holds.
				csCalInfo.m_Depth1 = csCalInfo.m_InitDepth1;
				csCalInfo.m_Depth2 = csCalInfo.m_InitDepth2;
				csCalInfo.m_Depth3 = csCalInfo.m_InitDepth3;
				csCalInfo.m_Depth4 = csCalInfo.m_InitDepth4;			
			}

			//パラメータ＆初期値チェック
			McStructErrorInfo csErrorInfo = null;
			// With a null error target, the checks write only to the debug log. The &&
			// short-circuits, so CheckVariables is skipped when CheckParameters fails, and a false
			// result then carries no initial-depth messages. The coefficients checked are those
			// SetProperty last stored.
			return (	CheckParameters(ref csErrorInfo) 
					&& 	CheckVariables(ref csErrorInfo));
		}

		protected override bool OnlineInitialize(	ref McPropertyInfoRoot csInitialData,
															long lInputDataNum,
															ref McReceiveCellDataIF[] csInputCellData) 
		{
			// Accepts any online initialization without reading data or resetting depths.
			return true;
		}

		// C Calculate */ 計算処理
		//*************************************************************
		protected override long Calculate(	long lInputDataNum,
														ref McReceiveCellDataIF[] csInputCellData
														)
		{
			TankModelCalInfo csCalInfo = (TankModelCalInfo)m_csCalInfo;
			// Dividing by 3600 turns the step in seconds into hours. For example, a 600 s step
			// gives dDeltaHour = 1/6. Every rate below is treated as per hour and multiplied by
			// this factor.
			double dDeltaHour = csCalInfo.m_TimeStep / 3600.0;

			//*** 必要データ計算 ***
			//---------------------
			double dRainfall = 0.0;
									
			// Rates from every connected rainfall link are added, so two rain links sum rather
			// than average. A one-dimensional link contributes only its first element. Evaporation
			// patterns are ignored in this loop.
			foreach (McReceiveCellDataIF csCellData in csInputCellData) 
			{
				if(csCellData.GetReceivePatternID().Equals(TankModelDefine.IN_RAINFALL_POINT_PTN)) 
				{
					// Index 0 is the only value a point link supplies here.
					HySCellData csInterpolatedCell = csCellData.GetInterpolatedCell(0);
					dRainfall += csCellData.Data(csInterpolatedCell, 0);
				}  
				else if(csCellData.GetReceivePatternID().Equals(TankModelDefine.IN_RAINFALL_1D_PTN)) 
				{
					HySCellData[] csInterpolatedCellD1 = csCellData.GetInterpolatedCellD1();
					dRainfall += csCellData.Data(csInterpolatedCellD1[0], 0);
				}  
			}

			//mm/hr,s -> mm
			dRainfall *= dDeltaHour;
			
			double dEvaporation = 0.0;
			// Evaporation is gathered the same way as rainfall, summing the first value of each
			// evaporation link and ignoring rainfall links.
			foreach (McReceiveCellDataIF csCellData in csInputCellData) 
			{
				if(csCellData.GetReceivePatternID().Equals(TankModelDefine.IN_EVAPORATION_POINT_PTN)) 
				{
					HySCellData csInterpolatedCell = csCellData.GetInterpolatedCell(0);
					dEvaporation += csCellData.Data(csInterpolatedCell, 0);
				}  
				else if(csCellData.GetReceivePatternID().Equals(TankModelDefine.IN_EVAPORATION_1D_PTN)) 
				{
					HySCellData[] csInterpolatedCellD1 = csCellData.GetInterpolatedCellD1();
					dEvaporation += csCellData.Data(csInterpolatedCellD1[0], 0);
				}  
			}

			//mm/hr,s -> mm
			dEvaporation *= dDeltaHour;

			//******************方程式計算
			//第１貨水層
			//-----
			//入力：Rain, Depth1
			//出力：Depth1,Q1,Q2,Qv1
			//------
			double dValueDepth1 = Math.Max(csCalInfo.m_Depth1 - dEvaporation, 0.0);	//蒸発量を減算
			// Evaporation is drawn from the tanks from top to bottom. For example, 2 mm with
			// Depth1 = 0.5 leaves Depth1 at 0 and passes 1.5 mm to tank 2. If Depth2 is 3, it
			// drops to 1.5 and nothing is left for tanks 3 and 4. Max keeps each depth at or above
			// zero in this stage.
			dEvaporation -= csCalInfo.m_Depth1 - dValueDepth1;	//足りなかった分は次へ

			//第２貨水層
			//-----
			//入力：Depth2
			//出力：Depth2,Qv1
			//------

			double dValueDepth2 = Math.Max(csCalInfo.m_Depth2 - dEvaporation, 0.0);
			dEvaporation -= csCalInfo.m_Depth2 - dValueDepth2;	//足りなかった分は次へ

			//第３貨水層
			//-----
			//入力：Depth3,Qv2
			//出力：Depth3,Q3,Qv2
			//------
			
			double dValueDepth3 = Math.Max(csCalInfo.m_Depth3 - dEvaporation, 0.0);
			dEvaporation -= csCalInfo.m_Depth3 - dValueDepth3;	//足りなかった分は次へ

			//第４貨水層
			//-----
			//入力：Depth4,Qv3
			//出力：Depth4,Q3,Qv2
			//------
			double dValueDepth4 = Math.Max(csCalInfo.m_Depth4 - dEvaporation, 0.0);

			//Q vertical は　Q lateralから出来てるので親切で方程式変形
			dValueDepth1 += dRainfall - (csCalInfo.m_Q1 + csCalInfo.m_Q2 + csCalInfo.m_Qv1) * dDeltaHour;
			// Evaporation still left after tank 4 is not subtracted anywhere. These updates use
			// the flows m_Q1 to m_Qv3 stored by the previous call, not the ones computed below, so
			// the flows lag the depths by one step. Tank 2 gains Qv1 from tank 1 and loses Q3 and
			// Qv2. Tank 3 gains Qv2 and loses Q4 and Qv3. Tank 4 gains Qv3 and loses only Q5. The
			// depths are not clamped after this update.
			dValueDepth2 += (csCalInfo.m_Qv1 - csCalInfo.m_Q3 - csCalInfo.m_Qv2) * dDeltaHour;
			dValueDepth3 += (csCalInfo.m_Qv2 - csCalInfo.m_Q4 - csCalInfo.m_Qv3) * dDeltaHour;
			dValueDepth4 += (csCalInfo.m_Qv3 - csCalInfo.m_Q5) * dDeltaHour;
			

			//LAT VERTをここで計算、次のステップで確定させる
			double	dValueQ1 = Math.Max(csCalInfo.m_LateralCoef1 * (dValueDepth1 - csCalInfo.m_LateralHeight1), 0.0);
			// Each side outlet drains only the depth above its height, clamped at zero. With
			// LateralCoef1 = 0.2, Depth1 = 30 and LateralHeight1 = 20, Q1 = 0.2 × 10 = 2. With
			// LateralCoef2 = 0.1 and LateralHeight2 = 40, Q2 = max(0.1 × -10, 0) = 0. Tank 1 has
			// two side outlets; tanks 2 and 3 have one each.
			double	dValueQ2 = Math.Max(csCalInfo.m_LateralCoef2 * (dValueDepth1 - csCalInfo.m_LateralHeight2), 0.0);
			double  dValueQ3 = Math.Max(csCalInfo.m_LateralCoef3 * (dValueDepth2 - csCalInfo.m_LateralHeight3), 0.0);
			double  dValueQ4 = Math.Max(csCalInfo.m_LateralCoef4 * (dValueDepth3 - csCalInfo.m_LateralHeight4), 0.0);
			// Tank 4's outlet has no height and no clamp, so Q5 is simply proportional to the
			// whole depth.
			double  dValueQ5 = csCalInfo.m_LateralCoef5 * dValueDepth4;
			// Vertical flows are proportional to each tank's whole depth. They move water down one
			// tank on the next call, when the depth update above uses them.
			double  dValueQv1 = csCalInfo.m_VerticalCoef1 * dValueDepth1;
			double  dValueQv2 = csCalInfo.m_VerticalCoef2 * dValueDepth2;
			double  dValueQv3 = csCalInfo.m_VerticalCoef3 * dValueDepth3;
		
			//計算タンク下端量 = Depth1,Qv1,Qlateral1+2...
			double dValueQA = dValueQ1 + dValueQ2 + dValueQ3 + dValueQ4 + dValueQ5;
			// Total discharge is QA × Area / 3.6. For example, QA = 3.6 with Area = 10 gives 10.
			// Dividing by 3.6 is the factor that turns a depth rate in mm/h over an area in km²
			// into m³/s.
			double dValueDischargeTotal = dValueQA * csCalInfo.m_Area / 3.6;
			
			//BUFFER SWAP
			csCalInfo.m_Depth1 = dValueDepth1;
			csCalInfo.m_Depth2 = dValueDepth2;
			csCalInfo.m_Depth3 = dValueDepth3;
			csCalInfo.m_Depth4 = dValueDepth4;
			csCalInfo.m_QA = dValueQA;
			csCalInfo.m_Q1 = dValueQ1;
			csCalInfo.m_Q2 = dValueQ2;
			csCalInfo.m_Q3 = dValueQ3;
			csCalInfo.m_Q4 = dValueQ4;
			csCalInfo.m_Q5 = dValueQ5;
			csCalInfo.m_Qv1 = dValueQv1;
			csCalInfo.m_Qv2 = dValueQv2;
			csCalInfo.m_Qv3 = dValueQv3;
			csCalInfo.m_DischargeTotal = dValueDischargeTotal;
			
			// Always returns 0; this method reports no failure.
			return 0;
		} //Calculate

		// *** データ交換処理 ***
		protected override long DataFusion(	long lOutputDataNum,
														ref McSendCellDataIF[] csOutputCellData)
		//*************************************************************
		// M DataFusion */ データ交換
		//*************************************************************
		{
			// Each send cell is filled according to its pattern, and unknown patterns are skipped.
			// Only m_dData[0] of each element is written. Values come from whatever the last
			// Calculate stored.
			TankModelCalInfo csCalInfo = (TankModelCalInfo)m_csCalInfo;
			
			//*** データ送信 ***
			//------------------
			foreach (McSendCellDataIF csCellData in csOutputCellData) 
			{
				if( csCellData.GetSendPatternID().Equals(TankModelDefine.OUT_DISCHARGE_POINT_PTN) || 
					csCellData.GetSendPatternID().Equals(TankModelDefine.OUT_DISCHARGE_1D_PTN)) 	
				{
					// Point and one-dimensional total discharge both write only element 0, so a
					// one-dimensional cell with several points gets the total in its first point
					// only.
					HySCellData[] csDataArray = csCellData.PrepareSendCellD1();
					csDataArray[0].m_dData[0] = csCalInfo.m_DischargeTotal;
				} 
				else if (csCellData.GetSendPatternID().Equals(TankModelDefine.OUT_DISCHARGE_PER_TANK_1D_PTN))
				{
					HySCellData[] csDataArray = csCellData.PrepareSendCellD1();
					// The length guards let a shorter array take the first N of the five
					// side-outlet discharges, each converted with Area / 3.6 like the total.
					// Elements beyond the fifth are left as PrepareSendCellD1 returned them.
					int nCounterArrayTank = 0;
					if(csDataArray.Length>nCounterArrayTank)
					{
						csDataArray[nCounterArrayTank].m_dData[0] = csCalInfo.m_Q1 * csCalInfo.m_Area / 3.6;
						++nCounterArrayTank;
					}

					if(csDataArray.Length>nCounterArrayTank)
					{
						csDataArray[nCounterArrayTank].m_dData[0] = csCalInfo.m_Q2 * csCalInfo.m_Area / 3.6;
						++nCounterArrayTank;
					}

					if(csDataArray.Length>nCounterArrayTank)
					{
						csDataArray[nCounterArrayTank].m_dData[0] = csCalInfo.m_Q3 * csCalInfo.m_Area / 3.6;
						++nCounterArrayTank;
					}

					if(csDataArray.Length>nCounterArrayTank)
					{
						csDataArray[nCounterArrayTank].m_dData[0] = csCalInfo.m_Q4 * csCalInfo.m_Area / 3.6;
						++nCounterArrayTank;
					}

					if(csDataArray.Length>nCounterArrayTank)
					{
						csDataArray[nCounterArrayTank].m_dData[0] = csCalInfo.m_Q5 * csCalInfo.m_Area / 3.6;
						++nCounterArrayTank;
					}
				} 
				else if (csCellData.GetSendPatternID().Equals(TankModelDefine.OUT_DEPTH_PER_TANK_1D_PTN))
				{
					HySCellData[] csDataArray = csCellData.PrepareSendCellD1();
					// Depths are sent as stored, without area conversion, in tank order 1 to 4; an
					// array shorter than four gets the upper tanks first.
					int nCounterArrayTank = 0;
					if(csDataArray.Length>nCounterArrayTank)
					{
						csDataArray[nCounterArrayTank].m_dData[0] = csCalInfo.m_Depth1;
						++nCounterArrayTank;
					}

					if(csDataArray.Length>nCounterArrayTank)
					{
						csDataArray[nCounterArrayTank].m_dData[0] = csCalInfo.m_Depth2;
						++nCounterArrayTank;
					}

					if(csDataArray.Length>nCounterArrayTank)
					{
						csDataArray[nCounterArrayTank].m_dData[0] = csCalInfo.m_Depth3;
						++nCounterArrayTank;
					}

					if(csDataArray.Length>nCounterArrayTank)
					{
						csDataArray[nCounterArrayTank].m_dData[0] = csCalInfo.m_Depth4;
						++nCounterArrayTank;
					}
				} 
				else if (csCellData.GetSendPatternID().Equals(TankModelDefine.OUT_MODEL_STATE_1D_PTN))
				{
					HySCellData[] csDataArray = csCellData.PrepareSendCellD1();
					// The model-state order is fixed at 14 values: total discharge, QA, Q1 to Q5,
					// Qv1 to Qv3, then Depth1 to Depth4. The flows here are raw per-area rates,
					// not multiplied by Area / 3.6 as in the per-tank discharge pattern. A
					// receiver that reads by index depends on this order.
					int nCounterArrayOutputs = 0;
					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_DischargeTotal;
						++nCounterArrayOutputs;
					}

					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_QA;
						++nCounterArrayOutputs;
					}

					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_Q1;
						++nCounterArrayOutputs;
					}
					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_Q2;
						++nCounterArrayOutputs;
					}
					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_Q3;
						++nCounterArrayOutputs;
					}
					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_Q4;
						++nCounterArrayOutputs;
					}
					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_Q5;
						++nCounterArrayOutputs;
					}
					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_Qv1;
						++nCounterArrayOutputs;
					}
					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_Qv2;
						++nCounterArrayOutputs;
					}
					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_Qv3;
						++nCounterArrayOutputs;
					}
					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_Depth1;
						++nCounterArrayOutputs;
					}
					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_Depth2;
						++nCounterArrayOutputs;
					}
					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_Depth3;
						++nCounterArrayOutputs;
					}

					if(csDataArray.Length>nCounterArrayOutputs)
					{
						csDataArray[nCounterArrayOutputs].m_dData[0] = csCalInfo.m_Depth4;
						++nCounterArrayOutputs;
					}

				}
			}

			// Always returns 0.
			return 0;
		} //DataFusion

#region パラメータバリデーションチェック
		/// <summary>
		/// Stores the step length in both the base class's m_csDltTime and the calc info, then
		/// reads the 13 coefficients, heights and area. No range check happens here; the values are
		/// validated only when Initialize calls CheckParameters. Returns false, changing nothing,
		/// when the argument is not an McCellModelPropertyInfo.
		/// </summary>
		public override bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
		{
			//モデル計算情報の取得
			TankModelCalInfo csCalInfo = (TankModelCalInfo)m_csCalInfo;

			McCellModelPropertyInfo csPropertyInfo = csCellMdlPropertyInfo as McCellModelPropertyInfo;

			if (csPropertyInfo != null)
			{
				m_csDltTime = new HySTime(csPropertyInfo.GetStepTime());
				// Calculate divides this value by 3600 to get the step in hours.
				csCalInfo.m_TimeStep = csPropertyInfo.GetStepTime();

				//パラメータ取り込み
				csPropertyInfo.GetInfo("m_LateralCoef1",ref csCalInfo.m_LateralCoef1);
				csPropertyInfo.GetInfo("m_LateralCoef2",ref csCalInfo.m_LateralCoef2);
				csPropertyInfo.GetInfo("m_LateralCoef3",ref csCalInfo.m_LateralCoef3);
				csPropertyInfo.GetInfo("m_LateralCoef4",ref csCalInfo.m_LateralCoef4);
				csPropertyInfo.GetInfo("m_LateralCoef5",ref csCalInfo.m_LateralCoef5);
				csPropertyInfo.GetInfo("m_VerticalCoef1",ref csCalInfo.m_VerticalCoef1);
				csPropertyInfo.GetInfo("m_VerticalCoef2",ref csCalInfo.m_VerticalCoef2);
				csPropertyInfo.GetInfo("m_VerticalCoef3",ref csCalInfo.m_VerticalCoef3);
				csPropertyInfo.GetInfo("m_LateralHeight1",ref csCalInfo.m_LateralHeight1);
				csPropertyInfo.GetInfo("m_LateralHeight2",ref csCalInfo.m_LateralHeight2);
				csPropertyInfo.GetInfo("m_LateralHeight3",ref csCalInfo.m_LateralHeight3);
				csPropertyInfo.GetInfo("m_LateralHeight4",ref csCalInfo.m_LateralHeight4);
				csPropertyInfo.GetInfo("m_Area",ref csCalInfo.m_Area);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Only checks the argument type. No parameter is read, so online property changes do not
		/// reach the calc info.
		/// </summary>
		public override bool SetOnlineProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
		{
			//プロパティデータかどうかの判断
			bool bRet = false;
			McCellModelPropertyInfo csPropertyInfo = csCellMdlPropertyInfo as McCellModelPropertyInfo;

			if (csPropertyInfo != null)
			{
				bRet = true;
			}

			return bRet;
		}

		//モデルのパラメータ値のチェック
		private bool CheckParameters(ref McStructErrorInfo csErrorInfo)
		{
			// Every check runs even after a failure, so each bad value gets its own error entry
			// and debug log line. csErrorInfo may be null, in which case only the log is written.
			TankModelCalInfo csCalInfo = (TankModelCalInfo)m_csCalInfo;

			bool bResult = true;
			if ( csCalInfo.m_LateralCoef1 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_COEF_HOLE_1_OUT_OF_RANGE);
				}
				// The log line is written whether or not an error target exists, so the debug log
				// records violations even from Initialize.
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_COEF_HOLE_1_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_LateralCoef2 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_COEF_HOLE_2_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_COEF_HOLE_2_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_LateralCoef3 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_COEF_HOLE_3_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: "+ Properties.Resources.STRING_COEF_HOLE_3_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_LateralCoef4 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_COEF_HOLE_4_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: "+ Properties.Resources.STRING_COEF_HOLE_4_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_LateralCoef5 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_COEF_HOLE_5_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_COEF_HOLE_5_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_VerticalCoef1 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_COEF_VERTICAL_HOLE_1_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: "+ Properties.Resources.STRING_COEF_VERTICAL_HOLE_1_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_VerticalCoef2 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_COEF_VERTICAL_HOLE_2_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_COEF_VERTICAL_HOLE_2_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_VerticalCoef3 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_COEF_VERTICAL_HOLE_3_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_COEF_VERTICAL_HOLE_3_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_LateralHeight1 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_HEIGHT_HOLE_1_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_HEIGHT_HOLE_1_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_LateralHeight2 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_HEIGHT_HOLE_2_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_HEIGHT_HOLE_2_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_LateralHeight3 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_HEIGHT_HOLE_3_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_HEIGHT_HOLE_3_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_LateralHeight4 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_HEIGHT_HOLE_4_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_HEIGHT_HOLE_4_OUT_OF_RANGE);
			}
			// A zero area passes and makes every discharge sent by DataFusion zero.
			if ( csCalInfo.m_Area < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_AREA_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_AREA_OUT_OF_RANGE);
			}
			// The outlet coefficients of each tank must not sum above 1. With nonnegative heights
			// and depths, each flow is at most its coefficient times the depth, so Q1 + Q2 + Qv1
			// is at most Depth1 per hour. For example, 0.3 + 0.5 + 0.3 = 1.1 is rejected.
			if ( csCalInfo.m_LateralCoef1 + csCalInfo.m_LateralCoef2 + csCalInfo.m_VerticalCoef1 > 1.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_COEFS_TANK_1_INVALID);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_COEFS_TANK_1_INVALID);
			}
			if ( csCalInfo.m_LateralCoef3 + csCalInfo.m_VerticalCoef2 > 1.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_COEFS_TANK_2_INVALID);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: "+ Properties.Resources.STRING_COEFS_TANK_2_INVALID);
			}
			if ( csCalInfo.m_LateralCoef4 + csCalInfo.m_VerticalCoef3 > 1.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_COEFS_TANK_3_INVALID);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: "+ Properties.Resources.STRING_COEFS_TANK_3_INVALID);
			}
			// Tank 4 has a single outlet, so only LateralCoef5 itself is bounded.
			if ( csCalInfo.m_LateralCoef5 > 1.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_COEFS_TANK_4_INVALID);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: "+ Properties.Resources.STRING_COEFS_TANK_4_INVALID);
			}
			return bResult;
		}

		/// <summary>
		/// Only the initial depths are checked, and only for being negative; there is no upper
		/// bound. As in CheckParameters, all four checks run, and a null csErrorInfo limits output
		/// to the debug log.
		/// </summary>
		private bool CheckVariables(ref McStructErrorInfo csErrorInfo)
		{
			TankModelCalInfo csCalInfo = (TankModelCalInfo)m_csCalInfo;

			bool bResult = true;
			if ( csCalInfo.m_InitDepth1 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_DEPTH_AT_TANK_1_INIT_OUT_OF_RANGE);
				}
				// The message names the tank, so each of the four depths is reported separately.
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_DEPTH_AT_TANK_1_INIT_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_InitDepth2 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_DEPTH_AT_TANK_2_INIT_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_DEPTH_AT_TANK_2_INIT_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_InitDepth3 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_DEPTH_AT_TANK_3_INIT_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_DEPTH_AT_TANK_3_INIT_OUT_OF_RANGE);
			}
			if ( csCalInfo.m_InitDepth4 < 0.0 ) 
			{
				bResult = false;
				if(csErrorInfo != null)
				{
					csErrorInfo.AddCheckErrorData(m_csElement.GetID(), TankModelDefine.M_KIND,
					        Properties.Resources.STRING_DEPTH_AT_TANK_4_INIT_OUT_OF_RANGE);
				}
				McLog.DebugOut(GetSimulationTime(), GetID(), McLog.SYSTEM," SetProperty Exception Catch"," in ("+ToString()+") :: " + Properties.Resources.STRING_DEPTH_AT_TANK_4_INIT_OUT_OF_RANGE);
			}

			return bResult;
		}
#endregion
	} //TankModel
} //namespace
