namespace jp.or.talnonix.UnitGraph.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトを再ビルドします。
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
        ///   このクラスで使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("jp.or.talnonix.UnitGraph.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        ///   属する文字列に類似しているローカライズされた文字列を検索します 面積.
        /// </summary>
        internal static string STRING_AREA {
            get {
                return ResourceManager.GetString("STRING_AREA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します 面積が範囲外です.
        /// </summary>
        internal static string STRING_AREA_OUT_OF_RANGE {
            get {
                return ResourceManager.GetString("STRING_AREA_OUT_OF_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します 面積[km2].
        /// </summary>
        internal static string STRING_AREA_WITH_UOM {
            get {
                return ResourceManager.GetString("STRING_AREA_WITH_UOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します 放流量 流量.
        /// </summary>
        internal static string STRING_DISCHARGE {
            get {
                return ResourceManager.GetString("STRING_DISCHARGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します 放流量[m3/s].
        /// </summary>
        internal static string STRING_DISCHARGE_WITH_UOM {
            get {
                return ResourceManager.GetString("STRING_DISCHARGE_WITH_UOM", resourceCulture);
            }
        }
        
        internal static string STRING_MODEL_CREATOR {
            get {
                return ResourceManager.GetString("STRING_MODEL_CREATOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します Fukunaga法による単位図法モデル .
        /// </summary>
        internal static string STRING_MODEL_NAME {
            get {
                return ResourceManager.GetString("STRING_MODEL_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します Fukunaga法による単位図法モデル .
        /// </summary>
        internal static string STRING_MODEL_SUMMARY {
            get {
                return ResourceManager.GetString("STRING_MODEL_SUMMARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します 1.0.0.0 .
        /// </summary>
        internal static string STRING_MODEL_VERSION {
            get {
                return ResourceManager.GetString("STRING_MODEL_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します 雨量 降水.
        /// </summary>
        internal static string STRING_RAINFALL {
            get {
                return ResourceManager.GetString("STRING_RAINFALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します 雨量[mm/h].
        /// </summary>
        internal static string STRING_RAINFALL_WITH_UOM {
            get {
                return ResourceManager.GetString("STRING_RAINFALL_WITH_UOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します データレコード数.
        /// </summary>
        internal static string STRING_RECORD_NUM_OF_RUNOFF_FUNC {
            get {
                return ResourceManager.GetString("STRING_RECORD_NUM_OF_RUNOFF_FUNC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します データレコード数が範囲外です.
        /// </summary>
        internal static string STRING_RECORD_NUM_OF_RUNOFF_FUNC_OUT_OF_RANGE {
            get {
                return ResourceManager.GetString("STRING_RECORD_NUM_OF_RUNOFF_FUNC_OUT_OF_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します 応答関数.
        /// </summary>
        internal static string STRING_RUNOFF_FUNC_VALUE {
            get {
                return ResourceManager.GetString("STRING_RUNOFF_FUNC_VALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します 応答関数値[mm / h / mm].
        /// </summary>
        internal static string STRING_RUNOFF_FUNC_VALUE_WITH_UOM {
            get {
                return ResourceManager.GetString("STRING_RUNOFF_FUNC_VALUE_WITH_UOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します 形状係数.
        /// </summary>
        internal static string STRING_SHAPE_PARAMETER {
            get {
                return ResourceManager.GetString("STRING_SHAPE_PARAMETER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します 形状係数が範囲外です.
        /// </summary>
        internal static string STRING_SHAPE_PARAMETER_OUT_OF_RANGE {
            get {
                return ResourceManager.GetString("STRING_SHAPE_PARAMETER_OUT_OF_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します ピーク時間が範囲外です.
        /// </summary>
        internal static string STRING_TIME_TO_PEAK_OUT_OF_RANGE {
            get {
                return ResourceManager.GetString("STRING_TIME_TO_PEAK_OUT_OF_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します ピーク時間[h].
        /// </summary>
        internal static string STRING_TIME_TO_PEAK_WITH_UOM {
            get {
                return ResourceManager.GetString("STRING_TIME_TO_PEAK_WITH_UOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します m3/s.
        /// </summary>
        internal static string STRING_UOM_M3_PER_S {
            get {
                return ResourceManager.GetString("STRING_UOM_M3_PER_S", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します m3/s/km2.
        /// </summary>
        internal static string STRING_UOM_M3_PER_S_PER_KM2 {
            get {
                return ResourceManager.GetString("STRING_UOM_M3_PER_S_PER_KM2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   属する文字列に類似しているローカライズされた文字列を検索します mm/hr.
        /// </summary>
        internal static string STRING_UOM_MM_PER_H {
            get {
                return ResourceManager.GetString("STRING_UOM_MM_PER_H", resourceCulture);
            }
        }
    }
}
