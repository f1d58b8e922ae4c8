/*
 * A text box tags its input with a data type, reports whether the trimmed text is empty, and
 * returns its value as raw text or as a parsed double. The tooltip text and the show flag live in
 * fields and are pushed into one ToolTip whenever either of them changes.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace jp.or.talnonix.storagefunctionbasin.CommonControlLibrary
{
    /// <summary>
    /// 入力データ型を持つテキストボックス
    /// </summary>
    public class ExTextBox : TextBox
    {
        /// <summary>
        /// 入力データ型
        /// </summary>
        public enum DataType
        {
            String,
            Double
        }

        private readonly ToolTip m_csToolTip = new ToolTip();
        private bool m_bAutoToolTip;
        private string m_sToolTipText = "";

        /// <summary>
        /// 入力データ型
        /// </summary>
        public DataType exDataType { get; set; }

        /// <summary>
        /// ツールチップを自動で表示するか
        /// </summary>
        public bool exAutoToolTip
        {
            get { return m_bAutoToolTip; }
            // When the flag is off, null is passed so no tooltip shows, but the stored text is
            // kept for when it is turned back on.
            set { m_bAutoToolTip = value; m_csToolTip.SetToolTip(this, value ? m_sToolTipText : null); }
        }

        /// <summary>
        /// ツールチップの文字列
        /// </summary>
        public string exToolTipText
        {
            get { return m_sToolTipText; }
            // Null becomes an empty string, and reassigning the flag reruns its setter so a
            // tooltip already shown picks up the new text.
            set { m_sToolTipText = value ?? ""; exAutoToolTip = m_bAutoToolTip; }
        }

        /// <summary>
        /// 入力が空か
        /// </summary>
        public bool exIsEmpty
        {
            // Text made only of whitespace counts as empty.
            get { return Text.Trim().Length == 0; }
        }

        /// <summary>
        /// 入力値（Doubleのときは数値、数値でなければFormatException）
        /// </summary>
        public object exValue
        {
            get
            {
                if (exDataType == DataType.Double)
                {
                    // Parsing uses the current culture, so "1,5" reads as 1.5 where the comma is
                    // the decimal separator. Empty or non-numeric text throws FormatException, so
                    // check exIsEmpty first.
                    return double.Parse(Text.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture);
                }
                // A string-typed box returns the untrimmed text.
                return Text;
            }
        }
    }
}
