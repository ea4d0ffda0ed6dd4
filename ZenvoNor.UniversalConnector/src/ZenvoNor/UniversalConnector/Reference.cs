namespace ZenvoNor.UniversalConnector {
    using System.Runtime.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HostDiskInformation", Namespace="http://schemas.datacontract.org/2004/07/ZenvoNor.UniversalCo" +
        "nnector")]
    public class HostDiskInformation : ZenvoNor.Model.LogicalDiskRelation {
        
        private string ConnectHostField;

        private int ConnectLunField;

        private ZenvoNor.Model.DiskArray DiskArrayField;

        private ZenvoNor.Model.DiskVolume DiskVolumeField;

        private int ErrorCodeField;

        private string HostAddressField;

        private ProfileSource ParentTypeField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ConnectHost {
            get {
                return this.ConnectHostField;
            }
            set {
                this.ConnectHostField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ConnectLun {
            get {
                return this.ConnectLunField;
            }
            set {
                this.ConnectLunField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.Model.DiskArray DiskArray {
            get {
                return this.DiskArrayField;
            }
            set {
                this.DiskArrayField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.Model.DiskVolume DiskVolume {
            get {
                return this.DiskVolumeField;
            }
            set {
                this.DiskVolumeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ErrorCode {
            get {
                return this.ErrorCodeField;
            }
            set {
                this.ErrorCodeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HostAddress {
            get {
                return this.HostAddressField;
            }
            set {
                this.HostAddressField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ProfileSource ParentType {
            get {
                return this.ParentTypeField;
            }
            set {
                this.ParentTypeField = value;
            }
        }
    }
}

namespace ZenvoNor.UniversalConnector {
    using System.Runtime.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IntegratedTopologyNode", Namespace="http://schemas.datacontract.org/2004/07/ZenvoNor.UniversalCo" +
        "nnector")]
    public class IntegratedTopologyNode : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private IntegratedTopologyNode[] ChildNodesField;

        private string DescriptionField;

        private ZenvoNor.Model.EventHistory[] EventHistoriesField;

        private System.Guid IdentifierField;

        private string NameField;

        private NodeStatus NodeStatusField;

        private NodeType NodeTypeField;

        private bool TargetInfluenceField;

        private IntegratedTopologyNodeType TopologyNodeTypeField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IntegratedTopologyNode[] ChildNodes {
            get {
                return this.ChildNodesField;
            }
            set {
                this.ChildNodesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.Model.EventHistory[] EventHistories {
            get {
                return this.EventHistoriesField;
            }
            set {
                this.EventHistoriesField = value;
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
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NodeStatus NodeStatus {
            get {
                return this.NodeStatusField;
            }
            set {
                this.NodeStatusField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NodeType NodeType {
            get {
                return this.NodeTypeField;
            }
            set {
                this.NodeTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TargetInfluence {
            get {
                return this.TargetInfluenceField;
            }
            set {
                this.TargetInfluenceField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IntegratedTopologyNodeType TopologyNodeType {
            get {
                return this.TopologyNodeTypeField;
            }
            set {
                this.TopologyNodeTypeField = value;
            }
        }
    }
}

namespace ZenvoNor.UniversalConnector {
    using System.Runtime.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServerGroupDetail", Namespace="http://schemas.datacontract.org/2004/07/ZenvoNor.UniversalCo" +
        "nnector")]
    public class ServerGroupDetail : ZenvoNor.Model.ServerGroup {
        
        private string FullPathField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FullPath {
            get {
                return this.FullPathField;
            }
            set {
                this.FullPathField = value;
            }
        }
    }
}

namespace ZenvoNor.UniversalConnector {
    using System.Runtime.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SoftwareImageDetail", Namespace="http://schemas.datacontract.org/2004/07/ZenvoNor.UniversalCo" +
        "nnector")]
    public class SoftwareImageDetail : ZenvoNor.Model.ScenarioImage {
        
        private string CommandOptionField;

        private bool EnabledCommandOptionField;

        private ScenarioPoint ScenarioPointField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CommandOption {
            get {
                return this.CommandOptionField;
            }
            set {
                this.CommandOptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EnabledCommandOption {
            get {
                return this.EnabledCommandOptionField;
            }
            set {
                this.EnabledCommandOptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ScenarioPoint ScenarioPoint {
            get {
                return this.ScenarioPointField;
            }
            set {
                this.ScenarioPointField = value;
            }
        }
    }
}
