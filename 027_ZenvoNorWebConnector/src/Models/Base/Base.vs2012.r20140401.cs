namespace ZenvoNor.WebConnector.Models.Base {
    using System.Runtime.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MachineProfileBase", Namespace="ZenvoNor.WebConnector.Models.Base")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MachineProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Base.v20131013.MachineProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile))]
    public partial class MachineProfileBase : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private CpuProfile CPUField;
        
        private MemoryProfile MemoryField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CpuProfile CPU {
            get {
                return this.CPUField;
            }
            set {
                this.CPUField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public MemoryProfile Memory {
            get {
                return this.MemoryField;
            }
            set {
                this.MemoryField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MachineProfile", Namespace="ZenvoNor.WebConnector.Models.Base")]
    public partial class MachineProfile : MachineProfileBase {
        
        private DiskProfiles DisksField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DiskProfiles Disks {
            get {
                return this.DisksField;
            }
            set {
                this.DisksField = value;
            }
        }
    }
        
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="NetworkProfileBase", Namespace="ZenvoNor.WebConnector.Models.Base")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NetworkProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfileRequest))]
    public partial class NetworkProfileBase : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int NicNumberField;

        private string RequestTypeField;

        private string LogicalNetworkField;
        
        private string PrimaryDNSField;
        
        private string SecondaryDNSField;
        
        private string TertiaryDNSField;
        
        private string PrimaryWINSField;
        
        private string SecondaryWINSField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NicNumber {
            get {
                return this.NicNumberField;
            }
            set {
                this.NicNumberField = value;
            }
        }


        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public string RequestType {
            get
            {
                return this.RequestTypeField;
            }
            set
            {
                this.RequestTypeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string LogicalNetwork {
            get {
                return this.LogicalNetworkField;
            }
            set {
                this.LogicalNetworkField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string PrimaryDNS {
            get {
                return this.PrimaryDNSField;
            }
            set {
                this.PrimaryDNSField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string SecondaryDNS {
            get {
                return this.SecondaryDNSField;
            }
            set {
                this.SecondaryDNSField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string TertiaryDNS {
            get {
                return this.TertiaryDNSField;
            }
            set {
                this.TertiaryDNSField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string PrimaryWINS {
            get {
                return this.PrimaryWINSField;
            }
            set {
                this.PrimaryWINSField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public string SecondaryWINS {
            get {
                return this.SecondaryWINSField;
            }
            set {
                this.SecondaryWINSField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="NetworkProfile", Namespace="ZenvoNor.WebConnector.Models.Base")]
    public partial class NetworkProfile : NetworkProfileBase {
        
        private IPAddressDefinitions IPAddressesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IPAddressDefinitions IPAddresses {
            get {
                return this.IPAddressesField;
            }
            set {
                this.IPAddressesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IPAddressDefinition", Namespace="ZenvoNor.WebConnector.Models.Base")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Base.v20131013.IPAddressDefinition))]
    public partial class IPAddressDefinition : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int IndexField;

        private string RequestTypeField;

        private string IPAddressField;
        
        private string SubnetMaskField;
        
        private string DefaultGatewayField;

        private bool ManagementLanField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Index {
            get {
                return this.IndexField;
            }
            set {
                this.IndexField = value;
            }
        }


        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public string RequestType {
            get {
                return this.RequestTypeField;
            }
            set {
                this.RequestTypeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string IPAddress {
            get {
                return this.IPAddressField;
            }
            set {
                this.IPAddressField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string SubnetMask {
            get {
                return this.SubnetMaskField;
            }
            set {
                this.SubnetMaskField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string DefaultGateway {
            get {
                return this.DefaultGatewayField;
            }
            set {
                this.DefaultGatewayField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public bool ManagementLan {
            get {
                return this.ManagementLanField;
            }
            set {
                this.ManagementLanField = value;
            }
        }
    }
}

namespace ZenvoNor.WebConnector.Models.Base.v20131013 {
    using System.Runtime.Serialization;
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HostDesignators", Namespace="ZenvoNor.WebConnector.Models.Base.v20131013")]
    public partial class HostDesignators : ZenvoNor.WebConnector.Models.Base.HostDesignators {
        
        private string VirtualViewPathField;
        
        private string ResourceViewPathField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string VirtualViewPath {
            get {
                return this.VirtualViewPathField;
            }
            set {
                this.VirtualViewPathField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string ResourceViewPath {
            get {
                return this.ResourceViewPathField;
            }
            set {
                this.ResourceViewPathField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DiskProfile", Namespace="ZenvoNor.WebConnector.Models.Base.v20131013")]
    public partial class DiskProfile : ZenvoNor.WebConnector.Models.Base.DiskProfile {
        
        private string NameField;
        
        private string DatastoreField;

        private string UniqueIdField;

        private string StoragePoolField;

        private string DiskArrayField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Datastore {
            get {
                return this.DatastoreField;
            }
            set {
                this.DatastoreField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string UniqueId {
            get {
                return this.UniqueIdField;
            }
            set {
                this.UniqueIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string StoragePool {
            get {
                return this.StoragePoolField;
            }
            set {
                this.StoragePoolField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string DiskArray {
            get {
                return this.DiskArrayField;
            }
            set {
                this.DiskArrayField = value;
            }
        }
    }
        
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="NetworkProfile", Namespace="ZenvoNor.WebConnector.Models.Base.v20131013")]
    public partial class NetworkProfile : NetworkProfileBase {

        private string MACAddressField;
        
        private IPAddressDefinitions IPAddressesField;


        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MACAddress {
            get {
                return this.MACAddressField;
            }
            set {
                this.MACAddressField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 1)]
        public IPAddressDefinitions IPAddresses {
            get {
                return this.IPAddressesField;
            }
            set {
                this.IPAddressesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="NetworkProfileRequest", Namespace="ZenvoNor.WebConnector.Models.Base.v20131013")]
    public partial class NetworkProfileRequest : NetworkProfileBase {
        
        private IPAddressDefinitions IPAddressesField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public IPAddressDefinitions IPAddresses {
            get {
                return this.IPAddressesField;
            }
            set {
                this.IPAddressesField = value;
            }
        }
    }
        
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IPAddressDefinition", Namespace="ZenvoNor.WebConnector.Models.Base.v20131013")]
    public partial class IPAddressDefinition : ZenvoNor.WebConnector.Models.Base.IPAddressDefinition {
        
        private int SubnetPrefixLengthField;
        
        private string IPVersionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SubnetPrefixLength {
            get {
                return this.SubnetPrefixLengthField;
            }
            set {
                this.SubnetPrefixLengthField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string IPVersion {
            get {
                return this.IPVersionField;
            }
            set {
                this.IPVersionField = value;
            }
        }
    }
}

namespace ZenvoNor.WebConnector.Models.Base.v20121020 {
    using System.Runtime.Serialization;
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DatastoreDetail", Namespace="ZenvoNor.WebConnector.Models.Base.v20121020")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Base.v20131013.DatastoreDetail))]
    public partial class DatastoreDetail : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string NameField;
        
        private long SizeField;
        
        private long UsageField;

        private StringCollection TagsField;
        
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
        public long Size {
            get {
                return this.SizeField;
            }
            set {
                this.SizeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long Usage {
            get {
                return this.UsageField;
            }
            set {
                this.UsageField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public StringCollection Tags {
            get {
                return this.TagsField;
            }
            set {
                this.TagsField = value;
            }
        }
    }
}
