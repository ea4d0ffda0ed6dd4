-- The configuration database (pvminf): every table, view and function that the table adapters and
-- the Dao layer of ZenvoNor.ConfigurationManagement use, with the columns their SQL names. Every
-- table is keyed by Identifier and carries ThreadId and LastUpdateDate.
IF DB_ID('pvminf') IS NULL CREATE DATABASE pvminf
GO
USE pvminf
GO
IF OBJECT_ID('dbo.TBL_ComputerSystemProfile') IS NULL
CREATE TABLE [dbo].[TBL_ComputerSystemProfile] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Cost] int NULL,
    [CostSource] int NULL,
    [Description] nvarchar(max) NULL,
    [ModelName] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [NamedFlag] bit NULL,
    [OperatingSystem] nvarchar(max) NULL,
    [OsType] int NULL,
    [ProfileName] nvarchar(max) NULL,
    [Request] int NULL,
    [ResourcePoolType] int NULL,
    [Source] int NULL,
    [SourceName] nvarchar(max) NULL,
    [TenantId] nvarchar(max) NULL,
    [Uuid] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ComputerSystemProfile] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ComputerSystemProfileRelation') IS NULL
CREATE TABLE [dbo].[TBL_ComputerSystemProfileRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ComputerSystemProfileId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ComputerSystemProfileRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_CustomObjectRelation') IS NULL
CREATE TABLE [dbo].[TBL_CustomObjectRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ObjectId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [TargetType] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_CustomObjectRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_CustomProfile') IS NULL
CREATE TABLE [dbo].[TBL_CustomProfile] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ProfileName] nvarchar(max) NULL,
    [ResourcePoolType] int NULL,
    [TargetId] uniqueidentifier NULL,
    [TenantId] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_CustomProfile] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_DatastoreSetting') IS NULL
CREATE TABLE [dbo].[TBL_DatastoreSetting] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [CandidateFlag] bit NULL,
    [Name] nvarchar(max) NULL,
    [Priority] int NULL,
    [Source] int NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_DatastoreSetting] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_DeployHistory') IS NULL
CREATE TABLE [dbo].[TBL_DeployHistory] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [CurrentNumber] int NULL,
    [MachineId] uniqueidentifier NULL,
    [ScenarioId] uniqueidentifier NULL,
    [ScenarioImageId] uniqueidentifier NULL,
    [ScenarioPoint] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_DeployHistory] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_DevicePort') IS NULL
CREATE TABLE [dbo].[TBL_DevicePort] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [BitRate] int NULL,
    [ConnectionStatus] int NULL,
    [Description] nvarchar(max) NULL,
    [HardwareStatus] int NULL,
    [IpAddress] nvarchar(max) NULL,
    [MacAddress] nvarchar(max) NULL,
    [ManagedStatus] int NULL,
    [ManagedSubStatus] int NULL,
    [Name] nvarchar(max) NULL,
    [Netmask] nvarchar(max) NULL,
    [NetworkDeviceId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NULL,
    [PermanentAddress] nvarchar(max) NULL,
    [ProtectFlag] bit NULL,
    [TagType] bit NULL,
    [Type] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_DevicePort] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_DeviceVlan') IS NULL
CREATE TABLE [dbo].[TBL_DeviceVlan] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Name] nvarchar(max) NULL,
    [Type] int NULL,
    [VlanId] int NULL,
    [SecondaryId] int NULL,
    [PortGroupType] int NULL,
    [ManagedStatus] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_DeviceVlan] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_DeviceVlanRelation') IS NULL
CREATE TABLE [dbo].[TBL_DeviceVlanRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [DeviceVlanId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_DeviceVlanRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_DiskArray') IS NULL
CREATE TABLE [dbo].[TBL_DiskArray] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Description] nvarchar(max) NULL,
    [HardwareStatus] int NULL,
    [IpAddress] nvarchar(max) NULL,
    [ManagedStatus] int NULL,
    [ManagedSubStatus] int NULL,
    [Manufacturer] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [Number] nvarchar(max) NULL,
    [OperationalStatus] int NULL,
    [Password] nvarchar(max) NULL,
    [Scope] int NULL,
    [SerialNumber] nvarchar(max) NULL,
    [SummaryStatus] int NULL,
    [Type] nvarchar(max) NULL,
    [UserId] nvarchar(max) NULL,
    [UsesCapability] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_DiskArray] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_DiskController') IS NULL
CREATE TABLE [dbo].[TBL_DiskController] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [DiskArrayId] uniqueidentifier NULL,
    [Name] nvarchar(max) NULL,
    [Number] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_DiskController] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_DiskControllerRelation') IS NULL
CREATE TABLE [dbo].[TBL_DiskControllerRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [DiskControllerId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_DiskControllerRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_DiskPartition') IS NULL
CREATE TABLE [dbo].[TBL_DiskPartition] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Capacity] bigint NULL,
    [DefaultDirectory] nvarchar(max) NULL,
    [DesiredMax] bigint NULL,
    [DeviceFilePath] nvarchar(max) NULL,
    [DiskVolumeId] uniqueidentifier NULL,
    [FileSystem] nvarchar(max) NULL,
    [LunStatus] int NULL,
    [MountPoint] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [Number] int NULL,
    [Size] bigint NULL,
    [Type] int NULL,
    [Usage] bigint NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_DiskPartition] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_DiskPartitionRelation') IS NULL
CREATE TABLE [dbo].[TBL_DiskPartitionRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [DiskPartitionId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_DiskPartitionRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_DiskVolume') IS NULL
CREATE TABLE [dbo].[TBL_DiskVolume] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ConsumedSize] bigint NULL,
    [Description] nvarchar(max) NULL,
    [DiskArrayId] uniqueidentifier NULL,
    [DiskControllerId] uniqueidentifier NULL,
    [ExtendedUniqueId] nvarchar(max) NULL,
    [HardwareStatus] int NULL,
    [Limit] bigint NULL,
    [LimitReport] bit NULL,
    [ManagedStatus] int NULL,
    [ManagedSubStatus] int NULL,
    [Name] nvarchar(max) NULL,
    [Number] int NULL,
    [Reservation] bigint NULL,
    [SharedFlag] bit NULL,
    [Size] int NULL,
    [StoragePoolId] uniqueidentifier NULL,
    [Tag] nvarchar(max) NULL,
    [Type] int NULL,
    [UniqueId] nvarchar(max) NULL,
    [Usage] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_DiskVolume] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_DiskVolumeRelation') IS NULL
