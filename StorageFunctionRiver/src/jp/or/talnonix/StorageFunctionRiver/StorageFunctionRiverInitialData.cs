using System;
using System.Windows.Forms;
using CommonMP.HYSSOP.Interface.HSData;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.CoreImpl.HSTools;
using static CommonMP.HYMCO.Interface.McDefine;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.CoreImpl.Data;
using jp.or.talnonix.Properties;

namespace jp.or.talnonix.StorageFunctionRiver {
	/// <summary>
	/// 初期設定パラメータ
	/// </summary>
	[Serializable()]
	public class StorageFunctionRiverInitialData : McInitialInfo {

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public StorageFunctionRiverInitialData(HySID csLibraryID,
			HySObjectKind csModelKind)
			: base(csLibraryID, csModelKind) {

			//モデルバージョンの設定
			SetNowVersion();
		}

		/// <summary>
		/// オリジナルからデータをコピー
		/// </summary>
		/// <returns>インスタンス</returns>
		public override McPropertyInfoRoot Clone() {
			// The copy keeps this instance's library ID and model kind.
			StorageFunctionRiverInitialData csPrpty = new StorageFunctionRiverInitialData(m_csLibraryID, m_csModelKind);
			csPrpty.CopyInf(this);
			return csPrpty;
		}

		/// <summary>
		/// 値のコピー。
		/// </summary>
		/// <param name="csOrgObj">オリジナル。</param>
		protected override void CopyInf(McPropertyInfoRoot csOrgObj) {
			//継承元の呼出
			base.CopyInf(csOrgObj);

		}

		/// <summary>
		/// モデル固有のXMLデータを作成
		/// </summary>
		/// <param name="csXmlWriter">XMLライター</param>
		/// <returns>モデルプロパティノード</returns>
		public override HySXmlNode XmlOUT(ref HySXmlWriter csXmlWriter) {
			//親クラスの呼出
			HySXmlNode csModelNode = base.XmlOUT(ref csXmlWriter);

			// Everything written here comes from the base class.
			return csModelNode;
		}

		/// <summary>
		/// モデル固有のXMLデータを読込み
		/// </summary>
		/// <param name="csPrptyXml">モデルプロパティノード</param>
		/// <returns>正常ならばtrue、異常ならばfalse</returns>
		public override bool XmlIN(HySXmlNode csPrptyXml) {
			bool isSuccessful = true;

			//親クラスの呼出
			isSuccessful = base.XmlIN(csPrptyXml);


			return (isSuccessful);
		}

		/// <summary>
		/// モデルバージョンを取得
		/// </summary>
		/// <returns>モデルバージョン</returns>
		public string GetDecodedVersion() {
			return m_sDecodedVersion;
		}

		/// <summary>
		/// 現在のモデル仕様を返す
		/// ここで示す仕様に合わせたプロパティとして
		/// 作られているなら正常と判定できる
		/// </summary>
		/// <returns>モデルバージョン</returns>
		public string GetNowVersion() {

			// Compared with the stored version in PostDeserialize.
			string sVersion = "1.00";

			return sVersion;
		}

		/// <summary>
		/// Nowモデルバージョンを設定する
		/// </summary>
		public void SetNowVersion() {

			m_sDecodedVersion = GetNowVersion();
		}
		/// <summary>
		/// 逆シリアル化完了処理
		/// </summary>
		public override void PostDeserialize() {
			base.PostDeserialize();
			//デシリアライズ対象がこれまでインスタンス化されてきたプロパティの
			//クラスタイプと異なる場合、
			if (GetDecodedVersion() != GetNowVersion()) {

				// Only "1.00" exists, so nothing is converted before the version is reset.
				switch (GetDecodedVersion()) {

					case "1.00":
					//現在のモデルバージョン
					default:
						break;
				}


				//Nowモデルバージョンを記録
				SetNowVersion();
			}
		}

		/// <summary>
		/// モデルバージョン
		/// </summary>
		string m_sDecodedVersion;
	}
} //namespace
