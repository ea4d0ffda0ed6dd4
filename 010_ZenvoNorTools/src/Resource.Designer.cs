namespace ZenvoNor.Tools {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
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
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenvoNor.Tools.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対し、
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
        ///   アカウント に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_ACCOUNT_NAME {
            get {
                return ResourceManager.GetString("IDM_ACCOUNT_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   既に起動している可能性があります。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_ALREADY_RUNNING {
            get {
                return ResourceManager.GetString("IDM_ALREADY_RUNNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0}のメッセージとパスワード確認のメッセージが合致しませんでした。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_CONFIRM_PASSWORD {
            get {
                return ResourceManager.GetString("IDM_CONFIRM_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DataSource={0}\{1};Connect Timeout=15;Initial Catalog={2} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_CONNECTIONSTRING_COMMON {
            get {
                return ResourceManager.GetString("IDM_CONNECTIONSTRING_COMMON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   User ID={0};Password={1} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_CONNECTIONSTRING_SQL {
            get {
                return ResourceManager.GetString("IDM_CONNECTIONSTRING_SQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Integrated Security=SSPI に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_CONNECTIONSTRING_WINDOWS {
            get {
                return ResourceManager.GetString("IDM_CONNECTIONSTRING_WINDOWS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DBとの接続に失敗しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_DBCONNECT_NG {
            get {
                return ResourceManager.GetString("IDM_DBCONNECT_NG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データベースに接続できました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_DBCONNECT_OK {
            get {
                return ResourceManager.GetString("IDM_DBCONNECT_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ホスト名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_HOSTNAME {
            get {
                return ResourceManager.GetString("IDM_HOSTNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (&amp;Q)　情報管理DB の作成・構築 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_INFMNG {
            get {
                return ResourceManager.GetString("IDM_INFMNG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   情報管理DBの構築に失敗しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_INFMNG_ERROR {
            get {
                return ResourceManager.GetString("IDM_INFMNG_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   インスタンス名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_INSTANCE_NAME {
            get {
                return ResourceManager.GetString("IDM_INSTANCE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力されたパスワードの確認メッセージが合致しませんでした。再度入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_INVALID_CONFIRM_PASSWORD {
            get {
                return ResourceManager.GetString("IDM_INVALID_CONFIRM_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (&amp;P)　運用管理DB の作成・構築 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_OPERATION_MNG {
            get {
                return ResourceManager.GetString("IDM_OPERATION_MNG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワード に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_PASSWORD {
            get {
                return ResourceManager.GetString("IDM_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDM_SAVE {
            get {
                return ResourceManager.GetString("IDM_SAVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PVM 環境構築ツール に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_TITLE {
            get {
                return ResourceManager.GetString("IDS_TITLE", resourceCulture);
            }
        }
    }
}