CREATE TABLE [dbo].[TBL_DiskVolumeRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [DiskVolumeId] uniqueidentifier NULL,
    [Lun] int NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_DiskVolumeRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_Duplicate') IS NULL
CREATE TABLE [dbo].[TBL_Duplicate] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_Duplicate] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_EventAction') IS NULL
CREATE TABLE [dbo].[TBL_EventAction] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ActionStatus] int NULL,
    [EndDate] datetime NULL,
    [EventNumber] nvarchar(max) NULL,
    [JobNumber] nvarchar(max) NULL,
    [RoleKey] nvarchar(max) NULL,
    [StartDate] datetime NULL,
    [Summary] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_EventAction] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_EventHistory') IS NULL
CREATE TABLE [dbo].[TBL_EventHistory] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [AcceptDate] datetime NULL,
    [AlertType] int NULL,
    [CertificationNumber] nvarchar(max) NULL,
    [Confirmed] bit NULL,
    [DetailId] nvarchar(max) NULL,
    [EventCategory] int NULL,
    [EventIndex] int NULL,
    [EventNumber] nvarchar(max) NULL,
    [EventType] int NULL,
    [JobIndexNumber] int NULL,
    [JobNumber] nvarchar(max) NULL,
    [JobStatus] int NULL,
    [JobSubIndexNumber] int NULL,
    [JobUpdateDate] datetime NULL,
    [Message] nvarchar(max) NULL,
    [OccurredDate] datetime NULL,
    [OwningName] nvarchar(max) NULL,
    [ProviderId] nvarchar(max) NULL,
    [ProviderName] nvarchar(max) NULL,
    [ProviderType] int NULL,
    [Resulted] int NULL,
    [RoleKey] nvarchar(max) NULL,
    [Severity] int NULL,
    [Situation] nvarchar(max) NULL,
    [TargetIPAddress] nvarchar(max) NULL,
    [TargetId] uniqueidentifier NULL,
    [TargetInformation] nvarchar(max) NULL,
    [Uuid] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_EventHistory] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ExtendedParameter') IS NULL
CREATE TABLE [dbo].[TBL_ExtendedParameter] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [PropertyName] nvarchar(max) NULL,
    [PropertyValue] nvarchar(max) NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ExtendedParameter] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_GeneralParameter') IS NULL
CREATE TABLE [dbo].[TBL_GeneralParameter] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ParameterKey] nvarchar(max) NULL,
    [Value] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_GeneralParameter] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_GroupRelation') IS NULL
CREATE TABLE [dbo].[TBL_GroupRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [GroupId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_GroupRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_InstalledSoftware') IS NULL
CREATE TABLE [dbo].[TBL_InstalledSoftware] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Description] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [TargetId] uniqueidentifier NULL,
    [Type] int NULL,
    [Version] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_InstalledSoftware] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_IpAddressDefinition') IS NULL
CREATE TABLE [dbo].[TBL_IpAddressDefinition] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Gateway] nvarchar(max) NULL,
    [IpAddress] nvarchar(max) NULL,
    [IpAddressPoolId] uniqueidentifier NULL,
    [IpVersion] int NULL,
    [Monitoring] bit NULL,
    [NetMask] nvarchar(max) NULL,
    [NicIndex] int NULL,
    [NicNumber] int NULL,
    [ServerDefinitionId] uniqueidentifier NULL,
    [SubnetPrefixLength] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_IpAddressDefinition] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_IpAddressPool') IS NULL
CREATE TABLE [dbo].[TBL_IpAddressPool] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [NetworkId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_IpAddressPool] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_LoadBalancerGroup') IS NULL
CREATE TABLE [dbo].[TBL_LoadBalancerGroup] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Cookie] nvarchar(max) NULL,
    [LoadBalanceType] int NULL,
    [Name] nvarchar(max) NULL,
    [SessionType] int NULL,
    [VirtualIpAddress] nvarchar(max) NULL,
    [VirtualPort] int NULL,
    [VirtualProtocol] int NULL,
    [VirtualServerName] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_LoadBalancerGroup] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_LoadBalancerGroupRelation') IS NULL
