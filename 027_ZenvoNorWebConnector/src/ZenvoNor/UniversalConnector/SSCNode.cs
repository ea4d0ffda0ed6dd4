namespace ZenvoNor.UniversalConnector {
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SSCNode", Namespace="http://schemas.datacontract.org/2004/07/ZenvoNor.UniversalConnecto" +
        "r")]
    public partial class SSCNode : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private SSCNode[] ChildNodesField;
        
        private string[] FullPathField;
        
        private ZenvoNor.Model.GroupMachineSummary GroupMachineSummaryField;
        
        private ZenvoNor.UniversalConnector.HardwareStatus HardwareStatusField;
        
        private System.Guid IdentifierField;
        
        private bool IsEnableField;
        
        private string NameField;
        
        private ZenvoNor.UniversalConnector.NodeCapability NodeCapabilityField;
        
        private string NodePathField;
        
        private ZenvoNor.UniversalConnector.NodeStatus NodeStatusField;
        
        private ZenvoNor.UniversalConnector.NodeType NodeTypeField;
        
        private System.Guid ParentIdField;
        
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
        public SSCNode[] ChildNodes {
            get {
                return this.ChildNodesField;
            }
            set {
                this.ChildNodesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] FullPath {
            get {
                return this.FullPathField;
            }
            set {
                this.FullPathField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.Model.GroupMachineSummary GroupMachineSummary {
            get {
                return this.GroupMachineSummaryField;
            }
            set {
                this.GroupMachineSummaryField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.UniversalConnector.HardwareStatus HardwareStatus {
            get {
                return this.HardwareStatusField;
            }
            set {
                this.HardwareStatusField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Identifier {
            get {
                return this.IdentifierField;
            }
            set {
                this.IdentifierField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsEnable {
            get {
                return this.IsEnableField;
            }
            set {
                this.IsEnableField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.UniversalConnector.NodeCapability NodeCapability {
            get {
                return this.NodeCapabilityField;
            }
            set {
                this.NodeCapabilityField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NodePath {
            get {
                return this.NodePathField;
            }
            set {
                this.NodePathField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.UniversalConnector.NodeStatus NodeStatus {
            get {
                return this.NodeStatusField;
            }
            set {
                this.NodeStatusField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.UniversalConnector.NodeType NodeType {
            get {
                return this.NodeTypeField;
            }
            set {
                this.NodeTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ParentId {
            get {
                return this.ParentIdField;
            }
            set {
                this.ParentIdField = value;
            }
        }
    }
}
