namespace ZenvoNor.WebConnector.Models.Requests.LoadBalancers.v20120304
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using ZenvoNor.WebConnector.Models.Base.v20120304;

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="UpdateOrCreateLoadBalancerGroup", Namespace="ZenvoNor.WebConnector.Models.Requests.LoadBalancers.v20120304" +
        "")]
    public partial class UpdateOrCreateLoadBalancerGroup : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string NameField;
        
        private ZenvoNor.WebConnector.Models.Base.v20120304.VirtualServer VirtualServerField;
        
        private ZenvoNor.WebConnector.Models.Base.v20120304.RealServer RealServerField;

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

        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }
        
        [DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20120304.VirtualServer VirtualServer
        {
            get
            {
                return this.VirtualServerField;
            }
            set
            {
                this.VirtualServerField = value;
            }
        }
        
        [DataMemberAttribute(Order=2)]
        public ZenvoNor.WebConnector.Models.Base.v20120304.RealServer RealServer
        {
            get
            {
                return this.RealServerField;
            }
            set
            {
                this.RealServerField = value;
            }
        }
    }
}