CREATE TABLE [dbo].[TBL_LoadBalancerGroupRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [LoadBalancerGroupId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_LoadBalancerGroupRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_LogicalDiskRelation') IS NULL
CREATE TABLE [dbo].[TBL_LogicalDiskRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [BootDevice] bit NULL,
    [DiskIndex] int NULL,
    [DiskPartitionId] uniqueidentifier NULL,
    [HbaNumber] nvarchar(max) NULL,
    [Lun] int NULL,
    [ParentId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_LogicalDiskRelation] PRIMARY KEY CLUSTERED ([Identifier]),
    CONSTRAINT [UQ_TBL_LogicalDiskRelation] UNIQUE ([ParentId], [DiskPartitionId])
)
GO
IF OBJECT_ID('dbo.TBL_LogicalMachineRelation') IS NULL
CREATE TABLE [dbo].[TBL_LogicalMachineRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [LogicalMachineId] uniqueidentifier NULL,
    [PhysicalMachineId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_LogicalMachineRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_Machine') IS NULL
CREATE TABLE [dbo].[TBL_Machine] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Capacity] int NULL,
    [DedicatedStatus] int NULL,
    [Description] nvarchar(max) NULL,
    [EventPolicyStatus] int NULL,
    [ExecuteStatus] int NULL,
    [ExtendedUuid] uniqueidentifier NULL,
    [HardwareStatus] int NULL,
    [Location] nvarchar(max) NULL,
    [MachineSubType] int NULL,
    [MaintenanceStatus] int NULL,
    [ManagedStatus] int NULL,
    [ManagedSubStatus] int NULL,
    [Name] nvarchar(max) NULL,
    [Number] int NULL,
    [OperatingSystemStatus] int NULL,
    [Path] nvarchar(max) NULL,
    [PowerStatus] int NULL,
    [PreviousDefinitionId] uniqueidentifier NULL,
    [PreviousGroupId] uniqueidentifier NULL,
    [PreviousPoolStatus] int NULL,
    [Priority] int NULL,
    [ProductName] nvarchar(max) NULL,
    [ProtectFlag] bit NULL,
    [RunningStatus] int NULL,
    [SerialNo] nvarchar(max) NULL,
    [SubstanceFlag] bit NULL,
    [SummaryStatus] int NULL,
    [Type] int NULL,
    [UnitName] nvarchar(max) NULL,
    [Uuid] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_Machine] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_MachineAccessHistory') IS NULL
CREATE TABLE [dbo].[TBL_MachineAccessHistory] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Charged] datetime NULL,
    [CollectSoftware] datetime NULL,
    [DeleteMachine] datetime NULL,
    [Entry] datetime NULL,
    [Gathered] datetime NULL,
    [GroupPath] nvarchar(max) NULL,
    [MachineId] uniqueidentifier NULL,
    [MachineName] nvarchar(max) NULL,
    [MachineProfileId] uniqueidentifier NULL,
    [MachineUuid] uniqueidentifier NULL,
    [Pool] datetime NULL,
    [PowerOff] datetime NULL,
    [PowerOn] datetime NULL,
    [ProfileName] nvarchar(max) NULL,
    [Reconstruct] datetime NULL,
    [ResourcePoolCompoundId] uniqueidentifier NULL,
    [ResourcePoolName] nvarchar(max) NULL,
    [Revision] int NULL,
    [RevisionEnd] datetime NULL,
    [RevisionPowerOnMinutes] int NULL,
    [RevisionRunningMinutes] int NULL,
    [RevisionStart] datetime NULL,
    [Running] datetime NULL,
    [ServiceEnd] datetime NULL,
    [ServiceStart] datetime NULL,
    [Suspend] datetime NULL,
    [TotalPowerOnMinutes] int NULL,
    [TotalRunningMinutes] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_MachineAccessHistory] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_MachineAccount') IS NULL
CREATE TABLE [dbo].[TBL_MachineAccount] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Hostname] nvarchar(max) NULL,
    [ParentId] uniqueidentifier NULL,
    [Type] int NULL,
    [HostnameType] int NULL,
    [UserName] nvarchar(max) NULL,
    [Password] nvarchar(max) NULL,
    [UrlAccess] bit NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_MachineAccount] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_MachineConfiguration') IS NULL
CREATE TABLE [dbo].[TBL_MachineConfiguration] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Data] nvarchar(max) NULL,
    [MachineId] uniqueidentifier NULL,
    [Name] nvarchar(max) NULL,
    [Type] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_MachineConfiguration] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_MachineProfile') IS NULL
CREATE TABLE [dbo].[TBL_MachineProfile] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ProfileName] nvarchar(max) NULL,
    [ResourcePoolType] int NULL,
    [TargetId] uniqueidentifier NULL,
    [TenantId] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_MachineProfile] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_MachineRelation') IS NULL
CREATE TABLE [dbo].[TBL_MachineRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [MachineId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_MachineRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ManagementLogHistory') IS NULL
CREATE TABLE [dbo].[TBL_ManagementLogHistory] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [EntryDate] datetime NULL,
    [EventIndividualNumber] nvarchar(max) NULL,
    [EventType] int NULL,
    [JobNumber] nvarchar(max) NULL,
    [LogLevel] nvarchar(max) NULL,
    [Message] nvarchar(max) NULL,
    [TargetIPAddress] nvarchar(max) NULL,
    [TargetId] uniqueidentifier NULL,
    [TargetInformation] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ManagementLogHistory] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_Manager') IS NULL
CREATE TABLE [dbo].[TBL_Manager] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ConnectionStatus] int NULL,
    [Description] nvarchar(max) NULL,
    [HostName] nvarchar(max) NULL,
    [InstalledMachineId] uniqueidentifier NULL,
    [IpAddress] nvarchar(max) NULL,
    [ManagedStatus] int NULL,
    [Password] nvarchar(max) NULL,
    [PortNo] int NULL,
    [ProductName] nvarchar(max) NULL,
    [RefreshAllTarget] bit NULL,
    [Type] int NULL,
    [UserId] nvarchar(max) NULL,
    [Version] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_Manager] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ManagerRelation') IS NULL
CREATE TABLE [dbo].[TBL_ManagerRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ManagerId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ManagerRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_MonitoringProfile') IS NULL
CREATE TABLE [dbo].[TBL_MonitoringProfile] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Description] nvarchar(max) NULL,
    [Enabled] bit NULL,
    [Name] nvarchar(max) NULL,
    [ResourcePoolType] int NULL,
    [TakeOverFlag] bit NULL,
    [TargetId] uniqueidentifier NULL,
    [TenantId] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_MonitoringProfile] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_Network') IS NULL
CREATE TABLE [dbo].[TBL_Network] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Name] nvarchar(max) NULL,
    [ResourcePoolType] int NULL,
    [Description] nvarchar(max) NULL,
    [DirectFlag] bit NULL,
    [TenantId] nvarchar(max) NULL,
    [NetworkVirtualizationType] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_Network] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_NetworkDevice') IS NULL
CREATE TABLE [dbo].[TBL_NetworkDevice] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Account] nvarchar(max) NULL,
    [ConnectedAddress] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [FunctionType] int NULL,
    [HardwareStatus] int NULL,
    [IpAddress] nvarchar(max) NULL,
    [LogOnPassword] nvarchar(max) NULL,
    [ManagedStatus] int NULL,
    [ManagedSubStatus] int NULL,
    [ModelName] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [SummaryStatus] int NULL,
    [Type] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_NetworkDevice] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_NetworkDeviceRelation') IS NULL
