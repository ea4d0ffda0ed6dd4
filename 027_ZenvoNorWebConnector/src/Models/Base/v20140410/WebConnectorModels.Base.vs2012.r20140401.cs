namespace ZenvoNor.WebConnector.Models.Base.v20140410 {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MachineProfile", Namespace="ZenvoNor.WebConnector.Models.Base.v20140410")]
    public partial class MachineProfile : MachineProfileBase {
        
        private ZenvoNor.WebConnector.Models.Base.v20131013.DiskProfiles DisksField;
        
        private CustomProperties PropertiesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20131013.DiskProfiles Disks {
            get {
                return this.DisksField;
            }
            set {
                this.DisksField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CustomProperties Properties {
            get {
                return this.PropertiesField;
            }
            set {
                this.PropertiesField = value;
            }
        }
    }
        
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HostProfile", Namespace="ZenvoNor.WebConnector.Models.Base.v20140410")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Base.v20141225.HostProfile))]
    public partial class HostProfile : ZenvoNor.WebConnector.Models.Base.HostProfile {
        
        private StringCollection FirstLogonCommandsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public StringCollection FirstLogonCommands {
            get {
                return this.FirstLogonCommandsField;
            }
            set {
                this.FirstLogonCommandsField = value;
            }
        }
    }
}

namespace ZenvoNor.WebConnector.Models.Base.v20121020 {
    using System.Runtime.Serialization;
    using System.Collections.Generic;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PortGroupDetail", Namespace="ZenvoNor.WebConnector.Models.Base.v20121020")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Base.v20131013.PortGroupDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Base.v20140410.PortGroupDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PortGroupDetail2))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Base.v20140410.PortGroupDetail2))]
    public partial class PortGroupDetail : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string NameField;
        
        private string SwitchField;
        
        private string VLANIDField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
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
        public string Switch {
            get {
                return this.SwitchField;
            }
            set {
                this.SwitchField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string VLANID {
            get {
                return this.VLANIDField;
            }
            set {
                this.VLANIDField = value;
            }
        }
    }
        
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IPAddressPool", Namespace="ZenvoNor.WebConnector.Models.Base.v20121020")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Base.v20131013.IPAddressPool))]
    public partial class IPAddressPool : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string SubnetMaskField;
        
        private string DefaultGatewayField;

        private IPAddressRanges RangesField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SubnetMask {
            get {
                return this.SubnetMaskField;
            }
            set {
                this.SubnetMaskField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string DefaultGateway {
            get {
                return this.DefaultGatewayField;
            }
            set {
                this.DefaultGatewayField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public IPAddressRanges Ranges {
            get {
                return this.RangesField;
            }
            set {
                this.RangesField = value;
            }
        }
    }
}

namespace ZenvoNor.WebConnector.Models.Base.v20131013 {
    using System.Runtime.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DatastoreDetail", Namespace="ZenvoNor.WebConnector.Models.Base.v20131013")]
    public partial class DatastoreDetail : ZenvoNor.WebConnector.Models.Base.v20121020.DatastoreDetail {
        
        private string PathField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Path {
            get {
                return this.PathField;
            }
            set {
                this.PathField = value;
            }
        }
    }
        
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IPAddressPool", Namespace="ZenvoNor.WebConnector.Models.Base.v20131013")]
    public partial class IPAddressPool : ZenvoNor.WebConnector.Models.Base.v20121020.IPAddressPool {
        
        private string NameField;
        private int SubnetPrefixLengthField;
        private string IPVersionField;
        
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
        public int SubnetPrefixLength {
            get {
                return this.SubnetPrefixLengthField;
            }
            set {
                this.SubnetPrefixLengthField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string IPVersion {
            get {
                return this.IPVersionField;
            }
            set {
                this.IPVersionField = value;
            }
        }
    }
        
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="PortGroups", Namespace="ZenvoNor.WebConnector.Models.Base.v20131013", ItemName="PortGroup")]
    public partial class PortGroups : System.Collections.Generic.List<PortGroupDetail> {
    }
}
