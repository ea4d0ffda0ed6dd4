using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
namespace ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225 {
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CreateHost", Namespace="ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201.CreateHost))]
    public class CreateHost : CreateHostBase {
        private ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile MachineProfileField;
        private ZenvoNor.WebConnector.Models.Base.v20141225.HostProfile HostProfileField;
        private ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfileRequests NetworkProfilesField;
        private string VMNameField;
        private bool InstallManuallyField;
        private string HostSystemField;
        private string DatastoreField;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile MachineProfile {
            get {
                return this.MachineProfileField;
            }
            set {
                this.MachineProfileField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public ZenvoNor.WebConnector.Models.Base.v20141225.HostProfile HostProfile {
            get {
                return this.HostProfileField;
            }
            set {
                this.HostProfileField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfileRequests NetworkProfiles {
            get {
                return this.NetworkProfilesField;
            }
            set {
                this.NetworkProfilesField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string VMName {
            get {
                return this.VMNameField;
            }
            set {
                this.VMNameField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public bool InstallManually {
            get {
                return this.InstallManuallyField;
            }
            set {
                this.InstallManuallyField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string HostSystem {
            get {
                return this.HostSystemField;
            }
            set {
                this.HostSystemField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string Datastore {
            get {
                return this.DatastoreField;
            }
            set {
                this.DatastoreField = value;
            }
        }
    }
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ImportHost", Namespace="ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201.ImportHost))]
    public class ImportHost : ZenvoNor.WebConnector.Models.Requests.Jobs.v20130406.ImportHostBase {
        private ZenvoNor.WebConnector.Models.Base.v20141225.HostProfile HostProfileField;
        private ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile MachineProfileField;
        private ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfileRequests NetworkProfilesField;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20141225.HostProfile HostProfile {
            get {
                return this.HostProfileField;
            }
            set {
                this.HostProfileField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile MachineProfile {
            get {
                return this.MachineProfileField;
            }
            set {
                this.MachineProfileField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfileRequests NetworkProfiles {
            get {
                return this.NetworkProfilesField;
            }
            set {
                this.NetworkProfilesField = value;
            }
        }
    }
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AssignDiskVolume", Namespace="ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225")]
    public class AssignDiskVolume : object , System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        private ZenvoNor.WebConnector.Models.Base.StringCollection HostsField;
        private ZenvoNor.WebConnector.Models.Base.StringCollection NamesField;
        private ZenvoNor.WebConnector.Models.Base.IntCollection NumbersField;
        private string DiskArrayField;
        private string SerialNumberField;
        private ZenvoNor.WebConnector.Models.Base.IntCollection HBANumbersField;
        private string OSTypeField;
        private int? LUNField;
        private string ExportIPAddressField;
        private bool? ForceField;
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Hosts {
            get {
                return this.HostsField;
            }
            set {
                this.HostsField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Names {
            get {
                return this.NamesField;
            }
            set {
                this.NamesField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.IntCollection Numbers {
            get {
                return this.NumbersField;
            }
            set {
                this.NumbersField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string DiskArray {
            get {
                return this.DiskArrayField;
            }
            set {
                this.DiskArrayField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                this.SerialNumberField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public ZenvoNor.WebConnector.Models.Base.IntCollection HBANumbers {
            get {
                return this.HBANumbersField;
            }
            set {
                this.HBANumbersField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string OSType {
            get {
                return this.OSTypeField;
            }
            set {
                this.OSTypeField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public System.Nullable<int> LUN {
            get {
                return this.LUNField;
            }
            set {
                this.LUNField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public string ExportIPAddress {
            get {
                return this.ExportIPAddressField;
            }
            set {
                this.ExportIPAddressField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public System.Nullable<bool> Force {
            get {
                return this.ForceField;
            }
            set {
                this.ForceField = value;
            }
        }
    }
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CloneHost", Namespace="ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225")]
    public class CloneHost : object , System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        private string HostField;
        private string VMNameField;
        private string HostSystemField;
        private string DatastoreField;
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Host {
            get {
                return this.HostField;
            }
            set {
                this.HostField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string VMName {
            get {
                return this.VMNameField;
            }
            set {
                this.VMNameField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string HostSystem {
            get {
                return this.HostSystemField;
            }
            set {
                this.HostSystemField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string Datastore {
            get {
                return this.DatastoreField;
            }
            set {
                this.DatastoreField = value;
            }
        }
    }
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CreateDiskVolume", Namespace="ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225")]
    public class CreateDiskVolume : object , System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        private string NameField;
        private int? NumberField;
        private string DiskArrayField;
        private string SerialNumberField;
        private string StoragePoolField;
        private ZenvoNor.WebConnector.Models.Base.StringCollection StoragePoolTagsField;
        private int SizeField;
        private int? SnapshotReservedField;
        private string OSTypeField;
        private string DiskTypeField;
        private bool SharedField;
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
        public System.Nullable<int> Number {
            get {
                return this.NumberField;
            }
            set {
                this.NumberField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string DiskArray {
            get {
                return this.DiskArrayField;
            }
            set {
                this.DiskArrayField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                this.SerialNumberField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string StoragePool {
            get {
                return this.StoragePoolField;
            }
            set {
                this.StoragePoolField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public ZenvoNor.WebConnector.Models.Base.StringCollection StoragePoolTags {
            get {
                return this.StoragePoolTagsField;
            }
            set {
                this.StoragePoolTagsField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int Size {
            get {
                return this.SizeField;
            }
            set {
                this.SizeField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public System.Nullable<int> SnapshotReserved {
            get {
                return this.SnapshotReservedField;
            }
            set {
                this.SnapshotReservedField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public string OSType {
            get {
                return this.OSTypeField;
            }
            set {
                this.OSTypeField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public string DiskType {
            get {
                return this.DiskTypeField;
            }
            set {
                this.DiskTypeField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public bool Shared {
            get {
                return this.SharedField;
            }
            set {
                this.SharedField = value;
            }
        }
    }
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeleteDiskVolume", Namespace="ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225")]
    public class DeleteDiskVolume : object , System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        private ZenvoNor.WebConnector.Models.Base.StringCollection NamesField;
        private ZenvoNor.WebConnector.Models.Base.IntCollection NumbersField;
        private string DiskArrayField;
        private string SerialNumberField;
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Names {
            get {
                return this.NamesField;
            }
            set {
                this.NamesField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.IntCollection Numbers {
            get {
                return this.NumbersField;
            }
            set {
                this.NumbersField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string DiskArray {
            get {
                return this.DiskArrayField;
            }
            set {
                this.DiskArrayField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                this.SerialNumberField = value;
            }
        }
    }
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IPAddress", Namespace="ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225")]
    public class IPAddress : object , System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        private string RequestTypeField;
        private int NicNumberField;
        private string IPAddressMemberField;
        private string SubnetMaskField;
        private string DefaultGatewayField;
        private string PrimaryDNSField;
        private string PrimaryWINSField;
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RequestType {
            get {
                return this.RequestTypeField;
            }
            set {
                this.RequestTypeField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int NicNumber {
            get {
                return this.NicNumberField;
            }
            set {
                this.NicNumberField = value;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Name="IPAddress", Order=2)]
        public string IPAddressMember {
            get {
                return this.IPAddressMemberField;
            }
            set {
                this.IPAddressMemberField = value;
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
        public string PrimaryDNS {
            get {
                return this.PrimaryDNSField;
            }
            set {
                this.PrimaryDNSField = value;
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
    }
}
