/*
 * Holds the model's initial data as a McInitialInfo subtype, adding only a version string to what
 * the base class stores. Clone and CopyInf duplicate an instance, while XmlOUT and XmlIN defer
 * wholly to the base, so values the model reads by key, such as m_dInitStage, live in base
 * storage. The version string is stamped by the constructor and checked again in PostDeserialize,
 * which restamps it after any per-version conversion.
 */
using System;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface.Data;

using CommonMP.HYSSOP.CoreImpl.HSTools;

namespace jp.or.talnonix.DamConstantRateDischargingModel {
    /// <summary>
    /// Serializable lets binary serialization carry the private version string together with the
    /// base state.
    /// </summary>
    [Serializable]
    //-------------------------------------------------------------------
    // モデル初期データ情報
    public class DamConstantRateDischargingInitialData : McInitialInfo {
        //-----------------------------------
        // バージョン管理用文字列
        /** バージョン管理用文字列*/
        private string m_sDecodedVersion = null;

        /// <summary>
        /// The version string is set at construction so that a fresh instance never looks like
        /// older data to PostDeserialize.
        /// </summary>
        public DamConstantRateDischargingInitialData(HySID csLibraryID, HySObjectKind csModelKind)
            : base(csLibraryID, csModelKind) {
            // バージョン新規設定
            SetNowVersion();

        }
        //-------------------------
        public override McPropertyInfoRoot Clone() {
            // The new instance gets the same library ID and model kind, and its constructor
            // already sets the current version.
            DamConstantRateDischargingInitialData csNewInfo = new DamConstantRateDischargingInitialData(m_csLibraryID, m_csModelKind);
            csNewInfo.CopyInf(this);
            return csNewInfo;
        }
        //---------------------------
        protected override void CopyInf(McPropertyInfoRoot csOrgObj) {
            // Only the base copy runs; the version string is not copied, so a clone keeps the
            // current one from its constructor.
            base.CopyInf(csOrgObj);
            try {
                //---------------------------------------------
                // コピー処理

            } catch {
                throw;
            }
        }
        //-----------------------
        public override HySXmlNode XmlOUT(ref HySXmlWriter csXmlWriter) {
            // The node holds just what the base writes, as this class adds no entries.
            HySXmlNode cNode = base.XmlOUT(ref csXmlWriter);

            // 個々の設定情報追加
            try {

            } catch {
                throw;
            }

            return cNode;
        }
        //-----------------------
        public override bool XmlIN(HySXmlNode csPrptyXml) {
            // The result comes only from the base read, since the try block reads nothing more.
            bool bRet = base.XmlIN(csPrptyXml);

            try {

            } catch {
                throw;
            }

            return bRet;
        }
        //---------------------------
        public string GetDecodedVersion() {
            return m_sDecodedVersion;
        }

        //-----------------------------------
        // 現在のバージョン取得
        // --- Ver1.00 ---
        public string GetNowVersion() {
            return "1.00";
        }


        //-----------------------------------
        // 現在のバージョンを設定する。
        // --- Ver1.00 ---
        public void SetNowVersion() {
            m_sDecodedVersion = GetNowVersion();
        }

        // コンバート処理 便宜上メンバに変換を行うが、ここで行う必要はない
        public override void PostDeserialize() {
            // The base state is restored first, before the version check.
            base.PostDeserialize();

            // Per-version conversion cases go in the switch below and must run before
            // SetNowVersion overwrites the old value.
            if (GetDecodedVersion() != GetNowVersion()) {
                // バージョン変更時該当変更箇所にコードを記述を行う
                switch (GetDecodedVersion()) {

                }
                SetNowVersion();
            }
        }
    }
}