CREATE TABLE [dbo].[TBL_NetworkDeviceRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [NetworkDeviceId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_NetworkDeviceRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_NetworkProfile') IS NULL
CREATE TABLE [dbo].[TBL_NetworkProfile] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ConnectedDevice] nvarchar(max) NULL,
    [ParentId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_NetworkProfile] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
-- A profile's network profile keeps its NIC (the model's values) beside its network and parent profile; added to a table made without them.
IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'TBL_NetworkProfile' AND COLUMN_NAME = 'IndexId')
ALTER TABLE [dbo].[TBL_NetworkProfile] ADD [ActiveState] bit NULL, [Address] nvarchar(max) NULL, [IndexId] int NULL, [IpAddress] nvarchar(max) NULL, [Name] nvarchar(max) NULL, [Netmask] nvarchar(max) NULL, [Request] int NULL, [ResourceType] int NULL, [Source] int NULL, [Type] int NULL
GO
IF OBJECT_ID('dbo.TBL_NicTeamingRelation') IS NULL
CREATE TABLE [dbo].[TBL_NicTeamingRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [RealNicId] uniqueidentifier NULL,
    [VirtualNicId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_NicTeamingRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_OperationTarget') IS NULL
CREATE TABLE [dbo].[TBL_OperationTarget] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ChangedStatusType] int NULL,
    [EventNumber] nvarchar(max) NULL,
    [ExecuteStatus] int NULL,
    [HardwareStatus] int NULL,
    [JobNumber] nvarchar(max) NULL,
    [TargetId] uniqueidentifier NULL,
    [TargetInformation] nvarchar(max) NULL,
    [TargetType] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_OperationTarget] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_OsCustomSetting') IS NULL
CREATE TABLE [dbo].[TBL_OsCustomSetting] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ResourcePoolType] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_OsCustomSetting] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_Parts') IS NULL
CREATE TABLE [dbo].[TBL_Parts] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Address] nvarchar(max) NULL,
    [ConnectedDevice] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Disabled] bit NULL,
    [ExpandedAddress] nvarchar(max) NULL,
    [HardwareStatus] int NULL,
    [Limit] int NULL,
    [Location] nvarchar(max) NULL,
    [ManagedStatus] int NULL,
    [ManagedSubStatus] int NULL,
    [Name] nvarchar(max) NULL,
    [Number] int NULL,
    [Product] nvarchar(max) NULL,
    [Quantity] int NULL,
    [Reservation] int NULL,
    [ShareValue] nvarchar(max) NULL,
    [Spec] int NULL,
    [Type] int NULL,
    [Uuid] uniqueidentifier NULL,
    [Version] nvarchar(max) NULL,
    [VirtualFlag] bit NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_Parts] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PartsGroup') IS NULL
CREATE TABLE [dbo].[TBL_PartsGroup] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [CpuCores] int NULL,
    [CpuSockets] int NULL,
    [CpuThreads] int NULL,
    [Description] nvarchar(max) NULL,
    [HardwareStatus] int NULL,
    [LogicalCpus] int NULL,
    [ManagedStatus] int NULL,
    [Name] nvarchar(max) NULL,
    [Number] int NULL,
    [PowerStatus] int NULL,
    [Size] nvarchar(max) NULL,
    [SubstanceFlag] bit NULL,
    [Type] int NULL,
    [Uuid] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PartsGroup] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PartsGroupRelation') IS NULL
