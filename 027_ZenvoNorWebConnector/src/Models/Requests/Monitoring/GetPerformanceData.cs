namespace ZenvoNor.WebConnector.Models.Requests.Monitoring {

    /// <summary>
    /// 稼働監視データ取得クエリ型
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetPerformanceData", Namespace="ZenvoNor.WebConnector.Models.Requests.Monitoring")]
    public class GetPerformanceData : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string HostField;

        private ZenvoNor.WebConnector.Models.Base.StringCollection IndicatorsField;

        private ZenvoNor.WebConnector.Models.Base.StringCollection StatisticsField;

        private string StartTimeField;

        private string EndTimeField;

        private string IntervalField;
  
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// 対象コンポーネント名
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Host {
            get {
                return this.HostField;
            }
            set {
                this.HostField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Indicators {
            get {
                return this.IndicatorsField;
            }
            set {
                this.IndicatorsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Statistics {
            get {
                return this.StatisticsField;
            }
            set {
                this.StatisticsField = value;
            }
        }
        
        /// <summary>
        /// 短時間指定時に指定可能
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string StartTime {
            get {
                return this.StartTimeField;
            }
            set {
                this.StartTimeField = value;
            }
        }
        
        /// <summary>
        /// 短時間指定時に指定可能
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string EndTime {
            get {
                return this.EndTimeField;
            }
            set {
                this.EndTimeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string Interval {
            get {
                return this.IntervalField;
            }
            set {
                this.IntervalField = value;
            }
        }
    }
}
