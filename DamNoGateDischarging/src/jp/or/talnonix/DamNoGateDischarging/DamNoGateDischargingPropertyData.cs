/*
 * Holds the property set of the reservoir model. Alongside the base properties, it keeps a
 * free-form sorted list whose "m_s2" entry is the array of H–Q file paths that the model's
 * SetProperty reads. XmlOUT writes that array as a one-column table and XmlIN rebuilds it from the
 * same table, both through the nested StructXmlTable. That helper builds Table, Schema, Row and
 * Col elements on output and finds a table by its Key attribute on input. Clone and CopyInf give a
 * copy with its own list, and a version string lets PostDeserialize relabel decoded data as
 * current.
 */
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.CoreImpl.Tool;
using CommonMP.HYMCO.Interface.Data;
using static CommonMP.HYMCO.Interface.McDefine;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.CoreImpl.HSTools;
using CommonMP.HYSSOP.Interface.HSData;
using System;
using System.Collections.Generic;
using static jp.or.talnonix.DamNoGateDischarging.DamNoGateDischargingPropertyData;

namespace jp.or.talnonix.DamNoGateDischarging
{
    /// <summary>
    /// 無堰式調整池プロパティデータ
    /// </summary>
    [Serializable]
    public class DamNoGateDischargingPropertyData : McCellModelPropertyInfo
    {                                       // ハイドロモデルのプロパティ設定に使うXML
        // ===== 任意プロパティデータ =====
        public SortedList<string, object> m_csData;

        // 任意プロパティデータを設定します．
        public void SetInfoData(SortedList<string, object> csData) { m_csData = csData; }

        // 任意プロパティデータを取得します．
        public void GetInfoData(ref SortedList<string, object> csData)
        {
            // The caller receives the stored list itself, not a copy, so changes made through the
            // ref argument alter this object. A null list is first replaced by an empty one.
            if (m_csData == null) { m_csData = new SortedList<string, object>(); }
            csData = m_csData;
        }
        private string m_sDecodedVersion;   // デシリアライズ時にバージョンを格納する変数

        /// <summary>
        /// コンストラクタ：
        /// </summary>
        /// <param name= "csLibraryID">モデルライブラリID</param>
        /// <param name= "csModelKind"></param>
        public DamNoGateDischargingPropertyData(HySID csLibraryID, HySObjectKind csModelKind) :
                                                base(csLibraryID, csModelKind)
        {
            // A new object starts at the current version, so PostDeserialize only acts on data
            // decoded with another version.
            SetNowVersion();                // バージョン情報を登録する
        }

        /// <summary>
        /// このオブジェクトのディープコピーを作成して返します．
        /// </summary>
        /// <returns>ディープコピーしたオブジェクト</returns>
        public override McPropertyInfoRoot Clone()
        {
            DamNoGateDischargingPropertyData Obj =
                           new DamNoGateDischargingPropertyData(m_csLibraryID, m_csModelKind);

            Obj.CopyInf(this);              // 新しいオブジェクトに複写する

            return Obj;
        }

        /// <summary>
        /// オブジェクトを複写します
        /// </summary>
        /// <param name= "csOrgObj">オリジナルオブジェクト</param>
        protected override void CopyInf(McPropertyInfoRoot csOrgObj)
        {
            base.CopyInf(csOrgObj);         // 基本プロパティを複写する

            DamNoGateDischargingPropertyData csOrgCastObj =
                                    csOrgObj as DamNoGateDischargingPropertyData;

            // ===== プロパティデータの個別複写処理 =====
            m_csData = new SortedList<string, object>();
            // The copy always gets a new list, left empty when the source has none.
            if (csOrgCastObj.m_csData != null)
            {
                for (int iLoop = 0; iLoop < csOrgCastObj.m_csData.Count; iLoop++)
                {
                    // Only values that are string arrays are copied, each into a new array holding
                    // the same strings; entries of any other type are left out of the copy.
                    if (csOrgCastObj.m_csData.Values[iLoop] is string[])
                    {
                        string[] old_m_s2 = (string[])csOrgCastObj.m_csData.Values[iLoop];
                        string[] m_s2 = new string[old_m_s2.Length];
                        for (int iDLoop = 0; iDLoop < old_m_s2.Length; iDLoop++)
                        {
                            m_s2[iDLoop] = old_m_s2[iDLoop];
                        }
                        m_csData.Add(csOrgCastObj.m_csData.Keys[iLoop], m_s2);
                    }

                }
            }
            // ===== プロパティデータの個別複写処理 =====
        }