CREATE TABLE [dbo].[TBL_PartsGroupRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [PartsGroupId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PartsGroupRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PartsRelation') IS NULL
CREATE TABLE [dbo].[TBL_PartsRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [PartsId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PartsRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PhysicalGroup') IS NULL
CREATE TABLE [dbo].[TBL_PhysicalGroup] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Capacity] int NULL,
    [Description] nvarchar(max) NULL,
    [ManagedStatus] int NULL,
    [Name] nvarchar(max) NULL,
    [NodeCapability] int NULL,
    [NodeType] int NULL,
    [SerialNo] nvarchar(max) NULL,
    [SubstanceFlag] bit NULL,
    [Type] int NULL,
    [Uuid] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PhysicalGroup] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PhysicalGroupRelation') IS NULL
CREATE TABLE [dbo].[TBL_PhysicalGroupRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [PhysicalGroupId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PhysicalGroupRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PlacementRestriction') IS NULL
CREATE TABLE [dbo].[TBL_PlacementRestriction] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Flag] int NULL,
    [GroupId] uniqueidentifier NULL,
    [Priority] int NULL,
    [SourceId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [Type] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PlacementRestriction] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PoolMachineRelation') IS NULL
CREATE TABLE [dbo].[TBL_PoolMachineRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [MachineId] uniqueidentifier NULL,
    [ServerGroupId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PoolMachineRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PortRelation') IS NULL
CREATE TABLE [dbo].[TBL_PortRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [PortId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PortRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_Protocol') IS NULL
CREATE TABLE [dbo].[TBL_Protocol] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [AccountProtocol] int NULL,
    [ParentId] uniqueidentifier NULL,
    [ConnectStatus] int NULL,
    [MonitoringEnable] bit NULL,
    [PortNo] int NULL,
    [TimeOfLastChange] datetime NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_Protocol] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ResourceAssignmentRelation') IS NULL
CREATE TABLE [dbo].[TBL_ResourceAssignmentRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [OwnerId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ResourceAssignmentRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ResourceConsumptionRelation') IS NULL
CREATE TABLE [dbo].[TBL_ResourceConsumptionRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ResourcePoolId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ResourceConsumptionRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ResourcePoolCompound') IS NULL
CREATE TABLE [dbo].[TBL_ResourcePoolCompound] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Description] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [OverCommit] bit NULL,
    [OwnerId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NULL,
    [ResourcePoolType] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ResourcePoolCompound] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ResourcePoolRelation') IS NULL
CREATE TABLE [dbo].[TBL_ResourcePoolRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [GroupId] uniqueidentifier NULL,
    [ResourceId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ResourcePoolRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_Scenario') IS NULL
CREATE TABLE [dbo].[TBL_Scenario] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Cost] int NULL,
    [Description] nvarchar(max) NULL,
    [DuplicateId] uniqueidentifier NULL,
    [Location] nvarchar(max) NULL,
    [MachineId] uniqueidentifier NULL,
    [ManagedName] nvarchar(max) NULL,
    [ManagedStatus] int NULL,
    [ManagedSubStatus] int NULL,
    [Name] nvarchar(max) NULL,
    [Path] nvarchar(max) NULL,
    [ResourcePoolType] int NULL,
    [ScenarioImageId] uniqueidentifier NULL,
    [ScenarioPolicy] int NULL,
    [TargetScope] int NULL,
    [TenantId] nvarchar(max) NULL,
    [Type] int NULL,
    [UniversalIdentifier] uniqueidentifier NULL,
    [Uuid] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_Scenario] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ScenarioImage') IS NULL
CREATE TABLE [dbo].[TBL_ScenarioImage] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [BackupImageType] int NULL,
    [CreateTime] datetime NULL,
    [Description] nvarchar(max) NULL,
    [FixedReplicaFlag] bit NULL,
    [GenerationNumber] int NULL,
    [HostName] nvarchar(max) NULL,
    [Location] nvarchar(max) NULL,
    [MasterMachinePassword] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [Path] nvarchar(max) NULL,
    [ScenarioId] uniqueidentifier NULL,
    [SnapshotName] nvarchar(max) NULL,
    [VmMode] bit NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ScenarioImage] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ScenarioImageRelation') IS NULL
CREATE TABLE [dbo].[TBL_ScenarioImageRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [MachineId] uniqueidentifier NULL,
    [ScenarioImageId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ScenarioImageRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ScenarioRelation') IS NULL
CREATE TABLE [dbo].[TBL_ScenarioRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Priority] int NULL,
    [ScenarioId] uniqueidentifier NULL,
    [ScenarioPoint] int NULL,
    [TargetId] uniqueidentifier NULL,
    [Type] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ScenarioRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_Sensor') IS NULL
CREATE TABLE [dbo].[TBL_Sensor] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [BaseUnit] int NULL,
    [EventReading] int NULL,
    [ExclusionStatus] bit NULL,
    [IDStrings] nvarchar(max) NULL,
    [LastReadingDate] datetime NULL,
    [Linearization] int NULL,
    [LowCritical] nvarchar(max) NULL,
    [LowerCriticalRearm] nvarchar(max) NULL,
    [LowerNonrecoverable] nvarchar(max) NULL,
    [LowerNonrecoverableRearm] nvarchar(max) NULL,
    [LowerWarningRearm] nvarchar(max) NULL,
    [ModifierUnit] int NULL,
    [NonLowCritical] nvarchar(max) NULL,
    [NonUpperCritical] nvarchar(max) NULL,
    [ReadingState] nvarchar(max) NULL,
    [ReadingValue] nvarchar(max) NULL,
    [RecordID] int NULL,
    [SDRBytes] nvarchar(max) NULL,
    [SensorGroupId] uniqueidentifier NULL,
    [SensorNumber] int NULL,
    [SensorTypeValue] int NULL,
    [SensorUnit] int NULL,
    [Status] int NULL,
    [UpperCritical] nvarchar(max) NULL,
    [UpperCriticalRearm] nvarchar(max) NULL,
    [UpperNonrecoverable] nvarchar(max) NULL,
    [UpperNonrecoverableRearm] nvarchar(max) NULL,
    [UpperWarningRearm] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_Sensor] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_SensorGroup') IS NULL
CREATE TABLE [dbo].[TBL_SensorGroup] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [MachineId] uniqueidentifier NULL,
    [SensorTypeValue] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_SensorGroup] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ServerDefinition') IS NULL
CREATE TABLE [dbo].[TBL_ServerDefinition] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Account] nvarchar(max) NULL,
    [AutoAssignFlag] bit NULL,
    [DedicatedGroupId] uniqueidentifier NULL,
    [Description] nvarchar(max) NULL,
    [HostName] nvarchar(max) NULL,
    [MachineId] uniqueidentifier NULL,
    [OperatingSystem] int NULL,
    [OptimizedPlacementFlag] int NULL,
    [OwnerGroupId] uniqueidentifier NULL,
    [Password] nvarchar(max) NULL,
    [PendingRequestStatus] int NULL,
    [PendingRequestType] int NULL,
    [Priority] int NULL,
    [ProductKey] nvarchar(max) NULL,
    [RequestStatus] int NULL,
    [RequestType] int NULL,
    [RunningGroupId] uniqueidentifier NULL,
    [TimezoneCustomCode] nvarchar(max) NULL,
    [UsedFlag] bit NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ServerDefinition] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ServerGroup') IS NULL
CREATE TABLE [dbo].[TBL_ServerGroup] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [DefaultAccount] nvarchar(max) NULL,
    [DefaultPassword] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [DpmManagerIpAddress] nvarchar(max) NULL,
    [DpmWebIpAddress] nvarchar(max) NULL,
    [MailTo] nvarchar(max) NULL,
    [MaxRunningCount] int NULL,
    [MinRunningCount] int NULL,
    [Name] nvarchar(max) NULL,
    [OperatingSystemType] int NULL,
    [ParentGroupId] uniqueidentifier NULL,
    [PoolServerSearchMode] int NULL,
    [Priority] int NULL,
    [ResourceGroupId] uniqueidentifier NULL,
    [SanBootFlag] bit NULL,
    [ScaleInCount] int NULL,
    [ScaleInMode] int NULL,
    [ScaleOutCount] int NULL,
    [ScaleOutGroup] bit NULL,
    [SubType] int NULL,
    [TenantId] nvarchar(max) NULL,
    [Type] int NULL,
    [UseHigherPolicy] bit NULL,
    [VmsLicenseMode] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ServerGroup] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ServiceProfile') IS NULL
CREATE TABLE [dbo].[TBL_ServiceProfile] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Actor] nvarchar(max) NULL,
    [DemandDate] datetime NULL,
    [DemandUserId] uniqueidentifier NULL,
    [Owner] nvarchar(max) NULL,
    [ParentId] uniqueidentifier NULL,
    [ServiceEndDate] datetime NULL,
    [ServiceStartDate] datetime NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ServiceProfile] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_StoragePool') IS NULL
CREATE TABLE [dbo].[TBL_StoragePool] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [AllDiskVolumeCount] int NULL,
    [ConsumedSize] bigint NULL,
    [DiskArrayId] uniqueidentifier NULL,
    [DiskArrayName] nvarchar(max) NULL,
    [DiskStandardType] nvarchar(max) NULL,
    [DiskVolumeCount] int NULL,
    [ExclusionStatus] bit NULL,
    [IOPSGuide] bigint NULL,
    [LimitDefault] bigint NULL,
    [LimitEnable] bit NULL,
    [ManagedStatus] int NULL,
    [Name] nvarchar(max) NULL,
    [PhysicalSize] bigint NULL,
    [PoolId] nvarchar(max) NULL,
    [RaidType] nvarchar(max) NULL,
    [ReservationControlThreshold] int NULL,
    [ReservationDefault] bigint NULL,
    [ReservationEnable] bit NULL,
    [Size] bigint NULL,
    [Tag] nvarchar(max) NULL,
    [TotalLimit] bigint NULL,
    [TotalReservation] bigint NULL,
    [Type] int NULL,
    [Usage] bigint NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_StoragePool] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_StorageProfile') IS NULL
CREATE TABLE [dbo].[TBL_StorageProfile] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Address] nvarchar(max) NULL,
    [BusNumber] int NULL,
    [Condition] nvarchar(max) NULL,
    [ConsumedSize] bigint NULL,
    [ControllerId] uniqueidentifier NULL,
    [ControllerType] int NULL,
    [DeviceName] nvarchar(max) NULL,
    [DevicePath] nvarchar(max) NULL,
    [DiskPartitionId] uniqueidentifier NULL,
    [DiskStandardType] nvarchar(max) NULL,
    [DiskType] int NULL,
    [ExtendedAddress] nvarchar(max) NULL,
    [FileSystemType] nvarchar(max) NULL,
    [IndexId] int NULL,
    [Limit] int NULL,
    [Location] nvarchar(max) NULL,
    [MountPoint] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [Number] int NULL,
    [ParentId] uniqueidentifier NULL,
    [PhysicalSize] bigint NULL,
    [PoolId] nvarchar(max) NULL,
    [PoolType] int NULL,
    [Position] int NULL,
    [RaidType] nvarchar(max) NULL,
    [RemoteHostName] nvarchar(max) NULL,
    [Request] int NULL,
    [Reservation] int NULL,
    [ResourceType] int NULL,
    [Size] int NULL,
    [Source] int NULL,
    [Tag] nvarchar(max) NULL,
    [TargetGuid] uniqueidentifier NULL,
    [Type] nvarchar(max) NULL,
    [UniqueId] nvarchar(max) NULL,
    [Usage] int NULL,
    [Weight] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_StorageProfile] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_Tag') IS NULL
