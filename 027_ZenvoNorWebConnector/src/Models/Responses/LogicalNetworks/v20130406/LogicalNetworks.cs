namespace ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="LogicalNetwork", Namespace="ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406" +
        "")]
    public partial class LogicalNetwork : global::ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020.LogicalNetworkBase
    {
        
        private global::ZenvoNor.WebConnector.Models.Base.v20121020.PortGroupDetail PortGroupField;
        
        private global::ZenvoNor.WebConnector.Models.Base.v20121020.IPAddressPool IPAddressPoolField;
        
        private Models.Base.v20130406.FirewallSetting FirewallSettingField;
    
        [DataMemberAttribute()]
        public global::ZenvoNor.WebConnector.Models.Base.v20121020.PortGroupDetail PortGroup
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
        public global::ZenvoNor.WebConnector.Models.Base.v20121020.IPAddressPool IPAddressPool
        {
            get
            {
                return this.IPAddressPoolField;
            }
            set
            {
                this.IPAddressPoolField = value;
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
}
