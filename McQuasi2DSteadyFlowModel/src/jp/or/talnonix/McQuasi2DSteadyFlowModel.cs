/*
 * Computes steady water levels along a main river and its tributaries from three CSV files:
 * cross-section survey points, longitudinal section records and marker coordinates. Initialize
 * loads the files through InputFiles, which aligns them so that one flat section index means the
 * same section in every table, and then Set_NETWORK and Set_CROSSSECTION fill the shared
 * ModelCalInfo tables. Those tables hold distances, junction links, compressed survey points, tree
 * groups, roughness blocks and low-water channel data, and a log is written after each step. Each
 * Calculate stores the received level and flows in the longitudinal records, and Calc_HWL then
 * marches upstream, solving block velocities by Newton steps and each level by bracketing and
 * bisection. DataFusion sends every river's levels out in section order. SetProperty must resolve
 * the working folder and file paths before Initialize runs, and Initialize must run before
 * Calculate.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYSSOP.Interface.HSData;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.CoreImpl.Tool;

namespace jp.or.talnonix
{
    /// <summary>
    /// Steady, quasi-two-dimensional water-surface model. Initialize reads the three input files
    /// and fills the ModelCalInfo tables once; each Calculate takes the new downstream level and
    /// flows, marches water levels upstream section by section, and writes logs and the per-river
    /// result files.
    /// </summary>
    public class McQuasi2DSteadyFlowModel : McStateCalModelBase
    {
        /// <summary>
        /// The log name is joined to m_sWorkingDir. Initialize deletes the file so that each
        /// initialisation starts a fresh log, and WriteCalcLog appends one line for each Init and
        /// Calc call.
        /// </summary>
        const string calc_log = "00_Calc.log";

        /// <summary>
        /// Folder that receives every log and intermediate CSV. SetProperty turns an empty or
        /// relative value into a path under the project group directory and returns false if the
        /// folder does not exist, so every later Path.Combine on it assumes the folder is present.
        /// </summary>
        public string m_sWorkingDir;
        /// <summary>
        /// Path of the cross-section file, read by CrossFile after six header lines. SetProperty
        /// requires the file to exist.
        /// </summary>
        public string m_sInputFile1;
        /// <summary>
        /// Path of the longitudinal file, read by ThroughFile. Once InputFiles has sorted its
        /// sections by HonshiCode, they define the river order used everywhere else.
        /// </summary>
        public string m_sInputFile2;
        /// <summary>
        /// Path of the marker file, read by SignpostFile. Its sections are matched to the
        /// longitudinal sections by river name and TopoId.
        /// </summary>
        public string m_sInputFile3;
        /// <summary>
        /// Template for the per-river result files. File_RESULT keeps its folder and extension and
        /// builds each file name from its base name, the river name and loopCount. Only the folder
        /// has to exist beforehand.
        /// </summary>
        public string m_sOutputFile;

        /// <summary>
        /// Loads the cross-section, longitudinal and marker files, then reorders them so they line
        /// up. Through-file sections are sorted by HonshiCode, with 0 as the main stem. Marker
        /// sections and records, and cross-file sections, are then moved so that index m walks the
        /// cross file in the same order as all through records flattened. Set_NETWORK relies on
        /// that shared indexing.
        /// </summary>
        class InputFiles
        {
            /// <summary>
            /// Each entry is the message of an exception raised while a through-file row was split
            /// into fields. The row is still stored and loading continues, so only this list
            /// records that the row was short.
            /// </summary>
            public readonly List<string> readerrors = new List<string>();
            public readonly CrossFile crossFile;
            public readonly ThroughFile throughFile;
            public readonly SignpostFile signpostFile;
            /// <summary>
            /// The three readers run in this order and each receives this object. That lets the
            /// lazy lookups on records (getThroughRecord, getSignpostRecord, getCrossedSection)
            /// reach the other two files later. The reordering below starts only after all three
            /// files have been read in full.
            /// </summary>
            public InputFiles(string filename1, string filename2, string filename3)
            {
                this.crossFile = new CrossFile(this, filename1);
                this.throughFile = new ThroughFile(this, filename2);
                this.signpostFile = new SignpostFile(this, filename3);

                // iCode receives the HonshiCode of each section's first record. After sorting, it
                // lists the codes in the order the sections must end up in.
                int[] iCode = new int[this.throughFile.sections.Count];
                bool[] iCodeChecker = new bool[this.throughFile.sections.Count];
                ThroughFileSection[] throughFileSectionOrigin = new ThroughFileSection[this.throughFile.sections.Count];

                for (int i = 0; i < this.throughFile.sections.Count; i++)
                {
                    // A HonshiCode that does not parse counts as 0 and leaves its slot empty in
                    // the origin copy.
                    if (Int32.TryParse(this.throughFile.sections[i].records[0].HonshiCode, out iCode[i]))
                    {
                        throughFileSectionOrigin[i] = this.throughFile.sections[i];
                    }
                }

                // Sorting gives the target sequence. Example: sections whose codes are 2, 0, 1
                // give iCode = 0, 1, 2, so slot 0 must end up holding the section with code 0, the
                // main stem.
                Array.Sort(iCode);

                for (int i = 0; i < iCodeChecker.Length; i++)
                {
                    iCodeChecker[i] = false;
                }

                // Example with codes 2, 0, 1: for i = 0 the code 0 is found at j = 1, giving 0, 2,
                // 1. For i = 1 the code 1 is found at j = 2, giving 0, 1, 2. For i = 2 the section
                // already matches and is swapped with itself.
                for (int i = 0; i < this.throughFile.sections.Count; i++)
                {
                    // The search starts at j = i, so sections that were already placed are not
                    // considered; the match is swapped into place i.
                    for (int j = i; j < this.throughFile.sections.Count; j++)
                    {
                        int result;
                        // Sections are matched by parsing the code again rather than through
                        // iCode. A section whose HonshiCode does not parse therefore never
                        // matches, and it only moves when another section is swapped into its
                        // slot. Sections with equal codes fill consecutive slots.
                        if (Int32.TryParse(this.throughFile.sections[j].records[0].HonshiCode, out result))
                        {
                            if (iCode[i] == result && iCodeChecker[i] == false)
                            {
                                ThroughFileSection swap = this.throughFile.sections[i];
                                this.throughFile.sections[i] = this.throughFile.sections[j];
                                this.throughFile.sections[j] = swap;
                                break;
                            }
                        }
                    }
                }

                // m is the flat position in the cross file. It advances once per through record,
                // so after this loop cross section m belongs to the m-th through record counted
                // across all rivers in their sorted order.
                int m = 0;

                // Each marker section is first taken at the same index as its through section, so
                // the marker file needs at least as many sections as the through file. A mismatch
                // at index i starts a search among the later marker sections only.
                for (int i = 0; i < this.throughFile.sections.Count; i++)
                {
                    ThroughFileSection throughFileSection = this.throughFile.sections[i];
                    SignpostFileSection signpostSection = this.signpostFile.sections[i];

                    //河川名とTopoIdのチェック
                    if (!(throughFileSection.records[0].RiverName.Equals(signpostSection.records[0].RiverName) && throughFileSection.records[0].TopoId.Equals(signpostSection.records[0].TopoId)))
                    {
                        // A marker section is moved forward when its river name and TopoId match.
                        for (int j = i + 1; j < this.signpostFile.sections.Count; j++)
                        {
                            signpostSection = this.signpostFile.sections[j];
                            if (throughFileSection.records[0].RiverName.Equals(signpostSection.records[0].RiverName) && throughFileSection.records[0].TopoId.Equals(signpostSection.records[0].TopoId))
                            {
                                // RemoveAt followed by Insert moves the match into slot i and
                                // shifts the sections that lay between i and j down by one,
                                // keeping their relative order. If no later section matches, slot
                                // i keeps its unmatched section and the record pairing below uses
                                // it anyway.
                                this.signpostFile.sections.RemoveAt(j);
                                this.signpostFile.sections.Insert(i, signpostSection);
                                break;
                            }
                        }
                    }

                    // Records are paired by position j, so the marker section must hold at least
                    // as many records as the through section. The cross file is walked by the flat
                    // index m in the same pass.
                    for (int j = 0; j < throughFileSection.records.Count; j++)
                    {
                        ThroughFileRecord throughFileRecord = throughFileSection.records[j];
                        SignpostFileRecord signpostFileRecord = signpostSection.records[j];

                        //河川名、TopoId、断面IDのチェック
                        if (!(throughFileRecord.RiverName.Equals(signpostFileRecord.RiverName) && throughFileRecord.TopoId.Equals(signpostFileRecord.TopoId) && throughFileRecord.DanmenId.Equals(signpostFileRecord.DanmenId)))
                        {
                            // A marker record is moved into position j to match the through
                            // record. Only records after j are searched, so one with no match
                            // stays where it is.
                            for (int k = j + 1; k < signpostSection.records.Count; k++)
                            {
                                signpostFileRecord = signpostSection.records[k];
                                if (throughFileRecord.RiverName.Equals(signpostFileRecord.RiverName) && throughFileRecord.TopoId.Equals(signpostFileRecord.TopoId) && throughFileRecord.DanmenId.Equals(signpostFileRecord.DanmenId))
                                {
                                    // The same RemoveAt and Insert move as for whole sections,
                                    // applied to records within one marker section.
                                    signpostSection.records.RemoveAt(k);
                                    signpostSection.records.Insert(j, signpostFileRecord);
                                    break;
                                }
                            }
                        }

                        //河川名、TopoId、断面IDのチェック
                        CrossFileSection crossSection = this.crossFile.sections[m];
                        // The search for the matching cross section starts at m + 1, because
                        // earlier slots already hold the sections matched to earlier through
                        // records and slot m itself has just been tested. Example: with rivers of
                        // 3 and 2 records, the second river's first record is matched at m = 3.
                        if (!(throughFileRecord.RiverName.Equals(crossSection.RiverName) && throughFileRecord.TopoId.Equals(crossSection.TopoId) && throughFileRecord.DanmenId.Equals(crossSection.DanmenId)))
                        {
                            for (int k = m + 1; k < this.crossFile.sections.Count; k++)
                            {
                                crossSection = this.crossFile.sections[k];
                                if (throughFileRecord.RiverName.Equals(crossSection.RiverName) && throughFileRecord.TopoId.Equals(crossSection.TopoId) && throughFileRecord.DanmenId.Equals(crossSection.DanmenId))
                                {
                                    // Moving the match into slot m leaves every earlier slot
                                    // fixed. This is what lets Set_NETWORK treat
                                    // crossFile.sections[j] and the j-th flat through record as
                                    // the same section.
                                    this.crossFile.sections.RemoveAt(k);
                                    this.crossFile.sections.Insert(m, crossSection);
                                    break;
                                }
                            }
                        }

                        // m counts through records across all sections, so the cross file ends up
                        // as one flat list in the same order.
                        m++;
                    }
                }
            }
        }

        /// <summary>
        /// Fixed-width text is measured in bytes of FILE_ENCODING, so multibyte characters count by
        /// their encoded size.
        /// </summary>
        class FormattedTextIO
        {
            /// <summary>
            /// Returns the byte count of the string in FILE_ENCODING rather than its char count.
            /// The fixed-width reader and writer use it so that columns are measured the way the
            /// file stores them, and a character that encodes to two bytes counts twice.
            /// </summary>
            public static int Length(string strData)
            {
                ArrayList alist = new ArrayList(McQuasi2DSteadyFlowModelDefine.FILE_ENCODING.GetBytes(strData));
                return alist.Count;
            }

            /// <summary>
            /// startIndex and iLength are byte positions in the encoded string, not char positions.
            /// The byte range is copied out and decoded again, and GetRange throws when the range
            /// runs past the encoded length.
            /// </summary>
            public String SubString(string strData, int startIndex, int iLength)
            {
                String StrReturnValue = "";

                ArrayList alist = new ArrayList(McQuasi2DSteadyFlowModelDefine.FILE_ENCODING.GetBytes(strData));
                byte[] byteres = null;

                byteres = new byte[iLength];
                alist.GetRange(startIndex, iLength).CopyTo(byteres);

                StrReturnValue = McQuasi2DSteadyFlowModelDefine.FILE_ENCODING.GetString(byteres);

                return StrReturnValue;
            }
        }

        /// <summary>
        /// Reads fixed-width text one line at a time. READLINE or READ loads the line into buffer,
        /// and READ also splits it into STR and sets tNum. GET_DOUBLE, GET_INT and GET_STRING then
        /// read those fields by zero-based index until the next READ.
        /// </summary>
        class FormattedTextReader : FormattedTextIO
        {
            System.IO.StreamReader textFile = null;
            /// <summary>
            /// Count of fields filled by the last READ. Every GET_* accessor treats an index at or
            /// beyond it as a missing field.
            /// </summary>
            int tNum = 0;
            /// <summary>
            /// Field widths after the (count, width) pairs have been expanded. With 1000 entries a
            /// line can have at most 1000 fields, and a larger expansion throws
            /// IndexOutOfRangeException.
            /// </summary>
            int[] N = new int[1000];
            /// <summary>
            /// Field texts from the last READ. Entries past tNum can still hold text from earlier
            /// lines, which is why the accessors check tNum rather than reading STR directly.
            /// </summary>
            String[] STR = new String[1000];
            String buffer = null;
            /// <summary>
            /// strLen_1 is the byte length and strLen_2 the char length of buffer. When they
            /// differ, the line contains multibyte text and slicing must use the byte-based
            /// SubString.
            /// </summary>
            int strLen_1 = 0;
            int strLen_2 = 0;

            public FormattedTextReader(System.IO.Stream stream)
            {
                // The stream is decoded with FILE_ENCODING, so the byte measurements in
                // FormattedTextIO agree with the text that was read.
                this.textFile = new System.IO.StreamReader(stream, McQuasi2DSteadyFlowModelDefine.FILE_ENCODING);
            }
            /// <summary>
            /// Loads the next raw line for GET without splitting it into fields. With no stream,
            /// the buffer becomes empty and both lengths become 0.
            /// </summary>
            public void READLINE()
            {
                if (this.textFile == null)
                {
                    this.buffer = "";
                    strLen_1 = 0;
                    strLen_2 = 0;
                }
                else
                {
                    this.buffer = this.textFile.ReadLine();
                    strLen_1 = Length(buffer);
                    strLen_2 = buffer.Length;
                }
            }
            /// <summary>
            /// sPtr and sLen are byte offsets, and the end is clipped to the line's byte length.
            /// Example: on a 10-byte line, GET(8, 5) computes e = 12, clips it to 9 and returns the
            /// 2 bytes at positions 8 and 9.
            /// </summary>
            public String GET(int sPtr, int sLen)
            {
                int s = sPtr;
                int e = s + sLen - 1;
                int len = Length(this.buffer);
                if (e > len - 1) e = len - 1;

                // When byte and char lengths differ the line has multibyte text, so slicing is
                // done on bytes; otherwise a plain Substring is enough.
                if (strLen_1 != strLen_2)
                    return SubString(buffer, s, (e - s + 1));
                else
                    return buffer.Substring(s, (e - s + 1));
            }

            /// <summary>
            /// Reads one line and splits it into fixed-width fields. num holds (count, width)
            /// pairs: (3, 10, 2, 5) means three 10-byte fields, then two 5-byte fields. A short
            /// line yields fewer fields and the last one is truncated. Returns the number of fields
            /// read, or 0 at end of file or on a line starting with a control character.
            /// </summary>
            public int READ(params int[] num)
            {
                // With no stream every field is cleared before 0 is returned, so values from an
                // earlier line cannot reach the accessors.
                if (textFile == null)
                {
                    this.buffer = "";
                    strLen_1 = 0;
                    strLen_2 = 0;
                    for (int i = 0; i < 1000; i++) STR[i] = "";
                    return 0;
                }

                this.buffer = this.textFile.ReadLine();

                // At end of file, 0 is returned while STR and tNum keep the previous line's
                // values. Callers must stop on the 0 rather than go on reading fields.
                if (buffer == null) return 0;

                strLen_1 = Length(buffer);
                strLen_2 = buffer.Length;

                // An empty line clears all fields. The split below then fills nothing because len
                // is 0, and READ returns 0, the same as at end of file.
                if (buffer == "")
                {
                    for (int i = 0; i < 1000; i++) STR[i] = "";
                }
                else
                {
                    char c = buffer[0];
                    // A line that starts with a control character returns 0 before tNum is reset,
                    // so the accessors still see the previous line's fields.
                    if (Char.IsControl(c)) return 0;
                }

                // num_size / 2 drops a trailing odd element, so only complete (count, width) pairs
                // are used.
                int num_size = num.Length;
                int num_size_2 = num_size / 2;
                int num_size_2_2 = 0;
                for (int i = 0; i < num_size_2; i++)
                {
                    int val_1 = num[i * 2];
                    int val_2 = num[i * 2 + 1];
                    // Example: num = (2, 4, 1, 6) expands N to 4, 4, 6, meaning fields at bytes
                    // 0..3, 4..7 and 8..13.
                    for (int j = 1; j <= val_1; j++)
                    {
                        N[num_size_2_2] = val_2;
                        num_size_2_2++;
                    }
                }

                int num_size_3 = num_size_2_2;
                int len = strLen_1;

                // ptr walks the line in bytes and advances by each field's width.
                int ptr = 0;
                tNum = 0;

                for (int i = 0; i < num_size_3; i++)
                {
                    int ptr_s = ptr;
                    int ptr_e = N[i];
                    // A field that would start at or past the line end stops the split, so tNum
                    // counts only fields that begin inside the line.
                    if (ptr_s < len)
                    {
                        // A field that ends exactly at the line end goes to the else branch, which
                        // computes the same width, so only fields that really run past the end are
                        // truncated.
                        if (ptr_s + ptr_e < len)
                        {
                            if (strLen_1 != strLen_2)
                                STR[i] = SubString(buffer, ptr_s, ptr_e);
                            else
                                STR[i] = buffer.Substring(ptr_s, ptr_e);
                            ptr += ptr_e;
                        }
                        else
                        {
                            ptr_e = len - ptr_s;
                            if (strLen_1 != strLen_2)
                                STR[i] = SubString(buffer, ptr_s, ptr_e);
                            else
                                STR[i] = buffer.Substring(ptr_s, ptr_e);
                            ptr += ptr_e;
                        }
                        tNum++;
                    }
                    else
                    {
                        break;
                    }
                }

                return this.tNum;
            }
            /// <summary>
            /// A non-blank field is parsed with double.Parse, which follows the current culture's
            /// number format, accepts padding spaces around the number and throws on text that is
            /// not a number.
            /// </summary>
            public double GET_DOUBLE(int no)
            {
                // An index out of range, or a blank field, reads as 0, so missing trailing fields
                // do not throw.
                if (0 <= no && no < tNum)
                    if (STR[no] == "")
                        return 0;
                    else if (STR[no].Trim() == "")
                        return 0;
                    else
                        return double.Parse(STR[no]);
                else
                    return 0;
            }
            /// <summary>
            /// Convert.ToInt32 accepts leading and trailing spaces but throws on a field such as
            /// "1.5" or any other text that is not an integer.
            /// </summary>
            public int GET_INT(int no)
            {
                if (0 <= no && no < tNum)
                    if (STR[no] == "")
                        return 0;
                    else if (STR[no].Trim() == "")
                        return 0;
                    else
                        return Convert.ToInt32(STR[no]);
                else
                    return 0;
            }
            /// <summary>
            /// The field is returned untrimmed, with any padding spaces it had in the line.
            /// </summary>
            public string GET_STRING(int no)
            {
                if (0 <= no && no < tNum)
                    return STR[no];
                else
                    return "";
            }
        }

        /// <summary>
        /// Writes fixed-width text. Every method flushes right after writing, so each field reaches
        /// the stream immediately even if the writer is never closed.
        /// </summary>
        class FormattedTextWriter : FormattedTextIO
        {
            System.IO.StreamWriter writer;

            public FormattedTextWriter(System.IO.Stream stream)
            {
                this.writer = new System.IO.StreamWriter(stream, McQuasi2DSteadyFlowModelDefine.FILE_ENCODING);
            }

            /// <summary>
            /// A zero or negative count writes nothing. A value wider than its field is therefore
            /// written in full and pushes the rest of the line to the right.
            /// </summary>
            public void WRITE_SPACE(int num)
            {
                for (int i = 0; i < num; i++)
                {
                    this.writer.Write(" ");
                }
                this.writer.Flush();
            }
            /// <summary>
            /// Pads by the char length of the decimal text. Example: 42 in width 5 writes three
            /// spaces and then "42", while 123456 in width 5 writes "123456" with no padding.
            /// </summary>
            public void WRITE_INT(Int64 val, int num)
            {
                string buffer = val.ToString();
                int size = buffer.Length;
                WRITE_SPACE(num - size);
                writer.Write(buffer);
                writer.Flush();
            }
            /// <summary>
            /// Fixed format right-aligned in width columns. A leading zero is dropped: 0.25 with
            /// decimals = 2 becomes " .25" and -0.25 becomes "-.25". Replace acts on every "0." in the
            /// string, and a value shorter than width adds no padding.
            /// </summary>
            public void WRITE_DOUBLE(double val, int width, int decimals)
            {
                // Fixed-point text with exactly decimals digits, formatted with the current
                // culture. A culture whose decimal separator is a comma produces no "0." for the
                // replacements below to change.
                string buffer_Org = String.Format("{0:F" + decimals + "}", val), buffer;

                // Example for the positive branch: 0.999 with 2 decimals formats as "1.00", which
                // contains no "0.", so it is left unchanged. Values of 1 or more, and of -1 or
                // less, are written exactly as formatted.
                if (-1.0 < val && val < 0.0)
                {
                    //負の小数点以下の数値要素がゼロだった場合の記述法
                    buffer = buffer_Org.Replace("-0.","-.");
                    if (buffer != buffer_Org) buffer_Org = buffer;
                }
                else if (0.0 <= val && val < 1.0)
                {
                    //正の小数点以下の数値要素がゼロだった場合の記述法
                    buffer_Org = buffer_Org.Replace("0.", " .");                    
                }
                // Both replacements leave 0.25 and -0.25 as four characters (" .25" and "-.25"),
                // so the two values get the same padding in the same width.
                int size = buffer_Org.Length;
                WRITE_SPACE(width - size);
                writer.Write(buffer_Org);
                writer.Flush();
            }
            public void WRITE_DOUBLE_E(double val, int width, int decimals)
            {
                // At the end of this loop, a is 10^-decimals and zeros holds that many "0"
                // characters. Example: decimals 3 gives a = 0.001 and the pattern ".000E+00" or
                // ".000E-00".
                double a = 1.0;
                string zeros = "";
                for (int i = 0; i < decimals; i++)
                {
                    zeros += "0";
                    a = a / 10.0;
                }
                string buffer = "";
                // Values that are at least 0.1, or smaller in magnitude than 10^-decimals, use the
                // explicit "+" exponent sign; others use the sign-only-when-negative form.
                if (val >= 0.1 || (Math.Abs(val) <  a))
                {
                    buffer = String.Format("{0:." + zeros + "E+00}", val);
                }
                else
                {
                    buffer = String.Format("{0:." + zeros + "E-00}", val);
                }
                // The width is the char length of the formatted text, and a value wider than width
                // is written in full.
                int size = buffer.Length;
                WRITE_SPACE(width - size);
                writer.Write(buffer);
                writer.Flush();
            }

            /// <summary>
            /// Writes plain text with no padding and flushes at once.
            /// </summary>
            public void WRITE_STRING(string str)
            {
                writer.Write(str);
                writer.Flush();
            }
            public void WRITE_LINE(string str)
            {
                writer.WriteLine(str);
                writer.Flush();
            }
            /// <summary>
            /// Padding is counted in bytes of FILE_ENCODING, so multibyte text lines up with the
            /// byte-based reader.
            /// </summary>
            public void WRITE_STRING_RIGHT(string str, int num)
            {
                // The padding goes before the text, which right-aligns it. A string wider than num
                // is written whole.
                int size = Length(str);
                WRITE_SPACE(num - size);
                writer.Write(str);
                writer.Flush();
            }
            /// <summary>
            /// Left-aligned form: the text comes first and byte-counted spaces follow, so multibyte
            /// text still fills exactly num bytes when it fits.
            /// </summary>
            public void WRITE_STRING_LEFT(string str, int num)
            {
                int size = Length(str);
                writer.Write(str);
                WRITE_SPACE(num - size);
                writer.Flush();
            }
            public void WRITE_NL()
            {
                writer.WriteLine("");
                writer.Flush();
            }
        }

        /// <summary>
        /// Reads a comma-separated file after a fixed number of header lines and returns it section
        /// by section. Fields are split at every comma with no quoting rules, so a field cannot
        /// contain a comma of its own.
        /// </summary>
        class CsvFileReader
        {
            private StreamReader sr;

            public CsvFileReader(string filename, Encoding encoding, int headerlines)
            {
                sr = new StreamReader(filename, encoding);
                // Header lines are skipped as raw lines, so blank lines inside the header count
                // toward headerlines.
                for (int i = 0; i < headerlines; i++)
                {
                    sr.ReadLine();
                }
            }
            /// <summary>
            /// Skips blank lines and splits on commas. Returns null at end of file.
            /// </summary>
            private string[] readLine()
            {
                // Blank and whitespace-only lines are skipped here, so they never become rows and
                // never break a section.
                String line = sr.ReadLine();
                while (line != null)
                {
                    if (0 < line.Trim().Length)
                    {
                        // The whole line is trimmed before splitting, but the fields themselves
                        // are not, so each caller trims its own fields.
                        return System.Text.RegularExpressions.Regex.Split(line.Trim(), ",");
                    }
                    line = sr.ReadLine();
                }
                return null;
            }
            /// <summary>
            /// A line whose first field is "[...]" opens a block read up to "[end]", and each line
            /// in between becomes one row. Any other line is a one-row section. Returns null at end
            /// of file.
            /// </summary>
            public List<string[]> readSection()
            {
                // The first non-blank line decides which form the section takes.
                String[] line = readLine();
                if (line != null)
                {
                    List<string[]> result = new List<string[]>();
                    // Only the first field is checked for brackets, so a line like "[name],x" also
                    // opens a block. The bracket line itself is not returned as a row.
                    if (line[0].Trim().StartsWith("[") && line[0].Trim().EndsWith("]"))
                    {
                        line = readLine();
                        // Every block must be closed by a line whose first field is "[end]". At
                        // end of file readLine returns null, and reading line[0] then throws,
                        // which ends the load of that file.
                        while (line[0].Trim() != "[end]")
                        {
                            result.Add(line);
                            line = readLine();
                        }
                    }
                    else
                    {
                        result.Add(line);
                    }
                    return result;
                }
                else
                    return null;
            }

            public void Close()
            {
                sr.Close();
            }
        }

        /// <summary>
        /// One survey point of a cross section. All values stay as text here: Set_CROSSSECTION
        /// parses X, Z, Panel, Roughness and Shisuiiki, Set_TREE reads the vegetation fields, and
        /// TryParse turns any text that does not parse into 0.
        /// </summary>
        class CrossFileRecord
        {
            /// <summary>
            /// Back link to the owning section, which Set_TREE uses to name the river and section
            /// ID in its exceptions.
            /// </summary>
            public CrossFileSection section;
            public String X=String.Empty;
            public String Z=String.Empty;
            public String Panel=String.Empty;
            public String Roughness=String.Empty;
            public String Shisuiiki=String.Empty;
            public String ShokuseiHeight=String.Empty;
            public String EdashitaLength=String.Empty;
            public String ShokuseiDensity=String.Empty;
            public String KiType=String.Empty;
        }
        /// <summary>
        /// One surveyed cross section, identified by the river name, TopoId and section ID taken
        /// from the first row of its block. These three strings form the key used to find its
        /// through and marker records.
        /// </summary>
        class CrossFileSection
        {
            public readonly CrossFile file;
            public String RiverName=String.Empty;
            public String TopoId=String.Empty;
            public String DanmenId=String.Empty;
            /// <summary>
            /// Points in file order, including those outside panels 1 to 4. Comp_XY trims them when
            /// it builds the computation arrays.
            /// </summary>
            public readonly List<CrossFileRecord> records = new List<CrossFileRecord>();
            public CrossFileSection(CrossFile file)
            {
                this.file = file;
            }
            /// <summary>
            /// Cached result of getThroughRecord. It stays null while no through record has
            /// matched.
            /// </summary>
            private ThroughFileRecord throughRecord = null;
            /// <summary>
            /// Searches every through record for an exact, case-sensitive match on river name,
            /// TopoId and section ID. A match is cached and linked back through crossedSection. A
            /// section with no match returns null and repeats the full search on every call.
            /// </summary>
            public ThroughFileRecord getThroughRecord()
            {
                if (this.throughRecord == null)
                {
                    for (int i = 0; i < this.file.inputFiles.throughFile.sections.Count; i++)
                    {
                        ThroughFileSection currentSection = this.file.inputFiles.throughFile.sections[i];
                        for (int j = 0; j < currentSection.records.Count; j++)
                        {
                            ThroughFileRecord currentRecord = currentSection.records[j];
                            if (currentRecord.RiverName == this.RiverName && currentRecord.TopoId == this.TopoId && currentRecord.DanmenId == this.DanmenId)
                            {
                                this.throughRecord = currentRecord;
                                // ThroughFileRecord.getCrossedSection relies on this back link: it
                                // calls this method on each cross section until its own
                                // crossedSection has been set.
                                this.throughRecord.crossedSection = this;
                                
                                break;
                            }
                        }
                        // The break above leaves only the record loop; this check leaves the
                        // section loop as well.
                        if (this.throughRecord != null)
                        { break; }
                    }
                }
                return this.throughRecord;
            }
            private SignpostFileRecord signpostRecord = null;
            /// <summary>
            /// Same search and caching as getThroughRecord, run over the marker file, and it also
            /// sets the marker record's crossedSection.
            /// </summary>
            public SignpostFileRecord getSignpostRecord()
            {
                if (this.signpostRecord == null)
                {
                    for (int i = 0; i < this.file.inputFiles.signpostFile.sections.Count; i++)
                    {
                        SignpostFileSection currentSection = this.file.inputFiles.signpostFile.sections[i];
                        for (int j = 0; j < currentSection.records.Count; j++)
                        {
                            SignpostFileRecord currentRecord = currentSection.records[j];
                            if (currentRecord.RiverName == this.RiverName && currentRecord.TopoId == this.TopoId && currentRecord.DanmenId == this.DanmenId)
                            {
                                this.signpostRecord = currentRecord;
                                currentRecord.crossedSection = this;
                                break;
                            }
                        }
                        if (this.signpostRecord != null)
                        { break; }
                    }
                }
                return this.signpostRecord;
            }
            /// <summary>
            /// Distance between the left (panel 1) and right (panel 4) end points. If a panel is
            /// missing its x stays 0, so the width is then measured from 0.
            /// </summary>
            public double RiverWidth
            {
                get
                {
                    double p1 = 0.0;
                    double p4 = 0.0;

                    for (int h = 0; h < this.records.Count; h++)
                    {
                        // Panel and X are compared and parsed on every read of the property, and
                        // an X that does not parse throws FormatException from double.Parse.
                        if (this.records[h].Panel == "1")
                        {
                            p1 = double.Parse(this.records[h].X);
                        }
                        if (this.records[h].Panel == "4")
                        {
                            p4 = double.Parse(this.records[h].X);
                        }
                    }

                    return p4 - p1;
                }
            }
        }
        /// <summary>
        /// Holds all cross sections of the file. InputFiles later reorders them so that index m
        /// matches the m-th through record.
        /// </summary>
        class CrossFile
        {
            public readonly InputFiles inputFiles;
            public List<CrossFileSection> sections = new List<CrossFileSection>();
            public CrossFile(InputFiles inputFiles, string filename)
            {
                this.inputFiles = inputFiles;
                // The first 6 lines are a header. Each section's first row holds river name,
                // TopoId and section ID, and the rest are survey points. A short row keeps empty
                // strings for its missing fields.
                CsvFileReader reader = new CsvFileReader(filename, McQuasi2DSteadyFlowModelDefine.FILE_ENCODING, 6);
                try
                {
                    read(reader);
                }
                finally
                {
                    // The reader is closed even when read throws, and the exception still
                    // propagates out of the InputFiles constructor.
                    reader.Close();
                }
            }
            private void read(CsvFileReader reader)
            {
                List<String[]> section = reader.readSection();
                while (section != null)
                {
                    // The section is added to the list before its rows are parsed, so a section
                    // whose header row throws is already in the list when the exception leaves.
                    CrossFileSection currentSection = new CrossFileSection(this);
                    this.sections.Add(currentSection);
                    // The header row's first three fields are read outside any try, so a header
                    // with fewer than three fields throws IndexOutOfRangeException and stops the
                    // whole load.
                    currentSection.RiverName = section[0][0].Trim();
                    currentSection.TopoId = section[0][1].Trim();
                    currentSection.DanmenId = section[0][2].Trim();

                    // Rows from index 1 onward, after the header row, are survey points.
                    for (int i = 1; i < section.Count; i++)
                    {
                        CrossFileRecord record = new CrossFileRecord();
                        int j = 0;

                        record.section = currentSection;
                        // The assignments follow the file's column order through j++. A new column
                        // must be read at the matching position, or every later field shifts by
                        // one.
                        try
                        {
                            record.X = section[i][j++].Trim();
                            record.Z = section[i][j++].Trim();
                            record.Panel = section[i][j++].Trim();
                            record.Roughness = section[i][j++].Trim();
                            record.Shisuiiki = section[i][j++].Trim();
                            record.ShokuseiHeight = section[i][j++].Trim();
                            record.EdashitaLength = section[i][j++].Trim();
                            record.ShokuseiDensity = section[i][j++].Trim();
                            record.KiType = section[i][j++].Trim();
                        }
                        catch
                        {
                        }
                        // The record is added even when its row was short, so every row of the
                        // block becomes a point.
                        currentSection.records.Add(record);
                    }
                    section = reader.readSection();
                }
            }
        }
        /// <summary>
        /// One longitudinal record for a river section. All values stay as text; Set_NETWORK,
        /// Set_COEFF and Set_TREE parse the fields they use, and Calculate overwrites Flow and, on
        /// the main stem's first record, WaterLevel on each call.
        /// </summary>
        class ThroughFileRecord
        {
            /// <summary>
            /// Back link to the owning section, through which the record reaches the file and the
            /// whole input set.
            /// </summary>
            public ThroughFileSection section;
            /// <summary>
            /// Set by CrossFileSection.getThroughRecord when that cross section first resolves to
            /// this record, and null until then.
            /// </summary>
            public CrossFileSection crossedSection = null;
            /// <summary>
            /// Resolved lazily. getThroughRecord on the matching cross section sets crossedSection
            /// as a side effect, and stops at the first match by river name, TopoId and section ID.
            /// </summary>
            public CrossFileSection getCrossedSection()
            {
                if (this.crossedSection == null)
                {
                    for (int i = 0; i < this.section.file.inputFiles.crossFile.sections.Count; i++)
                    {
                        CrossFileSection currentCrossedSection = this.section.file.inputFiles.crossFile.sections[i];
                        // Each call may resolve a cross section for the first time. The one that
                        // matches this record sets crossedSection as a side effect, and the loop
                        // stops there. If none matches, null is returned.
                        if (object.ReferenceEquals(currentCrossedSection.getThroughRecord(), this))
                        {
                            break;
                        }
                    }
                }
                return this.crossedSection;
            }
            /// <summary>
            /// Chains through the cross section, so it throws NullReferenceException when no cross
            /// section matches this record.
            /// </summary>
            public SignpostFileRecord getSignpostRecord()
            {
                return this.getCrossedSection().getSignpostRecord();
            }
            private ThroughFileRecord SearchIchiRecord(String RiverName, String DanmenId)
            {
                return this.section.file.inputFiles.throughFile.SearchRecord(RiverName, DanmenId);
            }
            /// <summary>
            /// Looks up the record named by SetsuzokuRiverName and SetsuzokuIchi anywhere in the
            /// through file, ignoring TopoId, and returns null when none matches.
            /// </summary>
            public ThroughFileRecord SetsuzokuIchiRecord()
            {
                return this.SearchIchiRecord(this.SetsuzokuRiverName, this.SetsuzokuIchi);
            }
            /// <summary>
            /// True when some other river's first or last record names this record as its
            /// connection point.
            /// </summary>
            public bool isBreakPoint()
            {
                for (int i = 0; i < this.section.file.sections.Count; i++)
                {
                    ThroughFileSection otherSection = this.section.file.sections[i];
                    if (!object.ReferenceEquals(otherSection, this.section))
                    {
                        // Both end records of every other river are compared by reference with
                        // this record. Each comparison runs SetsuzokuIchiRecord, and each of those
                        // is a full search of the through file.
                        if (object.ReferenceEquals(otherSection.records[0].SetsuzokuIchiRecord(), this) || object.ReferenceEquals(otherSection.records[otherSection.records.Count - 1].SetsuzokuIchiRecord(), this))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            /// <summary>
            /// Index of the river that connects here, counted from 1. Returns -1 for a single-river
            /// network or a non-junction point, and throws if this record is a connection point but
            /// no river's first record names it.
            /// </summary>
            public int connected_RiverCode()
            {
                // With a single river there is nothing to connect to, so no search is made.
                if (this.section.file.inputFiles.throughFile.sections.Count == 1)
                {
                    return -1;
                }
                if (this.isBreakPoint())
                {
                    // The search starts at section 1, so only rivers after the first (the lowest
                    // HonshiCode after sorting) are reported, and only through their first record.
                    for (int i = 1; i < this.section.file.inputFiles.throughFile.sections.Count; i++)
                    {
                        if (object.ReferenceEquals(this.section.file.inputFiles.throughFile.sections[i].records[0].SetsuzokuIchiRecord(), this))
                        {
                            return i;
                        }
                    }
                    throw new Exception("接続河川が定義されていません。: " + this.RiverName + " 断面ID：" + this.DanmenId);
                }
                return -1;
            }

            /// <summary>
            /// The fields below are filled from the through file in this column order by
            /// ThroughFile.read.
            /// </summary>
            public String RiverName=String.Empty;
            public String TopoId=String.Empty;
            public String DanmenId=String.Empty;
            public String TotalDistance=String.Empty;
            public String SectionDistance=String.Empty;
            public String KeikakudakaSuii=String.Empty;
            public String KeikakuTeibouDaka=String.Empty;
            public String Yoyudaka=String.Empty;
            public String Segment=String.Empty;
            public String LeftBankKonsekiSuii=String.Empty;
            public String RightBankKonsekiSuii=String.Empty;
            public String KashoZairyo=String.Empty;
            public String Sodo=String.Empty;
            public String SyaryuCoord=String.Empty;
            public String LeftBankTeibotanDaka=String.Empty;
            public String RightBankTeibotanDaka=String.Empty;
            public String LeftBankTenbaDaka=String.Empty;
            public String RightBankTenbaDaka=String.Empty;
            public String RiverWidth=String.Empty;
            public String TeisuiroHaba=String.Empty;
            public String KasyoDaka=String.Empty;
            public String KasyoKoubai=String.Empty;
            public String LeftBankTeinaiJibanDaka=String.Empty;
            public String RightBankTeinaiJibanDaka=String.Empty;
            public String Kaseki=String.Empty;
            public String LeftBankKousuiziki=String.Empty;
            public String RightBankKousuiziki=String.Empty;
            public String KyoryoKouryokuKeisu=String.Empty;
            public String KyoryoWidth1=String.Empty;
            public String KyoryoWidth2=String.Empty;
            public String KyoryoPierWidth=String.Empty;
            public String KyoryoPierCount=String.Empty;
            public String LowWaterBridgePierProjectedWidth=String.Empty;
            public String LowWaterBridgePierDrag=String.Empty;
            public String LowWaterBridgePierLength=String.Empty;
            public String LowWaterBridgeGirderThickness=String.Empty;
            public String LowWaterBridgeGirderLength=String.Empty;
            public String LowWaterBridgeGirderDrag=String.Empty;
            public String LowWaterBridgePierCount=String.Empty;
            public String WeirHeight=String.Empty;
            public String WeirTopWidth=String.Empty;
            public String WeirInclinationOnUpstream=String.Empty;
            public String WeirInclinationOnTheDownstream=String.Empty;
            public String WeirWidth=String.Empty;
            public String DansaHeight=String.Empty;
            public String DansaWidth=String.Empty;
            public String WankyokuKyokuritsuHankei=String.Empty;
            public String SodoSuibotuJumoku=String.Empty;
            public String KongouKeisu0=String.Empty;
            public String KongouKeisu1=String.Empty;
            public String KongouKeisu2=String.Empty;
            public String KongouKeisu3=String.Empty;
            public String KongouKeisu4=String.Empty;
            public String KongouKeisu5=String.Empty;
            public String KongouKeisu6=String.Empty;
            public String WaribikiRitsuSo=String.Empty;
            public String WaribikiRitsuMitsu=String.Empty;
            /// <summary>
            /// Parsed as an integer to order sections in InputFiles and to match receive patterns
            /// in Calculate. Calculate uses int.Parse, so text that does not parse throws there.
            /// </summary>
            public String HonshiCode=String.Empty;
            /// <summary>
            /// Calculate overwrites Flow with the received value as text on every call, and Set_QQ
            /// parses it back into COMCAL_QQ.
            /// </summary>
            public String Flow=String.Empty;
            /// <summary>
            /// Only the first record of the river with HonshiCode 0 receives a value, and Calc_HWL
            /// parses it into COMCAL_CAL[0].
            /// </summary>
            public String WaterLevel=String.Empty;
            /// <summary>
            /// Together with SetsuzokuIchi, this names the record (by river name and section ID)
            /// that this record connects to.
            /// </summary>
            public String SetsuzokuRiverName=String.Empty;
            public String SetsuzokuIchi=String.Empty;
            /// <summary>
            /// Junction geometry. Set_NETWORK reads these five fields only from each tributary's
            /// first record.
            /// </summary>
            public String GoryuMaeRiverWidthB1=String.Empty;
            public String GoryuMaeRiverWidthB2=String.Empty;
            public String GoryuGoRiverWidthB3=String.Empty;
            public String GoryuKakudoT1=String.Empty;
            public String GoryuKakudoT2=String.Empty;
        }
        /// <summary>
        /// One river of the through file, holding its records in file order.
        /// </summary>
        class ThroughFileSection
        {
            public ThroughFile file;
            internal String SekiFlag()
            {
                return "0";
            }
            internal String KyokyakuFlag()
            {
                return "0";
            }
            internal String SensuikyoFlag()
            {
                return "0";
            }
            internal String WankyokuFlag()
            {
                return "0";
            }

            /// <summary>
            /// Record 0 is the downstream end: Set_COEFF requires the mixing coefficients there,
            /// and Calc_HWL starts each river's march from it.
            /// </summary>
            public List<ThroughFileRecord> records = new List<ThroughFileRecord>();
        }
        /// <summary>
        /// Holds every river of the longitudinal file, one section per block. InputFiles sorts the
        /// sections by HonshiCode after loading.
        /// </summary>
        class ThroughFile
        {
            public readonly InputFiles inputFiles;
            public List<ThroughFileSection> sections = new List<ThroughFileSection>();
            public ThroughFile(InputFiles inputFiles, string filename)
            {
                this.inputFiles = inputFiles;
                // 3 header lines. A short row records the error in readerrors, keeps the fields it
                // has, and is still added.
                CsvFileReader reader = new CsvFileReader(filename, McQuasi2DSteadyFlowModelDefine.FILE_ENCODING, 3);
                try
                {
                    read(reader);
                }
                finally
                {
                    // The reader is closed even when read throws.
                    reader.Close();
                }
            }
            private void read(CsvFileReader reader)
            {
                List<String[]> section = reader.readSection();
                while (section != null)
                {
                    // Each block becomes one river section. The file reference is set right after,
                    // so the section's records can reach the other files.
                    ThroughFileSection currentSection = new ThroughFileSection();
                    this.sections.Add(currentSection);
                    currentSection.file = this;

                    // Unlike the cross file, every row here, including the first, is a record.
                    for (int i = 0; i < section.Count; i++)
                    {
                        ThroughFileRecord record = new ThroughFileRecord();
                        record.section = currentSection;

                        try
                        {
                            // Columns are taken in order through j++. The first missing field
                            // throws, the exception is caught below, and the remaining fields stay
                            // empty.
                            int j = 0;
                            record.RiverName = section[i][j++].Trim();
                            record.TopoId = section[i][j++].Trim();
                            record.DanmenId = section[i][j++].Trim();
                            record.TotalDistance = section[i][j++].Trim();
                            record.SectionDistance = section[i][j++].Trim();
                            record.KeikakudakaSuii = section[i][j++].Trim();
                            record.KeikakuTeibouDaka = section[i][j++].Trim();
                            record.Yoyudaka = section[i][j++].Trim();
                            record.Segment = section[i][j++].Trim();
                            record.LeftBankKonsekiSuii = section[i][j++].Trim();
                            record.RightBankKonsekiSuii = section[i][j++].Trim();
                            record.KashoZairyo = section[i][j++].Trim();
                            record.Sodo = section[i][j++].Trim();
                            record.SyaryuCoord = section[i][j++].Trim();
                            record.LeftBankTeibotanDaka = section[i][j++].Trim();
                            record.RightBankTeibotanDaka = section[i][j++].Trim();
                            record.LeftBankTenbaDaka = section[i][j++].Trim();
                            record.RightBankTenbaDaka = section[i][j++].Trim();
                            record.RiverWidth = section[i][j++].Trim();
                            record.TeisuiroHaba = section[i][j++].Trim();
                            record.KasyoDaka = section[i][j++].Trim();
                            record.KasyoKoubai = section[i][j++].Trim();
                            record.LeftBankTeinaiJibanDaka = section[i][j++].Trim();
                            record.RightBankTeinaiJibanDaka = section[i][j++].Trim();
                            record.Kaseki = section[i][j++].Trim();
                            record.LeftBankKousuiziki = section[i][j++].Trim();
                            record.RightBankKousuiziki = section[i][j++].Trim();
                            record.KyoryoKouryokuKeisu = section[i][j++].Trim();
                            record.KyoryoWidth1 = section[i][j++].Trim();
                            record.KyoryoWidth2 = section[i][j++].Trim();
                            record.KyoryoPierWidth = section[i][j++].Trim();
                            record.KyoryoPierCount = section[i][j++].Trim();
                            record.LowWaterBridgePierProjectedWidth = section[i][j++].Trim();
                            record.LowWaterBridgePierDrag = section[i][j++].Trim();
                            record.LowWaterBridgePierLength = section[i][j++].Trim();
                            record.LowWaterBridgeGirderThickness = section[i][j++].Trim();
                            record.LowWaterBridgeGirderLength = section[i][j++].Trim();
                            record.LowWaterBridgeGirderDrag = section[i][j++].Trim();
                            record.LowWaterBridgePierCount = section[i][j++].Trim();
                            record.WeirHeight = section[i][j++].Trim();
                            record.WeirTopWidth = section[i][j++].Trim();
                            record.WeirInclinationOnUpstream = section[i][j++].Trim();
                            record.WeirInclinationOnTheDownstream = section[i][j++].Trim();
                            record.WeirWidth = section[i][j++].Trim();
                            record.DansaHeight = section[i][j++].Trim();
                            record.DansaWidth = section[i][j++].Trim();
                            record.WankyokuKyokuritsuHankei = section[i][j++].Trim();
                            record.SodoSuibotuJumoku = section[i][j++].Trim();
                            record.KongouKeisu0 = section[i][j++].Trim();
                            record.KongouKeisu1 = section[i][j++].Trim();
                            record.KongouKeisu2 = section[i][j++].Trim();
                            record.KongouKeisu3 = section[i][j++].Trim();
                            record.KongouKeisu4 = section[i][j++].Trim();
                            record.KongouKeisu5 = section[i][j++].Trim();
                            record.KongouKeisu6 = section[i][j++].Trim();
                            record.WaribikiRitsuSo = section[i][j++].Trim();
                            record.WaribikiRitsuMitsu = section[i][j++].Trim();
                            record.HonshiCode = section[i][j++].Trim();
                            record.Flow = section[i][j++].Trim();
                            record.WaterLevel = section[i][j++].Trim();
                            record.SetsuzokuRiverName = section[i][j++].Trim();
                            record.SetsuzokuIchi=section[i][j++].Trim();
                            record.GoryuMaeRiverWidthB1=section[i][j++].Trim();
                            record.GoryuMaeRiverWidthB2=section[i][j++].Trim();
                            record.GoryuGoRiverWidthB3=section[i][j++].Trim();
                            record.GoryuKakudoT1=section[i][j++].Trim();
                            record.GoryuKakudoT2 = section[i][j++].Trim();
                        }
                        catch (Exception exception)
                        {
                            this.inputFiles.readerrors.Add(exception.Message);
                        }
                        currentSection.records.Add(record);
                    }
                    section = reader.readSection();
                }
            }
            /// <summary>
            /// Matches river name and section ID only, not TopoId. The first match in file order
            /// wins.
            /// </summary>
            public ThroughFileRecord SearchRecord(String RiverName, String DanmenId)
            {
                for (int i = 0; i < this.sections.Count; i++)
                {
                    ThroughFileSection currentSection = this.sections[i];
                    for (int j = 0; j < currentSection.records.Count; j++)
                    {
                        ThroughFileRecord currentRecord = currentSection.records[j];
                        if (currentRecord.RiverName == RiverName && currentRecord.DanmenId == DanmenId)
                        {
                            return currentRecord;
                        }
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// One marker row: river name, TopoId and section ID, plus the coordinates of both banks.
        /// </summary>
        class SignpostFileRecord
        {
            public SignpostFileSection section;
            /// <summary>
            /// Set by CrossFileSection.getSignpostRecord when that cross section first matches this
            /// record.
            /// </summary>
            public CrossFileSection crossedSection;
            /// <summary>
            /// Resolves the same way as ThroughFileRecord.getCrossedSection: each cross section is
            /// asked for its marker record until one of them sets crossedSection to itself. Returns
            /// null if none matches.
            /// </summary>
            public CrossFileSection getCrossedSection()
            {
                if (this.crossedSection == null)
                {
                    for (int i = 0; i < this.section.file.inputFiles.crossFile.sections.Count; i++)
                    {
                        CrossFileSection currentCrossedSection = this.section.file.inputFiles.crossFile.sections[i];
                        if (object.ReferenceEquals(currentCrossedSection.getSignpostRecord(), this))
                        {
                            break;
                        }
                    }
                }
                return this.crossedSection;
            }
            /// <summary>
            /// Looks up the through record through the matching cross section, and throws
            /// NullReferenceException when no cross section matches.
            /// </summary>
            public ThroughFileRecord getThroughRecord()
            {
                return this.getCrossedSection().getThroughRecord();
            }

            public String RiverName=String.Empty;
            public String TopoId=String.Empty;
            public String DanmenId=String.Empty;
            public String LeftBankLatitude=String.Empty;
            public String LeftBankLongitude=String.Empty;
            public String RightBankLatitude=String.Empty;
            public String RightBankLongitude = String.Empty;
        }
        class SignpostFileSection
        {
            public SignpostFile file;
            public List<SignpostFileRecord> records = new List<SignpostFileRecord>();
        }
        /// <summary>
        /// Marker file layout: a header row with the coordinate system and system number, three
        /// sections that are skipped, then one section per river.
        /// </summary>
        class SignpostFile
        {
            public readonly InputFiles inputFiles;

            /// <summary>
            /// Taken from the first two fields of the first row after the header lines.
            /// </summary>
            public String CoordinateSystem=String.Empty;
            public String SystemNo=String.Empty;
            public readonly List<SignpostFileSection> sections = new List<SignpostFileSection>();

            public SignpostFile(InputFiles inputFiles, string filename)
            {
                this.inputFiles = inputFiles;
                // Three header lines are skipped before the coordinate row.
                CsvFileReader reader = new CsvFileReader(filename, McQuasi2DSteadyFlowModelDefine.FILE_ENCODING, 3);
                try
                {
                    read(reader);
                }
                finally
                {
                    reader.Close();
                }
            }
            /// <summary>
            /// The first row after the header gives the coordinate system and system number. The
            /// next three sections are skipped before the data sections begin.
            /// </summary>
            private void read(CsvFileReader reader)
            {
                // readSection()[0] is the first row of the first section. A file with nothing
                // after the header makes readSection return null, and this line then throws.
                String[] head = reader.readSection()[0];
                int headcolumn = 0;
                this.CoordinateSystem = head[headcolumn++].Trim();
                this.SystemNo = head[headcolumn++].Trim();

                reader.readSection();
                reader.readSection();
                reader.readSection();

                List<String[]> section = reader.readSection();

                while (section != null)
                {
                    SignpostFileSection currentSection = new SignpostFileSection();
                    this.sections.Add(currentSection);
                    currentSection.file = this;

                    for (int i = 0; i < section.Count; i++)
                    {
                        SignpostFileRecord record = new SignpostFileRecord();
                        record.section = currentSection;

                        int j = 0;
                        // The three key fields are read outside the try, so a row with fewer than
                        // three fields throws and stops loading. Missing coordinate fields are
                        // simply left empty.
                        record.RiverName = section[i][j++].Trim();
                        record.TopoId = section[i][j++].Trim();
                        record.DanmenId = section[i][j++].Trim();
                        try
                        {
                            record.LeftBankLatitude = section[i][j++].Trim();
                            record.LeftBankLongitude = section[i][j++].Trim();
                            record.RightBankLatitude = section[i][j++].Trim();
                            record.RightBankLongitude = section[i][j++].Trim();
                        }
                        catch
                        {
                        }
                        currentSection.records.Add(record);
                    }
                    section = reader.readSection();
                }
            }
        }

        /// <summary>
        /// Null until Initialize loads the files. Calculate, the logs and the solver all read it.
        /// </summary>
        private InputFiles inputFiles;

        #region property
        /// <summary>
        /// Typed view of the base class's calculation info, where every table of this model lives
        /// and is shared by all the methods below. The direct cast throws InvalidCastException if
        /// the base holds a different info type.
        /// </summary>
        private McQuasi2DSteadyFlowModelCalInfo ModelCalInfo
        {
            get { return (McQuasi2DSteadyFlowModelCalInfo)this.m_csCalInfo; }
        }
        #endregion

        /// <summary>
        /// 入力データ数/入力していないデータを含めた最大数
        /// </summary>
        /// <param name="csErrorInf">エラー情報クラスの引数</param>
        /// <param name="lInputDataNum">入力データ数</param>
        /// <param name="csInputCellData">入力セルデータ</param>
        /// <returns>正常：true、異常：false</returns>
        protected override bool ReceiveConnectionCheck(ref McStructErrorInfo csErrorInf, long lInputDataNum, McReceiveCellDataIF[] csInputCellData)
        {
            // Every input connection is accepted: ret starts as true and nothing in the loop
            // changes it.
            bool ret = true;
            for (long i = 0; i < lInputDataNum; i++)
            {
            }

            return ret;
        }

        protected override bool SendConnectionCheck(ref McStructErrorInfo csErrorInf, long lOutputDataNum, McSendCellDataIF[] csOutputCellData)
        {
            // In the same way, every output connection is accepted.
            bool ret = true;
            for (long i = 0; i < lOutputDataNum; i++)
            {
            }

            return ret;
        }

        /// <summary>
        /// Log files from a previous run are deleted here. Everything that depends on the input
        /// files is built once per initialisation, in order: files, network, then cross-sections.
        /// Set_CROSSSECTION reads the names and TopoIds that Set_NETWORK stores.
        /// </summary>
        protected override bool Initialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            // Because the log is deleted here, the line written next is the first line of this
            // initialisation.
            string logFile = Path.Combine(m_sWorkingDir, calc_log);
            if (File.Exists(logFile))
            {
                File.Delete(logFile);
            }
            // loopCount is logged before it is reset below, so this line shows the count left from
            // the previous run.
            this.WriteCalcLog("Init:" + this.ModelCalInfo.loopCount.ToString() + " start at " + System.DateTime.Now.ToString());

            bool ret = false;
            // 初期化情報
            McInitialInfo csInitialInfo = csInitialData as McInitialInfo;
            // Only McInitialInfo data resets loopCount and sets ret to true. Any other data leaves
            // ret false, but the files below are still loaded.
            if (csInitialInfo != null)
            {
                //初回
                this.ModelCalInfo.loopCount = 0;

                ret = true;
            }

            // The files are read afresh on every Initialize, so values that earlier Calculate
            // calls wrote into records are discarded.
            this.inputFiles = new InputFiles(this.m_sInputFile1, this.m_sInputFile2, this.m_sInputFile3);
            // Set_NETWORK reports bad coefficients and other input errors by throwing (see
            // Set_COEFF) rather than returning false, so those errors leave Initialize as
            // exceptions.
            Set_NETWORK();
            // Set_CROSSSECTION stops at the first rejected section, and its false result makes
            // Initialize return false.
            if (!Set_CROSSSECTION())
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Online initialisation needs no work, so true is returned for any data.
        /// </summary>
        protected override bool OnlineInitialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            return true;
        }

        protected override long Calculate(long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            // loopCount numbers the case files written below, so the first Calculate after
            // Initialize writes case 1.
            this.ModelCalInfo.loopCount++;
            this.WriteCalcLog("Calc:" + this.ModelCalInfo.loopCount.ToString() + " start at " + System.DateTime.Now.ToString());
            // 入力データを繰り返すまわしている。
            for (long i = 0; i < lInputDataNum; i++)
            {
                // The downstream level goes to the section with HonshiCode 0 only. Each other
                // receive pattern t carries flows for the river with HonshiCode t, and
                // interpolated cell j is taken as record j of that river.
                if (McQuasi2DSteadyFlowModelDefine.RECEIVE_PATTERN_HONSEN_KARYUTAN_SUII_NAME.Equals(csInputCellData[i].GetReceivePatternID())) //下流端水位
                {
                    // Only the first interpolated cell carries the downstream level.
                    HySCellData cell = csInputCellData[i].GetInterpolatedCell(0);
                    for (int s = 0; s < this.inputFiles.throughFile.sections.Count; s++)
                    {
                        ThroughFileSection section = this.inputFiles.throughFile.sections[s];
                        // int.Parse throws on a HonshiCode that is not an integer, unlike the
                        // TryParse used for sorting in InputFiles.
                        if (int.Parse(section.records[0].HonshiCode) == 0) //本川
                        {
                            // The value is stored as text with ToString and parsed back in
                            // Calc_HWL, so it passes through the current culture's number format
                            // twice.
                            section.records[0].WaterLevel = csInputCellData[i].Data(cell, 0).ToString();
                            break;
                        }
                    }
                }
                else
                {
                    // Flow patterns are matched against the names of
                    // RECEIVE_PATTERN_HONSHISEN_RYUHAI_NAME_ARRAY.
                    for (int t = 0; t < McQuasi2DSteadyFlowModelDefine.RECEIVE_PATTERN_HONSHISEN_RYUHAI_NAME_ARRAY.Length; t++)
                    {
                        // The array index t is the HonshiCode of the river the pattern feeds, so
                        // the name array must follow the codes 0, 1, 2 and so on.
                        if (McQuasi2DSteadyFlowModelDefine.RECEIVE_PATTERN_HONSHISEN_RYUHAI_NAME_ARRAY[t].Equals(csInputCellData[i].GetReceivePatternID()))
                        {
                            for (int s = 0; s < this.inputFiles.throughFile.sections.Count; s++)
                            {
                                ThroughFileSection section = this.inputFiles.throughFile.sections[s];
                                if (int.Parse(section.records[0].HonshiCode) == t)
                                {
                                    for (int j = 0; j < section.records.Count; j++)
                                    {
                                        // Cell j goes to record j, so the pattern must supply a
                                        // cell for every record of the river, ordered from the
                                        // downstream end.
                                        HySCellData cell = csInputCellData[i].GetInterpolatedCell(j);
                                        section.records[j].Flow = csInputCellData[i].Data(cell, 0).ToString();
                                    }
                                    break;
                                }
                            }
                            // Only the first matching pattern name is used for this input.
                            break;
                        }
                    }
                }
            }

            // The input logs are written before solving and the results after, all tagged with
            // loopCount, so each call leaves its own case files.
            this.Log_HQRead();
            // The march reads the flows and level just stored in the records. Calc_HWL returns
            // true on every path that completes, and failures inside it arrive as exceptions.
            this.Calc_HWL();
            // The logs after the solve read COMCAL_* and COMWET_* in the state the march left
            // them.
            this.Log_Calc();
            this.Log_SSSF();
            this.File_RESULT();

            return 0;
        }

        protected override long DataFusion(long lOutputDataNum, ref McSendCellDataIF[] csOutputCellData)
        {
            //出力データ作成
            HySCellData[] csSendCellData = null;

            // Each output is compared against every river's send pattern name.
            for (long i = 0; i < lOutputDataNum; i++) // lOutputDataNumは「送信データ数」
            {
                // 各本川水位
                for (int j = 0; j < this.ModelCalInfo.COMDAN_IRIV; j++)
                {
                    // 送信データの値を設定する。
                    if (McQuasi2DSteadyFlowModelDefine.SEND_PATTERN_HONSHISEN_SUII_NAME_ARRAY[j].Equals(csOutputCellData[i].GetSendPatternID()))
                    {
                        // Sends each river's computed levels in section order, one cell per
                        // section from IDS to IDE. The send pattern name at index j must match
                        // river j.
                        int start = this.ModelCalInfo.COMDAN_IDS[j];
                        int end = this.ModelCalInfo.COMDAN_IDE[j];
                        // The cell array comes from the output connection and must hold at least
                        // end - start + 1 cells for the loop below.
                        csSendCellData = csOutputCellData[i].PrepareSendCellD1();

                        // Only m_dData[0] of each cell is set, to the level in COMCAL_CAL. The
                        // bend and sandbar rises DH03 and DH04 shown in the result files are not
                        // added to what is sent.
                        for (long k = 0; (k <= end - start); k++)
                        {
                            // 送信データの値を設定する。
                            csSendCellData[k].m_dData[0] = this.ModelCalInfo.COMCAL_CAL[k + start];
                        }
                    }
                }
            }

            return 0;
        }
        /// <summary>
        /// Reads the working folder, three input paths and the output path from the cell property,
        /// resolving each one against the project group directory. Returns false at the first value
        /// that cannot be read or whose target is missing, and the later paths keep their previous
        /// values.
        /// </summary>
        public override bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            bool ret = false;
            //型変換してみた。
            McCellModelPropertyInfo csCellMdlPropInfo = csCellMdlPropertyInfo as McCellModelPropertyInfo;
            if (csCellMdlPropInfo != null)
            {
                // The step time is set before any path is checked, so it is stored even when
                // SetProperty later returns false.
                m_csDltTime = new HySTime(csCellMdlPropInfo.GetStepTime());
                // 自源セルモデルのプロパティ設定
                ret = csCellMdlPropInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_WORKING_DIR, ref this.m_sWorkingDir);
                // An empty path becomes the project group directory. A path containing ":" or ".."
                // is used as given; any other path is joined onto the project group directory.
                if (this.m_sWorkingDir == "")
                {
                    this.m_sWorkingDir = this.GetProjectGroupDirectory() + "";
                }
                else if (!(this.m_sWorkingDir.IndexOf(":") >= 0 || this.m_sWorkingDir.IndexOf("..") >= 0))
                {
                    this.m_sWorkingDir = this.GetProjectGroupDirectory() + @"\" + this.m_sWorkingDir;
                }
                // A failed GetInfo or a missing folder ends the method here, before any input path
                // is read.
                if (!ret || !Directory.Exists(this.m_sWorkingDir)) { return false; }

                // The input files follow the same resolution rule as the working folder, but each
                // must exist as a file.
                ret = csCellMdlPropInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE1, ref this.m_sInputFile1);
                if (this.m_sInputFile1 == "")
                {
                    this.m_sInputFile1 = this.GetProjectGroupDirectory() + "";
                }
                else if (!(this.m_sInputFile1.IndexOf(":") >= 0 || this.m_sInputFile1.IndexOf("..") >= 0))
                {
                    this.m_sInputFile1 = this.GetProjectGroupDirectory() + @"\" + this.m_sInputFile1;
                }
                if (!ret || !File.Exists(this.m_sInputFile1)) { return false; }


                ret = csCellMdlPropInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE2, ref this.m_sInputFile2);
                if (this.m_sInputFile2 == "")
                {
                    this.m_sInputFile2 = this.GetProjectGroupDirectory() + "";
                }
                else if (!(this.m_sInputFile2.IndexOf(":") >= 0 || this.m_sInputFile2.IndexOf("..") >= 0))
                {
                    this.m_sInputFile2 = this.GetProjectGroupDirectory() + @"\" + this.m_sInputFile2;
                }
                if (!ret || !File.Exists(this.m_sInputFile2)) { return false; }

                ret = csCellMdlPropInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE3, ref this.m_sInputFile3);
                if (this.m_sInputFile3 == "")
                {
                    this.m_sInputFile3 = this.GetProjectGroupDirectory() + "";
                }
                else if (!(this.m_sInputFile3.IndexOf(":") >= 0 || this.m_sInputFile3.IndexOf("..") >= 0))
                {
                    this.m_sInputFile3 = this.GetProjectGroupDirectory() + @"\" + this.m_sInputFile3;
                }
                if (!ret || !File.Exists(this.m_sInputFile3)) { return false; }

                ret = csCellMdlPropInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_OUTPUT_FILE, ref this.m_sOutputFile);
                if (this.m_sOutputFile == "")
                {
                    this.m_sOutputFile = this.GetProjectGroupDirectory() + "";
                }
                else if (!(this.m_sOutputFile.IndexOf(":") >= 0 || this.m_sOutputFile.IndexOf("..") >= 0))
                {
                    this.m_sOutputFile = this.GetProjectGroupDirectory() + @"\" + this.m_sOutputFile;
                }
                // The output file itself may not exist yet; only its folder must.
                if (!ret || !Directory.Exists(Path.GetDirectoryName(this.m_sOutputFile))) { return false; }

                ret = true;
            }

            return ret;
        }
        /// <summary>
        /// Same resolution and checks as the overload above. Each failure also records a message in
        /// csErrorInfo for the model identified by GetID.
        /// </summary>
        public override bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo, ref McStructErrorInfo csErrorInfo)
        {
            bool ret = false;
            //型変換してみた。
            McCellModelPropertyInfo csCellMdlPropInfo = csCellMdlPropertyInfo as McCellModelPropertyInfo;
            if (csCellMdlPropInfo != null)
            {
                m_csDltTime = new HySTime(csCellMdlPropInfo.GetStepTime());
                // 自源セルモデルのプロパティ設定
                ret = csCellMdlPropInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_WORKING_DIR, ref this.m_sWorkingDir);
                if (this.m_sWorkingDir == "")
                {
                    this.m_sWorkingDir = this.GetProjectGroupDirectory() + "";
                }
                else if (!(this.m_sWorkingDir.IndexOf(":") >= 0 || this.m_sWorkingDir.IndexOf("..") >= 0))
                {
                    this.m_sWorkingDir = this.GetProjectGroupDirectory() + @"\" + this.m_sWorkingDir;
                }
                if (!ret || !Directory.Exists(this.m_sWorkingDir))
                {
                    csErrorInfo.AddCheckErrorData(this.GetID(), McQuasi2DSteadyFlowModelDefine.MODEL_KIND, "結果フォルダがありません。(" + this.m_sWorkingDir + ")");
                    return false;
                }

                ret = csCellMdlPropInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE1, ref this.m_sInputFile1);
                if (this.m_sInputFile1 == "")
                {
                    this.m_sInputFile1 = this.GetProjectGroupDirectory() + "";
                }
                else if (!(this.m_sInputFile1.IndexOf(":") >= 0 || this.m_sInputFile1.IndexOf("..") >= 0))
                {
                    this.m_sInputFile1 = this.GetProjectGroupDirectory() + @"\" + this.m_sInputFile1;
                }
                if (!ret || !File.Exists(this.m_sInputFile1))
                {
                    csErrorInfo.AddCheckErrorData(this.GetID(), McQuasi2DSteadyFlowModelDefine.MODEL_KIND, "横断ファイルがありません。(" + this.m_sInputFile1 + ")");
                    return false;
                }

                ret = csCellMdlPropInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE2, ref this.m_sInputFile2);
                if (this.m_sInputFile2 == "")
                {
                    this.m_sInputFile2 = this.GetProjectGroupDirectory() + "";
                }
                else if (!(this.m_sInputFile2.IndexOf(":") >= 0 || this.m_sInputFile2.IndexOf("..") >= 0))
                {
                    this.m_sInputFile2 = this.GetProjectGroupDirectory() + @"\" + this.m_sInputFile2;
                }
                if (!ret || !File.Exists(this.m_sInputFile2))
                {
                    csErrorInfo.AddCheckErrorData(this.GetID(), McQuasi2DSteadyFlowModelDefine.MODEL_KIND, "縦断ファイルがありません。(" + this.m_sInputFile2 + ")");
                    return false;
                }

                ret = csCellMdlPropInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE3, ref this.m_sInputFile3);
                if (this.m_sInputFile3 == "")
                {
                    this.m_sInputFile3 = this.GetProjectGroupDirectory() + "";
                }
                else if (!(this.m_sInputFile3.IndexOf(":") >= 0 || this.m_sInputFile3.IndexOf("..") >= 0))
                {
                    this.m_sInputFile3 = this.GetProjectGroupDirectory() + @"\" + this.m_sInputFile3;
                }
                if (!ret || !File.Exists(this.m_sInputFile3))
                {
                    csErrorInfo.AddCheckErrorData(this.GetID(), McQuasi2DSteadyFlowModelDefine.MODEL_KIND, "距離標ファイルがありません。(" + this.m_sInputFile3 + ")");
                    return false;
                }

                ret = csCellMdlPropInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_OUTPUT_FILE, ref this.m_sOutputFile);
                if (this.m_sOutputFile == "")
                {
                    this.m_sOutputFile = this.GetProjectGroupDirectory() + "";
                }
                else if (!(this.m_sOutputFile.IndexOf(":") >= 0 || this.m_sOutputFile.IndexOf("..") >= 0))
                {
                    this.m_sOutputFile = this.GetProjectGroupDirectory() + @"\" + this.m_sOutputFile;
                }
                if (!ret || !Directory.Exists(Path.GetDirectoryName(this.m_sOutputFile)))
                {
                    csErrorInfo.AddCheckErrorData(this.GetID(), McQuasi2DSteadyFlowModelDefine.MODEL_KIND, "出力ファイルへのパスが見つかりません。(" + this.m_sOutputFile + ")");
                    return false;
                }

                ret = true;
            }

            return ret;
        }


        /// <summary>
        /// Returns true for any property of the expected type and changes nothing.
        /// </summary>
        public override bool SetOnlineProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            bool ret = false;

            //型変換してみた。
            McCellModelPropertyInfo csCellMdlPropInfo = csCellMdlPropertyInfo as McCellModelPropertyInfo;
            if (csCellMdlPropInfo != null)
            {
                // 【未使用】
                ret = true;
            }

            return ret;
        }
        //-----------------------------------------------------------
        // 事前準備
        //-----------------------------------------------------------
        public override bool ReadyCalculation()
        {
            return true;
        }

        /// <summary>
        /// Appends one line, ended with CRLF and written in FILE_ENCODING, to the log in the
        /// working folder; File.AppendAllText creates the file if it is missing. The same text also
        /// goes to the debug log.
        /// </summary>
        private void WriteCalcLog(string message)
        {
            File.AppendAllText(Path.Combine(m_sWorkingDir, calc_log), message + "\r\n", McQuasi2DSteadyFlowModelDefine.FILE_ENCODING);
            McLog.DebugOut(new HySString(this.GetType().FullName), new HySString("ReadyCalculation"), new HySString(message));
        }

        /// <summary>
        /// Builds the network tables. COMDAN_IDS/IDE give each river's first and last index in one
        /// flat section list, in the sorted through-file order. Example: rivers of 5 and 3 sections
        /// get [0..4] and [5..7]. The cross-file sections are indexed the same way, because
        /// InputFiles put them in through-file order.
        /// </summary>
        private void Set_NETWORK() { // ファイルからネットワーク情報を取得する。
            // The rivers are the through-file sections in their sorted order, so river 0 has the
            // lowest HonshiCode.
            this.ModelCalInfo.COMDAN_IRIV = this.inputFiles.throughFile.sections.Count;

            // IDAN becomes the number of records over all rivers, which is the length of every
            // per-section table.
            this.ModelCalInfo.COMDAN_IDAN = 0;
            for (int j = 0; j < this.ModelCalInfo.COMDAN_IRIV; j++)
            {
                this.ModelCalInfo.COMDAN_IDAN = this.ModelCalInfo.COMDAN_IDAN + this.inputFiles.throughFile.sections[j].records.Count;
            }

            // Each cross section must have a matching through record. A null from getThroughRecord
            // makes the TotalDistance read throw.
            for (int j = 0; j < this.inputFiles.crossFile.sections.Count; j++)
            {
                CrossFileSection currnetSection = this.inputFiles.crossFile.sections[j];
                // Names, TopoIds and IDs are copied per flat index, and the logs and result files
                // read them from these tables rather than from the input records.
                this.ModelCalInfo.COMDAN_RIVR[j] = currnetSection.RiverName;
                this.ModelCalInfo.COMDAN_TOPO[j] = currnetSection.TopoId;
                this.ModelCalInfo.COMDAN_ID[j] = currnetSection.DanmenId;
                this.ModelCalInfo.COMDAN_FL[j] = Convert.ToString(currnetSection.getThroughRecord().TotalDistance);
            }

            this.ModelCalInfo.COMDAN_IDS[0] = 0;
            this.ModelCalInfo.COMDAN_IDE[0] = this.inputFiles.throughFile.sections[0].records.Count - 1;
            for (int j = 1; j < this.ModelCalInfo.COMDAN_IRIV; j++)
            {
                this.ModelCalInfo.COMDAN_IDS[j] = this.ModelCalInfo.COMDAN_IDE[j - 1] + 1;
                this.ModelCalInfo.COMDAN_IDE[j] = this.ModelCalInfo.COMDAN_IDS[j] + this.inputFiles.throughFile.sections[j].records.Count - 1;
            }

            for (int j = 0; j < this.ModelCalInfo.COMDAN_IRIV; j++)
            {
                int start = this.ModelCalInfo.COMDAN_IDS[j], end = this.ModelCalInfo.COMDAN_IDE[j];

                for (int i = start; i <= end; i++)
                {
                    // Junction codes are kept for the main stem (section 0) only. RIVC[i] is
                    // the tributary index joining at main-stem index i; every other index is -1.
                    int q = this.inputFiles.throughFile.sections[j].records[i - start].connected_RiverCode();
                    // connected_RiverCode returns a river index of 1 or more, or -1, and never 0.
                    // So RIVC never holds 0, and that is what keeps the IDL search below from
                    // matching river 0.
                    if (q != -1 && j == 0)
                    {
                        this.ModelCalInfo.COMDAN_RIVC[i] = q;
                    }
                    else
                    {
                        this.ModelCalInfo.COMDAN_RIVC[i] = -1;
                    }
                }
            }

            // 本川
            this.ModelCalInfo.COMDAN_IDL[0] = -1;

            // IDL[i] is the downstream neighbour used in the march: i - 1 within a river, and for
            // a tributary's first section the main-stem index whose RIVC names this river. IDL[0]
            // = -1 because the mouth has none.
            for (int j = 0; j < this.ModelCalInfo.COMDAN_IRIV; j++)
            {
                int start = this.ModelCalInfo.COMDAN_IDS[j], end = this.ModelCalInfo.COMDAN_IDE[j];

                for (int i = start; i <= end; i++)
                {
                    if (i == start)
                    {
                        String s = this.inputFiles.throughFile.sections[0].records[0].SetsuzokuIchi;
                        int start0 = this.ModelCalInfo.COMDAN_IDS[0], end0 = this.ModelCalInfo.COMDAN_IDE[0];
                        // For j = 0 this searches for RIVC = 0, which never occurs, so IDL[0]
                        // keeps the -1 set above. For a tributary that no main-stem junction
                        // names, IDL at its first index keeps its earlier value.
                        for (int k = start0; k <= end0; k++)
                        {
                            if (this.ModelCalInfo.COMDAN_RIVC[k] == j)
                            {
                                // Example: if river 2 joins at main-stem index 7, then RIVC[7] = 2
                                // and IDL at river 2's first index becomes 7, so Calc_HWL starts
                                // that river from the level solved at index 7.
                                this.ModelCalInfo.COMDAN_IDL[i] = k;
                                break;
                            }
                        }
                    }
                    else
                    {
                        this.ModelCalInfo.COMDAN_IDL[i] = i - 1;
                    }
                }
            }

            // Set_COEFF throws on a missing or inconsistent coefficient, which stops Set_NETWORK
            // before the junction and distance tables below are filled.
            this.Set_COEFF();

            for (int j = 0; j < this.ModelCalInfo.COMDAN_IRIV; j++)
            {
                if (j == 0)
                {
                }
                else
                {
                    // Junction geometry is read only from each tributary's first record. A value
                    // that does not parse leaves 0, which Calc_DH01 treats as no junction loss.
                    double.TryParse(this.inputFiles.throughFile.sections[j].records[0].GoryuMaeRiverWidthB1, out this.ModelCalInfo.COMTBL_BB1[j]);
                    double.TryParse(this.inputFiles.throughFile.sections[j].records[0].GoryuMaeRiverWidthB2, out this.ModelCalInfo.COMTBL_BB2[j]);
                    double.TryParse(this.inputFiles.throughFile.sections[j].records[0].GoryuGoRiverWidthB3, out this.ModelCalInfo.COMTBL_BB3[j]);
                    double.TryParse(this.inputFiles.throughFile.sections[j].records[0].GoryuKakudoT1, out this.ModelCalInfo.COMTBL_ANG1[j]);
                    double.TryParse(this.inputFiles.throughFile.sections[j].records[0].GoryuKakudoT2, out this.ModelCalInfo.COMTBL_ANG2[j]);
                }
            }


            // This loop runs up to IDAN, the flat through-record count, and reads cross section j,
            // so the two files must describe the same sections one to one.
            for (int j = 0; j < this.ModelCalInfo.COMDAN_IDAN; j++)
            {
                CrossFileSection currnetSection = this.inputFiles.crossFile.sections[j];

                // A distance that does not parse becomes 0, which Calc_HWL treats as a section
                // that coincides with its downstream neighbour.
                double.TryParse(currnetSection.getThroughRecord().SectionDistance, out this.ModelCalInfo.COMHAR_DX[j]);
                // Stored as read; Calc_DH04 treats this value as the denominator of the bed slope.
                double.TryParse(currnetSection.getThroughRecord().KasyoKoubai, out this.ModelCalInfo.COMTEN_GRD[j]);

                // Bend radius for Calc_DH03. A 0, or any value outside the range that formula
                // accepts, means no bend rise.
                double.TryParse(currnetSection.getThroughRecord().WankyokuKyokuritsuHankei, out this.ModelCalInfo.COMWAN_R[j]);

                // Bridge data for Calc_DH02. Calc_HWL reads these at the downstream index, so a
                // bridge entered on one section raises the level of the section just upstream of
                // it.
                double.TryParse(currnetSection.getThroughRecord().KyoryoKouryokuKeisu, out this.ModelCalInfo.COMBRD_CD[j]);

                double.TryParse(currnetSection.getThroughRecord().KyoryoWidth1, out this.ModelCalInfo.COMBRD_B1[j]);
                double.TryParse(currnetSection.getThroughRecord().KyoryoWidth2, out this.ModelCalInfo.COMBRD_B2[j]);
                double.TryParse(currnetSection.getThroughRecord().KyoryoPierWidth, out this.ModelCalInfo.COMBRD_PW[j]);
                int.TryParse(currnetSection.getThroughRecord().KyoryoPierCount, out this.ModelCalInfo.COMBRD_NN[j]);
            }
            // Logs the tables just built to 01_River.csv, overwriting the file from the previous
            // initialisation.
            this.Log_NETWORK();
        }

        /// <summary>
        /// Each mixing coefficient must be given on the first (downstream) record of every river
        /// with the same text as the main stem, and left empty on all other records; anything else
        /// throws. The value is parsed from the main stem only.
        /// </summary>
        private void Set_COEFF() // セルモデルプロパティからネットワーク情報のうち混合係数を取得する。
        {
            // d carries each parsed coefficient from its check to the place it is stored.
            double d = 0.0;

            // The main stem's downstream record is the reference: its text must parse, and every
            // other river must repeat exactly that text.
            if (!double.TryParse(this.inputFiles.throughFile.sections[0].records[0].SodoSuibotuJumoku, out d))
            {
                throw new Exception("下流端に[粗度係数 水没樹木]が指定されていません 河川名: " + this.inputFiles.throughFile.sections[0].records[0].RiverName);
            }
            for (int i = 0; i < this.inputFiles.throughFile.sections.Count; i++)
            {
                // The comparison is on the raw text, so "0.5" and "0.50" count as different.
                if (this.inputFiles.throughFile.sections[0].records[0].SodoSuibotuJumoku != this.inputFiles.throughFile.sections[i].records[0].SodoSuibotuJumoku)
                {
                    throw new Exception("下流端に[粗度係数 水没樹木]が指定されていないか本川と異なる値が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[0].RiverName);
                }
                for (int j = 1; j < this.inputFiles.throughFile.sections[i].records.Count; j++)
                {
                    // Fields are trimmed when they are read, so a cell holding only spaces counts
                    // as empty here.
                    if (0 < this.inputFiles.throughFile.sections[i].records[j].SodoSuibotuJumoku.Length)
                    {
                        throw new Exception("下流端以外に[粗度係数 水没樹木]が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[j].RiverName + " 断面ID: " + this.inputFiles.throughFile.sections[i].records[j].DanmenId);
                    }
                }
            }
            // Roughness that Div_ROUGHNESS gives to tree blocks.
            this.ModelCalInfo.COMFFF_TSD = d;

            if (!double.TryParse(this.inputFiles.throughFile.sections[0].records[0].KongouKeisu0, out d))
            {
                throw new Exception("下流端に[混合係数 急拡]が指定されていません 河川名: " + this.inputFiles.throughFile.sections[0].records[0].RiverName);
            }
            for (int i = 0; i < this.inputFiles.throughFile.sections.Count; i++)
            {
                if (this.inputFiles.throughFile.sections[0].records[0].KongouKeisu0 != this.inputFiles.throughFile.sections[i].records[0].KongouKeisu0)
                {
                    throw new Exception("下流端に[混合係数 急拡]が指定されていないか本川と異なる値が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[0].RiverName);
                }
                for (int j = 1; j < this.inputFiles.throughFile.sections[i].records.Count; j++)
                {
                    if (0 < this.inputFiles.throughFile.sections[i].records[j].KongouKeisu0.Length)
                    {
                        throw new Exception("下流端以外に[混合係数 急拡]が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[j].RiverName + " 断面ID: " + this.inputFiles.throughFile.sections[i].records[j].DanmenId);
                    }
                }
            }
            // Bank-wall coefficient that Set_SSSF uses at the outer walls of a section and on the
            // outer side of edge tree blocks.
            this.ModelCalInfo.COMFFF_FT[0] = d;

            if (!double.TryParse(this.inputFiles.throughFile.sections[0].records[0].KongouKeisu1, out d))
            {
                throw new Exception("下流端に[混合係数 b/BBB<0.6]が指定されていません 河川名: " + this.inputFiles.throughFile.sections[0].records[0].RiverName);
            }
            for (int i = 0; i < this.inputFiles.throughFile.sections.Count; i++)
            {
                if (this.inputFiles.throughFile.sections[0].records[0].KongouKeisu1 != this.inputFiles.throughFile.sections[i].records[0].KongouKeisu1)
                {
                    throw new Exception("下流端に[混合係数 b/BBB<0.6]が指定されていないか本川と異なる値が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[0].RiverName);
                }
                for (int j = 1; j < this.inputFiles.throughFile.sections[i].records.Count; j++)
                {
                    if (0 < this.inputFiles.throughFile.sections[i].records[j].KongouKeisu1.Length)
                    {
                        throw new Exception("下流端以外に[混合係数 b/BBB<0.6]が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[j].RiverName + " 断面ID: " + this.inputFiles.throughFile.sections[i].records[j].DanmenId);
                    }
                }
            }
            // Water-water coefficient when low-water channel width over surface width is below
            // 0.6, or when 1 - 2 * tree width / surface width is below 0.6 for a tree block at an
            // edge.
            this.ModelCalInfo.COMFFF_FT[1] = d;

            if (!double.TryParse(this.inputFiles.throughFile.sections[0].records[0].KongouKeisu2, out d))
            {
                throw new Exception("下流端に[混合係数 0.6≦b/BBB]が指定されていません 河川名: " + this.inputFiles.throughFile.sections[0].records[0].RiverName);
            }
            for (int i = 0; i < this.inputFiles.throughFile.sections.Count; i++)
            {
                if (this.inputFiles.throughFile.sections[0].records[0].KongouKeisu2 != this.inputFiles.throughFile.sections[i].records[0].KongouKeisu2)
                {
                    throw new Exception("下流端に[混合係数 0.6≦b/BBB]が指定されていないか本川と異なる値が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[0].RiverName);
                }
                for (int j = 1; j < this.inputFiles.throughFile.sections[i].records.Count; j++)
                {
                    if (0 < this.inputFiles.throughFile.sections[i].records[j].KongouKeisu2.Length)
                    {
                        throw new Exception("下流端以外に[混合係数 0.6≦b/BBB]が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[j].RiverName + " 断面ID: " + this.inputFiles.throughFile.sections[i].records[j].DanmenId);
                    }
                }
            }
            // Coefficient for the same two ratios from 0.6 up to 0.8.
            this.ModelCalInfo.COMFFF_FT[2] = d;

            if (!double.TryParse(this.inputFiles.throughFile.sections[0].records[0].KongouKeisu3, out d))
            {
                throw new Exception("下流端に[混合係数 0.8＜b/BBB]が指定されていません 河川名: " + this.inputFiles.throughFile.sections[0].records[0].RiverName);
            }
            for (int i = 0; i < this.inputFiles.throughFile.sections.Count; i++)
            {
                if (this.inputFiles.throughFile.sections[0].records[0].KongouKeisu3 != this.inputFiles.throughFile.sections[i].records[0].KongouKeisu3)
                {
                    throw new Exception("下流端に[混合係数 0.8＜b/BBB]が指定されていないか本川と異なる値が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[0].RiverName);
                }
                for (int j = 1; j < this.inputFiles.throughFile.sections[i].records.Count; j++)
                {
                    if (0 < this.inputFiles.throughFile.sections[i].records[j].KongouKeisu3.Length)
                    {
                        throw new Exception("下流端以外に[混合係数 0.8＜b/BBB]が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[j].RiverName + " 断面ID: " + this.inputFiles.throughFile.sections[i].records[j].DanmenId);
                    }
                }
            }
            // Coefficient for ratios of 0.8 and above.
            this.ModelCalInfo.COMFFF_FT[3] = d;

            if (!double.TryParse(this.inputFiles.throughFile.sections[0].records[0].KongouKeisu4, out d))
            {
                throw new Exception("下流端に[混合係数 堤防]が指定されていません 河川名: " + this.inputFiles.throughFile.sections[0].records[0].RiverName);
            }
            for (int i = 0; i < this.inputFiles.throughFile.sections.Count; i++)
            {
                if (this.inputFiles.throughFile.sections[0].records[0].KongouKeisu4 != this.inputFiles.throughFile.sections[i].records[0].KongouKeisu4)
                {
                    throw new Exception("下流端に[混合係数 堤防]が指定されていないか本川と異なる値が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[0].RiverName);
                }
                for (int j = 1; j < this.inputFiles.throughFile.sections[i].records.Count; j++)
                {
                    if (0 < this.inputFiles.throughFile.sections[i].records[j].KongouKeisu4.Length)
                    {
                        throw new Exception("下流端以外に[混合係数 堤防]が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[j].RiverName + " 断面ID: " + this.inputFiles.throughFile.sections[i].records[j].DanmenId);
                    }
                }
            }
            // Base water-tree coefficient, which Set_SSSF scales by (tree width / tree
            // height)^0.34 when that ratio lies between 1 and 34.5.
            this.ModelCalInfo.COMFFF_TAU[0] = d;

            if (!double.TryParse(this.inputFiles.throughFile.sections[0].records[0].KongouKeisu5, out d))
            {
                throw new Exception("下流端に[混合係数 流れに挟まる]が指定されていません 河川名: " + this.inputFiles.throughFile.sections[0].records[0].RiverName);
            }
            for (int i = 0; i < this.inputFiles.throughFile.sections.Count; i++)
            {
                if (this.inputFiles.throughFile.sections[0].records[0].KongouKeisu5 != this.inputFiles.throughFile.sections[i].records[0].KongouKeisu5)
                {
                    throw new Exception("下流端に[混合係数 流れに挟まる]が指定されていないか本川と異なる値が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[0].RiverName);
                }
                for (int j = 1; j < this.inputFiles.throughFile.sections[i].records.Count; j++)
                {
                    if (0 < this.inputFiles.throughFile.sections[i].records[j].KongouKeisu5.Length)
                    {
                        throw new Exception("下流端以外に[混合係数 流れに挟まる]が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[j].RiverName + " 断面ID: " + this.inputFiles.throughFile.sections[i].records[j].DanmenId);
                    }
                }
            }
            // Water-tree coefficient for wide groups (ratio 34.5 or more) and for a tree crown
            // that reaches the water surface.
            this.ModelCalInfo.COMFFF_TAU[1] = d;

            if (!double.TryParse(this.inputFiles.throughFile.sections[0].records[0].KongouKeisu6, out d))
            {
                throw new Exception("下流端に[混合係数 流れに挟まれ水没]が指定されていません 河川名: " + this.inputFiles.throughFile.sections[0].records[0].RiverName);
            }
            for (int i = 0; i < this.inputFiles.throughFile.sections.Count; i++)
            {
                if (this.inputFiles.throughFile.sections[0].records[0].KongouKeisu6 != this.inputFiles.throughFile.sections[i].records[0].KongouKeisu6)
                {
                    throw new Exception("下流端に[混合係数 流れに挟まれ水没]が指定されていないか本川と異なる値が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[0].RiverName);
                }
                for (int j = 1; j < this.inputFiles.throughFile.sections[i].records.Count; j++)
                {
                    if (0 < this.inputFiles.throughFile.sections[i].records[j].KongouKeisu6.Length)
                    {
                        throw new Exception("下流端以外に[混合係数 流れに挟まれ水没]が指定されています 河川名: " + this.inputFiles.throughFile.sections[i].records[j].RiverName + " 断面ID: " + this.inputFiles.throughFile.sections[i].records[j].DanmenId);
                    }
                }
            }
            // Coefficient across the water above a submerged crown, and on both sides of an
            // interior tree block.
            this.ModelCalInfo.COMFFF_TAU[2] = d;
        }

        private void Log_NETWORK()
        {
            // The file is overwritten on each initialisation and written in the Shift-JIS encoding
            // named here, while the input and result files use FILE_ENCODING.
            StreamWriter writer = new StreamWriter(Path.Combine(m_sWorkingDir, "01_River.csv"), false
             , Encoding.GetEncoding("shift_jis"));

            writer.WriteLine("[本支川コード]");
            for (int i = 0; i < this.inputFiles.throughFile.sections.Count; i++)
            {
                // One line per river in the sorted order, which is the same index order that
                // COMDAN_IDS and COMDAN_IDE use.
                writer.WriteLine(this.inputFiles.throughFile.sections[i].records[0].HonshiCode.ToString() + ","
                    + this.inputFiles.throughFile.sections[i].records[0].RiverName);
            }
            writer.WriteLine("");

            writer.WriteLine("[断面インデックス]");
            writer.WriteLine("断面インデックス,河川名,TopoID,断面ID,累加距離,区間距離,河床勾配,湾曲曲率半径,橋脚形状係数,橋脚上流水路幅,橋脚幅を除いた水路幅,接続河川コード");
            // One row per flat section index. The last column is the junction code, -1 where no
            // river joins.
            for (int i = 0; i < this.ModelCalInfo.COMDAN_IDAN; i++)
            {
                writer.Write(i.ToString() + ",");
                writer.Write(this.ModelCalInfo.COMDAN_RIVR[i] + ",");
                writer.Write(this.ModelCalInfo.COMDAN_TOPO[i] + ",");
                writer.Write(this.ModelCalInfo.COMDAN_ID[i] + ",");
                writer.Write(this.ModelCalInfo.COMDAN_FL[i] + ",");

                writer.Write(this.ModelCalInfo.COMHAR_DX[i].ToString() + ",");
                writer.Write(this.ModelCalInfo.COMTEN_GRD[i].ToString() + ",");
                writer.Write(this.ModelCalInfo.COMWAN_R[i].ToString() + ",");
                writer.Write(this.ModelCalInfo.COMBRD_CD[i].ToString() + ",");
                writer.Write(this.ModelCalInfo.COMBRD_B1[i].ToString() + ",");
                writer.Write(this.ModelCalInfo.COMBRD_B2[i].ToString() + ",");
                // Rows end with "\n" written directly, while the header lines use WriteLine's line
                // ending.
                writer.Write(this.ModelCalInfo.COMDAN_RIVC[i].ToString() + "\n");
            }

            writer.WriteLine("");
            writer.WriteLine("[境界混合係数]");
            writer.WriteLine("粗度係数水没樹木,混合係数急拡,混合係数b/B<0.6,混合係数0.6≦b/B,混合係数0.8＜b/B,混合係数堤防,混合係数流れに挟まる,混合係数流れに挟まれ水没");
            writer.Write(this.ModelCalInfo.COMFFF_TSD.ToString() + ",");
            // The four FT values and then the three TAU values follow TSD, in the same order as
            // the header.
            for (int i = 0; i < 4; i++)
            {
                writer.Write(this.ModelCalInfo.COMFFF_FT[i].ToString() + ",");
            }
            for (int i = 0; i < 3; i++)
            {
                writer.Write(this.ModelCalInfo.COMFFF_TAU[i].ToString() + ",");
            }

            writer.WriteLine();
            writer.WriteLine();

            writer.WriteLine("[支川接続諸元]");
            writer.WriteLine("河川名,合流前河川幅B1,合流前河川幅B2,合流後河川幅B3,合流角度θ1,合流角度θ2");
            for (int j = 0; j < this.ModelCalInfo.COMDAN_IRIV; j++)
            {
                if (j == 0)
                {
                }
                else
                {
                    // Each tributary is named by the river name at its first flat index.
                    writer.Write(this.ModelCalInfo.COMDAN_RIVR[this.ModelCalInfo.COMDAN_IDS[j]] + ",");
                    writer.Write(this.ModelCalInfo.COMTBL_BB1[j].ToString() + ",");
                    writer.Write(this.ModelCalInfo.COMTBL_BB2[j].ToString() + ",");
                    writer.Write(this.ModelCalInfo.COMTBL_BB3[j].ToString() + ",");
                    writer.Write(this.ModelCalInfo.COMTBL_ANG1[j].ToString() + ",");
                    writer.Write(this.ModelCalInfo.COMTBL_ANG2[j].ToString() + "\n");
                }
            }

            writer.Close();
        }

        /// <summary>
        /// Per cross-section pipeline. Each step uses what the previous one stored, and each log is
        /// written right after its step. Returns false at the first section that Comp_XY rejects.
        /// </summary>
        private bool Set_CROSSSECTION() // 断面情報から河床情報、樹木情報、粗度ブロック情報を取得する。
        {
            // ID is the flat section index, shared by every COMXYZ, COMTDB, COSODO and COMHAR
            // table.
            for (int ID = 0; ID < this.inputFiles.crossFile.sections.Count; ID++)
            {
                CrossFileSection thisSection = this.inputFiles.crossFile.sections[ID];
                // Raw point arrays in file order. Comp_XY may rewrite panel flags in them while it
                // trims the ends.
                double[] p0_X = new double[thisSection.records.Count];
                double[] p0_Z = new double[thisSection.records.Count];
                int[] p0_P = new int[thisSection.records.Count];
                double[] p0_S = new double[thisSection.records.Count];
                int[] p0_B = new int[thisSection.records.Count];

                for (int k = 0; k < thisSection.records.Count; k++)
                {
                    // TryParse leaves 0 for text that does not parse, so a blank Panel marks
                    // nothing and a blank Shisuiiki reads as 0 rather than 1.
                    double.TryParse(thisSection.records[k].X, out p0_X[k]);
                    double.TryParse(thisSection.records[k].Z, out p0_Z[k]);
                    int.TryParse(thisSection.records[k].Panel, out p0_P[k]);
                    double.TryParse(thisSection.records[k].Roughness, out p0_S[k]);
                    int.TryParse(thisSection.records[k].Shisuiiki, out p0_B[k]);
                }

                // The raw points are logged before Comp_XY changes anything.
                this.Log_CROSSSECTION_ORG(ID, ref p0_X, ref p0_Z, ref p0_P, ref p0_S, ref p0_B);
                if (this.Comp_XY(ref p0_P, ref p0_X, ref p0_Z, ref p0_S, ref p0_B, ID) != 0) /* --> 05 */
                {
                    // Sections after the rejected one are not prepared at all.
                    return false;
                }
                this.Log_CROSSSECTION_COMP(ID);  /* <-- 04 */
                // The order matters. Set_TREE reads the compressed points, Div_ROUGHNESS inserts
                // nodes at the tree edges and builds the blocks, and Set_HARS and Set_LOWERCHANNEL
                // then evaluate those blocks.
                this.Set_TREE(ID);
                this.Log_TREESET(ID);  //02
                this.Div_ROUGHNESS(ID);
                this.Log_ROUGHNESSDIV(ID);  //06
                this.Set_HARS(ID);
                this.Log_HARSSET(ID);  //07
                this.Set_LOWERCHANNEL(ID);
                this.Log_LOWERCHANNEL(ID);  // 08
            }
            return true;
        }

        private void Log_CROSSSECTION_ORG(int ID, ref double[] x, ref double[] y, ref int[] panel, ref double[] sodo, ref int[] sisui)
        {
            // The file is deleted at section 0 and appended for every later section, so after
            // Initialize it holds each section once, in flat order.
            string path = Path.Combine(m_sWorkingDir, "03_Crosssection_orginal.csv");
            if (ID == 0 && File.Exists(path))
            {
                File.Delete(path);
            }
            StreamWriter writer = new StreamWriter(path, true
                 , Encoding.GetEncoding("shift_jis"));
            writer.WriteLine("[start]");
            String name = this.ModelCalInfo.COMDAN_RIVR[ID];
            String topo = this.ModelCalInfo.COMDAN_TOPO[ID];
            String dan = this.ModelCalInfo.COMDAN_ID[ID];
            writer.WriteLine("" + name + "," + topo + "," + dan);
            for (int i = 0; i < x.Length; i++)
            {
                writer.WriteLine("" + x[i] + "," + y[i] + "," + panel[i] + "," + sodo[i] + "," + sisui[i]);
            }
            writer.WriteLine("[end]");
            writer.Close();
        }

        /// <summary>
        /// Prepares one cross-section. It trims the survey to panels 1..4, strips dead-water points
        /// next to each end, and drops points that are within 0.001 of the last kept point in both
        /// x and z. The result goes into COMXYZ_*[.., ID]. Returns 0 on success, -1 if panel 1 or 4
        /// is missing, -3 on too many points or any exception, whose message goes to the log.
        /// </summary>
        private int Comp_XY(ref int[] panel, ref double[] x, ref double[] y, ref double[] sodo, ref int[] sisui, int ID)// 断面の座標情報を圧縮する
        {
            int num;
            int start = -1, end = -1;
            // Tolerance in metres for treating a point as the same as the last kept point.
            double gosa = 0.001;
            double dx, dy;
            string N0 = this.inputFiles.crossFile.sections[ID].RiverName;
            string N1 = this.inputFiles.crossFile.sections[ID].DanmenId;

            StreamWriter writer = null;
            try
            {
                string loc;

                // Deleted at section 0 and appended afterwards, like the other per-section logs.
                loc = Path.Combine(m_sWorkingDir, "05_Crosssection_convert.log");
                if (ID == 0 && File.Exists(loc))
                {
                    File.Delete(loc);
                }
                writer = new StreamWriter(loc, true
                    , Encoding.GetEncoding("shift_jis"));

                for (int i = 0; i < y.Length; i++)
                {
                    // The last points marked 1 and 4 win if a panel number repeats.
                    if (panel[i] == 1) start = i;
                    if (panel[i] == 4) end = i;
                }

                if (start == -1 || end == -1)
                {
                    writer.WriteLine("【エラー】：" + N0 + "の断面" + N1 + "にパネル番号が設定されていません。");
                    writer.Close();
                    return -1;
                }
                else
                {
                    // When the two panels share a single point there is nothing to strip.
                    if (end != start)
                    {

                        int cut = 0;
                        for (int i = start + 1; i <= end; i++)
                        {
                            // A leading run of dead-water points moves the left end inward, and
                            // each moved-past point takes panel 1 so the new end keeps the
                            // left-end marker.
                            if (sisui[i] == 1)
                            {
                                // Example: with panel 1 at point 0 and Shisuiiki 1 at points 1 and
                                // 2, start moves to 2, a cut of 2 is logged, and points 1 and 2
                                // are marked as panel 1.
                                cut = cut + 1;

                                start = start + 1;

                                panel[i] = 1;
                            }
                            else
                            {

                                if (cut > 0)
                                {
                                    loc = "[" + N0 + " " + N1 + "]:横断面の左岸側死水域を" + cut + "測点カットしました。";
                                    writer.WriteLine(loc);
                                }
                                break;
                            }
                        }

                        cut = 0;
                        // Same for the right end. Marking i - 1 as panel 4 keeps the marker on the
                        // new last point.
                        for (int i = end; i >= start + 1; i--)
                        {
                            // This loop tests the panel-4 point itself, while the left loop starts
                            // after the panel-1 point. It never goes below start + 1.
                            if (sisui[i] == 1)
                            {
                                cut = cut + 1;

                                end = end - 1;

                                panel[i - 1] = 4;
                            }
                            else
                            {
                                if (cut > 0)
                                {
                                    loc = "[" + N0 + " " + N1 + "]:横断面の右岸側死水域を" + cut + "測点カットしました。";
                                    writer.WriteLine(loc);
                                }
                                break;
                            }
                        }
                    }



                    // The first kept point is always the new left end.
                    num = 0;
                    this.ModelCalInfo.COMXYZ_XZ[num, ID] = x[start];
                    this.ModelCalInfo.COMXYZ_YZ[num, ID] = y[start];
                    this.ModelCalInfo.COMXYZ_SOD[num, ID] = sodo[start];
                    this.ModelCalInfo.COMXYZ_IFG[num, ID] = panel[start];

                    for (int i = start + 1; i <= end; i++)
                    {
                        // Points must not go backwards in x; Y_POS and the block search assume
                        // ascending x.
                        if (x[i] < x[i - 1])
                        {
                            throw new Exception("" + N0 + "の断面" + N1 + "のx座標が昇順に並んでいません（" + x[i - 1] + ", " + x[i] + ")。");
                        }
                        dx = Math.Abs(x[i] - this.ModelCalInfo.COMXYZ_XZ[num, ID]);
                        dy = Math.Abs(y[i] - this.ModelCalInfo.COMXYZ_YZ[num, ID]);

                        // Dedup compares with the last kept point, not the previous raw point.
                        // Example: x = 0, 0.0005 and 0.0012 with equal z keeps 0 and 0.0012.
                        if (dx >= gosa || dy >= gosa)
                        {
                            num = num + 1;
                            this.ModelCalInfo.COMXYZ_XZ[num, ID] = x[i];
                            this.ModelCalInfo.COMXYZ_YZ[num, ID] = y[i];
                            this.ModelCalInfo.COMXYZ_SOD[num, ID] = sodo[i];
                            this.ModelCalInfo.COMXYZ_IFG[num, ID] = panel[i];

                        }
                        // NDATA is written on each pass of this loop. When start equals end the
                        // loop does not run and NDATA keeps its previous value.
                        this.ModelCalInfo.COMXYZ_NDATA[ID] = num + 1;
                    }


                    // y.Length counts every raw point, including those outside the panels, so this
                    // message also appears when points were only trimmed at the ends.
                    if (y.Length != this.ModelCalInfo.COMXYZ_NDATA[ID])
                    {
                        loc = "[" + N0 + " " + N1 + "]:横断座標の近似点を圧縮しました。";
                        writer.Write(loc);
                        // Both counts are right-aligned in five columns.
                        writer.WriteLine(string.Format("{0,5:D} ==> {1,5:D}", y.Length, this.ModelCalInfo.COMXYZ_NDATA[ID]));
                    }

                    // num is the last index, so a count of more than 500 points is rejected.
                    // Insert_NNode later adds points without such a check.
                    if (num >= 500)
                    {
                        loc = "[" + N0 + " " + N1 + "]: 横断座標数が制限を越えています（" + this.ModelCalInfo.COMXYZ_NDATA[ID] + "）。MAX=" + 499;
                        writer.WriteLine(loc);

                        writer.Close();
                        return -3;

                    }

                    writer.Close();
                }

            }
            catch (Exception ex)
            {
                // Any exception in this method, including the x-order check above, ends up here:
                // its message goes to the log and the section is rejected with -3.
                if (writer != null)
                {
                    writer.WriteLine("【エラー】：" + ex.Message);
                    writer.Close();
                }
                return -3;
            }
            return 0;
        }
        
        private void Log_CROSSSECTION_COMP(int ID)
        {
            // Deleted at section 0 and appended afterwards, so it holds the compressed points of
            // every section.
            string path = Path.Combine(m_sWorkingDir, "04_Crosssection_convert.csv");
            if (ID == 0 && File.Exists(path))
            {
                File.Delete(path);
            }
            StreamWriter writer = new StreamWriter(path, true
                 , Encoding.GetEncoding("shift_jis"));
            writer.WriteLine("[start]");
            String name = this.ModelCalInfo.COMDAN_RIVR[ID];
            String topo = this.ModelCalInfo.COMDAN_TOPO[ID];
            String dan = this.ModelCalInfo.COMDAN_ID[ID];

            writer.WriteLine("" + name + "," + topo + "," + dan);

            // Written right after Comp_XY and before Div_ROUGHNESS inserts tree-edge nodes, so
            // these are the points before any insertion.
            int ndata = this.ModelCalInfo.COMXYZ_NDATA[ID];
            for (int i = 0; i < ndata; i++)
            {
                writer.WriteLine("" + this.ModelCalInfo.COMXYZ_XZ[i, ID] + "," +
                                this.ModelCalInfo.COMXYZ_YZ[i, ID] + "," +
                                this.ModelCalInfo.COMXYZ_IFG[i, ID] + "," +
                                this.ModelCalInfo.COMXYZ_SOD[i, ID]);
            }
            writer.WriteLine("[end]");
            writer.Close();
        }

        /// <summary>
        /// Builds the tree groups for a section from consecutive survey points with a positive
        /// vegetation height. A new group starts where height or density text changes. Density 1
        /// groups are shortened by the discount rate, groups less than 1 m apart are merged, and
        /// each group's edges are moved to where its crown elevation crosses the bed.
        /// </summary>
        private void Set_TREE(int ID)
        {
            CrossFileSection currentSection = this.inputFiles.crossFile.sections[ID];
            CrossFileRecord prifou = null, firstn = null;

            double waribiki;

            // The rate is read from the first record of the river this section belongs to, so one
            // rate applies to the whole river. Text that does not parse gives 0, which means no
            // shortening.
            double.TryParse(currentSection.getThroughRecord().section.records[0].WaribikiRitsuSo, out waribiki); /* --> 09 */
            if (waribiki < 0.0)
            {
                throw new Exception("割引率に負の値が設定されています。" + currentSection.getThroughRecord().section.records[0].RiverName);
            }
            // The discount is in percent of the group length. Example: 20 gives len_val = 0.8, so
            // a 50 m group keeps 40 m.
            double len_val = 1.0 - 0.01 * waribiki; // 区間長に対する割合。
            // lb and rb are the ends of the compressed section, used to decide whether a group
            // touches an end.
            double lb = this.ModelCalInfo.COMXYZ_XZ[0, ID];
            double rb = this.ModelCalInfo.COMXYZ_XZ[this.ModelCalInfo.COMXYZ_NDATA[ID] - 1, ID];

            List<double> x = new List<double>();
            List<double> lx = new List<double>();
            List<double> rx = new List<double>();
            List<double> hei = new List<double>();
            List<int> den = new List<int>();
            List<double> wid = new List<double>();

            double lxx, rxx, hee;

            #region zandansyoori
            // Groups are built from the raw records, not from the compressed points, so points
            // outside panels 1 to 4 can still contribute a group.
            for (int num = 0; num < currentSection.records.Count; num++)
            {
                CrossFileRecord current = currentSection.records[num];

                bool at_tree;

                // These two columns must be empty on every point; any text in them throws and
                // stops Initialize.
                if (current.EdashitaLength.Length > 0)
                {
                    throw new Exception("枝下長さは使用しませんが指定されています。 河川名: " + current.section.RiverName + " 断面ID: " + current.section.DanmenId);
                }
                if (current.KiType.Length > 0)
                {
                    throw new Exception("樹タイプは使用しませんが指定されています。 河川名: " + current.section.RiverName + " 断面ID: " + current.section.DanmenId);
                }

                at_tree = false;
                // A blank height means no trees at that point, while a height that is not a number
                // throws.
                if (current.ShokuseiHeight.Length > 0)
                {
                    double shoku;
                    if (!double.TryParse(current.ShokuseiHeight, out shoku))
                    {
                        throw new Exception("植生高さの値が不正です。 河川名: " + current.section.RiverName + " 断面ID: " + current.section.DanmenId);
                    }
                    if (shoku > 0.0)
                    {
                        // Density must be blank, "0", "1" or "2"; a blank density later parses as
                        // 0.
                        if (current.ShokuseiDensity.Length > 0 && !"0".Equals(current.ShokuseiDensity) && !"1".Equals(current.ShokuseiDensity) && !"2".Equals(current.ShokuseiDensity))
                        {
                            throw new Exception("植生密度の値が不正です。 河川名: " + current.section.RiverName + " 断面ID: " + current.section.DanmenId);
                        }
                        at_tree = true;
                    }
                }

                if (at_tree)
                {
                    if (prifou == null)
                    {
                        // A group's left edge is the last point before the first tree point, so it
                        // spans from the previous point.
                        firstn = currentSection.records[0 < num ? num - 1 : 0];

                        // prifou is the point that opened the current run of equal height and
                        // density.
                        prifou = current;
                    }
                    else
                    {
                        // Texts are compared, so "2" and "2.0" count as different heights and
                        // start a new group.
                        bool fff = current.ShokuseiHeight.Equals(prifou.ShokuseiHeight) && current.ShokuseiDensity.Equals(prifou.ShokuseiDensity);

                        if (!fff)
                        {
                            double lxx0, rxx0, hee0;
                            int den0;

                            double.TryParse(firstn.X, out lxx0);
                            // The closed group ends at the previous point and the new group starts
                            // at that same point, so the two touch. The 1 m merge below joins them
                            // unless density-1 shortening has opened a wider gap.
                            double.TryParse(currentSection.records[num - 1].X, out rxx0);
                            double.TryParse(currentSection.records[num - 1].ShokuseiHeight, out hee0);
                            int.TryParse(currentSection.records[num - 1].ShokuseiDensity, out den0);

                            lx.Add(lxx0);
                            rx.Add(rxx0);
                            hei.Add(hee0);
                            den.Add(den0);

                            firstn = currentSection.records[0 < num ? num - 1 : 0];
                            prifou = current;
                        }
                    }
                }
                else
                {
                    // A non-tree point closes the group at the last tree point, while the left
                    // edge sits one point before the first tree point.
                    if (prifou != null)
                    {
                        int den0;

                        double.TryParse(firstn.X, out lxx);
                        double.TryParse(currentSection.records[num - 1].X, out rxx);
                        double.TryParse(currentSection.records[num - 1].ShokuseiHeight, out hee);
                        int.TryParse(currentSection.records[num - 1].ShokuseiDensity, out den0);

                        lx.Add(lxx);
                        rx.Add(rxx);
                        hei.Add(hee);
                        den.Add(den0);
                        firstn = null;
                        prifou = null;
                    }
                }
            }
            // A group still open at the last record ends at that record.
            if (prifou != null)
            {
                double lxx0, rxx0, hee0;
                int den0;

                double.TryParse(firstn.X, out lxx0);
                double.TryParse(currentSection.records[currentSection.records.Count - 1].X, out rxx0);
                double.TryParse(currentSection.records[currentSection.records.Count - 1].ShokuseiHeight, out hee0);
                int.TryParse(currentSection.records[currentSection.records.Count - 1].ShokuseiDensity, out den0);
                
                lx.Add(lxx0);
                rx.Add(rxx0);
                hei.Add(hee0);
                den.Add(den0);
            }
            #endregion

            #region dankatodankaomiyou
            for (int m = 0; m < lx.Count; m++)
            {
                // Only density 1 is shortened. A group at a section end keeps that end and shrinks
                // from the other side; an inner group shrinks equally about its centre.
                if (den[m] != 1)
                {
                    // Groups with density 0, 2 or blank keep their full span.
                    x.Add(0.5 * (lx[m] + rx[m]));
                    wid.Add(rx[m] - lx[m]);
                }
                else
                {
                    if (lx[m] <= lb)
                    {
                        lx[m] = lb;
                        // Example for a group at the left end: lx 0, rx 50 and len_val 0.8 give rx
                        // = 40 while lx stays 0.
                        rx[m] = len_val * (rx[m] - lx[m]) + lx[m];
                        x.Add(0.5 * (lx[m] + rx[m]));
                        wid.Add(rx[m] - lx[m]);
                    }
                    else if (rx[m] >= rb)
                    {
                        rx[m] = rb;
                        lx[m] = rx[m] - len_val * (rx[m] - lx[m]);
                        x.Add(0.5 * (lx[m] + rx[m]));
                        wid.Add(rx[m] - lx[m]);
                    }
                    else
                    {
                        x.Add(0.5 * (lx[m] + rx[m]));
                        wid.Add(len_val * (rx[m] - lx[m]));
                        // wid[m] is read right after it was added, which relies on x and wid
                        // holding exactly one entry per group, in order.
                        lx[m] = x[m] - 0.5 * wid[m];
                        rx[m] = x[m] + 0.5 * wid[m];
                    }
                }
            }
            #endregion
            int lqq = x.Count;

            #region zandanwomiru
            for (int m = 0; m < lqq - 1; m++)
            { /* m は左から数えた樹木群のカウント */
                double len = 1.0;

                // Groups with a gap of 1 m or less are merged. The height of the wider one is kept
                // and the right neighbour is removed. den is not trimmed together with the others,
                // so its entries stop lining up with the merged lists; it is not read after this
                // point.
                if (Math.Abs(lx[m + 1] - rx[m]) <= len)
                {
                    // Example: [0, 10] and [10.5, 20] merge into [0, 20], with centre 10 and width
                    // 20. The first group is wider (10 against 9.5), so its height is kept. m--
                    // then tests the merged group against the next one.
                    hei[m] = hei[wid[m] > wid[m + 1] ? m : m + 1];
                    rx[m] = rx[m + 1];
                    x[m] = 0.5 * (lx[m] + rx[m]);
                    wid[m] = rx[m] - lx[m];
                    lx.RemoveAt(m + 1);
                    rx.RemoveAt(m + 1);
                    x.RemoveAt(m + 1);
                    wid.RemoveAt(m + 1);
                    hei.RemoveAt(m + 1);
                    m--;
                    lqq--;
                }
            }
            #endregion

            // One array per section, replacing any left from a previous initialisation.
            this.ModelCalInfo.COMTDB_TXX[ID] = new double[x.Count];
            for (int j = 0; j < x.Count; j++)
            {
                this.ModelCalInfo.COMTDB_TXX[ID][j] = x[j];
            }

            this.ModelCalInfo.COMTDB_TXL[ID] = new double[lx.Count];
            for (int j = 0; j < lx.Count; j++)
            {
                this.ModelCalInfo.COMTDB_TXL[ID][j] = lx[j];
            }
            this.ModelCalInfo.COMTDB_TXR[ID] = new double[rx.Count];
            for (int j = 0; j < rx.Count; j++)
            {
                this.ModelCalInfo.COMTDB_TXR[ID][j] = rx[j];
            }
            this.ModelCalInfo.COMTDB_TWW[ID] = new double[wid.Count];
            for (int j = 0; j < wid.Count; j++)
            {
                this.ModelCalInfo.COMTDB_TWW[ID][j] = wid[j];
            }
            this.ModelCalInfo.COMTDB_THH[ID] = new double[hei.Count];
            for (int j = 0; j < hei.Count; j++)
            {
                this.ModelCalInfo.COMTDB_THH[ID][j] = hei[j];
            }
            this.ModelCalInfo.COMTDB_TTH[ID] = new double[x.Count];
            for (int j = 0; j < x.Count; j++)
            {
                // Crown elevation = tree height + bed elevation at the group centre. Y_POS returns
                // -999 outside the section.
                this.ModelCalInfo.COMTDB_TTH[ID][j] = hei[j] + Y_POS(ref this.ModelCalInfo.COMXYZ_XZ, ref this.ModelCalInfo.COMXYZ_YZ, this.ModelCalInfo.COMXYZ_NDATA[ID], x[j], ID);
            }

            for (int j = 0; j < this.ModelCalInfo.COMTDB_TXX[ID].Length; j++)
            {
                double xcl, xcr;
                Tree_CROSS(ref this.ModelCalInfo.COMXYZ_XZ, ref this.ModelCalInfo.COMXYZ_YZ, this.ModelCalInfo.COMXYZ_NDATA[ID], lx[j], rx[j], this.ModelCalInfo.COMTDB_TTH[ID][j],
                  out xcl, out xcr, ID);
                // Tree_CROSS returns -999 for an edge that has no crossing inside the group, and
                // that edge then stays where it was.
                if (xcl != -999)
                {
                    this.ModelCalInfo.COMTDB_TXL[ID][j] = xcl;
                }

                if (xcr != -999)
                {
                    this.ModelCalInfo.COMTDB_TXR[ID][j] = xcr;
                }

                // Only the edges and centre move here. COMTDB_TWW keeps the width from before the
                // move, and HARP_HWL reads that width for tree blocks.
                this.ModelCalInfo.COMTDB_TXX[ID][j] = 0.5 * (this.ModelCalInfo.COMTDB_TXL[ID][j] + this.ModelCalInfo.COMTDB_TXR[ID][j]);
            }
        }
        /// <summary>
        /// Linear interpolation of bed elevation at X over the first segment that contains it.
        /// Points at equal x return the left elevation; an X outside all segments returns -999.
        /// </summary>
        private double Y_POS(ref double[,] XX, ref double[,] YY, int NDATA, double X, int ID)
        {
            double GN, D;
            double Z = 0.0;
            double NOT_EXIST = -999.0;

            for (int J = 1; J < NDATA; J++)
            {
                // GN is zero or positive exactly when X lies between the two nodes, ends included.
                // Example: nodes at x = 2 and 6 with z = 10 and 14, and X = 3, give GN = 3 * 1, D
                // = 0.25 and Z = 11.
                GN = (XX[J, ID] - X) * (X - XX[J - 1, ID]);
                if (GN >= 0)
                {
                    if (XX[J, ID] - XX[J - 1, ID] == 0.0)
                    {
                        Z = YY[J - 1, ID];
                    }
                    else
                    {
                        D = (X - XX[J - 1, ID]) / (XX[J, ID] - XX[J - 1, ID]);

                        Z = YY[J - 1, ID] + (YY[J, ID] - YY[J - 1, ID]) * D;
                    }
                    return Z;
                }
            }

            return NOT_EXIST;
        }

        /// <summary>
        /// Finds where the bed profile crosses level HH strictly inside (XS, XE). A crossing left
        /// of the midpoint sets XCL and one right of it sets XCR; the last such crossing on each
        /// side is kept.
        /// </summary>
        private void Tree_CROSS(ref double[,] XZ, ref double[,] YZ, int NDATA, double XS, double XE, double HH,
  out double XCL, out double XCR, int ID)
        {
            double GN, D, XC;
            int J;

            double eps = 0.0;
            double XMID = 0.5 * (XS + XE);
            XCL = -999;
            XCR = -999;
            for (J = 1; J < NDATA; J++)
            {

                // A crossing needs the two nodes strictly on opposite sides of HH. A node exactly
                // at HH gives GN = 0 and is not counted.
                GN = (YZ[J, ID] - HH) * (HH - YZ[J - 1, ID]);
                if (GN > eps)
                {
                    D = (HH - YZ[J - 1, ID]) / (YZ[J, ID] - YZ[J - 1, ID]);
                    // Example: nodes at x 10 and 14 with z 8 and 12, and HH 9, give D = 0.25 and
                    // XC = 11.
                    XC = XZ[J - 1, ID] + (XZ[J, ID] - XZ[J - 1, ID]) * D;

                    // Crossings on or outside the group's edges are ignored.
                    GN = (XE - XC) * (XC - XS);

                    if (GN > 0.0)
                    {
                        if (XC < XMID)
                        {
                            XCL = XC;
                        }
                        else
                        {
                            XCR = XC;
                        }
                    }
                }
            }
            return;
        }

        private void Log_TREESET(int ID)
        {
            StreamWriter writer;
            string path = Path.Combine(m_sWorkingDir, "02_Tree.csv");
            // The first section writes the header before its rows.
            if (ID == 0)
            {
                // File.Delete does not throw when the file is absent, so no existence check is
                // needed.
                File.Delete(path);
                writer = new StreamWriter(path, false
                     , Encoding.GetEncoding("shift_jis"));
                writer.WriteLine("[樹木諸元]");

                writer.WriteLine("断面インデックス,河川名,断面ID,樹木群左端座標,樹木群中心座標,樹木群右端座標,樹木群幅,樹高,樹冠標高");
                writer.Close();
            }
            {
                // Rows for every section, section 0 included, are appended after the header.
                writer = new StreamWriter(path, true
                     , Encoding.GetEncoding("shift_jis"));
                for (int i = 0; i < this.ModelCalInfo.COMTDB_TXX[ID].Length; i++)
                {
                    writer.WriteLine("" + ID + "," + this.ModelCalInfo.COMDAN_RIVR[ID] + "," + this.ModelCalInfo.COMDAN_ID[ID] + "," +
                        this.ModelCalInfo.COMTDB_TXL[ID][i] + "," + this.ModelCalInfo.COMTDB_TXX[ID][i] + "," + this.ModelCalInfo.COMTDB_TXR[ID][i] + "," +
                        this.ModelCalInfo.COMTDB_TWW[ID][i] + "," + this.ModelCalInfo.COMTDB_THH[ID][i] + "," + this.ModelCalInfo.COMTDB_TTH[ID][i]);
                }
                writer.Close();
            }
        }

        /// <summary>
        /// Splits a section into roughness blocks. First it inserts nodes at every tree-group edge.
        /// Then it records a block boundary (IDX = right-hand node index) wherever bed roughness
        /// changes and at each tree-group edge. Tree blocks get roughness COMFFF_TSD and ISTREE =
        /// true. The last block always ends at the last node.
        /// </summary>
        private void Div_ROUGHNESS(int ID)
        {
            List<double> fnn = new List<double>();
            List<int> idx = new List<int>();
            List<bool> istree = new List<bool>();

            // Edges are inserted group by group, left edge then right edge, scanning the segments
            // by index.
            for (int i = 0; i < this.ModelCalInfo.COMTDB_TXX[ID].Length; i++)
            {
                // The bound is read again on each pass, so nodes inserted during the scan extend
                // it.
                for (int j = 0; j < this.ModelCalInfo.COMXYZ_NDATA[ID] - 1; j++)
                {
                    double x0 = this.ModelCalInfo.COMTDB_TXL[ID][i];

                    double xt0 = (x0 - this.ModelCalInfo.COMXYZ_XZ[j, ID]) * (this.ModelCalInfo.COMXYZ_XZ[j + 1, ID] - x0);
                    if (xt0 > 0)
                    {
                        // Inserting shifts later nodes right, and the loop keeps scanning by
                        // index. An edge is inserted only where it falls strictly inside a
                        // segment, so an edge already on a node adds nothing.
                        Insert_NNode(x0, j + 1, ID);
                    }

                    // The right edge is tested on the same segment index after a possible
                    // left-edge insert, so it sees the segment that insert has just shortened.
                    double x1 = this.ModelCalInfo.COMTDB_TXR[ID][i];
                    double xt1 = (x1 - this.ModelCalInfo.COMXYZ_XZ[j, ID]) * (this.ModelCalInfo.COMXYZ_XZ[j + 1, ID] - x1);
                    if (xt1 > 0)
                    {
                        Insert_NNode(x1, j + 1, ID);
                    }
                }
            }

            // insyuk is true while the scan is inside tree group ktdb, jissyuk becomes true once
            // the last group has closed, and ktdb indexes the group being scanned for.
            bool insyuk = false;
            bool jissyuk = false;
            int ktdb = 0;

            // Node j is compared with node j + 1. Nodes 0 and NDATA - 1 never start the
            // comparison, and the final boundary is added after the loop.
            for (int j = 1; j < this.ModelCalInfo.COMXYZ_NDATA[ID] - 1; j++)
            {
                if (this.ModelCalInfo.COMTDB_TXX[ID].Length != 0)
                {
                    if (!jissyuk)
                    {
                        // The test is inclusive: a node on either edge counts as inside the group.
                        if (this.ModelCalInfo.COMXYZ_XZ[j, ID] >= this.ModelCalInfo.COMTDB_TXL[ID][ktdb] && this.ModelCalInfo.COMXYZ_XZ[j, ID] <= this.ModelCalInfo.COMTDB_TXR[ID][ktdb])
                        {
                            insyuk = true;
                        }
                        else
                        {
                            insyuk = false;
                        }
                        if (!insyuk)
                        {
                            if (this.ModelCalInfo.COMXYZ_XZ[j, ID] <= this.ModelCalInfo.COMTDB_TXL[ID][ktdb] && this.ModelCalInfo.COMXYZ_XZ[j + 1, ID] >= this.ModelCalInfo.COMTDB_TXL[ID][ktdb])
                            {
                                // A left edge between j and j + 1 ends the bed block at node j +
                                // 1, normally the inserted edge node itself, with that node's
                                // roughness.
                                idx.Add(j + 1);
                                fnn.Add(this.ModelCalInfo.COMXYZ_SOD[j + 1, ID]);
                                istree.Add(false);
                                insyuk = true;
                            }
                        }
                        else
                        {
                            if (this.ModelCalInfo.COMXYZ_XZ[j, ID] <= this.ModelCalInfo.COMTDB_TXR[ID][ktdb] && this.ModelCalInfo.COMXYZ_XZ[j + 1, ID] >= this.ModelCalInfo.COMTDB_TXR[ID][ktdb])
                            {
                                // A right edge ends a tree block at node j + 1 with the tree
                                // roughness. ktdb then moves to the next group, or jissyuk stops
                                // group handling after the last one.
                                idx.Add(j + 1);
                                fnn.Add(this.ModelCalInfo.COMFFF_TSD);
                                istree.Add(true);
                                insyuk = false;
                                if (ktdb >= this.ModelCalInfo.COMTDB_TXX[ID].Length - 1)
                                {
                                    jissyuk = true;
                                }
                                else
                                {
                                    ktdb = ktdb + 1;
                                }
                                // continue skips the roughness-change test for this node, so the
                                // tree boundary is not recorded twice.
                                continue;
                            }
                        }

                    }
                    if (!insyuk)
                    {
                        if (this.ModelCalInfo.COMXYZ_SOD[j, ID] != this.ModelCalInfo.COMXYZ_SOD[j + 1, ID])
                        {
                            // Example: roughness 0.03 at nodes 1 and 2 and 0.04 at node 3 adds
                            // boundary 2 with roughness 0.03, so the block ending at node 2 keeps
                            // its own value.
                            idx.Add(j);
                            fnn.Add(this.ModelCalInfo.COMXYZ_SOD[j, ID]);
                            istree.Add(false);
                        }
                    }
                }
                else
                {
                    if (this.ModelCalInfo.COMXYZ_SOD[j, ID] != this.ModelCalInfo.COMXYZ_SOD[j + 1, ID])
                    {
                        idx.Add(j);
                        fnn.Add(this.ModelCalInfo.COMXYZ_SOD[j, ID]);
                        istree.Add(false);
                    }
                }
            }
            // The last block always ends at the last node and takes that node's roughness.
            idx.Add(this.ModelCalInfo.COMXYZ_NDATA[ID] - 1);
            fnn.Add(this.ModelCalInfo.COMXYZ_SOD[this.ModelCalInfo.COMXYZ_NDATA[ID] - 1, ID]);

            if (this.ModelCalInfo.COMTDB_TXX[ID].Length == 0)
            {
                istree.Add(false);
            }
            else if (this.ModelCalInfo.COMTDB_TXR[ID][this.ModelCalInfo.COMTDB_TXR[ID].Length - 1] >= this.ModelCalInfo.COMXYZ_XZ[this.ModelCalInfo.COMXYZ_NDATA[ID] - 1, ID])
            {
                // The final block counts as a tree block only when the last group reaches the
                // section's right end.
                istree.Add(true);
            }
            else
            {
                istree.Add(false);
            }
            // Equal consecutive boundaries would make an empty block, so the duplicate is dropped.
            // After a removal the next pair is not rechecked.
            if (idx.Count > 1)
            {
                for (int i = 0; i < idx.Count - 1; i++)
                {
                    if (idx[i] == idx[i + 1])
                    {
                        idx.RemoveAt(i + 1);
                        fnn.RemoveAt(i + 1);
                        istree.RemoveAt(i + 1);
                    }
                }
            }

            this.ModelCalInfo.COSODO_FNN[ID] = new double[fnn.Count];
            for (int i = 0; i < fnn.Count; i++)
            {
                this.ModelCalInfo.COSODO_FNN[ID][i] = fnn[i];
            }
            this.ModelCalInfo.COSODO_IDX[ID] = new int[idx.Count];
            for (int i = 0; i < idx.Count; i++)
            {
                this.ModelCalInfo.COSODO_IDX[ID][i] = idx[i];
            }
            this.ModelCalInfo.COSODO_ISTREE[ID] = new bool[istree.Count];
            for (int i = 0; i < istree.Count; i++)
            {
                this.ModelCalInfo.COSODO_ISTREE[ID][i] = istree[i];
            }

            this.ModelCalInfo.COSODO_THH[ID] = new double[istree.Count];
            this.ModelCalInfo.COSODO_TTH[ID] = new double[istree.Count];
            this.ModelCalInfo.COSODO_BW[ID] = new double[istree.Count];

            // Tree blocks take the tree groups in order, so the n-th tree block is paired with
            // group n.
            int ktreee = 0;
            for (int j = 0; j < istree.Count; j++)
            {
                if (!this.ModelCalInfo.COSODO_ISTREE[ID][j])
                {
                    // -999 marks the tree fields of a bed block.
                    this.ModelCalInfo.COSODO_THH[ID][j] = -999;
                    this.ModelCalInfo.COSODO_TTH[ID][j] = -999;
                    this.ModelCalInfo.COSODO_BW[ID][j] = -999;
                }
                else
                {
                    // THH and TTH are stored swapped relative to the COMTDB names: COSODO_THH
                    // holds crown elevation and COSODO_TTH holds tree height, and Set_SSSF and
                    // File_RESULT read them that way.
                    this.ModelCalInfo.COSODO_THH[ID][j] = this.ModelCalInfo.COMTDB_TTH[ID][ktreee];
                    this.ModelCalInfo.COSODO_TTH[ID][j] = this.ModelCalInfo.COMTDB_THH[ID][ktreee];
                    this.ModelCalInfo.COSODO_BW[ID][j] = this.ModelCalInfo.COMTDB_TWW[ID][ktreee];
                    ktreee++;
                }
            }

            // NBUN, the block count, bounds every per-block loop in the solver.
            this.ModelCalInfo.COMHAR_NBUN[ID] = this.ModelCalInfo.COSODO_IDX[ID].Length;
        }

        /// <summary>
        /// Inserts node x before index n in section ID. z is interpolated from the existing profile
        /// and roughness is copied from the left neighbour. The panel flag at n keeps the value it
        /// had before the shift.
        /// </summary>
        private void Insert_NNode(double x, int n, int ID)
        {
            int num = this.ModelCalInfo.COMXYZ_NDATA[ID];

            // z is interpolated before the shift, so it comes from the two original nodes on
            // either side of x.
            double y = Y_POS(ref this.ModelCalInfo.COMXYZ_XZ, ref this.ModelCalInfo.COMXYZ_YZ, num, x, ID);
            // The shift starts at the end and works downward, so each node is copied before it is
            // overwritten. The arrays must have room for num + 1 points.
            for (int i = num; i > n; i--)
            {
                this.ModelCalInfo.COMXYZ_XZ[i, ID] = this.ModelCalInfo.COMXYZ_XZ[i - 1, ID];
                this.ModelCalInfo.COMXYZ_YZ[i, ID] = this.ModelCalInfo.COMXYZ_YZ[i - 1, ID];
                this.ModelCalInfo.COMXYZ_SOD[i, ID] = this.ModelCalInfo.COMXYZ_SOD[i - 1, ID];
                this.ModelCalInfo.COMXYZ_IFG[i, ID] = this.ModelCalInfo.COMXYZ_IFG[i - 1, ID];
            }
            this.ModelCalInfo.COMXYZ_XZ[n, ID] = x;
            this.ModelCalInfo.COMXYZ_YZ[n, ID] = y;
            // The new node takes the roughness of its left neighbour, so the segment it splits
            // keeps one roughness on both halves.
            this.ModelCalInfo.COMXYZ_SOD[n, ID] = this.ModelCalInfo.COMXYZ_SOD[n - 1, ID];
            this.ModelCalInfo.COMXYZ_NDATA[ID]++;
        }

        private void Log_ROUGHNESSDIV(int ID)
        {
            string path = Path.Combine(m_sWorkingDir, "06_Crosssection_block.csv");
            if (ID == 0 && File.Exists(path))
            {
                File.Delete(path);
            }
            StreamWriter writer = new StreamWriter(path, true
                 , Encoding.GetEncoding("shift_jis"));
            writer.WriteLine("[断面分割毎の諸元]");
            // The point count here includes the nodes inserted at tree edges.
            writer.WriteLine("" + this.ModelCalInfo.COMDAN_RIVR[ID] + " " + this.ModelCalInfo.COMDAN_ID[ID] + ",測点数（" + this.ModelCalInfo.COMXYZ_NDATA[ID] + "）");
            writer.Write("測点インデックス（右側）,");
            for (int i = 0; i < this.ModelCalInfo.COSODO_IDX[ID].Length; i++)
            {
                writer.Write(this.ModelCalInfo.COSODO_IDX[ID][i] + ",");
            }
            writer.WriteLine();
            writer.Write("粗度,");
            for (int i = 0; i < this.ModelCalInfo.COSODO_IDX[ID].Length; i++)
            {
                writer.Write(this.ModelCalInfo.COSODO_FNN[ID][i] + ",");
            }
            writer.WriteLine();
            writer.Write("測点座標（右側）,");
            for (int i = 0; i < this.ModelCalInfo.COSODO_IDX[ID].Length; i++)
            {
                // The x of each block's right-hand node.
                writer.Write(this.ModelCalInfo.COMXYZ_XZ[this.ModelCalInfo.COSODO_IDX[ID][i], ID] + ",");
            }
            writer.WriteLine();
            writer.Write("ISTREE,");
            for (int i = 0; i < this.ModelCalInfo.COSODO_IDX[ID].Length; i++)
            {
                writer.Write(this.ModelCalInfo.COSODO_ISTREE[ID][i] + ",");
            }
            writer.WriteLine();
            // COSODO_THH holds the crown elevation and COSODO_TTH the tree height.
            writer.Write("樹冠標高,");
            for (int i = 0; i < this.ModelCalInfo.COSODO_IDX[ID].Length; i++)
            {
                writer.Write(this.ModelCalInfo.COSODO_THH[ID][i] + ",");
            }
            writer.WriteLine();
            writer.Write("樹木群樹高,");
            for (int i = 0; i < this.ModelCalInfo.COSODO_IDX[ID].Length; i++)
            {
                writer.Write(this.ModelCalInfo.COSODO_TTH[ID][i] + ",");
            }
            writer.WriteLine();
            writer.Write("樹木群幅,");
            for (int i = 0; i < this.ModelCalInfo.COSODO_IDX[ID].Length; i++)
            {
                writer.Write(this.ModelCalInfo.COSODO_BW[ID][i].ToString("0.000") + ",");
            }
            writer.WriteLine();
            writer.WriteLine();
            writer.Close();
        }

        /// <summary>
        /// Tabulates area, radius, perimeter and width per block for each of the 70 levels, for the
        /// log only. The solver calls HARP_HWL directly at the actual level.
        /// </summary>
        private void Set_HARS(int ID)
        {
            // GMIN starts at node 0 and ends as the lowest bed elevation in the section.
            double GMIN = this.ModelCalInfo.COMXYZ_YZ[0, ID];

            for (int j = 0; j < this.ModelCalInfo.COMXYZ_NDATA[ID]; j++)
            {
                GMIN = Math.Min(GMIN, this.ModelCalInfo.COMXYZ_YZ[j, ID]);
            }

            // 70 tabulated levels at 0.5 m steps from the lowest bed point cover GMIN .. GMIN +
            // 34.5 m. HH[0] and HH[69] are later used as the lower and upper bounds of the level
            // search.
            for (int k = 0; k < 70; k++)
            {
                this.ModelCalInfo.COMHAR_HH[k, ID] = GMIN + 0.5 * k;
            }

            double AA, RR, SS, BL;
            for (int i = 0; i < this.ModelCalInfo.COSODO_IDX[ID].Length; i++)
            {
                for (int k = 0; k < 70; k++)
                {
                    // The tables are indexed by level k, block i and section ID, and only
                    // Log_HARSSET reads them.
                    HARP_HWL(ID, i, this.ModelCalInfo.COMHAR_HH[k, ID], out AA, out RR, out SS, out BL);
                    this.ModelCalInfo.COMHAR_AA[k, i, ID] = AA;
                    this.ModelCalInfo.COMHAR_RR[k, i, ID] = RR;
                    this.ModelCalInfo.COMHAR_SS[k, i, ID] = SS;
                    this.ModelCalInfo.COMHAR_BL[k, i, ID] = BL;
                }
            }
        }

        /// <summary>
        /// Hydraulic properties of one roughness block IB at level HWL. The block spans survey
        /// nodes IDX[IB-1]..IDX[IB], and block 0 starts at node 0. Outputs, in order: area,
        /// hydraulic radius, wetted perimeter, water-surface width. Callers pass these out
        /// parameters in different orders, so check which slot each caller reads.
        /// </summary>
        private void HARP_HWL(int ID, int IB, double HWL, out double AAA, out double RRR, out double SSS, out double WWW)
        {
            double YLI, YRI, YLJ, XBY, TXY, WET, WIDTH, SIN;
            int IBN, IBX;

            int ND_MAX;
            double GHWL;

            if (!this.ModelCalInfo.COSODO_ISTREE[ID][IB])
            {
                GHWL = 0.0;
                // A block starts at the previous block's right node, so neighbouring blocks share
                // that node.
                IBN = IB == 0 ? 0 : this.ModelCalInfo.COSODO_IDX[ID][IB - 1];
                IBX = this.ModelCalInfo.COSODO_IDX[ID][IB];

                ND_MAX = this.ModelCalInfo.COMXYZ_NDATA[ID];
                AAA = 0.0;
                SSS = 0.0;
                WWW = 0.0;
                RRR = 0.0;

                for (int k = IBN + 1; k <= IBX; k++)
                {
                    YLJ = this.ModelCalInfo.COMXYZ_YZ[k - 1, ID];
                    YRI = this.ModelCalInfo.COMXYZ_YZ[k, ID];
                    // YLI is the lower end of the segment, used only in the fully-submerged test
                    // below.
                    YLI = Math.Min(YLJ, YRI);

                    // GHWL > 0 only when HWL lies strictly between the two end elevations of the
                    // segment, so the segment is partly wet. The wet part is then a triangle, with
                    // its width taken on the low side.
                    GHWL = (YRI - HWL) * (HWL - YLJ);
                    if (GHWL > 0.0)
                    {
                        // Example: ends at z 10 and 12, 4 m apart, with HWL 11: TXY = 0.5, the
                        // water edge lies 2 m in, so WIDTH is 2, the depth 1, the area 1 and the
                        // wetted length sqrt(5) = 2.24.
                        TXY = (HWL - YLJ) / (YRI - YLJ);
                        GHWL = this.ModelCalInfo.COMXYZ_XZ[k - 1, ID] + (this.ModelCalInfo.COMXYZ_XZ[k, ID] - this.ModelCalInfo.COMXYZ_XZ[k - 1, ID]) * TXY;

                        if (YRI > YLJ)
                        {
                            WIDTH = GHWL - this.ModelCalInfo.COMXYZ_XZ[k - 1, ID];
                            XBY = HWL - YLJ;
                        }
                        else
                        {
                            WIDTH = this.ModelCalInfo.COMXYZ_XZ[k, ID] - GHWL;
                            XBY = HWL - YRI;
                        }
                        // Triangle area 0.5 * width * depth. The wetted length is the hypotenuse
                        // of the same triangle.
                        WET = WIDTH * XBY * 0.5;
                        SIN = Math.Sqrt(WIDTH * WIDTH + XBY * XBY);
                    }
                    else
                    {
                        // The segment is wholly submerged. Its area is a trapezoid with the mean
                        // depth of both ends; HWL equal to the lower end counts as dry.
                        if (HWL > YLI)
                        {
                            WIDTH = this.ModelCalInfo.COMXYZ_XZ[k, ID] - this.ModelCalInfo.COMXYZ_XZ[k - 1, ID];
                            SIN = Math.Sqrt(WIDTH * WIDTH + (YRI - YLJ) * (YRI - YLJ));
                            // Example: ends 2 m and 3 m below the water, 4 m apart, give (2 + 3) *
                            // 4 * 0.5 = 10 m2.
                            WET = (HWL - YLJ + (HWL - YRI)) * WIDTH * 0.5;
                        }
                        else
                        {
                            WIDTH = 0.0;
                            WET = 0.0;
                            SIN = 0.0;
                        }
                    }
                    // The widths add up to the block's surface width, and the wetted lengths to
                    // its perimeter.
                    AAA = AAA + WET;
                    SSS = SSS + SIN;
                    WWW = WWW + WIDTH;
                }
                if (AAA < 0.0) AAA = 0.0;
                if (SSS < 0.0) SSS = 0.0;
                if (WWW < 0.0) WWW = 0.0;

                // RRR stays 0 for a dry block, so callers that divide by R must check for a dry
                // block first.
                if (SSS > 0.0)
                {
                    RRR = AAA / SSS;
                }
            }
            else
            {
                IBN = IB == 0 ? 0 : this.ModelCalInfo.COSODO_IDX[ID][IB - 1];
                IBX = this.ModelCalInfo.COSODO_IDX[ID][IB];

                double x0 = this.ModelCalInfo.COMXYZ_XZ[IBN, ID], x1 = this.ModelCalInfo.COMXYZ_XZ[IBX, ID], he = 0.0;

                int index0 = 0;
                // The tree group whose centre lies strictly inside the block supplies the crown
                // and width. If none matches, index 0 is used with a crown of 0.0.
                for (int t = 0; t < this.ModelCalInfo.COMTDB_TTH[ID].Length; t++)
                {
                    if (x0 < this.ModelCalInfo.COMTDB_TXX[ID][t] && this.ModelCalInfo.COMTDB_TXX[ID][t] < x1)
                    {
                        he = this.ModelCalInfo.COMTDB_TTH[ID][t];
                        index0 = t;
                    }
                }

                WWW = this.ModelCalInfo.COMTDB_TWW[ID][index0];

                // A tree block carries water only above its crown: the area is width times depth
                // over the crown, and the wetted perimeter is that width. Example: width 10, crown
                // 11 and HWL 12 give A = 10, S = 10 and R = 1.
                if (HWL > he)
                {
                    AAA = WWW * (HWL - he);
                    SSS = WWW;
                    RRR = AAA / SSS;
                }
                else
                {
                    AAA = 0.0;
                    SSS = 0.0;
                    RRR = 0.0;
                    WWW = 0.0;
                }
            }
        }

        private void Log_HARSSET(int ID)
        {
            string path = Path.Combine(m_sWorkingDir, "07_HARSB.csv");
            if (ID == 0 && File.Exists(path))
            {
                File.Delete(path);
            }
            StreamWriter writer = new StreamWriter(path, true
                 , Encoding.GetEncoding("shift_jis"));
            writer.WriteLine("" + this.ModelCalInfo.COMDAN_RIVR[ID] + " " + this.ModelCalInfo.COMDAN_ID[ID]);

            // One group of five rows per block, each row holding the 70 tabulated levels.
            for (int j = 0; j < this.ModelCalInfo.COSODO_IDX[ID].Length; j++)
            {
                writer.WriteLine("分割断面N：," + j);
                writer.Write("水位H：,");
                for (int k = 0; k < 70; k++)
                {
                    writer.Write(this.ModelCalInfo.COMHAR_HH[k, ID] + ",");
                }
                writer.WriteLine();
                writer.Write("河積A：,");
                for (int k = 0; k < 70; k++)
                {
                    writer.Write(this.ModelCalInfo.COMHAR_AA[k, j, ID] + ",");
                }
                writer.WriteLine();
                writer.Write("径深R：,");
                for (int k = 0; k < 70; k++)
                {
                    writer.Write(this.ModelCalInfo.COMHAR_RR[k, j, ID] + ",");
                }
                writer.WriteLine();
                writer.Write("潤辺S：,");
                for (int k = 0; k < 70; k++)
                {
                    writer.Write(this.ModelCalInfo.COMHAR_SS[k, j, ID] + ",");
                }
                writer.WriteLine();
                writer.Write("水面幅B：,");
                for (int k = 0; k < 70; k++)
                {
                    writer.Write(this.ModelCalInfo.COMHAR_BL[k, j, ID] + ",");
                }
                writer.WriteLine();
                writer.WriteLine();
            }
            writer.WriteLine();
            writer.Close();
        }

        /// <summary>
        /// Bankfull level HHL is the lower of the panel 2 and 3 elevations, or, when either is
        /// missing, the lower of panels 1 and 4. The low-water channel width BBL is the total
        /// surface width at that level, and the mean bed is HHL - area / width. Example: width 50,
        /// area 100 at HHL 12 give a bed of 10.
        /// </summary>
        private void Set_LOWERCHANNEL(int ID)
        {
            // NOT_SET marks a panel level that was not found, so the tests below can tell a
            // missing panel from a real elevation.
            double NOT_SET = 9.9999999e6;
            double LEL = NOT_SET;
            double HRL = NOT_SET;
            double ERL = NOT_SET;
            double HLL = NOT_SET;

            string path = Path.Combine(m_sWorkingDir, "Err_LowerChannel.log");
            if (ID == 0 && File.Exists(path))
            {
                File.Delete(path);
            }

            int ND;
            double HHL;

            ND = this.ModelCalInfo.COMXYZ_NDATA[ID];
            for (int i = 0; i < ND; i++)
            {
                // The last point carrying each panel flag wins.
                if (this.ModelCalInfo.COMXYZ_IFG[i, ID] == 1)
                    LEL = this.ModelCalInfo.COMXYZ_YZ[i, ID]; // 左端11PA
                if (this.ModelCalInfo.COMXYZ_IFG[i, ID] == 2)
                    ERL = this.ModelCalInfo.COMXYZ_YZ[i, ID]; // 左端12P
                if (this.ModelCalInfo.COMXYZ_IFG[i, ID] == 3)
                    HLL = this.ModelCalInfo.COMXYZ_YZ[i, ID]; // 右端12P
                if (this.ModelCalInfo.COMXYZ_IFG[i, ID] == 4)
                    HRL = this.ModelCalInfo.COMXYZ_YZ[i, ID]; // 右端11PA
            }

            // Panels 2 and 3 take priority. Otherwise the two ends marked by panels 1 and 4 are
            // used.
            if (ERL != NOT_SET && HLL != NOT_SET)
                HHL = Math.Min(ERL, HLL);
            else
                HHL = Math.Min(LEL, HRL);

            this.ModelCalInfo.COMXYZ_HHL[ID] = HHL;

            int IBX;
            double AA, SS, WW, WWW = 0.0, SSS = 0.0;
            IBX = this.ModelCalInfo.COMHAR_NBUN[ID];
            HHL = this.ModelCalInfo.COMXYZ_HHL[ID];
            for (int i = 0; i < IBX; i++)
            {
                // The HARP_HWL slots here read area into AA and width into WW. WWW and SSS are
                // therefore total area and total width, despite their names.
                HARP_HWL(ID, i, HHL,
                  out AA, out SS, out SS, out WW);
                WWW = WWW + AA;
                SSS = SSS + WW;
            }
            // With no water at the bankfull level, BBL is 0 and COMXYZ_BED is left as it was; the
            // sandbar rise then uses that bed.
            if (SSS <= 0.0)
            {
                this.ModelCalInfo.COMXYZ_BBL[ID] = 0.0;
                string mes;

                using (StreamWriter sw = new StreamWriter(path, true, Encoding.GetEncoding("shift_jis")))
                {
                    mes = "" + this.ModelCalInfo.COMDAN_RIVR[ID] + " " + this.ModelCalInfo.COMDAN_ID[ID] + "において、低水路幅が設定されてません。";
                    sw.WriteLine(mes);
                    sw.Close();
                }
            }
            else
            {
                this.ModelCalInfo.COMXYZ_BBL[ID] = SSS;
                this.ModelCalInfo.COMXYZ_BED[ID] = HHL - WWW / SSS;
            }
        }

        private void Log_LOWERCHANNEL(int ID)
        {
            StreamWriter writer;
            string path = Path.Combine(m_sWorkingDir, "08_LowerChannel.csv");
            // The same: the header, then section 0's row.
            if (ID == 0)
            {
                // Opening with append set to false truncates the file, so no delete is needed
                // before the header.
                writer = new StreamWriter(path, false
                     , Encoding.GetEncoding("shift_jis"));
                writer.WriteLine("断面インデックス,河川名,断面ID,低水路幅,低水路満杯水位,低水路平均河床高");
                writer.Close();
            }
            {
                writer = new StreamWriter(path, true
                     , Encoding.GetEncoding("shift_jis"));
                writer.WriteLine("" + ID + "," + this.ModelCalInfo.COMDAN_RIVR[ID] + "," + this.ModelCalInfo.COMDAN_ID[ID] + "," +
                    this.ModelCalInfo.COMXYZ_BBL[ID] + "," + this.ModelCalInfo.COMXYZ_HHL[ID] + "," + this.ModelCalInfo.COMXYZ_BED[ID]);
                writer.Close();
            }
        }

        /// <summary>
        /// Marches each river upstream in index order. Section 0 takes the received downstream
        /// level. Each later section starts from its downstream neighbour IDL and is then corrected
        /// for junction loss (DH01) and bridge loss (DH02). Bend (DH03) and sandbar (DH04) rises
        /// are computed afterwards and only added in the output files, not fed back into the march.
        /// Rivers must be processed in order so a tributary's first section finds its main-stem
        /// neighbour already solved.
        /// </summary>
        private bool Calc_HWL()// 計算プロシジャ。
        {
            // 与えられた条件から、水深、水面幅、エネルギー勾配、摩擦速度、流速を求める。

            // 流速配分計算

            this.Set_QQ();

            // Set_QQ has just loaded this call's flows into COMCAL_QQ. Below, fs0 and fs1 hold the
            // target and trial levels, and term and hmin the upper bound of the search.
            double fs0, fs1, hmin, term;
            // gold receives the gradient from each Calc_UUU and is passed back in as the starting
            // gradient after a junction or bridge rise.
            double gold = 0.0, f0 = 0.0;
            double gold2 = 0.0;

            // 本川各支川
            double.TryParse(this.inputFiles.throughFile.sections[0].records[0].WaterLevel, out this.ModelCalInfo.COMCAL_CAL[0]);

            // bc, up and dw receive Calc_TERM outputs, but in a different slot order at each call,
            // so check each call before reading them.
            double bc = 0.0; double up=0; double dw=0; 
            for (int irn = 0; irn < this.ModelCalInfo.COMDAN_IRIV; irn++)
            {
                // Rivers are taken in index order, and each river's sections from its downstream
                // index ids up to ide.
                int ids = this.ModelCalInfo.COMDAN_IDS[irn], ide = this.ModelCalInfo.COMDAN_IDE[irn];
                // Search state passed to Chk_HH by reference. Chk_HH resets bedjam, hold and btodn
                // at the first trial of each section; bedjamhk changes only when a step is taken.
                double bedjam = 0;
                double hold = 0;
                double bedjamhk = 0;
                int btodn = 0;
                double dx = 0;

                int i_re = 0;
                // The mouth level comes from the received water level parsed into COMCAL_CAL[0]
                // above. If the string does not parse it is 0.
                double hmin0 = this.ModelCalInfo.COMCAL_CAL[ids];
                for (int ifrom = ids; ifrom <= ide; ifrom++)
                {
                    // Only the main stem's first section has flat index 0, so this branch runs
                    // once per call.
                    if (ifrom == 0)
                    {
                        // 最下流断面は勾配２倍制約です
                        fs1 = hmin0 + 0.5;

                        // Calc_GRAD(1, fs1) compares a trial level 0.5 m above the mouth at
                        // section 1 with the mouth level already held in COMCAL_CAL[0]. That gives
                        // a starting gradient before section 1 is solved, and it needs the network
                        // to have at least two sections.
                        f0 = this.Calc_GRAD(ifrom + 1, fs1);

                        // The mouth's velocity distribution is solved at the received level.
                        this.Calc_UUU(ifrom, hmin0, f0, out gold, out term);
                        // For section 0, Calc_FR2H keeps the level, so the received level stands
                        // even when the Froude number is capped.
                        this.Adjust_HH(ifrom, ref hmin0);
                    }
                    else
                    {
                        dx = this.ModelCalInfo.COMHAR_DX[ifrom];
                        // i_re is the downstream neighbour. For a tributary's first section it is
                        // the main-stem junction section.
                        i_re = this.ModelCalInfo.COMDAN_IDL[ifrom];
                        hmin0 = this.ModelCalInfo.COMCAL_CAL[i_re];
                        
                        // A zero distance means the two sections are treated as coincident. The
                        // downstream level and gradient are reused unchanged.
                        if (dx <= 0.0)
                        {
                            fs1 = hmin0;
                            f0 = this.ModelCalInfo.COMCAL_EGRD[i_re];
                            this.Calc_UUU(ifrom, fs1, f0, out gold, out term);
                            this.ModelCalInfo.COMCAL_QRTO[ifrom] = term;
                        }
                        else
                        {
                            // Slots in this call: bc gets the downstream velocity head, up its
                            // friction term and dw its mixing term.
                            this.Calc_TERM(i_re, hmin0, out bc, out up, out dw);
                            // Target level from the downstream section: its level plus velocity
                            // head plus the mean of its friction and mixing losses over half the
                            // distance. The loop below moves the trial level fs1 until the same
                            // balance taken from this section's side matches it.
                            fs0 = hmin0 + bc + (up + dw) * dx / 2.0;
                            // The first trial level is 0.5 m above the downstream level.
                            fs1 = 0.5;
                            fs1 = hmin0 + fs1;
                            f0 = this.Calc_GRAD(ifrom, fs1);
                            // hmin, the highest tabulated level, is the upper bound of the search
                            // and is copied into term.
                            hmin = this.ModelCalInfo.COMHAR_HH[69, ifrom];
                            // The lower search bound sits 0.1 mm above the section's lowest
                            // tabulated level, so the first trial never starts from a dry section.
                            hmin0 = this.ModelCalInfo.COMHAR_HH[0, ifrom] + 0.0001; /* all bid */
                            term = hmin;
                            gold2 = hmin0;
                            double fsold = 0.0;

                            int loopn = 0;
                            for (loopn = 0; loopn < 30; loopn++)
                            {
                                if (gold2 <= hmin0) gold2 = hmin0;
                                if (term >= hmin) term = hmin;

                                // bc and gold are only scratch here: gold takes the gradient and
                                // bc the flow ratio, and Calc_TERM then overwrites bc.
                                this.Calc_UUU(ifrom, fs1, f0, out gold, out bc);
                                // The slots differ from the call above: up gets this section's
                                // velocity head, dw its friction term and bc its mixing term.
                                this.Calc_TERM(ifrom, fs1, out up, out dw, out bc);
                                // The balance taken from this section's side is the trial level
                                // plus velocity head minus half the losses over dx. Example:
                                // downstream level 10.0 with head 0.1 and losses 0.001 + 0.0002
                                // over dx = 100 give fs0 = 10.16. A trial at 10.5 with head 0.08
                                // and losses 0.002 + 0.0005 gives 10.455, a miss of 0.295, so
                                // Chk_HH lowers the trial.
                                double fsnew = fs1 + up - (dw + bc) * dx / 2.0;

                                // Chk_HH returns true when the miss is within 0.005 m; otherwise
                                // it has already moved fs1 for the next trial.
                                if (this.Chk_HH(loopn, fs0, fsnew, gold2, ref bedjam, ref hold, ref fs1, ref bedjamhk, ref btodn))
                                    break;

                                // The search also ends if the trial level stops changing, for
                                // example when clamped at the lower bound.
                                if (loopn > 0 && fs1 == fsold) break;
                                fsold = fs1;
                            }
                        }
                        // After at most 30 trials the last fs1 is committed, whether or not it met
                        // the tolerance.
                        this.Adjust_HH(ifrom, ref fs1);

                        // Junction loss applies when the downstream section is a junction point on
                        // the main stem, or at the first section of a tributary. On the main stem,
                        // lix is the joining tributary and liz its first section; on a tributary,
                        // lix is the river itself.
                        if (this.ModelCalInfo.COMDAN_RIVC[i_re] != -1 || ifrom == ids)
                        {
                            int m, lix, liy, liz;
                            double q1, q2, qk1;

                            double bb1, bb2, bb3, ang1, ang2, h2;

                            // m is the downstream section, below the junction. liy is the
                            // main-stem section above the junction and liz the tributary's first
                            // section.
                            m = i_re;
                            if (irn == 0)
                            {
                                lix = this.ModelCalInfo.COMDAN_RIVC[i_re];
                                liy = ifrom;
                                liz = this.ModelCalInfo.COMDAN_IDS[lix];
                            }
                            else
                            {
                                lix = irn;
                                liy = i_re + 1;
                                liz = ifrom;
                            }

                            // The geometry is indexed by river lix and was read in Set_NETWORK
                            // from that tributary's first record.
                            bb1 = this.ModelCalInfo.COMTBL_BB1[lix];
                            bb2 = this.ModelCalInfo.COMTBL_BB2[lix];
                            bb3 = this.ModelCalInfo.COMTBL_BB3[lix];
                            ang1 = this.ModelCalInfo.COMTBL_ANG1[lix];
                            ang2 = this.ModelCalInfo.COMTBL_ANG2[lix];
                            // Flows exist for every section from Set_QQ, so on the main stem the
                            // junction can be evaluated before the tributary itself has been
                            // solved.
                            q2 = this.ModelCalInfo.COMCAL_QQ[liz];
                            q1 = this.ModelCalInfo.COMCAL_QQ[liy];
                            qk1 = this.ModelCalInfo.COMCAL_QQ[m];
                            // COMCAL_DEP holds the weighted hydraulic radius that Adjust_HH
                            // stored, used here as a depth. On a tributary, liy lies on the main
                            // stem, which has already been solved because river 0 is marched
                            // first.
                            h2 = this.ModelCalInfo.COMCAL_DEP[liy];

                            double dh01 = Calc_DH01(bb1, bb2, bb3, ang1, ang2, q1, q2, qk1, h2);

                            // After the rise, the velocities are solved again at the raised level,
                            // starting from the last gradient, and the level is committed again.
                            fs1 = fs1 + dh01;
                            this.ModelCalInfo.COMCAL_DH01[ifrom] = dh01;
                            f0 = gold;
                            this.Calc_UUU(ifrom, fs1, f0, out gold, out term);
                            this.Adjust_HH(ifrom, ref fs1);
                        }
                        // Bridge losses are applied only where the downstream flow is calm enough
                        // (Fr <= 0.6), and only where a pier coefficient and channel width are
                        // given.
                        if (this.ModelCalInfo.COMCAL_FRR[i_re] <= 0.6)
                        {
                            // The bridge data belong to the downstream section i_re, so its depth,
                            // flow and widths drive the rise at ifrom.
                            double dh02 = 0.0;
                            double cd = this.ModelCalInfo.COMBRD_CD[i_re];
                            double h1 = this.ModelCalInfo.COMCAL_DEP[i_re];
                            double b1 = this.ModelCalInfo.COMBRD_B1[i_re];
                            double b2 = this.ModelCalInfo.COMBRD_B2[i_re];
                            double q1 = this.ModelCalInfo.COMCAL_QQ[i_re];

                            // A bridge needs both a positive coefficient and a positive upstream
                            // width; otherwise no rise is applied at this section.
                            if (cd * b1 > 0)
                            {
                                dh02 = Calc_DH02(q1, cd, h1, b1, b2);

                                fs1 = fs1 + dh02;
                                this.ModelCalInfo.COMCAL_DH02[ifrom] = dh02;
                                f0 = gold;
                                this.Calc_UUU(ifrom, fs1, f0, out gold, out term);
                                this.Adjust_HH(ifrom, ref fs1);
                            }
                        }

                    }
                }
            }
            this.Calc_DH03();
            this.Calc_DH04();

            return true;
        }

        /// <summary>
        /// Flows are read again on every call from the through records, which Calculate has just
        /// overwritten with received values. A value that does not parse becomes 0.
        /// </summary>
        private void Set_QQ()
        {
            // 境界処理番号から取る。読みそびれたので、ここでは全断面で読む。

            for (int j = 0; j < this.ModelCalInfo.COMDAN_IDAN; j++)
            {
                // The flat index j pairs cross section j with its through record, as InputFiles
                // aligned them.
                CrossFileSection currentSection = this.inputFiles.crossFile.sections[j];
                double.TryParse(currentSection.getThroughRecord().Flow, out this.ModelCalInfo.COMCAL_QQ[j]);
            }
        }

        /// <summary>
        /// Computes whole-section hydraulics at level HH. It sums block areas and widths, forms a
        /// weighted radius, and returns the Froude number, mean velocity Q / A, area, weighted
        /// radius and surface width, in that order. Adjust_HH stores the radius as the depth and
        /// the width as the surface width.
        /// </summary>
        private void Calc_FROUDE(int ID, double HH, double QQ,
          out double FR, out double V, out double ASUM, out double RC, out double WWW)
        {
            double AA, SS, SIN, YY;
            int NBUN = this.ModelCalInfo.COMHAR_NBUN[ID];

            RC = 0.0;
            WWW = 0.0;
            double RC2 = 0.0; // 2004.8.25
            ASUM = 0.0;
            for (int j = 0; j < NBUN; j++)
            {
                // Slots: AA gets the area, SS the hydraulic radius, SIN the wetted perimeter and
                // YY the surface width.
                HARP_HWL(ID, j, HH, out AA, out SS, out SIN, out YY);
                ASUM = ASUM + AA;
                RC2 = RC2 + SS;
                WWW = WWW + YY;
                // Conveyance-weighted hydraulic radius: RC = (sum of A * R^(2/3) / sum of A)^1.5.
                // Example: blocks with A = 10, R = 1 and A = 10, R = 8 give ((10*1 + 10*4) /
                // 20)^1.5 = 2.5^1.5 = 3.95, much less than a plain average of R. The second
                // HARP_HWL output is the block's hydraulic radius, so SS is R here, not perimeter.
                RC = RC + AA * Math.Pow(SS, 2.0 / 3.0);
            }
            // ASUM is 0 when HH is below the whole bed. RC, V and FR then become non-finite, so
            // callers must pass a level above the lowest node.
            RC = RC / ASUM;
            RC = Math.Pow(RC, 1.5);
            V = QQ / ASUM;
            // Froude number V / sqrt(g * RC). The representative depth is the weighted radius, not
            // area divided by width.
            FR = V / (Math.Sqrt(9.8f * RC));
        }

        private double Calc_GRAD(int ID, double HH) // 水面標高から逆算してエネルギー勾配を計算する
        {
            // 与えられた水位に対して、上下流のエネルギー水頭差をもとに、エネルギー勾配を求める。

            // 水平距離が与えられている場合（> 0）、
            // E0（下流）、E1（上流）、dE（エネルギー差）、dx（水平距離）
            //
            // エネルギー差
            // dE = ((Q1/A1)^2 - (Q0/A0)^2)/2g
            //
            // 水平距離が無い場合は、エネルギー勾配を0とする。

            int ID0 = this.ModelCalInfo.COMDAN_IDL[ID];

            // NBUN and NBUN0 are the block counts of this section and of its downstream neighbour
            // ID0 = IDL[ID].
            int NBUN = this.ModelCalInfo.COMHAR_NBUN[ID];
            int NBUN0 = this.ModelCalInfo.COMHAR_NBUN[ID0];
            // The neighbour's level and flow must already be set, which the upstream march order
            // ensures.
            double HH0 = this.ModelCalInfo.COMCAL_CAL[ID0];
            double QQ0 = this.ModelCalInfo.COMCAL_QQ[ID0];
            double QQ1 = this.ModelCalInfo.COMCAL_QQ[ID];

            double aa = 0.0, a0 = 0.0, a1 = 0.0, FG;
            double ddx = this.ModelCalInfo.COMHAR_DX[ID];

            string path = Path.Combine(m_sWorkingDir, "Err_EGrad.log");
            if (ID == 0 && File.Exists(path))
            {
                File.Delete(path);
            }

            StreamWriter writer;
            String N0;
            // A zero or negative section distance gives no usable gradient. It is logged and 0 is
            // returned; Calc_UUU then treats a gradient <= 0 as the case of a uniform 0.1 m/s
            // starting velocity.
            if (ddx <= 0.0)
            {
                using (writer = new StreamWriter(path, true, Encoding.GetEncoding("shift_jis")))
                {
                    N0 = this.ModelCalInfo.COMDAN_RIVR[ID] + " " + this.ModelCalInfo.COMDAN_ID[ID] + "において区間距離が設定されていません。エネルギー勾配を0に設定します。";
                    writer.WriteLine(N0);
                    writer.Close();
                }
                return 0;
            }
            else
            {
                // a1 sums the downstream neighbour's block areas at its solved level, and a0 this
                // section's areas at the trial level HH.
                for (int k = 0; k < NBUN0; k++)
                {
                    // FG takes the other three outputs, which are not needed here.
                    this.HARP_HWL(ID0, k, HH0, out aa, out FG, out FG, out FG);
                    a1 = a1 + aa;
                }
                for (int k = 0; k < NBUN; k++)
                {
                    this.HARP_HWL(ID, k, HH, out aa, out FG, out FG, out FG);
                    a0 = a0 + aa;
                }
                // A zero area here would make QQ1 / a0 infinite, so it is reported as an input
                // error instead.
                if (a0 <= 0.0)
                {
                    N0 = this.ModelCalInfo.COMDAN_RIVR[ID] + " " + this.ModelCalInfo.COMDAN_ID[ID] + "において流積が0を下回っています。";
                    throw new Exception(N0);
                }
                // Energy gradient between this section and its downstream neighbour: (H - H0 +
                // (v^2 - v0^2) / 2g) / dx, where 19.6 is 2g. Example: H = 10.5, H0 = 10.0, v =
                // 2.0, v0 = 1.5 and dx = 100 give (0.5 + (4 - 2.25) / 19.6) / 100 = 0.00589.
                // Velocities use the whole-section area, so a dry section (a0 <= 0) throws just
                // above.
                return (HH - HH0 + (Math.Pow(QQ1 / a0, 2.0) - Math.Pow(QQ0 / a1, 2.0)) / 19.6) / ddx;

            }
        }

        /// <summary>
        /// Solves the block velocities COMUUU_U for section ID at level HH and searches for the
        /// energy gradient that makes sum(A*U) match Q. The inner loop takes up to 30 Newton steps
        /// on the per-block momentum balance from Set_JACOBI, and the outer loop makes up to 10
        /// gradient adjustments driven by Calc_QDif. The final gradient goes to DGrad and
        /// COMCAL_EGRD, and the flow ratio to QRatio.
        /// </summary>
        private void Calc_UUU(int ID, double HH, double InitGrad, out double DGrad, out double QRatio) // 流速配分UUUをだす。
        {
            // eps is the 1 % tolerance on the flow ratio, and gosa the velocity tolerance for the
            // Newton steps.
            double eps = 0.01;
            double Q_DIF = 0.0, QD;
            double sminf, smaxf, ggg;
            int INTEG;
            int NBUN = this.ModelCalInfo.COMHAR_NBUN[ID];

            double GRAD = InitGrad;

            double gosa = 0.01;
            int ib;
            double QQT = this.ModelCalInfo.COMCAL_QQ[ID];

            // uuu0 receives the starting velocities once the branch below has set them.
            double[] uuu0 = new double[NBUN];
            sminf = 0.0;
            smaxf = 0.0;
            INTEG = 0;
            QRatio = 0.0;

            // With no positive gradient every block starts at 0.1 m/s; otherwise Set_UUU0 derives
            // a starting profile and may change GRAD. Set_SSSF must run first in both branches,
            // because the mixing lengths and coefficients it fills are read by Set_UUU0 and
            // Set_JACOBI.
            if (GRAD <= 0)
            {
                for (int k = 0; k < NBUN; k++)
                {
                    this.ModelCalInfo.COMUUU_U[k, ID] = 0.1;
                }
                this.Set_SSSF(ID, HH);

            }
            else
            {
                this.Set_SSSF(ID, HH);
                this.Set_UUU0(ID, HH, ref GRAD);
            }
            // The starting profile is kept so that non-positive Newton results, and a final
            // failure to converge, fall back to it.
            for (int k = 0; k < NBUN; k++)
            {
                uuu0[k] = this.ModelCalInfo.COMUUU_U[k, ID];
            }

            for (int kaisu = 0; kaisu < 10; kaisu++)
            {
                // The matrices are allocated once per outer pass and refilled at every Newton
                // step.
                double[,] jaco = new double[NBUN, NBUN];
                double[] bmat = new double[NBUN];
                double[] cmat = new double[NBUN];
                for (int kkk = 0; kkk < 30; kkk++)
                {
                    // Each step rebuilds the Jacobian and the residual from the current velocities
                    // at the fixed gradient GRAD.
                    this.Set_JACOBI(ID, HH, GRAD, ref jaco, ref bmat);
                    this.Solve_JACOBI(ref jaco, ref bmat, ref cmat);
                    double sum = 0;
                    for (ib = 0; ib < NBUN; ib++)
                    {
                        sum = sum + cmat[ib] * cmat[ib];

                    }
                    // The convergence test is the RMS-like norm sqrt(sum dU^2) / NBUN below 0.01
                    // m/s. NBUN = 0 would divide by zero.
                    sum = Math.Sqrt(sum) / NBUN;
                    if (sum < gosa)
                    {
                        break;
                    }
                    for (ib = 0; ib < NBUN; ib++)
                    {
                        // Newton update U_new = U - J^-1 F, where Solve_JACOBI has placed J^-1 F
                        // in cmat.
                        this.ModelCalInfo.COMUUU_U[ib, ID] = this.ModelCalInfo.COMUUU_U[ib, ID] - cmat[ib];
                        // The model is in U^2, so a negative root is possible. A non-positive
                        // velocity is reset to the start value instead of being kept.
                        if (this.ModelCalInfo.COMUUU_U[ib, ID] <= 0.0)
                        {
                            this.ModelCalInfo.COMUUU_U[ib, ID] = uuu0[ib];
                        }
                    }
                }
                // Flow check at the converged velocities. A QRatio above 1 means more flow than Q.
                QD = this.Calc_QDif(ID, HH, out QRatio);
                if (Math.Abs(QRatio - 1.0) <= eps)
                {
                    break;
                }
                // Gradient search on the flow mismatch. The first pass records the sign. While the
                // sign stays the same, the gradient is scaled by 1.5 (too little flow) or 0.5 (too
                // much). Once the sign flips, the last two gradients bracket the root and the
                // search bisects (INTEG = 1).
                if (kaisu == 0)
                {
                    // Example: a first pass at 0.001 with too little flow only records sminf =
                    // 0.001. If the second pass, still at 0.001, again has too little flow, GRAD
                    // becomes 0.0015. If that gives too much flow, smaxf = 0.0015 and GRAD =
                    // 0.00125, with bisection from then on.
                    Q_DIF = QD;
                    INTEG = 0;
                    if (Q_DIF > 0)
                    {
                        smaxf = GRAD;
                    }
                    else
                    {
                        sminf = GRAD;
                    }
                }
                else if (INTEG == 0)
                {
                    // The sign is always compared with the first pass, not with the previous one.
                    ggg = Q_DIF * QD;
                    if (ggg > 0)
                    {
                        if (Q_DIF < 0.0)
                        {
                            GRAD = 1.5 * GRAD;
                        }
                        else
                        {
                            GRAD = 0.5 * GRAD;
                        }
                    }
                    else
                    {
                        if (Q_DIF < 0.0)
                        {
                            smaxf = GRAD;
                        }
                        else
                        {
                            sminf = GRAD;
                        }
                        GRAD = 0.5 * (sminf + smaxf);
                        INTEG = 1;
                    }
                }
                else if (INTEG == 1)
                {
                    // Too little flow raises the lower bound, and too much flow lowers the upper
                    // bound.
                    if (QD < 0.0)
                    {
                        sminf = GRAD;
                    }
                    else
                    {
                        smaxf = GRAD;
                    }
                    GRAD = 0.5 * (sminf + smaxf);
                }
            }
            // After 10 outer passes without reaching 1 %, the velocities return to the start
            // profile, but the last gradient is still stored.
            if (Math.Abs(QRatio - 1.0) > eps)
            {
                for (ib = 0; ib < NBUN; ib++)
                {
                    this.ModelCalInfo.COMUUU_U[ib, ID] = uuu0[ib];
                }
            }
            this.ModelCalInfo.COMCAL_EGRD[ID] = GRAD; // ここでエネルギー勾配に上書きされている。

            DGrad = GRAD;
        }

        /// <summary>
        /// Starting velocities from a Manning-type balance per block: U = sqrt(A * I / (n^2 * S /
        /// R^(1/3) + mixing / g)), with the gradient adjusted like Calc_UUU until the sum of A*U is
        /// within 0.5 % of Q. The HARP_HWL slots here receive area, radius, perimeter and width, in
        /// that order.
        /// </summary>
        private void Set_UUU0(int ID, double HH, ref double Grad) // 初期値を与える。
        {
            // FS1 keeps the first flow mismatch, so the sign tests below compare each pass with
            // the first one, as in Calc_UUU.
            double FS1 = 999, FS0, QDIF;
            double QD;
            double smax = 0;
            double smin = 0;
            double GAMMA = 9.8f;
            int intf = 0;
            int NBUN = this.ModelCalInfo.COMHAR_NBUN[ID];
            double[] ss = new double[NBUN];

            int num = 0;
            // At most 30 passes are made. If none comes within 0.5 %, the velocities and Grad from
            // the last pass stand.
            for (num = 0; num < 30; num++)
            {
                int j;
                for (j = 0; j < NBUN; j++)
                {
                    double fnn1, wid;
                    double dd1, dd2, dd3, dd4;
                    // dd1 gets the surface width here, but it is overwritten below before it is
                    // used.
                    this.HARP_HWL(ID, j, HH, out ss[j], out wid, out fnn1, out dd1);

                    double fnn = this.ModelCalInfo.COSODO_FNN[ID][j];
                    // dd1 and dd3 are the coefficient-times-length products on the left tree side
                    // and the right tree side. Only these two enter the denominator; dd2 and dd4
                    // are computed but not used.
                    dd1 = this.ModelCalInfo.COMWET_F0[ID][j] * this.ModelCalInfo.COMWET_S0[ID][j];
                    dd2 = this.ModelCalInfo.COMWET_F1[ID][j] * this.ModelCalInfo.COMWET_S1[ID][j];
                    dd3 = this.ModelCalInfo.COMWET_F2[ID][j] * this.ModelCalInfo.COMWET_S2[ID][j];
                    dd4 = this.ModelCalInfo.COMWET_F3[ID][j] * this.ModelCalInfo.COMWET_S3[ID][j];

                    // A block with zero hydraulic radius is dry and gets zero velocity, which
                    // keeps the division below finite.
                    if (wid <= 0.0)
                    {
                        this.ModelCalInfo.COMUUU_U[j, ID] = 0.0;
                    }
                    else
                    {
                        // Example: area 10, perimeter 12, radius 0.833, n 0.03, gradient 0.001 and
                        // no mixing give 0.0009 * 12 / 0.941 = 0.0115 in the denominator, so U =
                        // sqrt(0.01 / 0.0115) = 0.93 m/s.
                        this.ModelCalInfo.COMUUU_U[j, ID] = Math.Sqrt(ss[j] * Grad / (fnn * fnn * fnn1 / Math.Pow(wid, 1.0 / 3.0) + (dd1 + dd3) / GAMMA));
                    }
                }
                // Return as soon as the flow matches within 0.5 %; Grad is then the value that
                // achieved it.
                QDIF = this.Calc_QDif(ID, HH, out QD);
                if (Math.Abs(QD - 1.0) < 0.005f)
                {
                    return;
                }
                if (num == 0)
                {
                    FS1 = QDIF;
                    intf = 0;
                    if (FS1 > 0)
                    {
                        smax = Grad;
                    }
                    else
                    {
                        smin = Grad;
                    }


                }
                else if (intf == 0)
                {
                    FS0 = FS1 * QDIF;
                    if (FS0 > 0)
                    {
                        if (FS1 < 0)
                        {
                            Grad = 1.5 * Grad;
                        }
                        else
                        {
                            Grad = 0.5 * Grad;
                        }
                    }
                    else
                    {
                        if (FS1 < 0)
                        {
                            smax = Grad;
                        }
                        else
                        {
                            smin = Grad;
                        }
                        Grad = 0.5 * (smin + smax);
                        intf = 1;
                    }
                }
                else if (intf == 1)
                {
                    if (QDIF < 0)
                    {
                        smin = Grad;
                    }
                    else
                    {
                        smax = Grad;
                    }
                    Grad = 0.5 * (smin + smax);
                }
            }
        }

        /// <summary>
        /// Fills, for each block, the lengths (S0..S3) and mixing coefficients (F0..F3) of its left
        /// and right boundaries at level HH. S0/F0 are the left water-tree boundary, S1/F1 the left
        /// water-water boundary, S2/F2 the right water-tree boundary and S3/F3 the right
        /// water-water boundary, matching the column names in Log_SSSF. A boundary with a bank or a
        /// submerged tree crown gets the crown-to-water height; an open bank uses the water depth
        /// at the edge node.
        /// </summary>
        private void Set_SSSF(int ID, double HH)
        {
            // NBUN and NDATA come from the block and point tables that Div_ROUGHNESS and
            // Insert_NNode left for this section.
            int NBUN = this.ModelCalInfo.COMHAR_NBUN[ID];
            int NDATA = this.ModelCalInfo.COMXYZ_NDATA[ID];
            double SW, widd;
            double bb = 0.0;
            int k;
            for (k = 0; k < NBUN; k++)
            {
                // widd gets the block's surface width; the other three outputs are discarded into
                // SW.
                HARP_HWL(ID, k, HH, out SW, out SW, out SW, out widd);
                bb = bb + widd;

            }

            // Low-water channel width from Set_LOWERCHANNEL. A 0 there makes the ratio below 0,
            // which selects FT[1].
            double tb = this.ModelCalInfo.COMXYZ_BBL[ID];

            // Fresh arrays are created on every call, so the values always belong to the last
            // level passed in.
            this.ModelCalInfo.COMWET_S0[ID] = new double[NBUN];
            this.ModelCalInfo.COMWET_S1[ID] = new double[NBUN];
            this.ModelCalInfo.COMWET_S2[ID] = new double[NBUN];
            this.ModelCalInfo.COMWET_S3[ID] = new double[NBUN];
            this.ModelCalInfo.COMWET_F0[ID] = new double[NBUN];
            this.ModelCalInfo.COMWET_F1[ID] = new double[NBUN];
            this.ModelCalInfo.COMWET_F2[ID] = new double[NBUN];
            this.ModelCalInfo.COMWET_F3[ID] = new double[NBUN];

            // A zero total surface width would make tb / bb undefined, so a dry section is
            // rejected here.
            if (bb <= 0.0)
            {
                throw new Exception(this.ModelCalInfo.COMDAN_RIVR[ID] + " " + this.ModelCalInfo.COMDAN_ID[ID] + "の水面幅が0以下の値になっています。");

            }
            double tk;
            // The ratio of low-water channel width to total surface width picks one of three
            // water-water mixing coefficients (< 0.6, 0.6..0.8, >= 0.8). Example: tb = 40, bb =
            // 100 gives 0.4, so FT[1] is used.
            if (tb / bb < 0.6)
            {
                tk = this.ModelCalInfo.COMFFF_FT[1];
            }
            else if (0.6 <= tb / bb && tb / bb < 0.8)
            {
                tk = this.ModelCalInfo.COMFFF_FT[2];
            }
            else
            {
                tk = this.ModelCalInfo.COMFFF_FT[3];
            }

            for (k = 0; k < NBUN; k++)
            {
                double dq, bt;
                // A section with a single block has only its two bank walls, each using the bank
                // coefficient FT[0], so the loop returns after the first pass.
                if (NBUN == 1)
                {
                    this.ModelCalInfo.COMWET_S0[ID][0] = 0;
                    this.ModelCalInfo.COMWET_S2[ID][0] = 0;
                    this.ModelCalInfo.COMWET_S1[ID][0] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[0, ID]);
                    this.ModelCalInfo.COMWET_S3[ID][0] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[NDATA - 1, ID]);
                    this.ModelCalInfo.COMWET_F0[ID][0] = 0;
                    this.ModelCalInfo.COMWET_F2[ID][0] = 0;
                    this.ModelCalInfo.COMWET_F1[ID][0] = this.ModelCalInfo.COMFFF_FT[0];
                    this.ModelCalInfo.COMWET_F3[ID][0] = this.ModelCalInfo.COMFFF_FT[0];
                    return;
                }
                else if (k == 0)
                {
                    if (!this.ModelCalInfo.COSODO_ISTREE[ID][0])
                    {
                        this.ModelCalInfo.COMWET_S0[ID][k] = 0;
                        this.ModelCalInfo.COMWET_S1[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[0, ID]);
                        this.ModelCalInfo.COMWET_F0[ID][k] = 0;
                        this.ModelCalInfo.COMWET_F1[ID][k] = this.ModelCalInfo.COMFFF_FT[0];
                        // Next to a bed block, the shared boundary is a water-water interface
                        // whose length is the depth at the shared node IDX[0].
                        if (!this.ModelCalInfo.COSODO_ISTREE[ID][1])
                        {
                            this.ModelCalInfo.COMWET_S2[ID][k] = 0;
                            this.ModelCalInfo.COMWET_S3[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][0], ID]);
                            this.ModelCalInfo.COMWET_F2[ID][k] = 0;
                            this.ModelCalInfo.COMWET_F3[ID][k] = tk;
                        }
                        else
                        {
                            // The neighbouring crown is under water, so the boundary splits into
                            // water above the crown (S3, TAU[2]) and the tree face below it (S2).
                            // Example: HH 12, crown 11 and bed 9 at the shared node give S3 = 1
                            // and S2 = 2.
                            if (HH > this.ModelCalInfo.COSODO_THH[ID][1])
                            {
                                this.ModelCalInfo.COMWET_S3[ID][k] = HH - this.ModelCalInfo.COSODO_THH[ID][1];
                                this.ModelCalInfo.COMWET_S2[ID][k] = this.ModelCalInfo.COSODO_THH[ID][1] - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][0], ID];
                                this.ModelCalInfo.COMWET_F3[ID][k] = this.ModelCalInfo.COMFFF_TAU[2];
                                // dq / bt is tree-group width over tree height. Up to 1 it uses
                                // TAU[0]; from 1 to 34.5 it uses TAU[0] * (dq/bt)^0.34; above that
                                // it uses TAU[1]. Example: width 8, height 2 give 4^0.34 = 1.60,
                                // so F = 1.60 * TAU[0].
                                dq = this.ModelCalInfo.COSODO_BW[ID][k + 1];
                                bt = this.ModelCalInfo.COSODO_TTH[ID][k + 1];
                                if (dq / bt <= 1)
                                {
                                    this.ModelCalInfo.COMWET_F2[ID][k] = this.ModelCalInfo.COMFFF_TAU[0];
                                }
                                else if (1.0 < dq / bt && dq / bt < 34.5)
                                {
                                    this.ModelCalInfo.COMWET_F2[ID][k] = this.ModelCalInfo.COMFFF_TAU[0] * Math.Pow(dq / bt, 0.34);
                                }
                                else
                                {
                                    this.ModelCalInfo.COMWET_F2[ID][k] = this.ModelCalInfo.COMFFF_TAU[1];
                                }


                            }
                            else
                            {
                                // With the crown at or above the water, the whole depth faces the
                                // trees, using TAU[1].
                                this.ModelCalInfo.COMWET_S3[ID][k] = 0;
                                this.ModelCalInfo.COMWET_S2[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][0], ID]);
                                this.ModelCalInfo.COMWET_F3[ID][k] = 0;
                                this.ModelCalInfo.COMWET_F2[ID][k] = this.ModelCalInfo.COMFFF_TAU[1];
                            }


                        }
                    }
                    else
                    {
                        // A tree block carries only the water above its crown, so both of its
                        // sides use that depth, and its outer side is the bank wall.
                        this.ModelCalInfo.COMWET_S0[ID][k] = 0;
                        this.ModelCalInfo.COMWET_S2[ID][k] = 0;
                        this.ModelCalInfo.COMWET_S1[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COSODO_THH[ID][k]);
                        this.ModelCalInfo.COMWET_S3[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COSODO_THH[ID][k]);
                        this.ModelCalInfo.COMWET_F0[ID][k] = 0;
                        this.ModelCalInfo.COMWET_F2[ID][k] = 0;
                        this.ModelCalInfo.COMWET_F1[ID][k] = this.ModelCalInfo.COMFFF_FT[0];
                        dq = this.ModelCalInfo.COSODO_BW[ID][k];
                        // For a tree block at the edge, 1 - 2 * treeWidth / surfaceWidth selects
                        // the coefficient. Example: width 15 in a 100 m surface gives 0.7, so
                        // FT[2] is used.
                        double gfff = 1 - 2 * dq / bb;
                        if (gfff < 0.6)
                        {
                            this.ModelCalInfo.COMWET_F3[ID][k] = this.ModelCalInfo.COMFFF_FT[1];
                        }
                        else if (0.6 <= gfff && gfff < 0.8)
                        {
                            this.ModelCalInfo.COMWET_F3[ID][k] = this.ModelCalInfo.COMFFF_FT[2];
                        }
                        else
                        {
                            this.ModelCalInfo.COMWET_F3[ID][k] = this.ModelCalInfo.COMFFF_FT[3];
                        }
                    }
                }
                else if (k == NBUN - 1)
                {
                    if (!this.ModelCalInfo.COSODO_ISTREE[ID][k])
                    {
                        // Mirror of the left-end case: the outer wall of the last block uses the
                        // bank coefficient.
                        this.ModelCalInfo.COMWET_S2[ID][k] = 0;
                        this.ModelCalInfo.COMWET_S3[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[NDATA - 1, ID]);
                        this.ModelCalInfo.COMWET_F2[ID][k] = 0;
                        this.ModelCalInfo.COMWET_F3[ID][k] = this.ModelCalInfo.COMFFF_FT[0];

                        if (!this.ModelCalInfo.COSODO_ISTREE[ID][k - 1])
                        {
                            this.ModelCalInfo.COMWET_S0[ID][k] = 0;
                            this.ModelCalInfo.COMWET_S1[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k - 1], ID]);
                            this.ModelCalInfo.COMWET_F0[ID][k] = 0;
                            this.ModelCalInfo.COMWET_F1[ID][k] = tk;

                        }
                        else
                        {
                            if (HH > this.ModelCalInfo.COSODO_THH[ID][k - 1])
                            {
                                this.ModelCalInfo.COMWET_S1[ID][k] = HH - this.ModelCalInfo.COSODO_THH[ID][k - 1];
                                this.ModelCalInfo.COMWET_S0[ID][k] = this.ModelCalInfo.COSODO_THH[ID][k - 1] - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k - 1], ID];
                                this.ModelCalInfo.COMWET_F1[ID][k] = this.ModelCalInfo.COMFFF_TAU[2];
                                dq = this.ModelCalInfo.COSODO_BW[ID][k - 1];
                                bt = this.ModelCalInfo.COSODO_TTH[ID][k - 1];

                                if (dq / bt <= 1)
                                {
                                    this.ModelCalInfo.COMWET_F0[ID][k] = this.ModelCalInfo.COMFFF_TAU[0];
                                }
                                else if (1.0 < dq / bt && dq / bt < 34.5)
                                {
                                    this.ModelCalInfo.COMWET_F0[ID][k] = this.ModelCalInfo.COMFFF_TAU[0] * Math.Pow(dq / bt, 0.34);
                                }
                                else
                                {
                                    this.ModelCalInfo.COMWET_F0[ID][k] = this.ModelCalInfo.COMFFF_TAU[1];
                                }
                            }
                            else
                            {
                                this.ModelCalInfo.COMWET_S1[ID][k] = 0;
                                this.ModelCalInfo.COMWET_S0[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k - 1], ID]);
                                this.ModelCalInfo.COMWET_F1[ID][k] = 0;
                                this.ModelCalInfo.COMWET_F0[ID][k] = this.ModelCalInfo.COMFFF_TAU[1];
                            }
                        }
                    }
                    else
                    {
                        this.ModelCalInfo.COMWET_S0[ID][k] = 0;
                        this.ModelCalInfo.COMWET_S2[ID][k] = 0;
                        this.ModelCalInfo.COMWET_S1[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COSODO_THH[ID][k]);
                        this.ModelCalInfo.COMWET_S3[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COSODO_THH[ID][k]);
                        this.ModelCalInfo.COMWET_F0[ID][k] = 0;
                        this.ModelCalInfo.COMWET_F2[ID][k] = 0;
                        this.ModelCalInfo.COMWET_F3[ID][k] = this.ModelCalInfo.COMFFF_FT[0];
                        dq = this.ModelCalInfo.COSODO_BW[ID][k];
                        if (1 - 2 * dq / bb < 0.6f)
                        {
                            this.ModelCalInfo.COMWET_F1[ID][k] = this.ModelCalInfo.COMFFF_FT[1];
                        }
                        else if (0.6 <= 1 - 2 * dq / bb && 1 - 2 * dq / bb < 0.8)
                        {
                            this.ModelCalInfo.COMWET_F1[ID][k] = this.ModelCalInfo.COMFFF_FT[2];
                        }
                        else
                        {
                            this.ModelCalInfo.COMWET_F1[ID][k] = this.ModelCalInfo.COMFFF_FT[3];
                        }
                    }

                }
                else
                {
                    if (!this.ModelCalInfo.COSODO_ISTREE[ID][k])
                    {
                        // An interior bed block between two tree blocks gets a water-tree split on
                        // both sides.
                        if (this.ModelCalInfo.COSODO_ISTREE[ID][k - 1] && this.ModelCalInfo.COSODO_ISTREE[ID][k + 1])
                        {
                            if (HH > this.ModelCalInfo.COSODO_THH[ID][k - 1])
                            {
                                this.ModelCalInfo.COMWET_S1[ID][k] = HH - this.ModelCalInfo.COSODO_THH[ID][k - 1];
                                this.ModelCalInfo.COMWET_S0[ID][k] = this.ModelCalInfo.COSODO_THH[ID][k - 1] - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k - 1], ID];
                                this.ModelCalInfo.COMWET_F1[ID][k] = this.ModelCalInfo.COMFFF_TAU[2];
                                dq = this.ModelCalInfo.COSODO_BW[ID][k - 1];
                                bt = this.ModelCalInfo.COSODO_TTH[ID][k - 1];
                                if (dq / bt <= 1)
                                {
                                    this.ModelCalInfo.COMWET_F0[ID][k] = this.ModelCalInfo.COMFFF_TAU[0];
                                }
                                else if (1.0 < dq / bt && dq / bt < 34.5)
                                {
                                    this.ModelCalInfo.COMWET_F0[ID][k] = this.ModelCalInfo.COMFFF_TAU[0] * Math.Pow(dq / bt, 0.34);
                                }
                                else
                                {
                                    this.ModelCalInfo.COMWET_F0[ID][k] = this.ModelCalInfo.COMFFF_TAU[1];
                                }


                            }
                            else
                            {
                                this.ModelCalInfo.COMWET_S1[ID][k] = 0;
                                this.ModelCalInfo.COMWET_S0[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k - 1], ID]);
                                this.ModelCalInfo.COMWET_F1[ID][k] = 0;
                                this.ModelCalInfo.COMWET_F0[ID][k] = this.ModelCalInfo.COMFFF_TAU[1];
                            }
                            if (HH > this.ModelCalInfo.COSODO_THH[ID][k + 1])
                            {
                                this.ModelCalInfo.COMWET_S3[ID][k] = HH - this.ModelCalInfo.COSODO_THH[ID][k + 1];
                                this.ModelCalInfo.COMWET_S2[ID][k] = this.ModelCalInfo.COSODO_THH[ID][k + 1] - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k], ID];
                                this.ModelCalInfo.COMWET_F3[ID][k] = this.ModelCalInfo.COMFFF_TAU[2];
                                dq = this.ModelCalInfo.COSODO_BW[ID][k + 1];
                                bt = this.ModelCalInfo.COSODO_TTH[ID][k + 1];
                                if (dq / bt <= 1)
                                {
                                    this.ModelCalInfo.COMWET_F2[ID][k] = this.ModelCalInfo.COMFFF_TAU[0];
                                }
                                else if (1.0 < dq / bt && dq / bt < 34.5)
                                {
                                    this.ModelCalInfo.COMWET_F2[ID][k] = this.ModelCalInfo.COMFFF_TAU[0] * Math.Pow(dq / bt, 0.34);
                                }
                                else
                                {
                                    this.ModelCalInfo.COMWET_F2[ID][k] = this.ModelCalInfo.COMFFF_TAU[1];
                                }


                            }
                            else
                            {
                                this.ModelCalInfo.COMWET_S3[ID][k] = 0;
                                this.ModelCalInfo.COMWET_S2[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k], ID]);
                                this.ModelCalInfo.COMWET_F3[ID][k] = 0;
                                this.ModelCalInfo.COMWET_F2[ID][k] = this.ModelCalInfo.COMFFF_TAU[1];
                            }
                        }
                        else if (this.ModelCalInfo.COSODO_ISTREE[ID][k - 1] && !this.ModelCalInfo.COSODO_ISTREE[ID][k + 1])
                        {
                            // Tree block on the left only: the right side is a water-water
                            // boundary, and the left side is either split or a full tree face.
                            this.ModelCalInfo.COMWET_S2[ID][k] = 0;
                            this.ModelCalInfo.COMWET_S3[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k], ID]);
                            this.ModelCalInfo.COMWET_F2[ID][k] = 0;
                            this.ModelCalInfo.COMWET_F3[ID][k] = tk;
                            if (HH > this.ModelCalInfo.COSODO_THH[ID][k - 1])
                            {
                                this.ModelCalInfo.COMWET_S1[ID][k] = HH - this.ModelCalInfo.COSODO_THH[ID][k - 1];
                                this.ModelCalInfo.COMWET_S0[ID][k] = this.ModelCalInfo.COSODO_THH[ID][k - 1] - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k - 1], ID];
                                this.ModelCalInfo.COMWET_F1[ID][k] = this.ModelCalInfo.COMFFF_TAU[2];
                                dq = this.ModelCalInfo.COSODO_BW[ID][k - 1];
                                bt = this.ModelCalInfo.COSODO_TTH[ID][k - 1];
                                if (dq / bt <= 1)
                                {
                                    this.ModelCalInfo.COMWET_F0[ID][k] = this.ModelCalInfo.COMFFF_TAU[0];
                                }
                                else if (1.0 < dq / bt && dq / bt < 34.5)
                                {
                                    this.ModelCalInfo.COMWET_F0[ID][k] = this.ModelCalInfo.COMFFF_TAU[0] * Math.Pow(dq / bt, 0.34);
                                }
                                else
                                {
                                    this.ModelCalInfo.COMWET_F0[ID][k] = this.ModelCalInfo.COMFFF_TAU[1];
                                }


                            }
                            else
                            {
                                this.ModelCalInfo.COMWET_S1[ID][k] = 0;
                                this.ModelCalInfo.COMWET_S0[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k - 1], ID]);
                                this.ModelCalInfo.COMWET_F1[ID][k] = 0;
                                this.ModelCalInfo.COMWET_F0[ID][k] = this.ModelCalInfo.COMFFF_TAU[1];
                            }
                        }
                        else if (!this.ModelCalInfo.COSODO_ISTREE[ID][k - 1] && this.ModelCalInfo.COSODO_ISTREE[ID][k + 1])
                        {
                            // Tree block on the right only, the mirror of the case above.
                            this.ModelCalInfo.COMWET_S0[ID][k] = 0;
                            this.ModelCalInfo.COMWET_S1[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k - 1], ID]);
                            this.ModelCalInfo.COMWET_F0[ID][k] = 0;
                            this.ModelCalInfo.COMWET_F1[ID][k] = tk;

                            if (HH > this.ModelCalInfo.COSODO_THH[ID][k + 1])
                            {
                                this.ModelCalInfo.COMWET_S3[ID][k] = HH - this.ModelCalInfo.COSODO_THH[ID][k + 1];
                                this.ModelCalInfo.COMWET_S2[ID][k] = this.ModelCalInfo.COSODO_THH[ID][k + 1] - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k], ID];
                                this.ModelCalInfo.COMWET_F3[ID][k] = this.ModelCalInfo.COMFFF_TAU[2];
                                dq = this.ModelCalInfo.COSODO_BW[ID][k + 1];
                                bt = this.ModelCalInfo.COSODO_TTH[ID][k + 1];
                                if (dq / bt <= 1)
                                {
                                    this.ModelCalInfo.COMWET_F2[ID][k] = this.ModelCalInfo.COMFFF_TAU[0];
                                }
                                else if (1.0 < dq / bt && dq / bt < 34.5)
                                {
                                    this.ModelCalInfo.COMWET_F2[ID][k] = this.ModelCalInfo.COMFFF_TAU[0] * Math.Pow(dq / bt, 0.34);
                                }
                                else
                                {
                                    this.ModelCalInfo.COMWET_F2[ID][k] = this.ModelCalInfo.COMFFF_TAU[1];
                                }


                            }
                            else
                            {
                                this.ModelCalInfo.COMWET_S3[ID][k] = 0;
                                this.ModelCalInfo.COMWET_S2[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k], ID]);
                                this.ModelCalInfo.COMWET_F3[ID][k] = 0;
                                this.ModelCalInfo.COMWET_F2[ID][k] = this.ModelCalInfo.COMFFF_TAU[1];
                            }
                        }
                        else
                        {
                            // Bed blocks on both sides: two water-water boundaries, both using tk.
                            this.ModelCalInfo.COMWET_S0[ID][k] = 0;
                            this.ModelCalInfo.COMWET_S2[ID][k] = 0;
                            this.ModelCalInfo.COMWET_S1[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k - 1], ID]);
                            this.ModelCalInfo.COMWET_S3[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COMXYZ_YZ[this.ModelCalInfo.COSODO_IDX[ID][k], ID]);
                            this.ModelCalInfo.COMWET_F0[ID][k] = 0;
                            this.ModelCalInfo.COMWET_F2[ID][k] = 0;
                            this.ModelCalInfo.COMWET_F1[ID][k] = tk;
                            this.ModelCalInfo.COMWET_F3[ID][k] = tk;
                        }
                    }
                    else
                    {
                        // Interior tree block: both sides are water over the crown, using TAU[2].
                        this.ModelCalInfo.COMWET_S0[ID][k] = 0;
                        this.ModelCalInfo.COMWET_S2[ID][k] = 0;
                        this.ModelCalInfo.COMWET_S1[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COSODO_THH[ID][k]);
                        this.ModelCalInfo.COMWET_S3[ID][k] = Math.Max(0, HH - this.ModelCalInfo.COSODO_THH[ID][k]);
                        this.ModelCalInfo.COMWET_F0[ID][k] = 0;
                        this.ModelCalInfo.COMWET_F2[ID][k] = 0;
                        this.ModelCalInfo.COMWET_F1[ID][k] = this.ModelCalInfo.COMFFF_TAU[2];
                        this.ModelCalInfo.COMWET_F3[ID][k] = this.ModelCalInfo.COMFFF_TAU[2];
                    }


                }

            }
        }

        // NBUN*1 非線形方程式を 1 x NBUN の連立代数方程式に直して ヤコビアン法に使う。
        // 与えられた水深、エネルギー勾配の元での、ヤコビアン行列。
        private void Set_JACOBI(int ID, double H, double GRAD, ref double[,] JMAT, ref double[] BMAT)
        {
            // Builds one Newton step for Calc_UUU: row i is block i's momentum balance, with
            // friction and its own walls times U^2, plus signed squares of the velocity
            // differences across water-water boundaries, minus A times the gradient.
            int NBUN = this.ModelCalInfo.COMHAR_NBUN[ID];
            double www;

            double[] WIDTH = new double[NBUN];
            double[] RAD = new double[NBUN];
            double[] TP = new double[NBUN];
            for (int k = 0; k < NBUN; k++)
            {
                // Despite the array names, RAD gets the area, WIDTH the hydraulic radius and TP
                // the wetted perimeter, in HARP_HWL's slot order.
                this.HARP_HWL(ID, k, H, out RAD[k], out WIDTH[k], out TP[k], out www);
            }
            for (int j = 0; j < NBUN; j++)
            {
                // The matrix and residual are cleared first so that rows of dry blocks stay zero.
                BMAT[j] = 0.0;
                for (int i = 0; i < NBUN; i++)
                {
                    JMAT[j, i] = 0.0;
                }
            }
            for (int i = 0; i < NBUN; i++)
            {
                double fnn = this.ModelCalInfo.COSODO_FNN[ID][i];
                double W0 = RAD[i];
                double W1 = WIDTH[i];
                double W2 = TP[i];
                // WA to WG are coefficient times length for the boundaries S0 to S3.
                double WA = this.ModelCalInfo.COMWET_F0[ID][i] * this.ModelCalInfo.COMWET_S0[ID][i];
                double WC = this.ModelCalInfo.COMWET_F1[ID][i] * this.ModelCalInfo.COMWET_S1[ID][i];
                double WE = this.ModelCalInfo.COMWET_F2[ID][i] * this.ModelCalInfo.COMWET_S2[ID][i];
                double WG = this.ModelCalInfo.COMWET_F3[ID][i] * this.ModelCalInfo.COMWET_S3[ID][i];

                // A dry block keeps a zero row and zero residual, so Solve_JACOBI leaves its
                // velocity correction at 0.
                if (W0 <= 0.0)
                {
                    continue;
                }

                if (NBUN == 1)
                {
                    double U00 = this.ModelCalInfo.COMUUU_U[i, ID];
                    // With one block, friction plus both bank walls times U^2 must balance A times
                    // the gradient.
                    JMAT[0, 0] = 2.0 * ((Math.Pow(fnn, 2) / Math.Pow(W1, 1.0 / 3.0) * W2 + 1.0 * (WC + WG) / 9.8f) * U00);
                    BMAT[0] = (Math.Pow(fnn, 2) / Math.Pow(W1, 1.0 / 3.0) * W2 + 1.0 * (WC + WG) / 9.8f) * U00 * U00 - W0 * GRAD;
                    return;
                }

                if (i == 0)
                { //2011.5.23
                    double U00 = this.ModelCalInfo.COMUUU_U[i, ID]; double U01 = this.ModelCalInfo.COMUUU_U[i + 1, ID];
                    // The residual is friction, the left wall and the right water-tree face times
                    // U^2, plus the signed square of the difference from block 1 across the right
                    // water-water boundary, minus A times the gradient. The diagonal and
                    // off-diagonal entries are its derivatives.
                    JMAT[i, i] = 2.0 * ((Math.Pow(fnn, 2) / Math.Pow(W1, 1.0 / 3.0) * W2 + (WC + WE) * 1.0 / 9.8f) * U00 + WG * (U00 - U01) * SIGN(U00, U01) / 9.8f);
                    JMAT[i, i + 1] = 2.0 * (-WG * (U00 - U01) * SIGN(U00, U01) / 9.8f);
                    BMAT[i] = (Math.Pow(fnn, 2) / Math.Pow(W1, 1.0 / 3.0) * W2 + (WC + WE) * 1.0 / 9.8f) * U00 * U00 + WG * (U00 - U01) * (U00 - U01) * SIGN(U00, U01) / 9.8f - W0 * GRAD;
                }
                else if (i == NBUN - 1)
                {
                    double U00 = this.ModelCalInfo.COMUUU_U[i - 1, ID]; double U01 = this.ModelCalInfo.COMUUU_U[i, ID];
                    // For the last block, the coupling is to block i - 1 across the left
                    // water-water boundary.
                    JMAT[i, i] = 2.0 * ((Math.Pow(fnn, 2) / Math.Pow(W1, 1.0 / 3.0) * W2 + (WA + WG) / 9.8f) * U01 + WC * (U01 - U00) * SIGN(U01, U00) / 9.8f);
                    JMAT[i, i - 1] = 2.0 * (-WC * (U01 - U00) * SIGN(U01, U00) / 9.8f);
                    BMAT[i] = (Math.Pow(fnn, 2) / Math.Pow(W1, 1.0 / 3.0) * W2 + (WA + WG) * 1.0 / 9.8f) * U01 * U01 + WC * (U01 - U00) * (U01 - U00) * SIGN(U01, U00) / 9.8f - W0 * GRAD;
                }
                else
                {
                    double U00 = this.ModelCalInfo.COMUUU_U[i - 1, ID]; double U01 = this.ModelCalInfo.COMUUU_U[i, ID]; double U02 = this.ModelCalInfo.COMUUU_U[i + 1, ID];
                    JMAT[i, i - 1] = 2.0 * (-WC * (U01 - U00) * SIGN(U01, U00) / 9.8f);
                    // Interior blocks couple to both neighbours, which gives one tridiagonal row.
                    JMAT[i, i] = 2.0 * ((Math.Pow(fnn, 2) / Math.Pow(W1, 1.0 / 3.0) * W2 + (WA + WE) * 1.0 / 9.8f) * U01 + WC * (U01 - U00) * SIGN(U01, U00) / 9.8f + WG * (U01 - U02) * SIGN(U01, U02) / 9.8f);
                    JMAT[i, i + 1] = 2.0 * (-WG * (U01 - U02) * SIGN(U01, U02) / 9.8f);
                    BMAT[i] = (Math.Pow(fnn, 2) / Math.Pow(W1, 1.0 / 3.0) * W2 + (WA + WE) * 1.0 / 9.8f) * U01 * U01 + WC * (U01 - U00) * (U01 - U00) * SIGN(U01, U00) / 9.8f + WG * (U01 - U02) * (U01 - U02) * SIGN(U01, U02) / 9.8f - W0 * GRAD;
                }
            }
        }

        /// <summary>
        /// Gives the sign of U0 - U1, so (U0 - U1)^2 * SIGN is a signed square, like |dU| * dU.
        /// Equal velocities return -1, but the term then vanishes anyway.
        /// </summary>
        private double SIGN(double U0, double U1)
        {
            if (U0 > U1)
                return 1.0;
            else
                return -1.0;
        }

        /// <summary>
        /// Tridiagonal elimination for N &gt; 2; closed forms for N = 1 and N = 2. A singular pivot
        /// leaves that part of X as passed in, which is 0 from Solve_JACOBI.
        /// </summary>
        private void Solve_SWEEP(ref double[,] A, ref double[] C, ref double[] X)
        {
            // N = 0, an empty run, writes nothing.
            int N = A.GetLength(0);

            double[,] B = new double[N, N];
            if (N == 1)
            {
                if (A[0, 0] != 0)
                    X[0] = C[0] / A[0, 0];
            }
            else if (N == 2)
            {
                // Example: A = [[2, 1], [1, 3]] and C = [3, 4] give ii = 5, X0 = (9 - 4) / 5 = 1
                // and X1 = (-3 + 8) / 5 = 1.
                double ii = A[0, 0] * A[1, 1] - A[1, 0] * A[0, 1];
                if (ii != 0)
                {
                    X[0] = (A[1, 1] * C[0] - A[1, 0] * C[1]) / ii;
                    X[1] = (-A[0, 1] * C[0] + A[0, 0] * C[1]) / ii;
                }
            }
            else if (N > 2)
            {
                // Forward elimination without row exchanges, using only the tridiagonal entries; A
                // and C are changed in place.
                for (int i = 0; i < N - 1; i++)
                {
                    if (A[i, i] != 0)
                    {
                        double ii = A[i, i];
                        double jj = A[i + 1, i];
                        A[i, i + 1] = A[i, i + 1] / ii;
                        C[i] = C[i] / ii;
                        A[i + 1, i + 1] = A[i + 1, i + 1] - jj * A[i, i + 1];
                        C[i + 1] = C[i + 1] - jj * C[i];
                    }
                }
                // Back substitution runs from the last row upward.
                X[N - 1] = C[N - 1];
                for (int i = N - 2; i >= 0; i--)
                {
                    X[i] = C[i] - A[i, i + 1] * X[i + 1];
                }
            }
        }

        /// <summary>
        /// Splits the system into runs of consecutive rows with non-zero residual. Each run is
        /// solved on its own, and rows with zero residual, such as dry blocks, keep a correction of
        /// 0.
        /// </summary>
        private void Solve_JACOBI(ref double[,] A, ref double[] C, ref double[] X)
        {
            int N = A.GetLength(0);
            int j = 0;
            int start = 0;
            List<int> kstart = new List<int>();
            List<int> kend = new List<int>();
            List<double[,]> AA = new List<double[,]>();
            List<double[]> CC = new List<double[]>();
            List<double[]> XX = new List<double[]>();
            for (int k = 0; k < N; k++)
            {
                // X starts at 0, so rows outside every run keep a zero correction.
                X[k] = 0;
            }

            for (int i = 0; i < N; i++)
            {
                double[,] A00;
                double[] C00, X00;
                // Example: residuals 0.1, 0, 0.2, 0.3 give the runs [0] and [2, 3], solved as a 1
                // by 1 and a 2 by 2 system.
                if (C[i] != 0)
                {
                    if (j == 0)
                    {
                        start = i;
                        kstart.Add(i);
                    }
                    j = j + 1;
                }
                else
                {
                    if (j != 0)
                    {
                        kend.Add(j);
                        A00 = new double[j, j];
                        C00 = new double[j];
                        X00 = new double[j];
                        for (int k = 0; k < j; k++)
                        {
                            for (int kk = 0; kk < j; kk++)
                            {
                                // Only the run's own square block is copied, so couplings to rows
                                // outside the run are dropped.
                                A00[k, kk] = A[start + k, start + kk];
                            }
                            C00[k] = C[start + k];
                            X00[k] = 0.0;
                        }
                        AA.Add(A00);
                        CC.Add(C00);
                        XX.Add(X00);
                        j = 0;
                    }
                }
                // The last row closes any open run. When no run is open, a 0 by 0 system is added,
                // which Solve_SWEEP ignores.
                if (i == N - 1)
                {
                    kend.Add(j);
                    A00 = new double[j, j];
                    C00 = new double[j];
                    X00 = new double[j];

                    for (int k = 0; k < j; k++)
                    {
                        for (int kk = 0; kk < j; kk++)
                        {
                            A00[k, kk] = A[start + k, start + kk];
                        }
                        C00[k] = C[start + k];
                        X00[k] = 0.0;
                    }
                    AA.Add(A00);
                    CC.Add(C00);
                    XX.Add(X00);
                }
            }
            for (int m = 0; m < AA.Count; m++)
            {
                int NNN = AA[m].GetLength(0);
                double[,] AAA = new double[NNN, NNN];
                double[] CCC = new double[NNN];
                double[] XXX = new double[NNN];
                for (int i = 0; i < NNN; i++)
                {
                    for (int k = 0; k < NNN; k++)
                    {
                        AAA[i, k] = AA[m][i, k];
                    }
                    CCC[i] = CC[m][i];
                }
                Solve_SWEEP(ref AAA, ref CCC, ref XXX);
                int NNNN = XXX.GetLength(0);
                for (int i = 0; i < NNNN; i++)
                {
                    // kstart[m] puts each run's solution back at the run's first row.
                    X[kstart[m] + i] = XXX[i];
                }

            }
        }

        /// <summary>
        /// Flow continuity check. Returns sum(A*U) - Q and sets the ratio sum(A*U) / Q. Q = 0 makes
        /// the ratio infinite or NaN, so the 1 % test in Calc_UUU can never pass.
        /// </summary>
        private double Calc_QDif(int ID, double HH, out double QRatio) // 連続式を満たしているかのチェック。
        {
            int NBUN = this.ModelCalInfo.COMHAR_NBUN[ID];
            double QQ = this.ModelCalInfo.COMCAL_QQ[ID];

            double QSUM = 0;
            double AAA, Temp, WWW;
            for (int i = 0; i < NBUN; i++)
            {
                // AAA gets the area; the other outputs are discarded.
                this.HARP_HWL(ID, i, HH, out AAA, out Temp, out WWW, out WWW);
                QSUM = QSUM + AAA * this.ModelCalInfo.COMUUU_U[i, ID];
            }
            QRatio = QSUM / QQ;
            return QSUM - QQ;
        }

        /// <summary>
        /// Energy terms for one section: E0 is the velocity head sum(U^2 * A) / (2g * sum A), E1
        /// the area-weighted friction term, and E2 the water-tree mixing losses divided by g * sum
        /// A. Dry blocks are skipped, and an all-dry section returns zeros.
        /// </summary>
        private void Calc_TERM(int ID, double H, out double E0, out double E1, out double E2)
        {
            int NBUN = this.ModelCalInfo.COMHAR_NBUN[ID];
            double AAA, Q, SIN, YO, WWW;
            double sumarea = 0.0;
            E0 = 0.0;
            E1 = 0.0;
            E2 = 0.0;
            int k;
            double fnn;
            double s, w;
            for (k = 0; k < NBUN; k++)
            {
                Q = this.ModelCalInfo.COMUUU_U[k, ID];
                    fnn = this.ModelCalInfo.COSODO_FNN[ID][k];
                // Slots: AAA gets the area, SIN the hydraulic radius, YO the wetted perimeter and
                // WWW the surface width, so the test below skips blocks with zero radius.
                this.HARP_HWL(ID, k, H, out AAA, out SIN, out YO, out WWW);
                if (SIN <= 0.0)
                {
                    continue;
                }
                sumarea = sumarea + AAA;
                E0 = E0 + Q * Q * AAA;          // (2.3.16)式の分子
                E1 = E1 + (fnn * fnn) / Math.Pow(SIN, 1.0 / 3.0) * Q*Q * YO;     // (2.3.17)式の分子
            }
            if (sumarea <= 0.0)
            {
                E0 = 0.0;
                E1 = 0.0;
                E2 = 0.0;
            }
            else
            {
                E0 = E0 / (19.6f * sumarea);  // 運動量補正係数α
                E1 = E1 / sumarea;           // 運動量補正係数α、αの積分を考慮需した。
                for (k = 0; k < NBUN; k++)
                {
                    Q = this.ModelCalInfo.COMUUU_U[k, ID];
                    // Only the water-tree boundaries S0 and S2 enter E2; the water-water terms are
                    // not added here.
                    s = this.ModelCalInfo.COMWET_F0[ID][k] * this.ModelCalInfo.COMWET_S0[ID][k];
                    w = this.ModelCalInfo.COMWET_F2[ID][k] * this.ModelCalInfo.COMWET_S2[ID][k];
                    E2 = E2 + (s * Q * Q + w * Q * Q);
                }
                E2 = E2 / (9.8f * sumarea);   // dE2は、（摩擦力ー水路壁を横切る運動量流束分）の合計。
            }
        }

        /// <summary>
        /// Backwater level search in Calc_HWL. HH is the trial level; DIF is how far the
        /// energy-balance level FS1 misses the target FS0. A miss within 0.005 m is accepted. At
        /// first (CStep 0) HH moves 0.1 m against the sign of the first miss, never below Hmin +
        /// 0.1, until the sign changes. Then the last two levels bracket the root and it bisects
        /// (CStep 1).
        /// </summary>
        private bool Chk_HH(int loop, double FS0, double FS1, double Hmin, ref double DIF0, ref double Hold, ref double HH, ref double Hnew, ref int CStep)
        {
            // 計算ステップHHと摩擦勾配に対する解HH0のズレを評価していく。
            // 計算結果が負にならないように、
            // CStepが0のとき、解HH0のブラケット操作、無効なら計算ステップHHを移動。
            //   正常ブラケットなら、CSTepを１にして続行
            // CStepが1のとき、解HH0のブラケット操作を続行
            // CStepが2のとき、解探索終了

            double DIF = FS1 - FS0;

            // Example: FS1 = 10.455 and FS0 = 10.16 miss by 0.295, far outside 0.005.
            if (Math.Abs(DIF) <= 0.005f)
            {
                return true;
            }
            else if (loop == 0)
            {
                CStep = 0;
                // The first miss sets the sign that every later test compares against.
                DIF0 = DIF;
                Hold = HH;
                return false;
            }
            else if (CStep == 0)
            {
                // Example: HH 10.5 with a first miss of +0.295, and a new miss that is still
                // positive, moves to 10.4.
                if (DIF0 * DIF >= 0)
                {
                    Hold = HH;
                    HH = HH - ((DIF0 >= 0.0) ? 0.1 : (-0.1));
                    HH = Math.Max(HH, Hmin + 0.1);
                    Hnew = HH;

                    return false;
                }
                else
                {
                    // A sign change brackets the root between Hold, the level before the last
                    // step, and Hnew, the last stepped level.
                    HH = 0.5 * (Hold + Hnew);
                    CStep = 1;
                    return false;
                }
            }
            else
            {
                if (CStep == 1)
                {
                    // A miss with the first sign replaces Hold and one with the other sign
                    // replaces Hnew, then HH becomes the new midpoint.
                    if (DIF0 * DIF > 0)
                    {
                        Hold = HH;
                    }
                    else
                    {
                        Hnew = HH;
                    }
                    HH = 0.5 * (Hold + Hnew);
                }
                // During bisection the level is kept at least 0.001 above Hmin.
                HH = Math.Max(HH,Hmin+0.001);
                return false;
            }
        }

        /// <summary>
        /// Commits level HH to section ID and stores depth, area, Froude number, velocity and
        /// width. A Froude number of 0.95 or more is capped: the level is raised until Fr = 0.95,
        /// and the velocity distribution is solved again at that level.
        /// </summary>
        private void Adjust_HH(int ID, ref double HH)
        {
            double QQ;
            double FR;

            double FROUDE_LIMIT = 0.95f;

            QQ = this.ModelCalInfo.COMCAL_QQ[ID];

            double fr, uu, aa, br;
            // Slots: fr gets the Froude number, uu the velocity, aa the area, br the weighted
            // radius and FR the surface width.
            Calc_FROUDE(ID, HH, QQ, out fr, out uu, out aa, out br, out FR);

            if (fr >= FROUDE_LIMIT)
            {
                fr = FROUDE_LIMIT;
                // Raising the level lowers the Froude number, so Calc_FR2H moves HH up until Fr
                // reaches 0.95.
                Calc_FR2H(ID, fr, ref HH, out uu, out aa, out br, out FR);

                double fs1;
                double Qratio;
                // Section 0 has no downstream neighbour, so its gradient is taken against section
                // 1 instead.
                if (ID == 0)
                {
                    fs1 = Calc_GRAD(ID + 1, HH);
                }
                else
                {
                    fs1 = Calc_GRAD(ID, HH);
                }
                double fs3;
                // The velocity solve is repeated so that COMUUU_U and COMCAL_EGRD match the raised
                // level.
                Calc_UUU(ID, HH, fs1, out fs3, out Qratio);
                this.ModelCalInfo.COMCAL_QRTO[ID] = Qratio;
            }
            else
            {
                // Without capping, QQ / COMCAL_QQ[ID] is exactly 1 for non-zero flow, and NaN for
                // zero flow.
                this.ModelCalInfo.COMCAL_QRTO[ID] = QQ / this.ModelCalInfo.COMCAL_QQ[ID];
            }
            // The depth is stored as the weighted radius and COMCAL_BBB as the surface width, and
            // the later steps and result files read them that way.
            this.ModelCalInfo.COMCAL_CAL[ID] = HH;
            this.ModelCalInfo.COMCAL_DEP[ID] = br;
            this.ModelCalInfo.COMCAL_AA[ID] = aa;
            this.ModelCalInfo.COMCAL_FRR[ID] = fr;
            this.ModelCalInfo.COMCAL_UU[ID] = uu;
            this.ModelCalInfo.COMCAL_BBB[ID] = FR;
        }

        /// <summary>
        /// Moves HH toward Froude number FR0 by scaling the depth above the lowest tabulated level
        /// YG: times 1.1 while Fr is too high, times 0.98 while too low, at most 100 steps,
        /// stopping within 0.0001. Example: 3.0 m above YG with Fr too high becomes 3.3 m. Section
        /// 0 keeps its level, and the outputs are those at that level.
        /// </summary>
        private void Calc_FR2H(int ID, double FR0, ref double HH, out double V, out double ASUM, out double RC, out double WWW)
        {
            double QQ = this.ModelCalInfo.COMCAL_QQ[ID];
            double FR1;
            // YG, the lowest tabulated level, is the base that the depth is scaled from.
            double GOLD = this.ModelCalInfo.COMHAR_HH[0, ID], PINUT = this.ModelCalInfo.COMHAR_HH[69, ID];
            double YG = GOLD;
            V = 0.0;
            ASUM = 0.0;
            RC = 0.0;
            WWW = 0.0;

            if (ID != 0)
            {
                for (int kkk = 0; kkk < 100; kkk++)
                {
                    Calc_FROUDE(ID, HH, QQ, out FR1, out V, out ASUM, out RC, out WWW);
                    if (FR1 >= FR0)
                    {
                        GOLD = HH;
                        HH = 1.1f * (HH - YG) + YG;
                    }
                    else
                    {
                        PINUT = HH;
                        HH = 0.98f * (HH - YG) + YG;
                    }
                    if (Math.Abs(FR1 - FR0) < 0.0001f)
                    {
                        break;
                    }
                }
            }
            else
            {
                // Section 0 computes its outputs once at the given level.
                Calc_FROUDE(ID, HH, QQ, out FR1, out V, out ASUM, out RC, out WWW);
            }
        }

        /// <summary>
        /// Level rise at a junction. It solves the cubic CO*H^3 + B*H + C = 0 for the upstream
        /// depth by Newton's method, starting at DEP, to within 0.0001 m in at most 100 steps, and
        /// returns the rise over DEP, never below 0. 0.017453292519943295 is pi/180, turning
        /// degrees into radians.
        /// </summary>
        private double Calc_DH01(double BB1, double BB2, double BB3, double ANG1, double ANG2, double QQ1, double QQ2, double QQ3, double DEP)
        {
            // Zero or negative widths, or flows of opposite sign or zero, give no junction loss.
            if (BB1 * BB2 * BB3 <= 0)
            {
                return 0.0;
            }
            else if (QQ1 * QQ2 <= 0)
            {
                return 0.0; // 2003.10.2
            }

            // alfa is the fixed loss coefficient inside the cubic.
            double alfa = 1.1; // pp.92合流損失の合流における損失係数(2.3.32)式;
            double cos1 = Math.Cos(0.017453292519943295 * ANG1);
            double cos2 = Math.Cos(0.017453292519943295 * ANG2);
            double CO = (cos2 * (BB2 / BB3) + cos1 * (BB1 / BB3)) / (DEP * DEP * DEP);
            double A = QQ3 * QQ3 / (9.8 * BB3 * BB3 * DEP * DEP * DEP);
            double B = -(1.0 + 2.0 * alfa * A) / DEP;
            double C = 2.0 * alfa * (QQ2 * QQ2 / (QQ3 * QQ3) * (BB3 / BB2) * cos2 + QQ1 * QQ1 / (QQ3 * QQ3) * (BB3 / BB1) * cos1) * A;
            // CO, B and C define f(H) = CO*H^3 + B*H + C. H = DEP is the starting guess, and the
            // root is the upstream depth.
            double H = DEP;
            double H1 = 9999.9;
            double HH = 0.0001;
            for (int i_7 = 0; i_7 < 100; i_7++)
            {
                double F = CO * H * H * H + B * H + C;
                double F0 = 3.0 * CO * H * H + B;
                // A zero derivative stops Newton's method, and H1 = DEP then gives a rise of 0.
                if (F0 == 0.0)
                {
                    H1 = DEP;
                    break;
                }
                H1 = H - F / F0;
                if (Math.Abs(H1 - H) <= HH)
                {
                    break;
                }
                H = H1;
            }
            // A root below DEP is raised to DEP, so the junction never lowers the level.
            if (H1 < DEP)
            {
                H1 = DEP;
            }
            return H1 - DEP;
        }

        /// <summary>
        /// Level rise from bridge piers, found by fixed-point iteration on dh = Q^2/2g *
        /// (1/(CD*B2*h)^2 - 1/(B1*(h+dh))^2). 19.6 is 2g. Piers that do not narrow the flow (CD*B2
        /// &gt;= B1) give no rise, and CD &lt;= 0 is treated as 1.
        /// </summary>
        private double Calc_DH02(double Q, double CD, double DEP, double B1, double B2)
        {
            double GD = 0;
            double GD0 = 0;
            // Calc_HWL calls this only when cd * b1 > 0, so this fallback applies to other
            // callers.
            if (CD <= 0)
            {
                CD = 1.0;
            }
            if (CD * B2 >= B1)
            {
                return 0.0;
            }
            else
            {
                for (int kk = 0; kk < 100; kk++)
                {
                    // Example: Q 100, CD 1, B2 40, B1 50 and depth 2 give a first estimate of
                    // 100^2 / 19.6 * (1/80^2 - 1/100^2) = 0.0287 m. With a depth of 2.0287 in the
                    // second term, the next estimate is 0.0301.
                    GD0 = Q * Q / 19.6 * (Math.Pow(1 / (CD * B2 * DEP), 2.0) - Math.Pow(1.0 / (B1 * (DEP + GD)), 2.0));
                    if (Math.Abs((GD0 - GD)) <= 0.0001)
                    {
                        break;
                    }
                    // A relative change below 1e-6 also ends the iteration.
                    if (Math.Abs(GD0 - GD) / GD0 <= 0.000001)
                    {
                        break;
                    }
                    GD = GD0;
                }
                // If neither test passes within 100 steps, the last estimate is returned.
                return GD0;
            }
        }

        /// <summary>
        /// Superelevation in bends: dh = 0.5 * B * U^2 / (g * R). Example: B = 100, U = 2, R = 500
        /// give 0.5 * 100 * 4 / (9.8 * 500) = 0.041 m. Runs of consecutive sections with the same
        /// non-zero radius and R / B &lt;= 10 have their width and velocity averaged over the run
        /// before use.
        /// </summary>
        private void Calc_DH03()
        {
            for (int kkk = 0; kkk < this.ModelCalInfo.COMDAN_IRIV; kkk++)
            {
                int isss = this.ModelCalInfo.COMDAN_IDS[kkk];
                int iend = this.ModelCalInfo.COMDAN_IDE[kkk];
                int i = 0;
                int ii = 0;
                // Per-river working arrays, indexed from 0 at the river's first section.
                int[] kkkk = new int[iend - isss + 1];
                double gpp = 0;
                double guu = 0;
                double gqq = 0;
                double[] gd03 = new double[iend - isss + 1];
                double[] gd02 = new double[iend - isss + 1];
                double[] grr = new double[iend - isss + 1];
                double[] gbb = new double[iend - isss + 1];
                double[] gdhy = new double[iend - isss + 1];
                for (int k = isss; k <= iend; k++)
                {
                    double gpp0 = this.ModelCalInfo.COMWAN_R[k];
                    // gd03 and gdhy hold the radius, gd02 and gbb the surface width, and grr the
                    // velocity.
                    gd03[i] = this.ModelCalInfo.COMWAN_R[k];
                    gd02[i] = this.ModelCalInfo.COMCAL_BBB[k];
                    grr[i] = this.ModelCalInfo.COMCAL_UU[k];
                    gbb[i] = this.ModelCalInfo.COMCAL_BBB[k];
                    gdhy[i] = this.ModelCalInfo.COMWAN_R[k];
                    // A run continues while the radius equals the previous section's, is non-zero,
                    // and is at most 10 times the width.
                    if (gpp0 == gpp && gpp0 != 0 && gpp0 / gbb[i] <= 10.0)
                    {
                        ii = ii + 1;
                        // kkkk[i] counts how many sections before i share its radius, so the run
                        // ending at i covers i - kkkk[i] .. i.
                        kkkk[i] = ii;
                    }
                    else
                    {
                        ii = 0;
                        kkkk[i] = ii;
                    }

                    gpp = gpp0;
                    i = i + 1;
                }
                int lll = iend - isss;

                // Runs are averaged starting from the river's upstream end. Example: radius 500
                // over three sections with widths 100, 110 and 120 gives kkkk = 0, 1, 2, so all
                // three use the mean width 110 and the mean velocity.
                while (true)
                {
                    if (lll < 0) break;

                    if (kkkk[lll] == 0)
                    {
                        lll--;
                    }
                    else
                    {
                        for (int k = lll; k >= lll - kkkk[lll]; k--)
                        {
                            gqq = gqq + gd02[k];
                            guu = guu + grr[k];
                        }
                        gd02[lll] = gqq / (kkkk[lll] + 1);
                        grr[lll] = guu / (kkkk[lll] + 1);
                        for (int k = lll; k >= lll - kkkk[lll]; k--)
                        {
                            gd02[k] = gd02[lll];
                            grr[k] = grr[lll];
                        }
                        // lll jumps past the run just averaged.
                        lll = lll - kkkk[lll] - 1;
                        gqq = 0;
                        guu = 0;
                    }
                }
                i = 0;
                for (int k = isss; k <= iend; k++)
                {
                    // Radii above 9000 or up to 100, or R / B >= 10, count as straight and keep
                    // their rise at 0.
                    if ((gdhy[i] > 9000.0) || (gdhy[i] <= 100.0) || (gdhy[i] / gbb[i] >= 10.0))
                    {
                        i++;
                    }
                    else
                    {
                        this.ModelCalInfo.COMCAL_DH03[k] = 0.5 * gd02[i] * grr[i] * grr[i] / (gd03[i] * 9.8);
                        i++;
                    }
                }
            }
        }

        private void Calc_DH04()
        {
            // Runs over every flat section once per Calculate, after the march, so the sandbar
            // rises use the final levels.
            for (int k = 0; k < this.ModelCalInfo.COMDAN_IDAN; k++)
            {
                // 1000分の2以下の時の砂州によるハネ上が
                double GRD = this.ModelCalInfo.COMTEN_GRD[k];

                // COMTEN_GRD holds the denominator of the bed slope (1/GRD). Above 2000 (flatter
                // than 1/2000) the rise from sandbars is 2.5 % of the depth above the mean
                // low-channel bed; otherwise it comes from the table below.
                if (GRD > 2000.0)
                {
                    this.ModelCalInfo.COMCAL_DH04[k] = this.Calc_DH04_GENTLE(k);
                }
                else
                {
                    this.ModelCalInfo.COMCAL_DH04[k] = this.Calc_DH04_STEEP(k);
                }
            }
        }

        private double Calc_DH04_GENTLE(int ID)
        {
            // HH0 is the final level's height above the mean low-water bed from Set_LOWERCHANNEL,
            // so a level below that bed gives a negative rise.
            double HH0 = this.ModelCalInfo.COMCAL_CAL[ID] - this.ModelCalInfo.COMXYZ_BED[ID];
            // Example: a level 4 m above the mean bed gives 0.1 m.
            return 0.025 * HH0;
        }

        /// <summary>
        /// Sandbar rise for steeper reaches, in percent of the bankfull depth HHL. Rows 1..5 are
        /// picked by width-to-depth ratio B/H (&lt; 30, &lt; 40, &lt; 50, &lt; 100, &gt;= 100); row
        /// 0 holds the slope denominators for linear interpolation. Example: B/H = 35 and slope
        /// 1/250 use row 2 between 200 and 300 with rate 0.5: 17.5 + 0.5 * (14.4 - 17.5) = 15.95 %,
        /// so 0.1595 * HHL.
        /// </summary>
        private double Calc_DH04_STEEP(int ID)
        {
            // HHL is the bankfull depth above the mean low-water bed, and BL the low-water channel
            // width, both from Set_LOWERCHANNEL.
            double HHL = this.ModelCalInfo.COMXYZ_HHL[ID] - this.ModelCalInfo.COMXYZ_BED[ID];
            double BL = this.ModelCalInfo.COMXYZ_BBL[ID];
            double BH;
            double SLOPE = this.ModelCalInfo.COMTEN_GRD[ID];
            // Deleted when section 0 is processed and appended afterwards.
            string path = Path.Combine(m_sWorkingDir, "Err_DH04Steep.log");
            if (ID == 0 && File.Exists(path))
            {
                File.Delete(path);
            }
            double[,] TBL01 = new double[,]{
                {100.0, 200.0, 300.0, 400.0, 500.0, 600.0, 700.0, 800.0, 900.0, 1000.0, 1200.0, 1300.0, 1800.0, 2000.0},
                {19.8,14.6 ,11.9 ,10.05,8.55 ,7.4  ,6.4  ,5.5  ,4.75 ,4.05 ,3.0  ,2.5   ,2.5   , 2.5},
                {23.0,17.5 ,14.4 ,12.3 , 10.5, 9.1 ,7.8  ,6.8  ,5.9  ,5.0  ,3.8  ,3.2   ,2.5   , 2.5},
  		        {25.9,19.9 ,16.6 ,14.1 ,12.3 ,10.8 ,9.55 ,8.45 ,7.5  ,6.6  ,5.1  ,4.5   ,2.5   , 2.5},
  		        {30.5,23.6 ,19.6 ,16.8 ,14.6 ,13.0 ,11.6 ,10.4 ,9.3  ,8.4  ,6.8  ,6.1   ,3.1   , 2.5}, 
  		        {37.0,29.7 ,25.3 ,22.3 ,20.0 ,18.1 ,16.5 ,15.2 ,14.1 ,13.0 ,11.2 ,10.4  ,7.3   ,6.4}
            };
            int id, i = 0;
            int iM = 0, iT = 0;
            double RATE = 0.0;
            double XIU = 0.0;

            // No bankfull level above the mean bed means B/H cannot be formed; the case is logged
            // and the rise is 0.
            if (HHL <= 0)
            {
                using (StreamWriter sw = new StreamWriter(path,true, Encoding.GetEncoding("shift_jis")))
                {
                    String mes = "" + this.ModelCalInfo.COMDAN_RIVR[ID] + " " + this.ModelCalInfo.COMDAN_ID[ID] + "で低水路満杯水位が定義されてません。" + "当該断面における砂州による水位上昇を0とします。";
                    sw.WriteLine(mes);
                    sw.Close();
                }

                return 0.0;
            }
            BH = BL / HHL;

            // Example: width 70 and depth 2 give B/H = 35, which selects row 2.
            if (BH < 30.0)
                id = 1;
            else if (BH < 40.0)
                id = 2;
            else if (BH < 50.0)
                id = 3;
            else if (BH < 100.0)
                id = 4;
            else
                id = 5;

            int N01 = TBL01.GetLength(1);
            // Slopes at or beyond the table ends use the end column without interpolation.
            if (SLOPE >= 2000.0)
            { /* 2000以上10000 に対する */
                i = N01 - 1;
                iM = i;
                RATE = 0.0;
            }
            else if (SLOPE <= 100.0)
            {
                i = 0;
                iM = 0;
                RATE = 0.0;
            }
            else
            {
                double sss1, sss2, guss;

                // The scan stops at the first interval that contains SLOPE.
                for (int j = 0; j < TBL01.GetLength(1) - 1; j++)
                {
                    sss1 = TBL01[0, j];
                    sss2 = TBL01[0, j + 1];
                    guss = (SLOPE - sss1) * (sss2 - SLOPE);
                    // A slope exactly on an inner table value ends the search at that column with
                    // rate 0.
                    if (guss == 0)
                    {
                        i = j + 1;
                        iM = i;
                        RATE = 0.0;
                        break;
                    }
                    else if (guss > 0) // sss2 と sss1の間に SLOPE が入っている。
                    {
                        RATE = (SLOPE - sss1) / (sss2 - sss1);
                        i = j;
                        iM = j + 1;
                        break;
                    }
                }

            }
            double gu1, gu2;
            gu1 = TBL01[id, i];
            gu2 = TBL01[id, iM];
            // A slope below 100 gives 0, while a slope of exactly 100 uses the first column.
            if (SLOPE < 100.0)
            {
                XIU = 0.0;
                return XIU * HHL;
            }
            else
            {
                XIU = 1.0 / 100.0 * (gu1 + RATE * (gu2 - gu1));
                return XIU * HHL;
            }
        }

        private void Log_HQRead()
        {
            // One input log per call, numbered by loopCount, so earlier cases are kept.
            string path = Path.Combine(m_sWorkingDir, "09_Input_HQ") + "_case" + this.ModelCalInfo.loopCount.ToString() + ".csv";
            StreamWriter writer = new StreamWriter(path, false
                 , Encoding.GetEncoding("shift_jis"));
            writer.WriteLine("[下流端水位]");
            // The level is logged as the text Calculate stored.
            writer.WriteLine("" + this.inputFiles.throughFile.sections[0].records[0].WaterLevel);
            writer.WriteLine();
            writer.WriteLine("[流量配分]");

            for (int i = 0; i < this.inputFiles.throughFile.sections.Count; i++)
            {
                writer.WriteLine(this.ModelCalInfo.COMDAN_RIVR[this.ModelCalInfo.COMDAN_IDS[i]]);
                writer.WriteLine("断面ID,流量");
                for (int j = 0; j < this.inputFiles.throughFile.sections[i].records.Count; j++)
                {
                    writer.WriteLine("" + this.inputFiles.throughFile.sections[i].records[j].DanmenId + "," + this.inputFiles.throughFile.sections[i].records[j].Flow);
                }
                writer.WriteLine();
            }

            writer.Close();
        }

        private void Log_Calc()
        {
            // One file per call, numbered by loopCount.
            string path = Path.Combine(m_sWorkingDir, "10_Output_Calc") + "_case" + this.ModelCalInfo.loopCount.ToString() + ".csv";
            StreamWriter writer = new StreamWriter(path, false
                 , Encoding.GetEncoding("shift_jis"));
            writer.WriteLine("[計算結果一覧]");

            writer.WriteLine("断面インデックス,河川名,topoID,断面ID,累加距離,水位 ,DH01,DH02,DH03,DH04,流量,流積,径深,水面幅,流速,フルード数,エネルギー勾配,摩擦速度");
            writer.WriteLine("nd,nd,nd,nd,m,T.P.m,m,m,m,m,m3/s,m2,m,m,m/s,nd,nd,m/s");

            for (int i = 0; i < this.ModelCalInfo.COMDAN_IDAN; i++)
            {
                // The last column is a shear velocity sqrt(g * depth * |gradient|). Example: depth
                // 2 and gradient 0.001 give sqrt(0.0196) = 0.14 m/s.
                writer.WriteLine(i.ToString() + "," +
                       this.ModelCalInfo.COMDAN_RIVR[i] + "," +
                       this.ModelCalInfo.COMDAN_TOPO[i] + "," +
                       this.ModelCalInfo.COMDAN_ID[i] + "," +
                       this.ModelCalInfo.COMDAN_FL[i] + "," +
                       this.ModelCalInfo.COMCAL_CAL[i].ToString() + "," +
                       this.ModelCalInfo.COMCAL_DH01[i].ToString() + "," +
                       this.ModelCalInfo.COMCAL_DH02[i].ToString() + "," +
                       this.ModelCalInfo.COMCAL_DH03[i].ToString() + "," +
                       this.ModelCalInfo.COMCAL_DH04[i].ToString() + "," +
                       this.ModelCalInfo.COMCAL_QQ[i].ToString() + "," +
                       this.ModelCalInfo.COMCAL_AA[i].ToString() + "," +
                       this.ModelCalInfo.COMCAL_DEP[i].ToString() + "," +
                       this.ModelCalInfo.COMCAL_BBB[i].ToString() + "," +
                       this.ModelCalInfo.COMCAL_UU[i].ToString() + "," +
                       this.ModelCalInfo.COMCAL_FRR[i].ToString() + "," +
                       this.ModelCalInfo.COMCAL_EGRD[i].ToString() + "," +
                       Math.Sqrt(9.8 * this.ModelCalInfo.COMCAL_DEP[i] * Math.Abs(this.ModelCalInfo.COMCAL_EGRD[i]))
                       );
            }
            writer.Close();
        }

        private void Log_SSSF()
        {
            string path = Path.Combine(m_sWorkingDir, "11_Output_Factor") + "_case" + this.ModelCalInfo.loopCount.ToString() + ".csv";
            StreamWriter writer = new StreamWriter(path, false
                 , Encoding.GetEncoding("shift_jis"));
            writer.WriteLine("[境界混合係数設定]");

            // These coefficients are the ones left by the last Set_SSSF call for each section,
            // that is, at the level of its final velocity solve.
            for (int i = 0; i < this.ModelCalInfo.COMDAN_IDAN; i++)
            {
                writer.WriteLine(i.ToString() + "," + this.ModelCalInfo.COMDAN_RIVR[i] + "," + this.ModelCalInfo.COMDAN_ID[i]);
                writer.WriteLine("IB,左岸(TREE)F0,左岸(WATER)F1,右岸(TREE)F2,右岸(TREE)F3");
                for (int j = 0; j < this.ModelCalInfo.COMHAR_NBUN[i]; j++)
                {
                    writer.WriteLine(j.ToString() + "," + this.ModelCalInfo.COMWET_F0[i][j].ToString() + "," + this.ModelCalInfo.COMWET_F1[i][j].ToString() + "," + this.ModelCalInfo.COMWET_F2[i][j].ToString() + "," + this.ModelCalInfo.COMWET_F3[i][j].ToString());
                }

                writer.WriteLine();
            }
            writer.Close();
        }

        /// <summary>
        /// Writes one result file per river, named output_river_loop plus the output file's
        /// extension. Every file has as many block column groups as the section with the most
        /// blocks, so rows with fewer blocks end early.
        /// </summary>
        private void File_RESULT()
        {
            StreamWriter writer = null;

            for (int kkk = 0; kkk < ModelCalInfo.COMDAN_IRIV; kkk++)
            {
                try
                {
                    string RIV_NAME = this.ModelCalInfo.COMDAN_RIVR[ModelCalInfo.COMDAN_IDS[kkk]];
                    // Example: output file res.csv, river A and loopCount 3 give res_A_3.csv in
                    // the output folder.
                    string pathname = Path.GetFileNameWithoutExtension(this.m_sOutputFile) + "_" + RIV_NAME + "_" + ModelCalInfo.loopCount + Path.GetExtension(this.m_sOutputFile);
                    pathname = Path.Combine(Path.GetDirectoryName(this.m_sOutputFile), pathname);
                    writer = new StreamWriter(pathname, false
                        , McQuasi2DSteadyFlowModelDefine.FILE_ENCODING);
                    int ii = 0;
                    int kkkkk = 0;
                    // ii becomes the largest block count over all sections of all rivers.
                    for (; kkkkk < this.ModelCalInfo.COMDAN_IDAN; kkkkk++)
                    {
                        if (ii < this.ModelCalInfo.COMHAR_NBUN[kkkkk])
                        {
                            ii = this.ModelCalInfo.COMHAR_NBUN[kkkkk];
                        }
                    }
                    StringBuilder stringBuilder = new StringBuilder();
                    stringBuilder.Append("河川名,topoID,断面ID,累加距離,水位,水位(湾曲考慮),水位(砂州考慮),合計水位,水頭,水位1,水位2,水位3,水位4,水位5,流量,河積,径深,水面幅,流速,フルード数,エネルギー勾配");
                    for (kkkkk = 0; kkkkk < ii; kkkkk++)
                    {
                        stringBuilder.AppendFormat(",分割断面番号{0},X座標(L){0},X座標(R){0},分割断面積{0},分割断面径深{0},分割断面流速{0},摩擦速度{0},流体力{0},分割断面底面粗度係数{0},水-水境界混合係数(L){0},水-水境界混合係数(R){0},水-樹木境界混合係数(L){0},水-樹木境界混合係数(R){0}", kkkkk + 1);
                    }
                    writer.WriteLine(stringBuilder.ToString()); // 1line
                    stringBuilder.Remove(0, stringBuilder.Length);

                    // 2line
                    stringBuilder.Append("char  ,char  ,char  ,double,double,double,double,double,double,double,double,double,double,double,double,double,double,double,double,double,double");
                    for (kkkkk = 0; kkkkk < ii; kkkkk++)
                    {
                        stringBuilder.Append(",int,double,double,double,double,double,double,double,double,double,double,double,double");
                    }
                    writer.WriteLine(stringBuilder.ToString());
                    stringBuilder.Remove(0, stringBuilder.Length);

                    // 3line
                    stringBuilder.Append("nd    ,nd    ,nd    ,m,T.P.m,T.P.m,T.P.m,T.P.m,T.P.m,T.P.m,T.P.m,T.P.m,T.P.m,T.P.m,m3/s,m2,m,m,m/s,nd,nd");
                    for (kkkkk = 0; kkkkk < ii; kkkkk++)
                    {
                        stringBuilder.Append(",nd,m,m,m2,m,m/s,m/s,Kgm,m-1/3s,nd,nd,nd,nd");
                    }
                    writer.WriteLine(stringBuilder.ToString());



                    // Data rows follow between [start] and [end], one per section of this river,
                    // from the downstream end up.
                    writer.WriteLine("[start]");
                    for (int j = this.ModelCalInfo.COMDAN_IDS[kkk]; j <= this.ModelCalInfo.COMDAN_IDE[kkk]; j++)
                    {
                        writer.Write("{0},", this.ModelCalInfo.COMDAN_RIVR[j]);
                        writer.Write("{0},", this.ModelCalInfo.COMDAN_TOPO[j]);
                        writer.Write("{0},", this.ModelCalInfo.COMDAN_ID[j]);
                        writer.Write("{0},", this.ModelCalInfo.COMDAN_FL[j]);
                        // Levels are written in 10-wide fields with three decimals; the energy
                        // head below uses two.
                        writer.Write("{0,10:F3},", this.ModelCalInfo.COMCAL_CAL[j]);
                        // Bend and sandbar rises are shown separately, and the total takes the
                        // larger of the two, not their sum.
                        writer.Write("{0,10:F3},", this.ModelCalInfo.COMCAL_CAL[j] + this.ModelCalInfo.COMCAL_DH03[j]);
                        writer.Write("{0,10:F3},", this.ModelCalInfo.COMCAL_CAL[j] + this.ModelCalInfo.COMCAL_DH04[j]);
                        writer.Write("{0,10:F3},", this.ModelCalInfo.COMCAL_CAL[j] + Math.Max(this.ModelCalInfo.COMCAL_DH03[j], this.ModelCalInfo.COMCAL_DH04[j]));
                        // Energy head H + U^2 / 2g, where 19.6 is 2g.
                        writer.Write("{0,10:F2},", this.ModelCalInfo.COMCAL_CAL[j] + this.ModelCalInfo.COMCAL_UU[j] * this.ModelCalInfo.COMCAL_UU[j] / 19.6);
                        // Five empty fields fill the header's level 1 to 5 columns.
                        writer.Write(",");
                        writer.Write(",");
                        writer.Write(",");
                        writer.Write(",");
                        writer.Write(",");
                        writer.Write("{0,10:F3},", this.ModelCalInfo.COMCAL_QQ[j]);
                        writer.Write("{0,10:F3},", this.ModelCalInfo.COMCAL_AA[j]);
                        writer.Write("{0,10:F3},", this.ModelCalInfo.COMCAL_DEP[j]);
                        writer.Write("{0,10:F3},", this.ModelCalInfo.COMCAL_BBB[j]);
                        writer.Write("{0,10:F3},", this.ModelCalInfo.COMCAL_UU[j]);
                        writer.Write("{0,10:F3},", this.ModelCalInfo.COMCAL_FRR[j]);
                        writer.Write("{0,10:F7},", this.ModelCalInfo.COMCAL_EGRD[j]);
                        for (int k = 0; k < this.ModelCalInfo.COMHAR_NBUN[j]; k++)
                        {
                            double lx;
                            if (k == 0)
                            {
                                lx = this.ModelCalInfo.COMXYZ_XZ[0, j];
                            }
                            else
                            {
                                // A block's left x is the previous block's right node, matching
                                // how HARP_HWL spans the block.
                                lx = this.ModelCalInfo.COMXYZ_XZ[this.ModelCalInfo.COSODO_IDX[j][k - 1], j];
                            }
                            double rx = this.ModelCalInfo.COMXYZ_XZ[this.ModelCalInfo.COSODO_IDX[j][k], j];
                            double h = this.ModelCalInfo.COMCAL_CAL[j];
                            double aa, ss, b;
                            HARP_HWL(j, k, h, out aa, out ss, out ss, out b);
                            // The velocities are those left by the last Calc_UUU for this section.
                            double uu = this.ModelCalInfo.COMUUU_U[k, j];
                            double fnn = this.ModelCalInfo.COSODO_FNN[j][k];

                            writer.Write("{0,10:d},", k + 1);
                            writer.Write("{0,10:F3},", lx);
                            writer.Write("{0,10:F3},", rx);
                            writer.Write("{0,10:F3},", aa);
                            writer.Write("{0,10:F3},", ss);
                            writer.Write("{0,10:F3},", uu);

                            double ttt = 0.0;
                            if (ss > 0)
                            {
                                // Block shear velocity sqrt(g * n^2 * U^2 / R^(1/3)). ss is the
                                // block's hydraulic radius here; a dry block shows 0.
                                ttt = Math.Sqrt(9.8 * uu * uu * fnn * fnn / Math.Pow(ss, 1.0 / 3.0));
                            }
                            double costtt = 0;
                            if (this.ModelCalInfo.COSODO_ISTREE[j][k])
                            {
                                double wwid = this.ModelCalInfo.COSODO_BW[j][k];
                                double hhh = this.ModelCalInfo.COSODO_TTH[j][k];
                                double hhhh = this.ModelCalInfo.COSODO_THH[j][k];
                                // hhhhh is the crown elevation minus the tree height.
                                double hhhhh = hhhh - hhh;
                                int NNN0 = this.ModelCalInfo.COMHAR_NBUN[j];
                                double gwwww = 0;
                                // Submerged part of the tree group. Above the crown the full tree
                                // height counts; below it, the water depth above the group's base,
                                // never less than 0.
                                if (h > hhhh)
                                {
                                    gwwww = hhhh - hhhhh;
                                }
                                else
                                {
                                    gwwww = Math.Max(h - hhhhh, 0);
                                }
                                double ss1 = 0;
                                // ss1 becomes the velocity of the nearest bed block: the first bed
                                // block to the right for block 0, the last bed block for the last
                                // block, and for an interior block the mean of the nearest bed
                                // block on each side, or the one found when only one side has one.
                                // With a single block it stays 0.
                                if (NNN0 > 1)
                                {
                                    if (k == 0)
                                    {
                                        for (int g = 1; g < NNN0; g++)
                                        {
                                            if (!this.ModelCalInfo.COSODO_ISTREE[j][g])
                                            {
                                                ss1 = this.ModelCalInfo.COMUUU_U[g, j];
                                                break;
                                            }
                                        }
                                    }
                                    else if (k == NNN0 - 1)
                                    {
                                        for (int g = NNN0 - 1; g >= 0; g--)
                                        {
                                            if (!this.ModelCalInfo.COSODO_ISTREE[j][g])
                                            {
                                                ss1 = this.ModelCalInfo.COMUUU_U[g, j];
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        double hh1 = 0, hh2 = 0, hhh1 = 0, hhh2 = 0;
                                        for (int g = k - 1; g >= 0; g--)
                                        {
                                            if (!this.ModelCalInfo.COSODO_ISTREE[j][g])
                                            {
                                                hh1 = this.ModelCalInfo.COMUUU_U[g, j];
                                                hhh1 = 1;
                                                break;
                                            }
                                        }
                                        for (int g = k + 1; g < NNN0; g++)
                                        {
                                            if (!this.ModelCalInfo.COSODO_ISTREE[j][g])
                                            {
                                                hh2 = this.ModelCalInfo.COMUUU_U[g, j];
                                                hhh2 = 1;
                                                break;
                                            }
                                        }
                                        if (hhh1 == 1 && hhh2 == 1)
                                        {
                                            ss1 = (hh1 + hh2) / 2.0;
                                        }
                                        else
                                        {
                                            ss1 = hhh1 * hh1 + hhh2 * hh2;
                                        }
                                    }
                                }
                                double f_td = 1.2;
                                double alp_tree = 102;

                                // Tree drag force = alpha * f * width * h^2 * U^2 / 4, with fixed
                                // alpha 102 and f 1.2.
                                costtt = alp_tree * f_td * wwid * gwwww * gwwww * ss1 * ss1 / 4.0;
                            }
                            double gg0, gg1, gg2, gg3;
                            gg0 = this.ModelCalInfo.COMWET_F0[j][k];
                            gg1 = this.ModelCalInfo.COMWET_F1[j][k];
                            gg2 = this.ModelCalInfo.COMWET_F2[j][k];
                            gg3 = this.ModelCalInfo.COMWET_F3[j][k];
                            writer.Write("{0,10:F3},", ttt);
                            writer.Write("{0,10:F3},", costtt);
                            writer.Write("{0,10:F3},", fnn);
                            // Columns are written in header order: water-water left and right (F1,
                            // F3), then water-tree left and right (F0, F2).
                            writer.Write("{0,10:F3},", gg1);
                            writer.Write("{0,10:F3},", gg3);
                            writer.Write("{0,10:F3},", gg0);
                            writer.Write("{0,10:F3},", gg2);
                        }

                        writer.WriteLine("");
                    }
                    writer.WriteLine("[end]");
                }
                finally
                {
                    // Each river's file is closed in finally, even when writing throws, and the
                    // exception then leaves File_RESULT.
                    if (writer != null)
                    {
                        writer.Close();
                    }
                }
            }

        }
    }
}
