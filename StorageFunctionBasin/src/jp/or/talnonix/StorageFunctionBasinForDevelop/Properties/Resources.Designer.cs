namespace jp.or.talnonix.StorageFunctionBasinForDevelop.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("jp.or.talnonix.StorageFunctionBasinForDevelop.Properties.Resources", typeof(Resources).Assembly);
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
        ///   流域面積[km2] に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_AREA {
            get {
                return ResourceManager.GetString("STRING_AREA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   貯留関数法により降雨から流域の流出量を計算するモデル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_Calculate_Basin_Discharge {
            get {
                return ResourceManager.GetString("STRING_Calculate_Basin_Discharge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   定数K に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_COEFFICIENT_K {
            get {
                return ResourceManager.GetString("STRING_COEFFICIENT_K", resourceCulture);
            }
        }
        
        /// <summary>
        ///   定数p に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_COEFFICIENT_p {
            get {
                return ResourceManager.GetString("STRING_COEFFICIENT_p", resourceCulture);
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
        internal static string STRING_DISCHARGEm3s {
            get {
                return ResourceManager.GetString("STRING_DISCHARGEm3s", resourceCulture);
            }
        }
        
        /// <summary>
        ///   m3/s に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_m3s {
            get {
                return ResourceManager.GetString("STRING_m3s", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mm/hr に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_mmhr {
            get {
                return ResourceManager.GetString("STRING_mmhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   一次流出率f1 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_PARAMETER_F1 {
            get {
                return ResourceManager.GetString("STRING_PARAMETER_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   基底流量Qb[m3/s] に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_PARAMETER_Qb {
            get {
                return ResourceManager.GetString("STRING_PARAMETER_Qb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   飽和雨量Rsa[mm] に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_PARAMETER_Rsa {
            get {
                return ResourceManager.GetString("STRING_PARAMETER_Rsa", resourceCulture);
            }
        }
        
        /// <summary>
        ///   遅滞時間Tl[h] に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_PARAMETER_Tl {
            get {
                return ResourceManager.GetString("STRING_PARAMETER_Tl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   雨量 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_RAINFALL {
            get {
                return ResourceManager.GetString("STRING_RAINFALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   雨量[mm/hr] に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_RAINFALLmmhr {
            get {
                return ResourceManager.GetString("STRING_RAINFALLmmhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   貯留関数法による流域モデル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string STRING_STORAGE_MODEL_NAME {
            get {
                return ResourceManager.GetString("STRING_STORAGE_MODEL_NAME", resourceCulture);
            }
        }
    }
}