        /// <summary>
        /// XMLエレメントを出力する
        /// </summary>
        /// <param name= "csXmlWriter">HySXmlWriter</param>
        /// <returns>CreateElementしたXmlエレメント</returns>
        public override HySXmlNode XmlOUT(ref HySXmlWriter csXmlWriter)
        {
            HySXmlNode csElement = base.XmlOUT(ref csXmlWriter);
            StructXmlTable table;
            HySXmlNode tmpNode;

            // ===== プロパティデータの出力処理 =====
            table = new StructXmlTable(csXmlWriter, "m_csData", "H-Qテーブルファイル入力", false, true, false);
            // The table keyed "m_csData" allows adding rows but not columns, and its schema has
            // the single string column m_s2.
            table.AddSchema("m_s2", "ファイル名パス", ValKind.STRING, false);
            // A list without the "m_s2" key is written as an empty table.
            if (m_csData != null && m_csData.ContainsKey("m_s2"))
            {
                string[] m_s2 = (string[])m_csData["m_s2"];
                for (int iLoop = 0; iLoop < m_s2.Length; iLoop++)
                {
                    // One row is written per path, in array order, so XmlIN rebuilds an array with
                    // the same order and length.
                    tmpNode = table.CreateRow();
                    table.AddCol(tmpNode, "m_s2", m_s2[iLoop]);
                }
            }
            csElement.AppendChild(table.m_csTableNode);
            return csElement;
        }

        /// <summary>
        /// プロパティXMLエレメントを解析する
        /// </summary>
        /// <param name= "csPrptyXml">プロパティXMLノード</param>
        /// <returns>処理結果( TRUE: 成功 / FALSE: 失敗 )</returns>
        public override bool XmlIN(HySXmlNode csPrptyXml)
        {
            bool bRes = base.XmlIN(csPrptyXml);

            try
            {
                // The list is always replaced, so any entries other than m_s2 held before are
                // lost. m_s2 is sized by the row count, which stays 0 when no table with the key
                // exists.
                m_csData = null;
                m_csData = new SortedList<string, object>();
                StructXmlTable table = new StructXmlTable(csPrptyXml, "m_csData");
                string[] m_s2 = new string[table.m_lRowCnt];
                m_csData.Add("m_s2", m_s2);
                for (long iLoop = 0; iLoop < table.m_lRowCnt; iLoop++)
                {
                    // Columns are keyed by Key plus No. Only a column keyed exactly "m_s2" fills
                    // its row, so a row without one leaves a null entry.
                    Dictionary<string, string> data = table.GetCols(iLoop);
                    foreach (KeyValuePair<string, string> pair in data)
                    {
                        if (pair.Key.Equals("m_s2"))
                        {
                            m_s2[iLoop] = pair.Value;
                        }
                    }
                }
            }
            catch
            {
                // Any exception while reading the table gives false, even if the base properties
                // parsed.
                return false;
            }
            return bRes;
        }

        /// <summary>
        /// デコード時にセットしたバージョンを取得します．
        /// </summary>
        /// <returns> デコードしたバージョン情報 </returns>
        public string GetDecodedVersion()
        {
            return this.m_sDecodedVersion;
        }

        /// <summary>
        /// 現在の情報を示すバージョンを取得します。
        /// </summary>
        /// <returns> 現在のバージョン情報 </returns>
        public string GetNowVersion()
        {
            return "1.00";
        }

        /// <summary>
        /// 現在のバージョン情報をセットします。
        /// </summary>
        public void SetNowVersion()
        {
            this.m_sDecodedVersion = this.GetNowVersion();
        }

        /// <summary>
        /// デシリアライズ後の処理．
        /// デシリアライズ後のデータ整合をとります．
        /// </summary>
        public override void PostDeserialize()
        {
            base.PostDeserialize();

            // Every version string other than the current one is treated alike and relabelled as
            // current; no data is converted.
            if (this.GetDecodedVersion() != this.GetNowVersion())
            {
                switch (this.GetDecodedVersion())
                {
                    case "1.00":
                        break;
                    default:
                        break;
                }
                this.SetNowVersion();
            }
        }

        // ===== プロパティの実態データ配列 =====

        public class StructXmlTable
        {
            private HySXmlWriter m_csXmlWriter;
            public HySXmlNode m_csTableNode;
            public HySXmlNode m_csSchemaNode;
            public HySXmlNodeList m_csRowNodeList;
            public long m_lRowCnt;

            public StructXmlTable(HySXmlWriter csXmlWriter, string sKey, string sName, bool bAddCols, bool bAddRows, bool bRowNumHeader)
            {
                m_csXmlWriter = csXmlWriter;

                // The writing constructor creates the Table element, with its flags as
                // "True"/"False" text, and an empty Schema child. RowNumHeader is written only
                // when set. The caller must append m_csTableNode to its parent, as XmlOUT does.
                m_csTableNode = HySXmlNode.CreateElement("Table", csXmlWriter);
                m_csTableNode.SetAttribute("Key", sKey);
                m_csTableNode.SetAttribute("Name", sName);
                m_csTableNode.SetAttribute("AddCols", bAddCols ? "True" : "False");
                m_csTableNode.SetAttribute("AddRows", bAddRows ? "True" : "False");
                if (bRowNumHeader)
                {
                    m_csTableNode.SetAttribute("RowNumHeader", "True");
                }

                m_csSchemaNode = HySXmlNode.CreateElement("Schema", csXmlWriter);
                m_csTableNode.AppendChild(m_csSchemaNode);
            }

