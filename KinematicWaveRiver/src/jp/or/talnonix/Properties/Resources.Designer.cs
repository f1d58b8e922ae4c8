namespace jp.or.talnonix.Properties {
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("jp.or.talnonix.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string STRING_CELNUMBER {
            get {
                return ResourceManager.GetString("STRING_CELNUMBER", resourceCulture);
            }
        }
        
        internal static string STRING_CREATOR {
            get {
                return ResourceManager.GetString("STRING_CREATOR", resourceCulture);
            }
        }
        
        internal static string STRING_FLOWRATE {
            get {
                return ResourceManager.GetString("STRING_FLOWRATE", resourceCulture);
            }
        }
        
        internal static string STRING_INFLOW {
            get {
                return ResourceManager.GetString("STRING_INFLOW", resourceCulture);
            }
        }
        
        internal static string STRING_INPUT_CATEGORY {
            get {
                return ResourceManager.GetString("STRING_INPUT_CATEGORY", resourceCulture);
            }
        }
        
        internal static string STRING_INPUT_LATERAL {
            get {
                return ResourceManager.GetString("STRING_INPUT_LATERAL", resourceCulture);
            }
        }
        
        internal static string STRING_KINEMATIC_NAME {
            get {
                return ResourceManager.GetString("STRING_KINEMATIC_NAME", resourceCulture);
            }
        }
        
        internal static string STRING_LENGTH {
            get {
                return ResourceManager.GetString("STRING_LENGTH", resourceCulture);
            }
        }
        
        internal static string STRING_OUTPUT_CATEGORY {
            get {
                return ResourceManager.GetString("STRING_OUTPUT_CATEGORY", resourceCulture);
            }
        }
        
        internal static string STRING_OUTPUT_CELL {
            get {
                return ResourceManager.GetString("STRING_OUTPUT_CELL", resourceCulture);
            }
        }
        
        internal static string STRING_QINIT {
            get {
                return ResourceManager.GetString("STRING_QINIT", resourceCulture);
            }
        }
        
        internal static string STRING_ROUGHNESS {
            get {
                return ResourceManager.GetString("STRING_ROUGHNESS", resourceCulture);
            }
        }
        
        internal static string STRING_SLOPE {
            get {
                return ResourceManager.GetString("STRING_SLOPE", resourceCulture);
            }
        }
        
        internal static string STRING_SUMINF {
            get {
                return ResourceManager.GetString("STRING_SUMINF", resourceCulture);
            }
        }
        
        internal static string STRING_VELOCITY {
            get {
                return ResourceManager.GetString("STRING_VELOCITY", resourceCulture);
            }
        }
        
        internal static string STRING_WIDTH {
            get {
                return ResourceManager.GetString("STRING_WIDTH", resourceCulture);
            }
        }
        
        internal static string STRING_WLEVEL {
            get {
                return ResourceManager.GetString("STRING_WLEVEL", resourceCulture);
            }
        }
    }
}
