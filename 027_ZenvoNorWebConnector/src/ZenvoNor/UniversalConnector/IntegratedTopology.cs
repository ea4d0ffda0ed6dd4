namespace ZenvoNor.UniversalConnector {
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IntegratedTopology", Namespace="http://schemas.datacontract.org/2004/07/ZenvoNor.UniversalConnecto" +
        "r")]
    public partial class IntegratedTopology : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private IntegratedTopologyLink[] TopologyLinksField;
        
        private IntegratedTopologyNode[] TopologyNodesField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IntegratedTopologyLink[] TopologyLinks {
            get {
                return this.TopologyLinksField;
            }
            set {
                this.TopologyLinksField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IntegratedTopologyNode[] TopologyNodes {
            get {
                return this.TopologyNodesField;
            }
            set {
                this.TopologyNodesField = value;
            }
        }
    }
}