            /// <summary>
            /// スキーマ情報の追加
            /// </summary>
            /// <param name="sKey">キー文字列</param>
            /// <param name="sName">キー名称</param>
            /// <param name="DataType">データ型</param>
            /// <param name="IsOccurs">繰り返し数がある場合 0以上</param>
            public void AddSchema(string sKey, string sName, ValKind DataType, bool IsOccurs)
            {
                HySXmlNode node = HySXmlNode.CreateElement("Element", m_csXmlWriter);
                node.SetAttribute("Key", sKey);
                node.SetAttribute("Name", sName);
                node.SetAttribute("DataType", DataType.ToString());
                if (IsOccurs)
                {
                    node.SetAttribute("Occurs", "True");
                }

                m_csSchemaNode.AppendChild(node);
            }

            /// <summary>
            /// テーブルに行データを追加します
            /// </summary>
            /// <returns>追加した行ノード</returns>
            public HySXmlNode CreateRow()
            {
                // Rows are appended directly under the Table node, after the Schema, in call
                // order.
                HySXmlNode node = HySXmlNode.CreateElement("Row", m_csXmlWriter);
                m_csTableNode.AppendChild(node);
                return node;
            }

            /// <summary>
            /// 1行分の値ノードを追加します。
            /// </summary>
            /// <param name="csRowNode">行ノード</param>
            /// <param name="sKey">キー文字列</param>
            /// <param name="sNo">繰り返し数がない場合 空白文字列、繰り返し数がある場合 0以上のインデックス数</param>
            /// <param name="sValue">値</param>
            public void AddCol(HySXmlNode csRowNode, string sKey, string sNo, string sValue)
            {
                HySXmlNode node = HySXmlNode.CreateElement("Col", m_csXmlWriter);
                node.SetAttribute("Key", sKey);

                // The No attribute is written only for a nonempty index, so plain columns carry
                // just Key and Value.
                if (!String.IsNullOrEmpty(sNo))
                {
                    node.SetAttribute("No", sNo);
                }

                node.SetAttribute("Value", sValue);

                csRowNode.AppendChild(node);
            }

            /// <summary>
            /// 1行分の値ノードを追加します。
            /// </summary>
            /// <param name="csRowNode">行ノード</param>
            /// <param name="sKey">キー文字列</param>
            /// <param name="sValue">値</param>
            public void AddCol(HySXmlNode csRowNode, string sKey, string sValue)
            {
                AddCol(csRowNode, sKey, "", sValue);
            }

            public StructXmlTable(HySXmlNode csPrptyXml, string sKey)
            {
                // The reading constructor keeps the first Table child whose Key matches. If none
                // matches, the node fields stay null and the row count stays 0.
                HySXmlNodeList csPrtyNdLst = csPrptyXml.GetChildNodeListByTagName("Table");

                long lLstCnt = csPrtyNdLst.GetCount();
                for (long iLoop = 0; iLoop < lLstCnt; iLoop++)
                {
                    HySXmlNode csNode = csPrtyNdLst.GetNode(iLoop);
                    if (csNode != null)
                    {
                        String key = csNode.GetAttribute("Key");
                        if (key == sKey)
                        {
                            m_csTableNode = csNode;
                            m_csRowNodeList = csNode.GetChildNodeListByTagName("Row");
                            m_lRowCnt = m_csRowNodeList.GetCount();
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// 指定行の値を取得します。
            /// </summary>
            /// <param name="lRow"></param>
            /// <returns>指定行の値</returns>
            public Dictionary<string, string> GetCols(long lRow)
            {
                Dictionary<string, string> cols = new Dictionary<string, string>();
                // A missing row list or row gives an empty dictionary. Otherwise each column
                // becomes an entry keyed by its Key followed by its No, so Key m_s2 with No 1
                // gives "m_s21". Two columns with the same combined key make Dictionary.Add throw.
                if (m_csRowNodeList != null)
                {
                    HySXmlNode node = m_csRowNodeList.GetNode(lRow);
                    if (node != null)
                    {
                        HySXmlNodeList colNodeList = node.GetChildNodeListByTagName("Col");
                        for (long iCol = colNodeList.GetCount(), col = 0; col < iCol; col++)
                        {
                            HySXmlNode colnode = colNodeList.GetNode(col);
                            String strKey = colnode.GetAttribute("Key");
                            String strNo = colnode.GetAttribute("No");
                            String strVal = colnode.GetAttribute("Value");
                            cols.Add(strKey + strNo, strVal);
                        }
                    }
                }
                return cols;
            }
        }
    }
}
