/*
 * Holds the calculation state shared by MuskingumModel's methods: the K and X parameters, the step
 * time as given and in hours, the derived coefficients and their denominator, and the current
 * inflow, outflow and storage plus the initial storage. Clone builds a new instance and fills it
 * through CopyInfo, which copies all twelve fields one by one.
 */
using CommonMP.HYMCO.Interface.Data;
using System;

namespace jp.or.talnonix.MuskingumModel
{
    /// <summary>
    /// モデルの計算情報クラス。
    /// </summary>
    [Serializable]
    public class MuskingumModelCalInfo : McCalInfo
    {
        public double m_CoefC0;
        public double m_CoefC1;
        public double m_CoefC2;
        /// <summary>
        /// Starts at 1.0 rather than 0, and SetProperty replaces it with 1/(2K(1-X) + Δt).
        /// </summary>
        public double m_CoefCDenominator = 1.0;
        public double m_CoefK;
        public double m_CoefX;
        public double m_TimeStep;
        public double m_TimeStepInH;
        public double m_DischargeUpper;
        public double m_DischargeLower;
        public double m_Storage;
        public double m_InitStorage;

        /// <summary>
        /// 情報領域のクローン作成関数.
        /// </summary>
        /// <returns>計算情報領域クラスインスタンス参照</returns>
        public override McCalInfo Clone()
        {
            // このクラスをクローン化
            MuskingumModelCalInfo csCopyData = new MuskingumModelCalInfo();
            csCopyData.CopyInfo(this);

            return csCopyData;
        }

        /// <summary>
        /// 同一クラス同士で情報をコピーする.
        /// </summary>
        /// <param name="csOrgInfo">コピー元の計算情報領域クラスのインスタンス</param>
        /// <returns></returns>
        public override bool CopyInfo(McCalInfo csOrgInfo)
        {
            // The direct cast throws InvalidCastException when the source is another McCalInfo
            // type, and a null source fails at the first field read.
            MuskingumModelCalInfo srcInfo = (MuskingumModelCalInfo)csOrgInfo;

            m_CoefC0 = srcInfo.m_CoefC0;
            m_CoefC1 = srcInfo.m_CoefC1;
            m_CoefC2 = srcInfo.m_CoefC2;
            m_CoefCDenominator = srcInfo.m_CoefCDenominator;
            m_CoefK = srcInfo.m_CoefK;
            m_CoefX = srcInfo.m_CoefX;
            m_TimeStep = srcInfo.m_TimeStep;
            m_TimeStepInH = srcInfo.m_TimeStepInH;
            m_DischargeUpper = srcInfo.m_DischargeUpper;
            m_DischargeLower = srcInfo.m_DischargeLower;
            m_Storage = srcInfo.m_Storage;
            m_InitStorage = srcInfo.m_InitStorage;

            return true;
        }
    }
}
