#region USING

using System;

using CommonMP.HYMCO.Interface.Data;

#endregion

namespace jp.or.talnonix.TankModel
{
    /// <summary>
    /// タンクモデル解析向けマスター情報クラス
    /// </summary>
    [Serializable()]
    public class TankModelCalInfo : McCalInfo
    {

        /// <summary>
        /// ４段目空の面積（初期値＝1）
        /// </summary>
        public double m_Area = 1;
        /// <summary>
        /// 1段目横抜き係数
        /// </summary>
        public double m_LateralCoef1;
        /// <summary>
        /// 2段目横抜き係数
        /// </summary>
        public double m_LateralCoef2;
        /// <summary>
        /// 3段目横抜き係数
        /// </summary>
        public double m_LateralCoef3;
        /// <summary>
        /// 4段目横抜き係数
        /// </summary>
        public double m_LateralCoef4;
        /// <summary>
        /// 5段目横抜き係数
        /// </summary>
        public double m_LateralCoef5;
        /// <summary>
        /// 1段目縦抜け係数
        /// </summary>
        public double m_VerticalCoef1;
        /// <summary>
        /// 2段目縦抜け係数
        /// </summary>
        public double m_VerticalCoef2;
        /// <summary>
        /// 3段目縦抜け係数
        /// </summary>
        public double m_VerticalCoef3;
        /// <summary>
        /// 1段目から横抜け穴までの高さcm
        /// </summary>
        public double m_LateralHeight1;
        /// <summary>
        /// 2段目から横抜け穴までの高さcm
        /// </summary>
        public double m_LateralHeight2;
        /// <summary>
        /// 3段目から横抜け穴までの高さcm
        /// </summary>
        public double m_LateralHeight3;
        /// <summary>
        /// 4段目から横抜け穴までの高さcm
        /// </summary>
        public double m_LateralHeight4;
        /// <summary>
        /// 1段目初期水深
        /// </summary>
        public double m_InitDepth1;
        /// <summary>
        /// 2段目初期水深
        /// </summary>
        public double m_InitDepth2;
        /// <summary>
        /// 3段目初期水深
        /// </summary>
        public double m_InitDepth3;
        /// <summary>
        /// 4段目初期水深
        /// </summary>
        public double m_InitDepth4;

        /// <summary>
        /// 流出計算刻み時間(分)
        /// </summary>
        public double m_TimeStep;

        /// <summary>
        /// 1段目水深(mm)
        /// </summary>
        public double m_Depth1;
        /// <summary>
        /// 2段目水深(mm)
        /// </summary>
        public double m_Depth2;
        /// <summary>
        /// 3段目水深(mm)
        /// </summary>
        public double m_Depth3;
        /// <summary>
        /// 4段目水深(mm)
        /// </summary>
        public double m_Depth4;

        /// <summary>
        /// 浸透能(mm/hr)
        /// </summary>
        public double m_QA;
        /// <summary>
        /// 1段目流出高(mm/hr)
        /// </summary>
        public double m_Q1;
        /// <summary>
        /// 2段目流出高(mm/hr)
        /// </summary>
        public double m_Q2;
        /// <summary>
        /// 3段目流出高(mm/hr)
        /// </summary>
        public double m_Q3;
        /// <summary>
        /// 4段目流出高(mm/hr)
        /// </summary>
        public double m_Q4;
        /// <summary>
        /// 5段目流出高(mm/hr)
        /// </summary>
        public double m_Q5;
        /// <summary>
        /// 1段目流出量(mm/hr)
        /// </summary>
        public double m_Qv1;
        /// <summary>
        /// 2段目流出量(mm/hr)
        /// </summary>
        public double m_Qv2;
        /// <summary>
        /// 3段目流出量(mm3/hr)
        /// </summary>
        public double m_Qv3;

        /// <summary>
        /// 出力流量(mm)
        /// </summary>
        public double m_DischargeTotal;
        #region function

