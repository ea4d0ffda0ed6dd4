namespace ZenvoNor.WebConnector.Properties{
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IncludeStackTrace {
            get {
                return ((bool)(this["IncludeStackTrace"]));
            }
        }


        /// <summary>
        /// NIC追加の最大数.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int MaxNICNumber
        {
            get
            {
                return ((int)(this["MaxNICNumber"]));
            }
        }
        
        /// <summary>
        /// アップロード状況を送信する間隔
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan UploadProgressInterval {
            get {
                return ((global::System.TimeSpan)(this["UploadProgressInterval"]));
            }
        }

        /// <summary>
        /// ダウンロード状況を送信する間隔
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan DownloadProgressInterval
        {
            get {
                return ((global::System.TimeSpan)(this["DownloadProgressInterval"]));
            }
        }

        /// <summary>
        /// OVF ファイルの最大サイズ.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4194304")]
        public long MaxOVFFileSize
        {
            get
            {
                return ((long)(this["MaxOVFFileSize"]));
            }
        }

        /// <summary>
        /// debug dump 作成の制御
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnableDebugDump
        {
            get
            {
                return ((bool)(this["EnableDebugDump"]));
            }
        }

        /// <summary>
        /// バージョン省略された場合に適用する API バージョンを指定する
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultAPIVersion
        {
            get
            {
                return ((string)(this["DefaultAPIVersion"]));
            }
        }
    }
}
