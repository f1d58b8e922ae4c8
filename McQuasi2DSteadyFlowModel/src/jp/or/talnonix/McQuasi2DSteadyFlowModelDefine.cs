/*
 * Holds the fixed identifiers and settings of the quasi-2D steady flow model: its factory ID, kind
 * and display name; property key and label pairs for a working folder, three input files and one
 * output file; the Shift_JIS file encoding; and receive and send pattern IDs. All members are
 * static, so every user reads the same instances, created once when the class is first
 * initialized. The numbered receive and send IDs are also collected into two 11-element arrays, so
 * callers can pick one by number.
 */
using System;
using System.Text;

using CommonMP.HYSSOP.CoreImpl.HSData;

namespace jp.or.talnonix {
    /// <summary>
    /// The class has no instance members, so it is used only through its static fields and is never
    /// instantiated for its data.
    /// </summary>
    public class McQuasi2DSteadyFlowModelDefine {
        /**
         * モデルを格納するファクトリのID
         */
        public static HySID MODEL_FACTORY = new HySID("jp.or.talnonix.McQuasi2DSteadyFlowModel_Factory");

        /**
         * モデルの種類
         */
        public static readonly HySObjectKind MODEL_KIND = new HySObjectKind("McQuasi2DSteadyFlowModel");

        /**
         * モデルの名称
         */
        public static readonly HySString MODEL_NAME = new HySString("準二次元不等流計算モデル（ALRODEX_DORVENEX_MODEL）");

        /**
         * 結果確認用フォルダのプロパティ
         */
        public static readonly String PROPERTY_KEY_WORKING_DIR = "WorkingDir";
        /// <summary>
        /// Each property is described by two strings: the KEY, an ASCII identifier, and the NAME, a
        /// Japanese label. Pairs with the same suffix belong together, and changing a KEY changes
        /// the identifier under which the property is looked up.
        /// </summary>
        public static readonly String PROPERTY_NAME_WORKING_DIR = "結果確認用フォルダ";

        /**
         * 標準横断ファイルのプロパティ
         */
        public static readonly String PROPERTY_KEY_INPUT_FILE1 = "InputFile1";
        /// <summary>
        /// The three input file properties differ only by the digit 1, 2 or 3 in their key, so that
        /// digit identifies which input file is meant.
        /// </summary>
        public static readonly String PROPERTY_NAME_INPUT_FILE1 = "標準横断ファイル";

        /**
         * 標準縦断ファイルのプロパティ
         */
        public static readonly String PROPERTY_KEY_INPUT_FILE2 = "InputFile2";
        public static readonly String PROPERTY_NAME_INPUT_FILE2 = "標準縦断ファイル";

        /**
         * 標準距離標ファイルのプロパティ
         */
        public static readonly String PROPERTY_KEY_INPUT_FILE3 = "InputFile3";
        public static readonly String PROPERTY_NAME_INPUT_FILE3 = "標準距離標ファイル";

        /**
         * 出力ファイルのプロパティ
         */
        public static readonly String PROPERTY_KEY_OUTPUT_FILE = "OutputFile";
        /// <summary>
        /// The output file has a single key and name pair, unlike the numbered input files above.
        /// </summary>
        public static readonly String PROPERTY_NAME_OUTPUT_FILE = "出力ファイル";

        /**
         * ファイルの文字コード
         */
        public static readonly System.Text.Encoding FILE_ENCODING = Encoding.GetEncoding("Shift_JIS");

