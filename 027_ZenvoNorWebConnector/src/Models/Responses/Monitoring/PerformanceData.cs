namespace ZenvoNor.WebConnector.Models.Responses.Monitoring {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Runtime.Serialization.DataContractAttribute(Name = "PerformanceData", Namespace = "ZenvoNor.WebConnector.Models.Responses.Monitoring")]
        public class PerformanceData : object, System.Runtime.Serialization.IExtensibleDataObject
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string HostField;

        private string StatisticField;

        private string IndicatorField;

        private ZenvoNor.WebConnector.Models.Base.StringCollection TimestampsField;

        private ZenvoNor.WebConnector.Models.Base.DoubleCollection DatumField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Host
        {
            get
            {
                return this.HostField;
            }
            set
            {
                this.HostField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Statistic
        {
            get
            {
                return this.StatisticField;
            }
            set
            {
                this.StatisticField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 2)]
        public string Indicator
        {
            get
            {
                return this.IndicatorField;
            }
            set
            {
                this.IndicatorField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 3)]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Timestamps
        {
            get
            {
                return this.TimestampsField;
            }
            set
            {
                this.TimestampsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 4)]
        public ZenvoNor.WebConnector.Models.Base.DoubleCollection Datum
        {
            get
            {
                return this.DatumField;
            }
            set
            {
                this.DatumField = value;
            }
        }
    }
}
