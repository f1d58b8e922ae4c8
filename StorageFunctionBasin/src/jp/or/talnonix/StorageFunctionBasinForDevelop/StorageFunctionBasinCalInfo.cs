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
	/// <summary>
	/// 計算用情報
	/// </summary>
	[Serializable()]
	public class StorageFunctionBasinCalInfo : McCalInfo
	{
		/// <summary>
		/// 面積（double)※計算用情報１
		/// </summary>
		public double		m_dArea;

		/// <summary>
		/// 浸透能パラメータ（double)※計算用情報３
		/// </summary>
		public double		m_dK;

		/// <summary>
		/// 浸透能パラメータｐ（double)※計算用情報３
		/// </summary>
		public double		m_dP;

		/// <summary>
		/// パラメータTｌ（double)※計算用情報３
		/// </summary>
		public double		m_dTl;

		/// <summary>
		/// Ｆ１（double)※計算用情報３
		/// </summary>
		public double		m_dF1;

		/// <summary>
		/// 最大地中保留能（RSA）（double)※計算用情報３
		/// </summary>
		public double		m_dRsa;

		/// <summary>
		/// 基底流出量（Qb）（double)※計算用情報３
		/// </summary>
		public double		m_dQb;

		/// <summary>
		/// 時間（dtr）（double）
		/// </summary>
		public double		m_dDtr;

		/// <summary>
		/// 貯留高状態(not md）
		/// </summary>
		public double		m_dSr;

		/// <summary>
		/// RC値状態
		/// </summary>
		public double		m_dRc;

		/// <summary>
		/// Q1計算状態（単式山形単位図法利用時）
		/// </summary>
		public double		m_dQ1;

		/// <summary>
		///  Q2計算状態（単式山形単位図法利用時）
		/// </summary>
		public double		m_dQ2;

		/// <summary>
		/// 流出量
		/// </summary>
		public double		m_dQout;			// 流出量

		/// <summary>
		/// The only reference-type field. CopyInfo calls Clone on it rather than sharing the
		/// reference, so a source must have it set, which Initialize does.
		/// </summary>
		public HySTime		m_csLastDataOutTime;// 最終出力データ時刻

		/*============================================================*/
		/// <summary>
		/// 情報の複製
		/// </summary>
		/// <returns>このインスタンスのディープコピー</returns>
		public override McCalInfo Clone()
		{
			StorageFunctionBasinCalInfo csCpy = new StorageFunctionBasinCalInfo();
			csCpy.CopyInfo(this);
			return csCpy;
		}

		/*============================================================*/
		/// <summary>
		/// 情報のコピー(数値)
		/// </summary>
		/// <param name="csOrgInfo">コピー元の情報</param>
		/// <returns>true：OK</returns>
		public override bool CopyInfo(McCalInfo csOrgInfo)
		{
			// Throws InvalidCastException for any other McCalInfo type. Any new field must also be
			// copied here, or Clone drops it.
			StorageFunctionBasinCalInfo csInfo = (StorageFunctionBasinCalInfo)csOrgInfo;
			
			m_dArea				= csInfo.m_dArea;
			m_dK				= csInfo.m_dK;
			m_dP				= csInfo.m_dP;
			m_dTl				= csInfo.m_dTl;
			m_dF1				= csInfo.m_dF1;
			m_dRsa				= csInfo.m_dRsa;
			m_dQb				= csInfo.m_dQb;
			m_dDtr  			= csInfo.m_dDtr  ;
			m_dSr   			= csInfo.m_dSr   ;
			m_dRc   			= csInfo.m_dRc   ;
			m_dQ1   			= csInfo.m_dQ1   ;
			m_dQ2   			= csInfo.m_dQ2   ;
			m_dQout				= csInfo.m_dQout ;
			m_csLastDataOutTime	= csInfo.m_csLastDataOutTime.Clone();

			return true;
		}
	}
}
