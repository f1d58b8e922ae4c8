namespace jp.or.talnonix.StorageFunctionBasinPropertyForDevelop.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("jp.or.talnonix.StorageFunctionBasinPropertyForDevelop.Properties.Resources", typeof(Resources).Assembly);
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
        ///   流域面積を入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string String_Input_A {
            get {
                return ResourceManager.GetString("String_Input_A", resourceCulture);
            }
        }
        
        /// <summary>
        ///   計算時間間隔を入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string String_Input_DT {
            get {
                return ResourceManager.GetString("String_Input_DT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   一次流出率f1を入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string String_Input_F1 {
            get {
                return ResourceManager.GetString("String_Input_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   定数Kを入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string String_Input_K {
            get {
                return ResourceManager.GetString("String_Input_K", resourceCulture);
            }
        }
        
        /// <summary>
        ///   定数pを入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string String_Input_p {
            get {
                return ResourceManager.GetString("String_Input_p", resourceCulture);
            }
        }
        
        /// <summary>
        ///   基底流量Qbを入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string String_Input_Qb {
            get {
                return ResourceManager.GetString("String_Input_Qb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   飽和雨量Rsaを入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string String_Input_Rsa {
            get {
                return ResourceManager.GetString("String_Input_Rsa", resourceCulture);
            }
        }
        
        /// <summary>
        ///   遅滞時間Tlを入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string String_Input_Tl {
            get {
                return ResourceManager.GetString("String_Input_Tl", resourceCulture);
            }
        }
    }
}