CREATE TABLE [dbo].[TBL_Tag] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Keyword] nvarchar(max) NULL,
    [TargetId] uniqueidentifier NULL,
    [TargetType] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_Tag] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_UserAccount') IS NULL
CREATE TABLE [dbo].[TBL_UserAccount] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Authority] int NULL,
    [CertificatedDate] datetime NULL,
    [CertificationType] int NULL,
    [Description] nvarchar(max) NULL,
    [Disabled] bit NULL,
    [DisabledType] int NULL,
    [DomainName] nvarchar(max) NULL,
    [EmailAddress] nvarchar(max) NULL,
    [LoginDate] datetime NULL,
    [LoginIPAddress] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [Password] nvarchar(max) NULL,
    [Type] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_UserAccount] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_VirtualNetworkDefinition') IS NULL
CREATE TABLE [dbo].[TBL_VirtualNetworkDefinition] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_VirtualNetworkDefinition] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_VirtualNetworkScope') IS NULL
CREATE TABLE [dbo].[TBL_VirtualNetworkScope] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [ExternalId] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_VirtualNetworkScope] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_VolumeGroupRelation') IS NULL
CREATE TABLE [dbo].[TBL_VolumeGroupRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [TargetId] uniqueidentifier NULL,
    [VolumeGroupId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_VolumeGroupRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
-- Machines with the group they run in (their server definition's running group).
IF OBJECT_ID('dbo.VIEW_RunningMachineWithModelGroup') IS NOT NULL DROP VIEW [dbo].[VIEW_RunningMachineWithModelGroup]
GO
CREATE VIEW [dbo].[VIEW_RunningMachineWithModelGroup] AS
SELECT m.Identifier, m.Name, m.Type, m.MachineSubType, m.PowerStatus, m.HardwareStatus, m.ExecuteStatus,
       m.MaintenanceStatus, m.DedicatedStatus, m.ManagedStatus, m.RunningStatus, sd.RunningGroupId AS ServerGroupId
FROM TBL_Machine AS m INNER JOIN TBL_ServerDefinition AS sd ON m.Identifier = sd.MachineId
WHERE sd.RunningGroupId IS NOT NULL
GO
-- Disk partitions and the machines they are related to.
IF OBJECT_ID('dbo.VIEW_DiskPartitionInMachine') IS NOT NULL DROP VIEW [dbo].[VIEW_DiskPartitionInMachine]
GO
CREATE VIEW [dbo].[VIEW_DiskPartitionInMachine] AS
SELECT dp.Identifier AS DiskPartitionId, dp.Type AS DiskPartitionType, rel.TargetId AS MachineId
FROM TBL_DiskPartition AS dp INNER JOIN TBL_DiskPartitionRelation AS rel ON dp.Identifier = rel.DiskPartitionId
GO
-- Event history rows with the event number they can be found by.
IF OBJECT_ID('dbo.VIEW_EventHistoryLogInfo') IS NOT NULL DROP VIEW [dbo].[VIEW_EventHistoryLogInfo]
GO
CREATE VIEW [dbo].[VIEW_EventHistoryLogInfo] AS
SELECT eh.Identifier, eh.EventNumber, eh.EventNumber AS OptEventNumber, eh.AcceptDate, eh.OccurredDate, eh.TargetId, eh.JobNumber
FROM TBL_EventHistory AS eh
GO
-- Placement restrictions with the names of their source and target machines.
IF OBJECT_ID('dbo.View_PlacementRestrictionDetail') IS NOT NULL DROP VIEW [dbo].[View_PlacementRestrictionDetail]
GO
CREATE VIEW [dbo].[View_PlacementRestrictionDetail] AS
SELECT pr.Identifier, pr.GroupId, pr.SourceId, pr.TargetId, pr.Type, pr.Flag, pr.Priority, pr.ThreadId, pr.LastUpdateDate,
       src.Name AS SourceName, tgt.Name AS TargetName
FROM TBL_PlacementRestriction AS pr
LEFT JOIN TBL_Machine AS src ON pr.SourceId = src.Identifier
LEFT JOIN TBL_Machine AS tgt ON pr.TargetId = tgt.Identifier
GO
-- Disk array, pool, volume, datastore (the volume's partition), the server machine that holds the
-- datastore, and the virtual machine disks on it with their virtual machines.
IF OBJECT_ID('dbo.VIEW_StorageTopology') IS NOT NULL DROP VIEW [dbo].[VIEW_StorageTopology]
GO
CREATE VIEW [dbo].[VIEW_StorageTopology] AS
SELECT arr.Identifier AS ArrayIdentifier, arr.Name AS ArrayName,
       pool.Identifier AS PoolIdentifier, pool.PoolId AS PoolId, pool.Name AS PoolName,
       vol.Identifier AS VolumeIdentifier, vol.Name AS VolumeName, vol.Number AS VolumeNumber, vol.Type AS VolumeType,
       vol.ManagedStatus AS VolumeManagedStatus, vol.ManagedSubStatus AS VolumeManagedSubStatus,
       ds.Identifier AS DatastoreIdentifier, ds.Name AS DatastoreName, ds.Type AS PartitionType,
       srv.Identifier AS MachineIdentifier, srv.Name AS MachineName, srv.Type AS MachineType, srv.MachineSubType AS MachineSubType,
       srv.ManagedStatus AS MachineManagedStatus, srv.ManagedSubStatus AS MachineManagedSubStatus,
       vmdisk.Identifier AS VmDiskIdentifier, vmdisk.Name AS VmDiskName,
       vm.Identifier AS VmIdentifier, vm.Name AS VmName, vm.Type AS VmMachineType, vm.MachineSubType AS VmMachineSubType,
       vm.ManagedStatus AS VmManagedStatus, vm.ManagedSubStatus AS VmManagedSubStatus
FROM TBL_DiskVolume AS vol
LEFT JOIN TBL_DiskArray AS arr ON vol.DiskArrayId = arr.Identifier
LEFT JOIN TBL_StoragePool AS pool ON vol.StoragePoolId = pool.Identifier
LEFT JOIN TBL_DiskPartition AS ds ON ds.DiskVolumeId = vol.Identifier
LEFT JOIN TBL_DiskPartitionRelation AS dsrel ON dsrel.DiskPartitionId = ds.Identifier
LEFT JOIN TBL_Machine AS srv ON dsrel.TargetId = srv.Identifier
LEFT JOIN TBL_LogicalDiskRelation AS ldr ON ldr.ParentId = ds.Identifier
LEFT JOIN TBL_DiskPartition AS vmdisk ON ldr.DiskPartitionId = vmdisk.Identifier
LEFT JOIN TBL_DiskPartitionRelation AS vmrel ON vmrel.DiskPartitionId = vmdisk.Identifier
LEFT JOIN TBL_Machine AS vm ON vmrel.TargetId = vm.Identifier
GO
-- The resources a machine is the logical child of: the physical machines that host it.
IF OBJECT_ID('dbo.FN_EnumerateParentResourceId') IS NOT NULL DROP FUNCTION [dbo].[FN_EnumerateParentResourceId]
GO
CREATE FUNCTION [dbo].[FN_EnumerateParentResourceId] (@MachineId uniqueidentifier)
RETURNS TABLE AS RETURN (
SELECT PhysicalMachineId AS ParentId FROM TBL_LogicalMachineRelation WHERE LogicalMachineId = @MachineId
)
GO
-- The operating system type of a group: its own when it is set, else that of its parent.
IF OBJECT_ID('dbo.FN_GetGroupOSType') IS NOT NULL DROP FUNCTION [dbo].[FN_GetGroupOSType]
GO
CREATE FUNCTION [dbo].[FN_GetGroupOSType] (@GroupId uniqueidentifier, @ParentId uniqueidentifier, @GroupType int, @GroupSubType int)
RETURNS int AS
BEGIN
RETURN (SELECT COALESCE(
    (SELECT OperatingSystemType FROM TBL_ServerGroup WHERE Identifier = @GroupId AND OperatingSystemType <> 0),
    (SELECT OperatingSystemType FROM TBL_ServerGroup WHERE Identifier = @ParentId), 0))
END
GO
-- The paths of the DPM groups that a group is related to.
IF OBJECT_ID('dbo.FN_FindGroupInDpm') IS NOT NULL DROP FUNCTION [dbo].[FN_FindGroupInDpm]
GO
CREATE FUNCTION [dbo].[FN_FindGroupInDpm] (@GroupId uniqueidentifier)
RETURNS TABLE AS RETURN (
SELECT TargetId AS GroupPath FROM TBL_GroupRelation WHERE GroupId = @GroupId
)
GO
-- The monitoring profile of a target, or the empty identifier when it has none (enabled or not, by @Enabled).
IF OBJECT_ID('dbo.FN_FindMonitoringProfile') IS NOT NULL DROP FUNCTION [dbo].[FN_FindMonitoringProfile]
GO
CREATE FUNCTION [dbo].[FN_FindMonitoringProfile] (@TargetId uniqueidentifier, @Enabled int)
RETURNS uniqueidentifier AS
BEGIN
RETURN (SELECT COALESCE((SELECT TOP 1 Identifier FROM TBL_MonitoringProfile WHERE TargetId = @TargetId AND Enabled = @Enabled),
    CAST('00000000-0000-0000-0000-000000000000' AS uniqueidentifier)))
END
GO
IF OBJECT_ID('dbo.TBL_CustomObject') IS NULL
CREATE TABLE [dbo].[TBL_CustomObject] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Name] nvarchar(max) NULL,
    [Type] nvarchar(max) NULL,
    [DeviceId] uniqueidentifier NULL,
    [IPAddress] nvarchar(max) NULL,
    [ManagedStatus] int NULL,
    [ProductName] nvarchar(max) NULL,
    [SummaryStatus] int NULL,
    [HardwareStatus] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_CustomObject] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_Policy') IS NULL
CREATE TABLE [dbo].[TBL_Policy] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Type] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_Policy] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PolicyRelation') IS NULL
CREATE TABLE [dbo].[TBL_PolicyRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [PolicyId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PolicyRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PolicySetting') IS NULL
CREATE TABLE [dbo].[TBL_PolicySetting] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [PolicyId] uniqueidentifier NULL,
    [ProviderId] nvarchar(max) NULL,
    [EventId] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [ActionOrderDescription] nvarchar(max) NULL,
    [InvalidFlag] bit NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PolicySetting] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PolicySettingRelation') IS NULL
CREATE TABLE [dbo].[TBL_PolicySettingRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [PolicySettingId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PolicySettingRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PolicyAction') IS NULL
CREATE TABLE [dbo].[TBL_PolicyAction] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [ActionIndex] int NULL,
    [Action] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Condition] nvarchar(max) NULL,
    [ConditionLabel] nvarchar(max) NULL,
    [Type] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PolicyAction] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PolicyActionRelation') IS NULL
CREATE TABLE [dbo].[TBL_PolicyActionRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [PolicyActionId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PolicyActionRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PolicyParameters') IS NULL
CREATE TABLE [dbo].[TBL_PolicyParameters] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Description] nvarchar(max) NULL,
    [Parameter] nvarchar(max) NULL,
    [ParameterIndex] int NULL,
    [SubIndex] int NULL,
    [Type] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PolicyParameters] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
-- The firewall profiles and their packet filtering rules, the custom properties of elements, the
-- dependency settings and their server dependencies (kept by the management server).
IF OBJECT_ID('dbo.TBL_FirewallProfile') IS NULL
CREATE TABLE [dbo].[TBL_FirewallProfile] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Number] int NULL,
    [DirectFlag] bit NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_FirewallProfile] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_PacketFilteringProfile') IS NULL