        /**
         * 接続している本支川の処理を示す
         */
        public static readonly HySID RECEIVE_PATTERN_HONSEN_KARYUTAN_SUII_NAME = new HySID("honsenkaryutansuii");
        /// <summary>
        /// The IDs numbered 00 to 10 follow one naming scheme, "honshisen" plus two digits plus
        /// "ryuhai". Unlike the single ID above them, they are also gathered into the array below.
        /// </summary>
        public static readonly HySID RECEIVE_PATTERN_HONSHISEN00_RYUHAI_NAME = new HySID("honshisen00ryuhai");
        public static readonly HySID RECEIVE_PATTERN_HONSHISEN01_RYUHAI_NAME = new HySID("honshisen01ryuhai");
        public static readonly HySID RECEIVE_PATTERN_HONSHISEN02_RYUHAI_NAME = new HySID("honshisen02ryuhai");
        public static readonly HySID RECEIVE_PATTERN_HONSHISEN03_RYUHAI_NAME = new HySID("honshisen03ryuhai");
        public static readonly HySID RECEIVE_PATTERN_HONSHISEN04_RYUHAI_NAME = new HySID("honshisen04ryuhai");
        public static readonly HySID RECEIVE_PATTERN_HONSHISEN05_RYUHAI_NAME = new HySID("honshisen05ryuhai");
        public static readonly HySID RECEIVE_PATTERN_HONSHISEN06_RYUHAI_NAME = new HySID("honshisen06ryuhai");
        public static readonly HySID RECEIVE_PATTERN_HONSHISEN07_RYUHAI_NAME = new HySID("honshisen07ryuhai");
        public static readonly HySID RECEIVE_PATTERN_HONSHISEN08_RYUHAI_NAME = new HySID("honshisen08ryuhai");
        public static readonly HySID RECEIVE_PATTERN_HONSHISEN09_RYUHAI_NAME = new HySID("honshisen09ryuhai");
        public static readonly HySID RECEIVE_PATTERN_HONSHISEN10_RYUHAI_NAME = new HySID("honshisen10ryuhai");
        /// <summary>
        /// Static field initializers run in textual order, so this array must stay below the eleven
        /// fields it lists; placed above them, it would hold nulls. Index i holds the ID with
        /// suffix i, for example index 3 gives "honshisen03ryuhai".
        /// </summary>
        public static readonly HySID[] RECEIVE_PATTERN_HONSHISEN_RYUHAI_NAME_ARRAY
          = new HySID[] { RECEIVE_PATTERN_HONSHISEN00_RYUHAI_NAME,
                          RECEIVE_PATTERN_HONSHISEN01_RYUHAI_NAME,
                          RECEIVE_PATTERN_HONSHISEN02_RYUHAI_NAME,
                          RECEIVE_PATTERN_HONSHISEN03_RYUHAI_NAME,
                          RECEIVE_PATTERN_HONSHISEN04_RYUHAI_NAME,
                          RECEIVE_PATTERN_HONSHISEN05_RYUHAI_NAME,
                          RECEIVE_PATTERN_HONSHISEN06_RYUHAI_NAME,
                          RECEIVE_PATTERN_HONSHISEN07_RYUHAI_NAME,
                          RECEIVE_PATTERN_HONSHISEN08_RYUHAI_NAME,
                          RECEIVE_PATTERN_HONSHISEN09_RYUHAI_NAME,
                          RECEIVE_PATTERN_HONSHISEN10_RYUHAI_NAME };
        /// <summary>
        /// The send IDs use the same two-digit numbers as the receive IDs, ending in "suii" instead
        /// of "ryuhai". Number n therefore matches receive and send entries at the same array
        /// index.
        /// </summary>
        public static readonly HySID SEND_PATTERN_HONSHISEN00_SUII_NAME = new HySID("honshisen00suii");
        public static readonly HySID SEND_PATTERN_HONSHISEN01_SUII_NAME = new HySID("honshisen01suii");
        public static readonly HySID SEND_PATTERN_HONSHISEN02_SUII_NAME = new HySID("honshisen02suii");
        public static readonly HySID SEND_PATTERN_HONSHISEN03_SUII_NAME = new HySID("honshisen03suii");
        public static readonly HySID SEND_PATTERN_HONSHISEN04_SUII_NAME = new HySID("honshisen04suii");
        public static readonly HySID SEND_PATTERN_HONSHISEN05_SUII_NAME = new HySID("honshisen05suii");
        public static readonly HySID SEND_PATTERN_HONSHISEN06_SUII_NAME = new HySID("honshisen06suii");
        public static readonly HySID SEND_PATTERN_HONSHISEN07_SUII_NAME = new HySID("honshisen07suii");
        public static readonly HySID SEND_PATTERN_HONSHISEN08_SUII_NAME = new HySID("honshisen08suii");
        public static readonly HySID SEND_PATTERN_HONSHISEN09_SUII_NAME = new HySID("honshisen09suii");
        public static readonly HySID SEND_PATTERN_HONSHISEN10_SUII_NAME = new HySID("honshisen10suii");
        /// <summary>
        /// This array also depends on declaration order and must stay below its eleven fields. Its
        /// eleven entries line up index for index with RECEIVE_PATTERN_HONSHISEN_RYUHAI_NAME_ARRAY,
        /// so adding a number means extending both arrays together.
        /// </summary>
        public static readonly HySID[] SEND_PATTERN_HONSHISEN_SUII_NAME_ARRAY
          = new HySID[] { SEND_PATTERN_HONSHISEN00_SUII_NAME,
                          SEND_PATTERN_HONSHISEN01_SUII_NAME,
                          SEND_PATTERN_HONSHISEN02_SUII_NAME,
                          SEND_PATTERN_HONSHISEN03_SUII_NAME,
                          SEND_PATTERN_HONSHISEN04_SUII_NAME,
                          SEND_PATTERN_HONSHISEN05_SUII_NAME,
                          SEND_PATTERN_HONSHISEN06_SUII_NAME,
                          SEND_PATTERN_HONSHISEN07_SUII_NAME,
                          SEND_PATTERN_HONSHISEN08_SUII_NAME,
                          SEND_PATTERN_HONSHISEN09_SUII_NAME,
                          SEND_PATTERN_HONSHISEN10_SUII_NAME };
    }
}
