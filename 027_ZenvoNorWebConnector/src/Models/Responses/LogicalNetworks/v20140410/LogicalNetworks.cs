namespace ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20140410
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="LogicalNetwork", Namespace="ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20140410" +
        "")]
    public partial class LogicalNetwork : global::ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020.LogicalNetworkBase
    {
        private global::ZenvoNor.WebConnector.Models.Base.v20131013.PortGroupDetail PortGroupField;
        
        private global::ZenvoNor.WebConnector.Models.Base.v20131013.IPAddressPools IPAddressPoolsField;
        
        private Models.Base.v20130406.FirewallSetting FirewallSettingField;
        
        [DataMemberAttribute()]
        public global::ZenvoNor.WebConnector.Models.Base.v20131013.PortGroupDetail PortGroup
        {
            get
            {
                return this.PortGroupField;
            }
            set
            {
                this.PortGroupField = value;
            }
        }
        
        [DataMemberAttribute(Order=1)]
        public global::ZenvoNor.WebConnector.Models.Base.v20131013.IPAddressPools IPAddressPools
        {
            get
            {
                return this.IPAddressPoolsField;
            }
            set
            {
                this.IPAddressPoolsField = value;
            }
        }

        [DataMemberAttribute(Order = 2)]
        public global::ZenvoNor.WebConnector.Models.Base.v20130406.FirewallSetting FirewallSetting
        {
            get
            {
                return this.FirewallSettingField;
            }
            set
            {
                this.FirewallSettingField = value;
            }
        }

    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [CollectionDataContractAttribute(Name = "LogicalNetworks", Namespace = "ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20" +
        "140410", ItemName = "LogicalNetwork")]
    public partial class LogicalNetworks : System.Collections.Generic.List<LogicalNetwork>
    {
    }
}