CREATE TABLE [dbo].[TBL_PacketFilteringProfile] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [FirewallProfileId] uniqueidentifier NULL,
    [Number] int NULL,
    [Protocol] int NULL,
    [SourceIpAddress] nvarchar(max) NULL,
    [SourcePort] int NULL,
    [DestinationIpAddress] nvarchar(max) NULL,
    [DestinationPort] int NULL,
    [Handling] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_PacketFilteringProfile] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_CustomProperty') IS NULL
CREATE TABLE [dbo].[TBL_CustomProperty] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Name] nvarchar(max) NULL,
    [Value] nvarchar(max) NULL,
    [TargetId] uniqueidentifier NULL,
    [TargetType] int NULL,
    [Type] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_CustomProperty] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_DependencySetting') IS NULL
CREATE TABLE [dbo].[TBL_DependencySetting] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Name] nvarchar(max) NULL,
    [Enabled] int NULL,
    [AutoDependency] int NULL,
    [WeakDependency] int NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_DependencySetting] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_ServerDependency') IS NULL
CREATE TABLE [dbo].[TBL_ServerDependency] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [DependencySettingId] uniqueidentifier NULL,
    [SourceId] uniqueidentifier NULL,
    [SourcePath] nvarchar(max) NULL,
    [DestinationId] uniqueidentifier NULL,
    [DestinationPath] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_ServerDependency] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
