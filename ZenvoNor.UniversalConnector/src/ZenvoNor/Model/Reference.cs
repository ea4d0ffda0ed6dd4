namespace ZenvoNor.Model {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ModelBase", Namespace="http://schemas.datacontract.org/2004/07/ZenvoNor.Model")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DiskPartition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DatastoreSetting))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.LogicalDiskRelation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.UniversalConnector.HostDiskInformation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DiskArray))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DiskArrayDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DiskVolume))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ResourceAllocationBase))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.Role))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.Privilege))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.SmartGroupCondition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.PhysicalGroup))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.LoadBalancerGroup))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.PartsGroup))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.PrivateVlan))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.NotSupportedFeature))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.RestrictionGroup))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.Parts))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DeviceVlan))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.StorageProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ComputerSystemProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.CustomSettingProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.CustomProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DeviceProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.NetworkProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.TrafficShapingPolicy))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.StoragePool))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DatastoreFile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.MonitoringProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.MonitoringSetting))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.MonitoringThreshold))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ServerGroup))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.MachineDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.Machine))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.MachineAccessHistory))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.MachineAccount))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ServerDefinition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ResourcePoolCompound))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ResourcePoolSetting))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ResourcePool))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.UserAccount))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ServiceProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.AccountProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.FirstLogonCommand))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.UniversalConnector.ServerGroupDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.NetworkCustomDefinition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.IpAddressDefinition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.OrganizedDefinition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.OsCustomDefinition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.OsCustomSetting))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.OsServiceProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.OsServiceSetting))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ScenarioImage))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.UniversalConnector.SoftwareImageDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DeployHistory))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.Scenario))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ScenarioAccessHistory))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.DataAccess.SoftwareDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DeployFilePermission))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.InstalledSoftware))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ScenarioAssignment))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ScenarioRelation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DevicePort))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DiskController))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DiskVolumeDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.RoleRelation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DomainDefinition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.VirtualNetworkDefinition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.Policy))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.PolicySetting))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.PolicyParameters))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.PolicyAction))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.Manager))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.UniversalConnector.ManagementServerInformation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.NetworkDevice))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.Network))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.FirewallSetting))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.FirewallProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.PacketFilteringProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.IpAddressPool))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.IpAddressRange))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.RouterDefinition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.RoutingDefinition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.VirtualTenantNetworkSetting))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.VirtualBridgeDefinition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.VlanDefinition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.VirtualTenantNetwork))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.LogicalDeviceInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DeviceRouting))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.VirtualNetworkScope))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.OverlayVlanSetting))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.PlacementRestrictionDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.PlacementRestriction))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.Protocol))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.MachineSettings))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.EventAction))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ManagementLogHistory))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.AliveMonitoringDefinition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.CustomObject))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.CustomObjectNode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.CustomObjectParam))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.DependencySetting))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.ServerDependency))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.Model.EventHistory))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.UniversalConnector.JobDetail))]
    public class ModelBase : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Guid ElementIdField;
        
        private System.Collections.Generic.Dictionary<string, string> ExtendedParametersField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ElementId {
            get {
                return this.ElementIdField;
            }
            set {
                this.ElementIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<string, string> ExtendedParameters {
            get {
                return this.ExtendedParametersField;
            }
            set {
                this.ExtendedParametersField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="LogicalDiskRelation", Namespace="http://schemas.datacontract.org/2004/07/ZenvoNor.Model")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.UniversalConnector.HostDiskInformation))]
    public class LogicalDiskRelation : ZenvoNor.Model.ModelBase {
        
        private bool BootDeviceField;
        
        private int DiskIndexField;
        
        private System.Guid DiskPartitionIdField;
        
        private string HbaNumberField;
        
        private int LunField;
        
        private System.Guid ParentIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BootDevice {
            get {
                return this.BootDeviceField;
            }
            set {
                this.BootDeviceField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DiskIndex {
            get {
                return this.DiskIndexField;
            }
            set {
                this.DiskIndexField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DiskPartitionId {
            get {
                return this.DiskPartitionIdField;
            }
            set {
                this.DiskPartitionIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HbaNumber {
            get {
                return this.HbaNumberField;
            }
            set {
                this.HbaNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Lun {
            get {
                return this.LunField;
            }
            set {
                this.LunField = value;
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

namespace ZenvoNor.Model {
    using System.Runtime.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServerGroup", Namespace="http://schemas.datacontract.org/2004/07/ZenvoNor.Model")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.UniversalConnector.ServerGroupDetail))]
    public class ServerGroup : ZenvoNor.Model.ModelBase {
        
        private string DefaultAccountField;

        private string DefaultPasswordField;

        private string DescriptionField;

        private System.Net.IPAddress DpmManagerIpAddressField;

        private System.Net.IPAddress DpmWebIpAddressField;

        private System.Guid IdentifierField;

        private string MailToField;

        private int MaxRunningCountField;

        private int MinRunningCountField;

        private string NameField;

        private OperatingSystemType OperatingSystemTypeField;

        private System.Guid ParentGroupIdField;

        private PoolRange PoolServerSearchModeField;

        private int PriorityField;

        private System.Guid ResourceGroupIdField;

        private bool SanBootFlagField;

        private int ScaleInCountField;

        private ScaleInMode ScaleInModeField;

        private int ScaleOutCountField;

        private bool ScaleOutGroupField;

        private ServerGroupSubType SubTypeField;

        private string TenantIdField;

        private ServerGroupType TypeField;

        private bool UseHigherPolicyField;

        private VmsLicenseMode VmsLicenseModeField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DefaultAccount {
            get {
                return this.DefaultAccountField;
            }
            set {
                this.DefaultAccountField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DefaultPassword {
            get {
                return this.DefaultPasswordField;
            }
            set {
                this.DefaultPasswordField = value;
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
        public System.Net.IPAddress DpmManagerIpAddress {
            get {
                return this.DpmManagerIpAddressField;
            }
            set {
                this.DpmManagerIpAddressField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Net.IPAddress DpmWebIpAddress {
            get {
                return this.DpmWebIpAddressField;
            }
            set {
                this.DpmWebIpAddressField = value;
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
        public string MailTo {
            get {
                return this.MailToField;
            }
            set {
                this.MailToField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxRunningCount {
            get {
                return this.MaxRunningCountField;
            }
            set {
                this.MaxRunningCountField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MinRunningCount {
            get {
                return this.MinRunningCountField;
            }
            set {
                this.MinRunningCountField = value;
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
        public OperatingSystemType OperatingSystemType {
            get {
                return this.OperatingSystemTypeField;
            }
            set {
                this.OperatingSystemTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ParentGroupId {
            get {
                return this.ParentGroupIdField;
            }
            set {
                this.ParentGroupIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PoolRange PoolServerSearchMode {
            get {
                return this.PoolServerSearchModeField;
            }
            set {
                this.PoolServerSearchModeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Priority {
            get {
                return this.PriorityField;
            }
            set {
                this.PriorityField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ResourceGroupId {
            get {
                return this.ResourceGroupIdField;
            }
            set {
                this.ResourceGroupIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SanBootFlag {
            get {
                return this.SanBootFlagField;
            }
            set {
                this.SanBootFlagField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ScaleInCount {
            get {
                return this.ScaleInCountField;
            }
            set {
                this.ScaleInCountField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ScaleInMode ScaleInMode {
            get {
                return this.ScaleInModeField;
            }
            set {
                this.ScaleInModeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ScaleOutCount {
            get {
                return this.ScaleOutCountField;
            }
            set {
                this.ScaleOutCountField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ScaleOutGroup {
            get {
                return this.ScaleOutGroupField;
            }
            set {
                this.ScaleOutGroupField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServerGroupSubType SubType {
            get {
                return this.SubTypeField;
            }
            set {
                this.SubTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TenantId {
            get {
                return this.TenantIdField;
            }
            set {
                this.TenantIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServerGroupType Type {
            get {
                return this.TypeField;
            }
            set {
                this.TypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseHigherPolicy {
            get {
                return this.UseHigherPolicyField;
            }
            set {
                this.UseHigherPolicyField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VmsLicenseMode VmsLicenseMode {
            get {
                return this.VmsLicenseModeField;
            }
            set {
                this.VmsLicenseModeField = value;
            }
        }
    }
}

namespace ZenvoNor.Model {
    using System.Runtime.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ScenarioImage", Namespace="http://schemas.datacontract.org/2004/07/ZenvoNor.Model")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.UniversalConnector.SoftwareImageDetail))]
    public class ScenarioImage : ZenvoNor.Model.ModelBase {
        
        private BackupImageType BackupImageTypeField;

        private System.DateTime CreateTimeField;

        private string DescriptionField;

        private bool FixedReplicaFlagField;

        private FormatType FormatTypeField;

        private int GenerationNumberField;

        private string HostNameField;

        private System.Guid IdentifierField;

        private string LocationField;

        private string MasterMachineNameField;

        private string MasterMachinePasswordField;

        private string NameField;

        private string PathField;

        private System.Guid ScenarioIdField;

        private int SizeField;

        private string SnapshotNameField;

        private System.Guid UniversalIdentifierField;

        private int UsageField;

        private bool VmModeField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public BackupImageType BackupImageType {
            get {
                return this.BackupImageTypeField;
            }
            set {
                this.BackupImageTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreateTime {
            get {
                return this.CreateTimeField;
            }
            set {
                this.CreateTimeField = value;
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
        public bool FixedReplicaFlag {
            get {
                return this.FixedReplicaFlagField;
            }
            set {
                this.FixedReplicaFlagField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FormatType FormatType {
            get {
                return this.FormatTypeField;
            }
            set {
                this.FormatTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int GenerationNumber {
            get {
                return this.GenerationNumberField;
            }
            set {
                this.GenerationNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HostName {
            get {
                return this.HostNameField;
            }
            set {
                this.HostNameField = value;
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
        public string Location {
            get {
                return this.LocationField;
            }
            set {
                this.LocationField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MasterMachineName {
            get {
                return this.MasterMachineNameField;
            }
            set {
                this.MasterMachineNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MasterMachinePassword {
            get {
                return this.MasterMachinePasswordField;
            }
            set {
                this.MasterMachinePasswordField = value;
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
        public string Path {
            get {
                return this.PathField;
            }
            set {
                this.PathField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ScenarioId {
            get {
                return this.ScenarioIdField;
            }
            set {
                this.ScenarioIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Size {
            get {
                return this.SizeField;
            }
            set {
                this.SizeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SnapshotName {
            get {
                return this.SnapshotNameField;
            }
            set {
                this.SnapshotNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid UniversalIdentifier {
            get {
                return this.UniversalIdentifierField;
            }
            set {
                this.UniversalIdentifierField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Usage {
            get {
                return this.UsageField;
            }
            set {
                this.UsageField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool VmMode {
            get {
                return this.VmModeField;
            }
            set {
                this.VmModeField = value;
            }
        }
    }
}
