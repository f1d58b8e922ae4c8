/*
 * Holds the model's settings as a framework property object, plus a parameter table in m_csSQData.
 * That table is a sorted list mapping the column names m_dSK, m_dP and m_dQl to double arrays, one
 * element per row, and XmlOUT indexes all three by the length of m_dSK. The factory fills the
 * table through SetInfoSQData, while Clone and CopyInf give a copy its own arrays. XmlOUT writes
 * the arrays row by row into a StructXmlTable keyed m_csSQData, and XmlIN rebuilds them from that
 * table. The version string is set to "1.00" on construction and reset to it after
 * deserialization.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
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
	/// StorageFunctionRiverのパラメータ
	/// </summary>
	[Serializable()]
	public class StorageFunctionRiverPropertyInfo : McCellModelPropertyInfo {
		/// <summary>
		/// StorageFunctionRiverのデータ
		/// </summary>
		public SortedList<string, object> m_csSQData;

		/// <summary>
		/// StorageFunctionRiverのデータの設定
		/// </summary>
		/// <param name="csData">Q-V-S式のデータ</param>
		public void SetInfoSQData(SortedList<string, object> csData) {
			//生成
			m_csSQData = csData;
		}

		/// <summary>
		/// StorageFunctionRiverのデータの取得
		/// </summary>
		/// <param name="csData">Q-V-S式のデータ</param>
		public void GetInfoSQData(ref  SortedList<string, object> csData) {
			// An empty list is created on first request, so callers never receive null; the caller
			// gets the stored list itself, so edits made through it change this object.
			if (m_csSQData == null) {
				m_csSQData = new SortedList<string, object>();
			}
			csData = m_csSQData;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="csLibraryID">モデルのID</param>
		/// <param name="csModelKind">モデルの種別</param>
		public StorageFunctionRiverPropertyInfo(
			HySID csLibraryID, HySObjectKind csModelKind) 
			:base(csLibraryID, csModelKind) {
			//モデルバージョンの設定
			SetNowVersion();
		}
		
		/// <summary>
		/// オリジナルからデータをコピー
		/// </summary>
		/// <returns>インスタンス</returns>
		public override McPropertyInfoRoot Clone() {
			// The copy is built with the same library ID and kind, then CopyInf fills in the rest,
			// including fresh copies of the table arrays.
			StorageFunctionRiverPropertyInfo csPrpty = new StorageFunctionRiverPropertyInfo(m_csLibraryID, m_csModelKind);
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

			// This expects the original to be a StorageFunctionRiverPropertyInfo; for any other
			// type the as-cast gives null.
			StorageFunctionRiverPropertyInfo csPrpty = csOrgObj as StorageFunctionRiverPropertyInfo;

			//Q-V-S式データ
			m_csSQData = new SortedList<string, object>();
			// Each double[] value is copied element by element, so edits to the copy's arrays
			// never reach the original. Values of any other type are not carried over, and a null
			// source table leaves an empty list.
			if (csPrpty.m_csSQData != null) {
				for (int i = 0; i < csPrpty.m_csSQData.Count; i++) {
					if (csPrpty.m_csSQData.Values[i] is double[]) {
						double[] data = (double[])csPrpty.m_csSQData.Values[i];
						double[] clone = new double[data.Length];
						for (int j = 0; j < data.Length; j++) {
							clone[j] = data[j];
						}
						m_csSQData.Add(csPrpty.m_csSQData.Keys[i], clone);
					}
				}
			}
		}

		/// <summary>
		/// モデル固有のXMLデータを作成
		/// </summary>
		/// <param name="csXmlWriter">XMLライター</param>
		/// <returns>モデルプロパティノード</returns>
		public override HySXmlNode XmlOUT(ref HySXmlWriter csXmlWriter) {
			//親クラスの呼出
			HySXmlNode csModelNode = base.XmlOUT(ref csXmlWriter);

			//以下、リソースにより文字列を取得することで、
			//国際化対応できる
			StructXmlTable csTableNode = new StructXmlTable(
				csXmlWriter, "m_csSQData", Resources.STRING_OUT_XML1, false, true, true);
			// The schema names the three columns under fixed keys, with localized labels; XmlIN
			// matches columns by these keys, not by the labels.
			csTableNode.AddSchema("m_dSK", Resources.STRING_OUT_XML2, ValKind.VAL_KIND_DOUBLE, false);
			csTableNode.AddSchema("m_dP", Resources.STRING_OUT_XML3, ValKind.VAL_KIND_DOUBLE, false);
			csTableNode.AddSchema("m_dQl", Resources.STRING_OUT_XML4, ValKind.VAL_KIND_DOUBLE, false);

			// A list without the table is written as an empty table, as a null one is.
			if (m_csSQData != null && m_csSQData.ContainsKey("m_dSK")) {
				// The number of rows follows the length of m_dSK; with the factory defaults this
				// writes three rows, the first holding 28.3, 0.6 and 240.
				double[] dataSK = (double[])m_csSQData["m_dSK"];
				double[] dataP = (double[])m_csSQData["m_dP"];
				double[] dataQl = (double[])m_csSQData["m_dQl"];
				for (int i = 0; i < dataSK.Length; i++) {
					HySXmlNode row = csTableNode.CreateRow();
					csTableNode.AddCol(row, "m_dSK", dataSK[i].ToString());
					csTableNode.AddCol(row, "m_dP", dataP[i].ToString());
					csTableNode.AddCol(row, "m_dQl", dataQl[i].ToString());
				}
			}

			//表をモデルノードに追加
			csModelNode.AppendChild(csTableNode.m_csTableNode);

			return csModelNode;
		}

		/// <summary>
		/// モデル固有のXMLデータを読込み
		/// </summary>
		/// <param name="csPrptyXml">モデルプロパティノード</param>
		/// <returns>正常ならばtrue、異常ならばfalse</returns>
		public override bool XmlIN(HySXmlNode csPrptyXml) {
			// The result of base.XmlIN is kept unless the table read below throws, in which case
			// false is returned instead.
			bool isSuccessful = true;

			//親クラスの呼出
			isSuccessful = base.XmlIN(csPrptyXml);

			//モデル独自の要素の取得
			try {
				// The table is rebuilt from scratch; if no m_csSQData table exists, the row count
				// is 0, which gives three empty arrays and no error.
				this.m_csSQData = null;
				this.m_csSQData = new SortedList<string, object>();
				StructXmlTable csTable = new StructXmlTable(csPrptyXml, "m_csSQData");
				double[] dbDataSK = new double[csTable.m_lRowCnt];
				double[] dbDataP = new double[csTable.m_lRowCnt];
				double[] dbDataQl = new double[csTable.m_lRowCnt];
				m_csSQData.Add("m_dSK", dbDataSK);
				m_csSQData.Add("m_dP", dbDataP);
				m_csSQData.Add("m_dQl", dbDataQl);
				for (long i = 0; i < csTable.m_lRowCnt; i++) {
					Dictionary<string, string> cols = csTable.GetCols(i);
					foreach (var item in cols) {
						double[] data = (double[])m_csSQData[item.Key];
						data[i] = Convert.ToDouble(item.Value);
					}
				}

			} catch {
				// Any arrays and values filled before the failure stay in m_csSQData.
				isSuccessful = false;
			}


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

				// No version has its own conversion step: every decoded value falls through to
				// break, and the version is then reset to the current one.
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
}
