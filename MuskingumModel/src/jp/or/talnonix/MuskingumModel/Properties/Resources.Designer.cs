namespace jp.or.talnonix.MuskingumModel.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("jp.or.talnonix.MuskingumModel.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   すべての検索リソースの現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        ///   係数K[h] に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_COEF_K_WITH_UOM {
            get {
                return ResourceManager.GetString("STRING_COEF_K_WITH_UOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   係数X に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_COEF_X {
            get {
                return ResourceManager.GetString("STRING_COEF_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   係数C0、C1、C2の和が1になりません（K、Xと計算時間間隔を確認してください） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_COEFS_OF_C_INVALID {
            get {
                return ResourceManager.GetString("STRING_COEFS_OF_C_INVALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   流量 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_DISCHARGE {
            get {
                return ResourceManager.GetString("STRING_DISCHARGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   流量[m3/s] に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_DISCHARGE_WITH_UOM {
            get {
                return ResourceManager.GetString("STRING_DISCHARGE_WITH_UOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALNONIX に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_MODEL_CREATOR {
            get {
                return ResourceManager.GetString("STRING_MODEL_CREATOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   マスキンガム法による河道追跡モデル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_MODEL_NAME {
            get {
                return ResourceManager.GetString("STRING_MODEL_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   モデル状態（流出量、流入量、貯留量） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_MODEL_STATE {
            get {
                return ResourceManager.GetString("STRING_MODEL_STATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   マスキンガム法により上流端の流量を下流端へ追跡する河道モデル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_MODEL_SUMMARY {
            get {
                return ResourceManager.GetString("STRING_MODEL_SUMMARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   1.0.0.0 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_MODEL_VERSION {
            get {
                return ResourceManager.GetString("STRING_MODEL_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   初期貯留量[m3/s・h] に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_STORAGE_INIT_WITH_UOM {
            get {
                return ResourceManager.GetString("STRING_STORAGE_INIT_WITH_UOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   m3/s に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_UOM_M3_PER_S {
            get {
                return ResourceManager.GetString("STRING_UOM_M3_PER_S", resourceCulture);
            }
        }
        
        /// <summary>
        ///   - に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_UOM_NONE {
            get {
                return ResourceManager.GetString("STRING_UOM_NONE", resourceCulture);
            }
        }
    }
}
