/*
 * Holds the user-entered settings of the dam model as a McCellModelPropertyInfo subtype, adding
 * only a version string of its own. The model's SetProperty reads its values from the base storage
 * by key, such as m_dQc, m_dDamH1 and m_sHvFile, so this class needs no fields for them. Cloning,
 * copying and XML input and output defer to the base, and PostDeserialize restamps the version
 * after any conversion cases.
 */
using System;

using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.CoreImpl.Data;

using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.CoreImpl.Tool;
using CommonMP.HYSSOP.CoreImpl.HSTools;
using CommonMP.HYSSOP.Interface.HSData;

using jp.or.talnonix.Properties;

namespace jp.or.talnonix.DamConstantRateDischargingModel{
    /// <summary>
    /// Property holder for the model's user-entered settings, carrying the same version-stamping
    /// scheme as the initial data class.
    /// </summary>
    [Serializable]
    //-------------------------------------------------------------------
    // モデルタイプ情報を保存
    // このクラスは、モデル及びモジュールにて継承される可能性が高い
    // （ユーザーに入力させる情報を設定するため）
    //-------------------------------------------------------------------
    public class DamConstantRateDischargingPropertyInfo : McCellModelPropertyInfo
    {
        //-----------------------------------
        // バージョン管理用文字列
        /** バージョン管理用文字列*/
        private string m_sDecodedVersion = null;

        //------------------------
        public DamConstantRateDischargingPropertyInfo(HySID csLibraryID,
            HySObjectKind csModelKind) : base(csLibraryID, csModelKind) {
                // バージョン新規設定
            SetNowVersion();

        }
        //-------------------------
        public override McPropertyInfoRoot Clone() {
            // Constructing with the same library ID and model kind sets the current version before
            // the base state is copied in.
            DamConstantRateDischargingPropertyInfo csNewInfo =
                new DamConstantRateDischargingPropertyInfo(
                    m_csLibraryID, m_csModelKind);

            csNewInfo.CopyInf(this);

            return csNewInfo;
        }
        //---------------------------
        protected override void CopyInf(McPropertyInfoRoot csOrgObj) {
            // All copying is done by the base; the clone's version comes from its constructor, not
            // from the source.
            base.CopyInf(csOrgObj);

            try {
                //---------------------------------------------
                // コピー処理

            } catch {
                throw;
            }
            return;
        }
        //-----------------------
        public override HySXmlNode XmlOUT(ref HySXmlWriter csXmlWriter) {

            // クラス情報出力
            HySXmlNode cNode = base.XmlOUT(ref csXmlWriter);

            // 個々の設定情報追加
            try {

            } catch {
                throw;
            }

            // Nothing is added to the base node, so any keyed values are written only by the base.
            return cNode;
        }
        //-----------------------
        public override bool XmlIN(HySXmlNode csPrptyXml) {

            // 読み込み試行
            bool bRet = base.XmlIN(csPrptyXml);
        
            // 個々の設定情報確認
            try {

            } catch {
                throw;
            }

            // A false result from the base read passes straight to the caller.
            return bRet;
        }
        //---------------------------
        public string GetDecodedVersion() {
            // After deserialization this holds the stored version until PostDeserialize restamps
            // it when it differs.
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
        public override void PostDeserialize()
        {
            base.PostDeserialize();

            // Data already stamped with the current version skips the conversion block.
            if (GetDecodedVersion() != GetNowVersion())
            {
                // バージョン変更時該当変更箇所にコードを記述を行う
                switch (GetDecodedVersion())
                {

                }
                // Restamping marks the object as converted, so a later check finds the versions
                // equal.
                SetNowVersion();
            }
        }
    }
}
