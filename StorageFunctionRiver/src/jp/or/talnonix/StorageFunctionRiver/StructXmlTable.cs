/*
 * Reads and writes one keyed table inside a property's XML. The table is a Table element with a
 * Schema child listing the column elements, followed by Row elements whose Col children carry Key,
 * optional No and Value attributes. One constructor builds a new table for writing through a
 * HySXmlWriter, and the other locates an existing table by its Key attribute for reading.
 * AddSchema, CreateRow and AddCol create elements through the stored writer, so they work on an
 * instance from the writing constructor. GetCols uses the row list, which only the reading
 * constructor sets.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CommonMP.HYSSOP.Interface.HSData;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.CoreImpl.HSTools;
using static CommonMP.HYMCO.Interface.McDefine;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.CoreImpl.Data;

namespace jp.or.talnonix.StorageFunctionRiver {
	/// <summary>
	/// XML形式の表形式データ
	/// </summary>
	public class StructXmlTable {
		/// <summary>
		/// XMLライター
		/// </summary>
		HySXmlWriter m_csXmlWriter;
		/// <summary>
		/// テーブルノード
		/// </summary>
		public HySXmlNode m_csTableNode;

		/// <summary>
		/// スキーマノード
		/// </summary>
		public HySXmlNode m_csSchemaNode;

		/// <summary>
		/// 行リスト
		/// </summary>
		public HySXmlNodeList m_csRowNodeList;
		/// <summary>
		/// 行数
		/// </summary>
		public long m_lRowCnt;

		/// <summary>
		/// 出力用のコンストラクタ。
		/// </summary>
		public StructXmlTable(HySXmlWriter csXmlWriter, string sKey, string sName, bool bAddCols, bool bAddRows, bool bRowNumHeader) {
			// The writer is kept because every element added later is created through it.
			this.m_csXmlWriter = csXmlWriter;
			m_csTableNode = HySXmlNode.CreateElement("Table", csXmlWriter);
			m_csTableNode.SetAttribute("Key", sKey);
			m_csTableNode.SetAttribute("Name", sName);
			// Flags are written as the strings "True" or "False", while RowNumHeader is written
			// only when set and never as "False".
			m_csTableNode.SetAttribute("AddCols", bAddCols ? "True" : "False");
			m_csTableNode.SetAttribute("AddRows", bAddRows ? "True" : "False");
			if (bRowNumHeader) {
				m_csTableNode.SetAttribute("RowNumHeader", "True");
			}
			// The schema is appended first, so it comes before every row that CreateRow adds
			// later.
			m_csSchemaNode = HySXmlNode.CreateElement("Schema", csXmlWriter);
			this.m_csTableNode.AppendChild(m_csSchemaNode);
		}

		/// <summary>
		/// スキーマを追加
		/// </summary>
		/// <param name="sKey">キー</param>
		/// <param name="sName">名称</param>
		/// <param name="DataType">データタイプ</param>
		/// <param name="IsOccurs">省略可否</param>
		public void AddSchema(string sKey, string sName, ValKind DataType, bool IsOccurs) {
			HySXmlNode schemaNode = HySXmlNode.CreateElement("Element", m_csXmlWriter);
			schemaNode.SetAttribute("Key", sKey);
			schemaNode.SetAttribute("Name", sName);
			// The ValKind enum name is written as the data type, for example VAL_KIND_DOUBLE, and
			// Occurs appears only when IsOccurs is true.
			schemaNode.SetAttribute("DataType", DataType.ToString());
			if (IsOccurs) {
				schemaNode.SetAttribute("Occurs", "True");
			}
			this.m_csSchemaNode.AppendChild(schemaNode);
		}

		/// <summary>
		/// 行を作成
		/// </summary>
		/// <returns>行ノード</returns>
		public HySXmlNode CreateRow() {
			// Rows are appended directly to the table node in call order, and the caller fills the
			// returned row through AddCol.
			HySXmlNode rowNode = HySXmlNode.CreateElement("Row", m_csXmlWriter);
			m_csTableNode.AppendChild(rowNode);
			return rowNode;
		}

		/// <summary>
		/// 列を追加
		/// </summary>
		/// <param name="csRowNode">行ノード</param>
		/// <param name="sKey">キー</param>
		/// <param name="sNo">接尾辞１</param>
		/// <param name="sValue">値</param>
		public void AddCol(HySXmlNode csRowNode, string sKey, string sNo, string sValue) {
			HySXmlNode colNode = HySXmlNode.CreateElement("Col", m_csXmlWriter);
			colNode.SetAttribute("Key", sKey);
			// The No attribute is omitted for a null or empty sNo. GetCols appends No to Key, so
			// Key m_dSK with No 2 reads back as m_dSK2.
			if (!string.IsNullOrEmpty(sNo)) {
				colNode.SetAttribute("No", sNo);
			}
			colNode.SetAttribute("Value", sValue);
			csRowNode.AppendChild(colNode);
		}
		/// <summary>
		/// 列を追加
		/// </summary>
		/// <param name="csRowNode">行ノード</param>
		/// <param name="sKey">キー</param>
		/// <param name="sValue">値</param>
		public void AddCol(HySXmlNode csRowNode, string sKey, string sValue) {
			// An empty suffix is passed, so no No attribute is written and the column reads back
			// under its bare key.
			this.AddCol(csRowNode, sKey, "", sValue);
		}

		/// <summary>
		/// 読込み用のコンストラクタ
		/// </summary>
		/// <param name="csPrptyXml">プロパティ要素</param>
		/// <param name="sKey">テーブルを識別するキー</param>
		public StructXmlTable(HySXmlNode csPrptyXml, string sKey) {
			//表のノード配列を取得
			HySXmlNodeList csNodeArrayTable = csPrptyXml.GetChildNodeListByTagName("Table");
			// Only Table elements are searched, and the first one whose Key equals sKey is used.
			// If none matches, the table node and row list stay null and m_lRowCnt stays 0.
			long lTableCnt = csNodeArrayTable.GetCount();
			for (long i = 0; i < lTableCnt; i++) {
				HySXmlNode csTable = csNodeArrayTable.GetNode(i);
				if (csTable is HySXmlNode) {
					//キーを取得し同じものの場合に処理継続
					string sKeyOther = csTable.GetAttribute("Key");
					if (sKeyOther == sKey) {
						//テーブルノードを保存
						this.m_csTableNode = csTable;

						//行の配列を取得し値を読み込む
						m_csRowNodeList = csTable.GetChildNodeListByTagName("Row");
						// The row count comes from Row elements only; the Schema child is not
						// counted.
						m_lRowCnt = m_csRowNodeList.GetCount();
						break;
					}
				}
			}
		}
		/// <summary>
		/// 列の値を取得する
		/// </summary>
		/// <param name="lRow">行番号</param>
		/// <returns></returns>
		public Dictionary<string, string> GetCols(long lRow) {
			Dictionary<string, string> dic = new Dictionary<string, string>();
			// A table that was not found yields an empty dictionary for any row.
			if (this.m_csRowNodeList != null) {
				HySXmlNode rowNode = this.m_csRowNodeList.GetNode(lRow);
				if (rowNode is HySXmlNode) {
					HySXmlNodeList colList = rowNode.GetChildNodeListByTagName("Col");
					long lCnt = colList.GetCount();
					for (long i = 0; i < lCnt; i++) {
						HySXmlNode col = colList.GetNode(i);
						// Two columns in one row with the same combined key make Dictionary.Add
						// throw an ArgumentException.
						string key = col.GetAttribute("Key") + col.GetAttribute("No");
						string value = col.GetAttribute("Value");
						dic.Add(key, value);
					}
				}
			}
			return dic;
		}
	}
}
