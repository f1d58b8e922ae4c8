/*
 * Holds the state of a unit-graph runoff calculation: catchment area, runoff function, time step,
 * queued precipitation and total discharge. Clone fills a fresh instance through CopyInfo, which
 * copies values into the target's own array and queue rather than sharing references.
 */
using System;
using System.Collections.Generic;
using CommonMP.HYMCO.Interface.Data;



namespace jp.or.talnonix.UnitGraph
{
	/// <summary>流出モデルの計算に必要となる情報を保持するテンプレートです。</summary>
	[Serializable]
	public class UnitGraphCalInfo : McCalInfo
	{
		/// <summary>記録の点数</summary>
		public static int RecordSize = 48;

		/// <summary>流域面積[km-2]</summary>
		public double m_Area = 1.0;

		/// <summary>単位図(編集用)</summary>
		public double[] m_RunoffFunction = new double[RecordSize];

		/// <summary>計算刻み時間</summary>
		public double m_TimeStep;

		/// <summary>雨水貯留量配列</summary>
		public Queue<double> m_PrecipArray;

		/// <summary>総流出量</summary>
		public double m_DischargeTotal;

		/// <summary>クラスをディープコピーする</summary>
		/// <returns>クラスインスタンス</returns>
		public override McCalInfo Clone()
		{
			UnitGraphCalInfo csNewInfo = new UnitGraphCalInfo();

			csNewInfo.CopyInfo(this);

			return csNewInfo;
		}

		/// <summary>クラスの情報をコピーする</summary>
		/// <param name="csOrgInfo">コピー元クラスインスタンス</param>
		public override bool CopyInfo(McCalInfo csOrgInfo)
		{
			// Throws InvalidCastException if the source is a different McCalInfo subtype.
			UnitGraphCalInfo csInfo = (UnitGraphCalInfo)csOrgInfo;

			//流域面積をコピー
			m_Area = csInfo.m_Area;

			m_TimeStep = csInfo.m_TimeStep;

			//単位図をコピー
			csInfo.m_RunoffFunction.CopyTo(m_RunoffFunction, 0);

			if (m_PrecipArray == null)
			{
				m_PrecipArray = new Queue<double>();
			}
			// Cleared so earlier entries never mix with the copied ones; a null source queue
			// leaves it empty.
			m_PrecipArray.Clear();
			if (csInfo.m_PrecipArray != null)
			{
				foreach (double precip in csInfo.m_PrecipArray)
				{
					m_PrecipArray.Enqueue(precip);
				}
			}
			m_DischargeTotal = csInfo.m_DischargeTotal;

			return (true);
		}
	}
}
