namespace MireZa.Performance {
    /// <summary>
    ///   指定された型を持った厳密に型付けされたリソース クラスで、文字列などを検索します。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   この厳密に型指定された ResourceManager のインスタンスによって使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MireZa.Performance.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        
        internal static string IDM_ACCOUNT_NAME {
            get {
                return ResourceManager.GetString("IDM_ACCOUNT_NAME", resourceCulture);
            }
        }
        
        internal static string IDM_ACCOUNTLENGTH_NG {
            get {
                return ResourceManager.GetString("IDM_ACCOUNTLENGTH_NG", resourceCulture);
            }
        }
        
        internal static string IDM_ALREADY_RUNNING {
            get {
                return ResourceManager.GetString("IDM_ALREADY_RUNNING", resourceCulture);
            }
        }
        
        internal static string IDM_CONFIRM_PASSWORD {
            get {
                return ResourceManager.GetString("IDM_CONFIRM_PASSWORD", resourceCulture);
            }
        }
        
        internal static string IDM_CONNECTIONSTRING_COMMON {
            get {
                return ResourceManager.GetString("IDM_CONNECTIONSTRING_COMMON", resourceCulture);
            }
        }
        
        internal static string IDM_DBCONNECT_NG {
            get {
                return ResourceManager.GetString("IDM_DBCONNECT_NG", resourceCulture);
            }
        }
        
        internal static string IDM_DBCONNECT_OK {
            get {
                return ResourceManager.GetString("IDM_DBCONNECT_OK", resourceCulture);
            }
        }
        
        internal static string IDM_HOSTNAME {
            get {
                return ResourceManager.GetString("IDM_HOSTNAME", resourceCulture);
            }
        }
        
        internal static string IDM_INFMNG {
            get {
                return ResourceManager.GetString("IDM_INFMNG", resourceCulture);
            }
        }
        
        internal static string IDM_INFMNG_ERROR {
            get {
                return ResourceManager.GetString("IDM_INFMNG_ERROR", resourceCulture);
            }
        }
        
        internal static string IDM_INSTANCE_NAME {
            get {
                return ResourceManager.GetString("IDM_INSTANCE_NAME", resourceCulture);
            }
        }
        
        internal static string IDM_INSTANCELENGTH_NG {
            get {
                return ResourceManager.GetString("IDM_INSTANCELENGTH_NG", resourceCulture);
            }
        }
        
        internal static string IDM_INVALID_CONFIRM_PASSWORD {
            get {
                return ResourceManager.GetString("IDM_INVALID_CONFIRM_PASSWORD", resourceCulture);
            }
        }
        
        internal static string IDM_PASSWORD {
            get {
                return ResourceManager.GetString("IDM_PASSWORD", resourceCulture);
            }
        }
        
        internal static string IDM_PASSWORDLENGTH_NG {
            get {
                return ResourceManager.GetString("IDM_PASSWORDLENGTH_NG", resourceCulture);
            }
        }
        
        internal static string IDM_SAVE {
            get {
                return ResourceManager.GetString("IDM_SAVE", resourceCulture);
            }
        }
        
        internal static string IDM_WINDOWSlENGTH_NG {
            get {
                return ResourceManager.GetString("IDM_WINDOWSlENGTH_NG", resourceCulture);
            }
        }
        
        internal static string IDS_TITLE {
            get {
                return ResourceManager.GetString("IDS_TITLE", resourceCulture);
            }
        }
    }
}
