namespace ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using ZenvoNor.WebConnector.Models.Base.v20121020;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="LogicalNetwork", Namespace="ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020")]
    public partial class LogicalNetwork : LogicalNetworkBase
    {
        private PortGroupDetail PortGroupField;
        
        private IPAddressPool IPAddressPoolField;
        
        [DataMember()]
        public PortGroupDetail PortGroup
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
        
        [DataMember(Order=1)]
        public IPAddressPool IPAddressPool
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
    }
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [CollectionDataContractAttribute(Name="LogicalNetworks", Namespace="ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121" +
        "020", ItemName="LogicalNetwork")]
    public partial class LogicalNetworks : System.Collections.Generic.List<LogicalNetwork>
    {
    }
}