        /// <summary>
        /// インスタンスのクローンを取得する
        /// </summary>
        /// <returns>クローン</returns>
        public override McCalInfo Clone()
        {
            // The new instance starts with m_Area = 1 and all other fields zero, but CopyInfo
            // overwrites every field, so no default survives into the clone.
            TankModelCalInfo clsClonedInfo = new TankModelCalInfo();

            // Cloning goes through CopyInfo so both paths copy the same field list; keep the list
            // in one place.
            clsClonedInfo.CopyInfo(this);

            return (clsClonedInfo);
        }

        /// <summary>
        /// 全メンバデータ転送処理
        /// </summary>
        /// <param name="csOrgInfo">元情報</param>
        /// <returns>処理結果</returns>
        public override bool CopyInfo(McCalInfo csOrgInfo)
        {
            // The cast throws InvalidCastException when csOrgInfo is another McCalInfo subtype,
            // and a null argument surfaces as NullReferenceException on the first field read;
            // callers must pass a TankModelCalInfo.
            TankModelCalInfo csInfo = (TankModelCalInfo)csOrgInfo;

            // Every field is a double, so member-wise assignment makes this object fully
            // independent of the source; a restored snapshot never shares state with the running
            // one.
            this.m_LateralCoef1 = csInfo.m_LateralCoef1;
            this.m_LateralCoef2 = csInfo.m_LateralCoef2;
            this.m_LateralCoef3 = csInfo.m_LateralCoef3;
            this.m_LateralCoef4 = csInfo.m_LateralCoef4;
            this.m_LateralCoef5 = csInfo.m_LateralCoef5;
            this.m_VerticalCoef1 = csInfo.m_VerticalCoef1;
            this.m_VerticalCoef2 = csInfo.m_VerticalCoef2;
            this.m_VerticalCoef3 = csInfo.m_VerticalCoef3;
            this.m_LateralHeight1 = csInfo.m_LateralHeight1;
            this.m_LateralHeight2 = csInfo.m_LateralHeight2;
            this.m_LateralHeight3 = csInfo.m_LateralHeight3;
            this.m_LateralHeight4 = csInfo.m_LateralHeight4;
            this.m_InitDepth1 = csInfo.m_InitDepth1;
            this.m_InitDepth2 = csInfo.m_InitDepth2;
            this.m_InitDepth3 = csInfo.m_InitDepth3;
            this.m_InitDepth4 = csInfo.m_InitDepth4;

            // m_Area is copied like the rest, so a clone keeps the source's area rather than
            // falling back to the field initializer value of 1.
            this.m_Area = csInfo.m_Area;
            this.m_TimeStep = csInfo.m_TimeStep;
            // The current depths, flows and discharge are copied along with the parameters, so
            // restoring a snapshot also rewinds the simulation state, not just the configuration.
            this.m_Depth1 = csInfo.m_Depth1;
            this.m_Depth2 = csInfo.m_Depth2;
            this.m_Depth3 = csInfo.m_Depth3;
            this.m_Depth4 = csInfo.m_Depth4;
            this.m_QA = csInfo.m_QA;
            this.m_Q1 = csInfo.m_Q1;
            this.m_Q2 = csInfo.m_Q2;
            this.m_Q3 = csInfo.m_Q3;
            this.m_Q4 = csInfo.m_Q4;
            this.m_Q5 = csInfo.m_Q5;
            this.m_Qv1 = csInfo.m_Qv1;
            this.m_Qv2 = csInfo.m_Qv2;
            this.m_Qv3 = csInfo.m_Qv3;

            // Any field added to this class must also be assigned here, or Clone and snapshot
            // restore will silently reset it to its default.
            this.m_DischargeTotal = csInfo.m_DischargeTotal;

            // Always returns true; failure shows up only as an exception from the cast.
            return true;
        }
        #endregion function
    }
}
