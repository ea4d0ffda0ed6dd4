namespace ZenvoNor.UniversalConnector {
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IntegratedTopologyLink", Namespace="http://schemas.datacontract.org/2004/07/ZenvoNor.UniversalConnecto" +
        "r")]
    public partial class IntegratedTopologyLink : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Guid SourceIdField;
        
        private string SourceNameField;
        
        private System.Guid TargetIdField;
        
        private string TargetNameField;
        
        private ZenvoNor.UniversalConnector.IntegratedTopologyLinkType TopologyLinkTypeField;
        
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
        public System.Guid SourceId {
            get {
                return this.SourceIdField;
            }
            set {
                this.SourceIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceName {
            get {
                return this.SourceNameField;
            }
            set {
                this.SourceNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TargetId {
            get {
                return this.TargetIdField;
            }
            set {
                this.TargetIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TargetName {
            get {
                return this.TargetNameField;
            }
            set {
                this.TargetNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.UniversalConnector.IntegratedTopologyLinkType TopologyLinkType {
            get {
                return this.TopologyLinkTypeField;
            }
            set {
                this.TopologyLinkTypeField = value;
            }
        }
    }
}
