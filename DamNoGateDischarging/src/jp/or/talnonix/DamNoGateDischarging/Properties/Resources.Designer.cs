namespace jp.or.talnonix.DamNoGateDischarging.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder が ResGen または Visual Studio のようなツールを使用して 
    // .resx ファイルから自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して ResGen を
    // 実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager のインスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("jp.or.talnonix.DamNoGateDischarging.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの 
        ///   CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   HINT_INPUT_ONLY_NUMBERS に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string HINT_INPUT_ONLY_NUMBERS {
            get {
                return ResourceManager.GetString("HINT_INPUT_ONLY_NUMBERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ボタン に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_BUTTON {
            get {
                return ResourceManager.GetString("STRING_BUTTON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   キャンセル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_CANCEL {
            get {
                return ResourceManager.GetString("STRING_CANCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   開発者 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_Dev {
            get {
                return ResourceManager.GetString("STRING_Dev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HV-Table ファイル名が取得できませんでした。モデルプロパティの設定を確認してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_ERROR_MESSAGE1 {
            get {
                return ResourceManager.GetString("STRING_ERROR_MESSAGE1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   予備曲線が設定されていません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_ERROR_MESSAGE10 {
            get {
                return ResourceManager.GetString("STRING_ERROR_MESSAGE10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HV-Tableの読み込みでエラーが発生しました。ファイルの中身を確認してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_ERROR_MESSAGE2 {
            get {
                return ResourceManager.GetString("STRING_ERROR_MESSAGE2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HV-Tableを読み込んでいません。モデルプロパティの設定を確認してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_ERROR_MESSAGE3 {
            get {
                return ResourceManager.GetString("STRING_ERROR_MESSAGE3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HQ-Table ファイル名が取得できませんでした。モデルプロパティの設定を確認してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_ERROR_MESSAGE4 {
            get {
                return ResourceManager.GetString("STRING_ERROR_MESSAGE4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HQ-Tableを読み込んでいません。モデルプロパティの設定を確認してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_ERROR_MESSAGE5 {
            get {
                return ResourceManager.GetString("STRING_ERROR_MESSAGE5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HQ-Tableの読み込みでエラーが発生しました。ファイルの中身を確認してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_ERROR_MESSAGE6 {
            get {
                return ResourceManager.GetString("STRING_ERROR_MESSAGE6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ダム地点の流下能力[m3/s]が取得できませんでした。モデルプロパティの設定を確認してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_ERROR_MESSAGE7 {
            get {
                return ResourceManager.GetString("STRING_ERROR_MESSAGE7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   取得したダム地点の流下能力を下回っています。[m3/s]が取得できませんでした。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_ERROR_MESSAGE8 {
            get {
                return ResourceManager.GetString("STRING_ERROR_MESSAGE8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   取得した下流周辺地点の流下能力を下回っています。[m3/s]が取得できませんでした。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_ERROR_MESSAGE9 {
            get {
                return ResourceManager.GetString("STRING_ERROR_MESSAGE9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_FILENAME {
            get {
                return ResourceManager.GetString("STRING_FILENAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HQ-Table に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_HQ_TABLE {
            get {
                return ResourceManager.GetString("STRING_HQ_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HQ-Table_sets に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_HQ_TABLE_SETS {
            get {
                return ResourceManager.GetString("STRING_HQ_TABLE_SETS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HV-DatadBase 名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_HV_DATEBASE {
            get {
                return ResourceManager.GetString("STRING_HV_DATEBASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HV-Table に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_HV_TABLE {
            get {
                return ResourceManager.GetString("STRING_HV_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DamConとInFlowの入力地点の差 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_IN_EQ_OUT {
            get {
                return ResourceManager.GetString("STRING_IN_EQ_OUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力地点と放流地点の差 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_IN_EQ_OUT_LEVEL {
            get {
                return ResourceManager.GetString("STRING_IN_EQ_OUT_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   999999 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_INI_999999 {
            get {
                return ResourceManager.GetString("STRING_INI_999999", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力ファイル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_INPUT_FILE {
            get {
                return ResourceManager.GetString("STRING_INPUT_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MS ゴシック に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_MS_GOTHIC {
            get {
                return ResourceManager.GetString("STRING_MS_GOTHIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   数値のみ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_ONLY_NUM {
            get {
                return ResourceManager.GetString("STRING_ONLY_NUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力流量 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_QUANTITY_IN {
            get {
                return ResourceManager.GetString("STRING_QUANTITY_IN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出口流量 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_QUANTITY_OUT {
            get {
                return ResourceManager.GetString("STRING_QUANTITY_OUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   貯水位 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_RESERVOIR_LEVEL {
            get {
                return ResourceManager.GetString("STRING_RESERVOIR_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ダムのサーチャージ水位 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_RESERVOIR_LEVEL_INI1 {
            get {
                return ResourceManager.GetString("STRING_RESERVOIR_LEVEL_INI1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   貯留河川水位の初期の値 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_RESERVOIR_LEVEL_INI2 {
            get {
                return ResourceManager.GetString("STRING_RESERVOIR_LEVEL_INI2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カルバート形式 ダムゲート放流モデル。建設省土木研究所式(1981)に基づき算定する。
        ///貯水位はｻｰﾁｬｰｼﾞ水位で固定する。
        /// に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_STATEMODEL_INFO {
            get {
                return ResourceManager.GetString("STRING_STATEMODEL_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   貯留型ダム（貯留関数2式）モデル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_STATEMODULE_INFO1 {
            get {
                return ResourceManager.GetString("STRING_STATEMODULE_INFO1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DamNoGateDischarging_(Ver.Beta.1.0.0) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_STATEMODULE_INFO2 {
            get {
                return ResourceManager.GetString("STRING_STATEMODULE_INFO2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   貯留河川貯留量 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_STORAGE_VOLUME {
            get {
                return ResourceManager.GetString("STRING_STORAGE_VOLUME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   時間ステップ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_TIMESTEP {
            get {
                return ResourceManager.GetString("STRING_TIMESTEP", resourceCulture);
            }
        }
    }
}