-- The OS services of a machine (MachineId) and whether a start waits for each to run.
IF OBJECT_ID('dbo.TBL_OsServiceSetting') IS NULL
CREATE TABLE [dbo].[TBL_OsServiceSetting] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [MachineId] uniqueidentifier NULL,
    [Name] nvarchar(max) NULL,
    [DisplayName] nvarchar(max) NULL,
    [StartupType] int NULL,
    [WaitForStartup] bit NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_OsServiceSetting] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
-- The restriction groups of a group (hosts that placement rules name together) and their members.
IF OBJECT_ID('dbo.TBL_RestrictionGroup') IS NULL
CREATE TABLE [dbo].[TBL_RestrictionGroup] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Name] nvarchar(max) NULL,
    [ParentGroupId] uniqueidentifier NULL,
    [Type] int NULL,
    [Description] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_RestrictionGroup] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_RestrictionGroupRelation') IS NULL
CREATE TABLE [dbo].[TBL_RestrictionGroupRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [RestrictionGroupId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_RestrictionGroupRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
-- The user groups (name, description) and their members (TargetId: the user account).
IF OBJECT_ID('dbo.TBL_UserGroup') IS NULL
CREATE TABLE [dbo].[TBL_UserGroup] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_UserGroup] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
IF OBJECT_ID('dbo.TBL_UserGroupRelation') IS NULL
CREATE TABLE [dbo].[TBL_UserGroupRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [UserGroupId] uniqueidentifier NULL,
    [TargetId] uniqueidentifier NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_UserGroupRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
-- The roles a user account, or a user group under its identifier, holds at a resource
-- (TargetResourceId; none: the role over the whole system).
IF OBJECT_ID('dbo.TBL_RoleRelation') IS NULL
CREATE TABLE [dbo].[TBL_RoleRelation] (
    [Identifier] uniqueidentifier NOT NULL DEFAULT (newid()),
    [RoleId] uniqueidentifier NULL,
    [UserAccountId] uniqueidentifier NULL,
    [TargetResourceId] uniqueidentifier NULL,
    [TargetType] nvarchar(max) NULL,
    [IsTakeOverRole] bit NULL,
    [ThreadId] nvarchar(max) NULL,
    [LastUpdateDate] datetime NULL,
    CONSTRAINT [PK_TBL_RoleRelation] PRIMARY KEY CLUSTERED ([Identifier])
)
GO
