/*
 * Declares a WCF service contract: every member carries OperationContract, so each call is one
 * request and reply over a channel, with arguments and results serialized. The operations form
 * families for machines, groups and hosts, software and images, storage, networks, policies and
 * events, monitoring, and roles and users. Many come in variants of one another: by id or by path
 * string, single or batch, plain or with an extra string-to-int info dictionary, or an Ex form
 * that takes a single spec object. Three operations declare typed faults.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

namespace Caltetix.UniversalConnectorService
{
    /// <summary>
    /// The management server's service contract: one operation for each call that
    /// UniversalConnectorServerClient forwards through its channel, with the same signature.
    /// </summary>
    [ServiceContract]
    public interface IUniversalConnectorServer
    {
        /// <summary>
        /// Lists the ServerDefinition entries of one restriction group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerDefinition[] EnumerateServerDefinitionByRestrictionGroup(System.Guid groupId);

        /// <summary>
        /// Sets a restriction group's parent, name and member ids. Its declared result is object.
        /// </summary>
        [OperationContract]
        object SetRestrictionGroup(System.Guid id, System.Guid parentId, string name, System.Guid[] members);

        /// <summary>
        /// Deletes one restriction group by id. Like its setter, it returns object.
        /// </summary>
        [OperationContract]
        object DeleteRestrictionGroup(System.Guid id);

        /// <summary>
        /// Maps Guid keys to RestrictionType for one group, given an array of restriction groups.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.RestrictionType> SelectRestrictionGroupWithVMRelation(System.Guid groupId, ZenvoNor.Model.RestrictionGroup[] restrictionGroups);

        /// <summary>
        /// Takes one whole PlacementRestriction and returns object.
        /// </summary>
        [OperationContract]
        object SetPlacementRestriction(ZenvoNor.Model.PlacementRestriction restriction);

        /// <summary>
        /// Batch delete by restriction ids. The next operation deletes by group and target instead.
        /// </summary>
        [OperationContract]
        object DeletePlacementRestriction(System.Guid[] placementRestrictionIds);

        /// <summary>
        /// Deletes keyed on a group id and a target id rather than on restriction ids.
        /// </summary>
        [OperationContract]
        object DeletePlacementRestrictionByGroupId(System.Guid groupId, System.Guid targetId);

        /// <summary>
        /// Ties a source id and a target id under a keyword within a group.
        /// </summary>
        [OperationContract]
        object SetHomePosition(System.Guid groupId, System.Guid sourceId, System.Guid targetId, string keyword);

        /// <summary>
        /// Maps ServerDefinition to ServerDefinition for one group and keyword.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ServerDefinition, ZenvoNor.Model.ServerDefinition> ShowHomePosition(System.Guid groupId, string keyword);

        /// <summary>
        /// The keywords of a group, of the kind the keyword arguments around it take.
        /// </summary>
        [OperationContract]
        string[] ShowHomePositionKeys(System.Guid groupId);

        /// <summary>
        /// Removes the entry for one host and keyword in a group.
        /// </summary>
        [OperationContract]
        object DeleteHomePosition(System.Guid groupId, System.Guid hostId, string keyword);

        /// <summary>
        /// Applies a keyword to one target in a group and returns a string.
        /// </summary>
        [OperationContract]
        string ApplyHomePosition(System.Guid groupId, System.Guid targetId, string keyword);

        /// <summary>
        /// Resolves a group path and a smart group path to machine ids.
        /// EnumerateHostIdBySmartGroupPath takes the same pair and returns host ids.
        /// </summary>
        [OperationContract]
        System.Guid[] EnumerateMachineIdBySmartGroupPath(string groupPath, string smartGroupPath);

        /// <summary>
        /// Named machine profiles with estimates, for a group and a resource pool id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineProfile[] EnumerateNamedMachineProfileWithEstimated(System.Guid groupId, System.Guid resourcePooolId);

        /// <summary>
        /// Batch over group ids, mapping each ServerDefinition to a MachineDetail. The next
        /// operation is its single-group form.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ServerDefinition, ZenvoNor.Model.MachineDetail> EnumerateHostDetailAndMonitoringIp(System.Guid[] groupIdList);

        /// <summary>
        /// Single-group form with the same result shape as EnumerateHostDetailAndMonitoringIp.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ServerDefinition, ZenvoNor.Model.MachineDetail> EnumerateHostDetailByGroupId(System.Guid groupIdentifier);

        /// <summary>
        /// Batch lookup that returns a Parts array per Guid key.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.Parts[]> EnumeratePartsByMachineIds(System.Guid[] machineIds);

        /// <summary>
        /// Device slot information for one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.DeviceSlotInformation[] EnumerateDeviceSlots(System.Guid machineId);

        /// <summary>
        /// Creates VMs from a name and a count in place of a Machine object.
        /// </summary>
        [OperationContract]
        string CreateVirtualMachineWithCount(string vmName, System.Guid serverGroupIdentifier, System.Guid machineVmsIdentifier, System.Guid vmfsIdentifier, int count);

        /// <summary>
        /// Creates an empty machine in a group, with host ids, a pool, an int OS code and datastore
        /// image files.
        /// </summary>
        [OperationContract]
        string CreateEmptyMachineToGroup(ZenvoNor.Model.Machine vm, System.Guid serverGroupId, System.Guid machineVmsId, System.Guid vmfsId, System.Guid[] serverDefinitionIds, System.Guid resourcePoolId, int osNameCode, ZenvoNor.Model.DatastoreFile[] imageFiles);

        /// <summary>
        /// Group-free form: a VM server id, a MachineProfile and an int OS code.
        /// </summary>
        [OperationContract]
        string CreateEmptyVirtualMachine(ZenvoNor.Model.Machine vm, System.Guid vmsId, ZenvoNor.Model.MachineProfile profile, int osCode);

        /// <summary>
        /// Returns nothing. Status is read through EnumerateHardwarePartsStatus.
        /// </summary>
        [OperationContract]
        void ReadHardwarePartsStatus(System.Guid machineId);

        /// <summary>
        /// Batch of machine ids to MachineProcessor values. GetMachineSocketInfo is a
        /// single-machine query with a different result type.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.UniversalConnector.MachineProcessor> GetMachinesSocketInfo(System.Guid[] machineIds);

        /// <summary>
        /// Formats for one machine. The ForAllocate operation below takes the same id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VirtualMachineFormat[] GetVirtualMachineFormatByMachineId(System.Guid machineId);

        /// <summary>
        /// Allocation counterpart of GetVirtualMachineFormatByMachineId.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VirtualMachineFormat[] GetVirtualMachineFormatForAllocateByMachineId(System.Guid machineId);

        /// <summary>
        /// A single format chosen by FileExtensionType.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VirtualMachineFormat GetVirtualMachineFormatByType(ZenvoNor.FileExtensionType type);

        /// <summary>
        /// Formats for a group and a resource pool. The ForAllocate operation below takes the same
        /// pair.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VirtualMachineFormat[] GetVirtualMachineFormatByGroup(ZenvoNor.Model.ServerGroup serverGroup, System.Guid resourcePoolId);

        /// <summary>
        /// Allocation counterpart of GetVirtualMachineFormatByGroup.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VirtualMachineFormat[] GetVirtualMachineFormatForAllocateByGroup(ZenvoNor.Model.ServerGroup serverGroup, System.Guid resourcePoolId);

        /// <summary>
        /// Builds a MachineProfile from file contents of the given extension type.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineProfile ConvertToMachineProfileFromFile(ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType type);

        /// <summary>
        /// Returns a string of the kind the import operations take as fileUploadTicket and
        /// ExportVirtualMachine takes as fileDownloadTicket.
        /// </summary>
        [OperationContract]
        string GetTicketForFileTransfer();

        /// <summary>
        /// Imports onto one VM server from directory and file contents. It takes a fileUploadTicket
        /// string.
        /// </summary>
        [OperationContract]
        string ImportVirtualMachine(ZenvoNor.Model.Machine vm, System.Guid vmServerMachineId, ZenvoNor.Model.DirectoryContents dirContents, ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType type, ZenvoNor.Model.MachineProfile machineProfile, string fileUploadTicket);

        /// <summary>
        /// Exports one machine as an extension type into a folder path, using a fileDownloadTicket
        /// string.
        /// </summary>
        [OperationContract]
        string ExportVirtualMachine(System.Guid machineId, ZenvoNor.FileExtensionType type, string folderFullPath, string fileDownloadTicket);

        /// <summary>
        /// Group form of ImportVirtualMachine: it adds group, datastore, host ids and pool, and
        /// drops the MachineProfile.
        /// </summary>
        [OperationContract]
        string ImportVirtualMachineToGroup(ZenvoNor.Model.Machine vm, System.Guid serverGroupId, System.Guid vmServerMachineId, System.Guid datastoreId, System.Guid[] serverDefinitionIds, System.Guid resourcePoolId, ZenvoNor.Model.DirectoryContents dirContents, ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType type, string fileUploadTicket);

        /// <summary>
        /// Takes exactly the parameters of ImportVirtualMachineToGroup.
        /// </summary>
        [OperationContract]
        string ImportAndAssignVirtualMachine(ZenvoNor.Model.Machine vm, System.Guid serverGroupId, System.Guid vmServerMachineId, System.Guid datastoreId, System.Guid[] serverDefinitionIds, System.Guid resourcePoolId, ZenvoNor.Model.DirectoryContents dirContents, ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType type, string fileUploadTicket);

        /// <summary>
        /// A host's CustomProfile under a given model.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.CustomProfile GetHostProfileByModel(System.Guid hostId, System.Guid modelId);

        /// <summary>
        /// OS service settings of one machine. UpdateOsServiceSetting writes one of them back.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.OsServiceSetting[] EnumerateOsServiceSettingByMachineId(System.Guid machineId);

        /// <summary>
        /// Writes one setting of the kind the previous operation returns.
        /// </summary>
        [OperationContract]
        void UpdateOsServiceSetting(ZenvoNor.Model.OsServiceSetting setting);

        /// <summary>
        /// Takes an old and a new manager id and returns a string.
        /// </summary>
        [OperationContract]
        string UpdateServerManager(System.Guid oldId, System.Guid newId);

        /// <summary>
        /// Takes the machine, an isUuid flag, and old and new string values.
        /// </summary>
        [OperationContract]
        string UpdateMachineNotifySubSystem(ZenvoNor.Model.Machine machine, bool isUuid, string oldValue, string newValue);

        /// <summary>
        /// No arguments and no result: a bare round trip.
        /// </summary>
        [OperationContract]
        void Ping();

        /// <summary>
        /// Returns a version string. GetProductVersion below is the other version query.
        /// </summary>
        [OperationContract]
        string GetPvmProductVersion();

        /// <summary>
        /// Version string; compare GetPvmProductVersion.
        /// </summary>
        [OperationContract]
        string GetProductVersion();

        /// <summary>
        /// Arrays of JobInfo keyed by string, for one job id string.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<string, ZenvoNor.UniversalConnector.JobInfo[]> GetJobList(string jobId);

        /// <summary>
        /// Batch form of AddLicense that takes several keys.
        /// </summary>
        [OperationContract]
        void AddLicenseKeys(string[] licenseKeys);

        /// <summary>
        /// Bool values keyed by Guid.
        /// </summary>
        [OperationContract]
        void UpdateRefreshAllTarget(System.Collections.Generic.Dictionary<System.Guid, bool> managerRefreshInfo);

        /// <summary>
        /// Returns Manager records and takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Manager[] EnumerateFailureManager();

        /// <summary>
        /// All DeviceVlan records, with no filter argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DeviceVlan[] EnumerateVlan();

        /// <summary>
        /// Port details of one network device.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.PortDetail[] EnumeratePortDetailByNetworkDeviceId(System.Guid networkDeviceId);

        /// <summary>
        /// Private VLANs of one switch. Create and delete below take the same dvSwitchId.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PrivateVlan[] EnumeratePrivateVlanBydvSwitchId(System.Guid dvSwitchId);

        /// <summary>
        /// Adds one private VLAN to a switch and returns a string.
        /// </summary>
        [OperationContract]
        string CreatePrivateVlan(ZenvoNor.Model.PrivateVlan privateVlan, System.Guid dvSwitchId);

        /// <summary>
        /// Batch delete of private VLANs on one switch.
        /// </summary>
        [OperationContract]
        string DeletePrivateVlan(System.Guid[] privateVlanIds, System.Guid dvSwitchId);

        /// <summary>
        /// Free-text search with a flag for running machines.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetailCollection Search(string searchString, bool isRunningMachine);

        /// <summary>
        /// Top tree nodes of a view. The All and Child forms follow.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.TreeNodeItem[] EnumerateTreeNodeItemTop(ZenvoNor.DataAccess.ViewType viewType);

        /// <summary>
        /// Every tree node of a view, not only the top ones.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.TreeNodeItem[] EnumerateTreeNodeItemAll(ZenvoNor.DataAccess.ViewType viewType);

        /// <summary>
        /// Child nodes of one target in a view.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.TreeNodeItem[] EnumerateChildTreeNodeItem(ZenvoNor.DataAccess.ViewType viewType, System.Guid targetIdentifier);

        /// <summary>
        /// Management server list. Create, update and delete follow.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.ManagementServerInformation[] EnumerateManagementServer();

        /// <summary>
        /// Adds one management server entry.
        /// </summary>
        [OperationContract]
        void CreateManagementServer(ZenvoNor.UniversalConnector.ManagementServerInformation managementServerInformation);

        /// <summary>
        /// Update with an updatePassword flag.
        /// </summary>
        [OperationContract]
        void UpdateManagementServer(ZenvoNor.UniversalConnector.ManagementServerInformation managementServerInformation, bool updatePassword);

        /// <summary>
        /// Deletes by name strings, not ids.
        /// </summary>
        [OperationContract]
        void DeleteManagementServer(string[] managementServerNameList);

        /// <summary>
        /// Takes no argument and returns nothing.
        /// </summary>
        [OperationContract]
        void CollectManagementServerInformation();

        /// <summary>
        /// A GroupMachineSummary, with no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.GroupMachineSummary GetGroupMachineSummary();

        /// <summary>
        /// OS names for one OperatingSystemType.
        /// </summary>
        [OperationContract]
        ZenvoNor.OsNameInformation[] EnumerateOsNameInformation(ZenvoNor.OperatingSystemType type);

        /// <summary>
        /// All time zones. The next operation picks one by display string.
        /// </summary>
        [OperationContract]
        ZenvoNor.TimeZoneInformation[] EnumerateTimeZones();

        /// <summary>
        /// Looks up one time zone by its display text.
        /// </summary>
        [OperationContract]
        ZenvoNor.TimeZoneInformation GetTimeZoneByDisplay(string display);

        /// <summary>
        /// String-to-string summary for one view type.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<string, string> GetViewSummary(ZenvoNor.DataAccess.ViewType viewType);

        /// <summary>
        /// String-to-string console details of one machine.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<string, string> GetConsoleInfo(System.Guid machineIdentifier);

        /// <summary>
        /// Moves a host definition from a source group to a destination group.
        /// </summary>
        [OperationContract]
        void UpdateRunningGroupOfHost(System.Guid sourceServerGroupIdentifier, System.Guid destinationServerGroupIdentifier, System.Guid serverDefinitionIdentifier);

        /// <summary>
        /// Moves a machine to a group pool, with a sharedPool flag.
        /// </summary>
        [OperationContract]
        void UpdateRunningMachineToPool(System.Guid serverGroupIdentifier, System.Guid machineIdentifier, bool sharedPool);

        /// <summary>
        /// A path string per view type for one machine.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.DataAccess.ViewType, string> GetMachineViewPath(System.Guid machineId);

        /// <summary>
        /// Checks an old password for a target of an element type and returns bool.
        /// </summary>
        [OperationContract]
        bool CheckPassword(ZenvoNor.ElementType modelType, System.Guid targetId, string oldPassword);

        /// <summary>
        /// Config of one group. The next two return the model and host configs of that group.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.GroupConfigInfo GetGroupConfigInfoByGroupId(System.Guid groupId);

        /// <summary>
        /// Model configs of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.ModelGroupConfigInfo[] EnumerateModelGroupConfigInfoByGroupId(System.Guid groupId);

        /// <summary>
        /// Host configs of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.HostConfigInfo[] EnumerateHostConfigInfoByGroupId(System.Guid groupId);

        /// <summary>
        /// SEL information of one machine. ClearSELRecord follows.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.SELInformation GetSELInformation(System.Guid machineIdentifier);

        /// <summary>
        /// Clears one machine's SEL records and returns a string.
        /// </summary>
        [OperationContract]
        string ClearSELRecord(System.Guid machineIdentifier);

        /// <summary>
        /// Sensor categories of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.SensorCategoryInformation[] EnumerateSensor(System.Guid machineIdentifier);

        /// <summary>
        /// Writes a sensor configuration array for one machine.
        /// </summary>
        [OperationContract]
        void SetSensorConfiguration(System.Guid machineIdentifier, ZenvoNor.Model.SensorConfiguration[] configuration);

        /// <summary>
        /// The result is nullable, so it may come back without a value.
        /// </summary>
        [OperationContract]
        System.Nullable<double> GetWattage(System.Guid machineIdentifier);

        /// <summary>
        /// Takes a service name, user name, password and port.
        /// </summary>
        [OperationContract]
        void LogOnSysmonPfm(string sysmonService, string userName, string password, int port);

        /// <summary>
        /// Maps query specs to performance data series.
        /// </summary>
        [OperationContract]
        MireZa.Performance.PerformanceDataSeries[] GetDataFromSysmonPfm(MireZa.Performance.QuerySpec[] querySpec);

        /// <summary>
        /// Indicators of one named service.
        /// </summary>
        [OperationContract]
        MireZa.Performance.PerformanceIndicator[] EnumeratePerformanceIndicator(string sysmonService);

        /// <summary>
        /// Top managers; takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ManagerCollection EnumerateVirtualTop();

        /// <summary>
        /// Data centers under one manager id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PhysicalGroupCollection EnumerateDataCenterByManagerId(System.Guid virtualCenterIdentifier);

        /// <summary>
        /// VM servers of one data center.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineCollection EnumerateVMServerByDataCenterId(System.Guid dataCenterIdentifier);

        /// <summary>
        /// Creates a data center under a manager.
        /// </summary>
        [OperationContract]
        void CreateDataCenter(ZenvoNor.Model.PhysicalGroup dataCenter, System.Guid managerIdentifier);

        /// <summary>
        /// Adds a VM server manager to a data center and returns a string.
        /// </summary>
        [OperationContract]
        string AddVMServer(ZenvoNor.Model.Manager vmsManager, System.Guid dataCenterIdentifier);

        /// <summary>
        /// Batch delete by VM server machine ids.
        /// </summary>
        [OperationContract]
        string DeleteVMServers(System.Guid[] vmsMachineIdentifierList);

        /// <summary>
        /// Moves a batch of VM servers between two data centers.
        /// </summary>
        [OperationContract]
        string MoveVMServers(System.Guid[] vmsMachineIdentifierList, System.Guid sourceDataCenterIdentifier, System.Guid destinationDataCenterIdentifier);

        /// <summary>
        /// The first of three virtual manager lookups: by data center, by VM server and by VM id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Manager GetVirtualManagerByDataCenterId(System.Guid dataCenterIdentifier);

        /// <summary>
        /// Virtual manager lookup by VM server machine id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Manager GetVirtualManagerByVMServerMachineId(System.Guid vmServerMachineIdentifier);

        /// <summary>
        /// Virtual manager lookup by VM machine id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Manager GetVirtualManagerByVMMachineId(System.Guid vmMachineIdentifier);

        /// <summary>
        /// All placement restrictions, with no filter.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PlacementRestriction[] EnumeratePlacementRestriction();

        /// <summary>
        /// Restriction details of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PlacementRestrictionDetail[] EnumeratePlacementRestrictionDetailByGroupId(System.Guid groupID);

        /// <summary>
        /// Applies placement for one group and host, returning a string.
        /// </summary>
        [OperationContract]
        string ApplyOptimizedPlacementRule(System.Guid groupId, System.Guid hostId);

        /// <summary>
        /// Batch of VM server ids; returns a string.
        /// </summary>
        [OperationContract]
        string ConnectVirtualMachineServer(System.Guid[] vmsMachineIds);

        /// <summary>
        /// Batch of image ids; returns a string.
        /// </summary>
        [OperationContract]
        string ReconstructImage(System.Guid[] scenarioImageIds);

        /// <summary>
        /// A name string for a machine and software pair.
        /// </summary>
        [OperationContract]
        string GetDefaultImageName(System.Guid machineId, System.Guid softwareId);

        /// <summary>
        /// Software detail for an image id.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.SoftwareDetail GetSoftwareDetailByScenarioImageId(System.Guid scenarioImageId);

        /// <summary>
        /// Protocol and status pairs for a machine and a connect type.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.KeyValuePair<ZenvoNor.Model.Protocol, ZenvoNor.ProtocolStatus>[] EnumerateTargetProtocolByAccount(System.Guid machineId, ZenvoNor.ConnectType type);

        /// <summary>
        /// One account by id. The ByParentId form follows.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineAccount QueryMachineAccount(System.Guid machineAccountId);

        /// <summary>
        /// One account by parent id and connect type.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineAccount QueryMachineAccountByParentId(System.Guid parentId, ZenvoNor.ConnectType type);

        /// <summary>
        /// All accounts, with no filter.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineAccount[] EnumerateMachineAccount();

        /// <summary>
        /// All accounts under one parent.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineAccount[] EnumerateMachineAccountByParentId(System.Guid parentId);

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineAccount[] EnumerateMachineAccountRelatedHost();

        /// <summary>
        /// Accounts of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineAccount[] EnumerateMachineAccountByGroup(System.Guid groupId);

        /// <summary>
        /// Summaries keyed by Guid for the given ids, limited by a scope value.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.MachineSummary> EnumerateMachineSummary(System.Guid[] machineIdentifiers, ZenvoNor.MachineSummaryScope scope);

        /// <summary>
        /// Same result shape, but takes Machine objects in place of ids.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.MachineSummary> EnumerateMachineSummarySpec(ZenvoNor.Model.Machine[] machineList);

        /// <summary>
        /// Settings keyed by Guid, with no argument.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.MachineSettings> EnumerateMachineSettings();

        /// <summary>
        /// Single-machine form of EnumerateMachineSettings.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineSettings GetMachineSettingsByMachineId(System.Guid machineId);

        /// <summary>
        /// Writes one MachineSpec.
        /// </summary>
        [OperationContract]
        void UpdateMachineSpecSetting(ZenvoNor.Model.MachineSpec machineSpec);

        /// <summary>
        /// The first of four detail queries. It takes a stored smart group id and a managed status.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailBySmartGroupIdAndManagedStatus(System.Guid smartGroupId, ZenvoNor.ManagedStatus managedStatus);

        /// <summary>
        /// Stored smart group id and a machine type.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailBySmartGroupIdAndMachineType(System.Guid smartGroupId, ZenvoNor.MachineType machineType);

        /// <summary>
        /// An ad hoc condition under a parent group in place of a stored smart group id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailBySmartSearchAndManagedStatus(System.Guid parentGroupId, ZenvoNor.Model.SmartGroupCondition smartSearch, ZenvoNor.ManagedStatus managedStatus);

        /// <summary>
        /// Condition, machine type and an optional running status.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailBySmartSearchAndMachineType(ZenvoNor.Model.SmartGroupCondition smartSearch, ZenvoNor.MachineType machineType, System.Nullable<ZenvoNor.RunningStatus> runningStatus);

        /// <summary>
        /// Batch of details by machine ids.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailByMachineIds(System.Guid[] machineIds);

        /// <summary>
        /// Replica details of one image. The master replica comes from the next operation.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetail[] EnumerateReplicaMachineDetailByScenarioImageId(System.Guid scenarioImageId);

        /// <summary>
        /// The single master replica of one image.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetail GetMasterReplicaMachineDetailByScenarioImageId(System.Guid scenarioImageId);

        /// <summary>
        /// A count for one image. The next operation returns the machines themselves.
        /// </summary>
        [OperationContract]
        int GetDifferentialCloneInstalledCount(System.Guid scenarioImageId);

        /// <summary>
        /// Differential clone VMs of one image.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetail[] EnumerateDifferentialCloneVMByScenarioImageId(System.Guid scenarioImageId);

        /// <summary>
        /// Profile for an element type, target and model. SetMachineProfile writes one.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineProfile GetMachineProfile(ZenvoNor.ElementType type, System.Guid targetId, System.Guid modelId);

        /// <summary>
        /// Writes a profile for an element type and target, without a model id.
        /// </summary>
        [OperationContract]
        void SetMachineProfile(ZenvoNor.ElementType type, System.Guid targetId, ZenvoNor.Model.MachineProfile machineProfile);

        /// <summary>
        /// Batch over machine ids with the string-to-int info dictionary. The next two take the
        /// same parameters.
        /// </summary>
        [OperationContract]
        string ReconstructMachine(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// Same parameters as ReconstructMachine.
        /// </summary>
        [OperationContract]
        string RevertMachine(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// Same parameters as ReconstructMachine.
        /// </summary>
        [OperationContract]
        string ApplyMachineProfile(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// Applies one profile to many machines. The WithInfo form adds the info dictionary.
        /// </summary>
        [OperationContract]
        string ChangeMachineConfiguration(System.Guid[] machineIds, ZenvoNor.Model.MachineProfile machineProfile);

        /// <summary>
        /// ChangeMachineConfiguration plus the info dictionary.
        /// </summary>
        [OperationContract]
        string ChangeMachineConfigurationWithInfo(System.Guid[] machineIds, ZenvoNor.Model.MachineProfile machineProfile, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// mode is passed as a string; returns nothing.
        /// </summary>
        [OperationContract]
        void ChangeMachineStatus(System.Guid[] machineIds, string mode);

        /// <summary>
        /// Machine details per Guid key for partition ids. The BySystemDisk form follows.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.MachineDetail[]> EnumerateVirtualMachineByDiskPartitionId(System.Guid[] diskpartitionIds);

        /// <summary>
        /// Same shape as the previous operation.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.MachineDetail[]> EnumerateVirtualMachineByDiskPartitionIdBySystemDisk(System.Guid[] diskpartitionIds);

        /// <summary>
        /// Takes physical group, uuid, name, MAC and address strings. The Force form takes the
        /// same.
        /// </summary>
        [OperationContract]
        string RegisterMachine(System.Guid physicalGroupId, System.Guid uuid, string name, string mac, string dpmAddress);

        /// <summary>
        /// Same arguments as RegisterMachine.
        /// </summary>
        [OperationContract]
        string RegisterMachineForce(System.Guid physicalGroupId, System.Guid uuid, string name, string mac, string dpmAddress);

        /// <summary>
        /// Batch unregister by machine ids.
        /// </summary>
        [OperationContract]
        string UnregisterMachine(System.Guid[] machineIds);

        /// <summary>
        /// Ties a logical machine to a physical one under a profile name, with isForce.
        /// </summary>
        [OperationContract]
        void AssignLogicalMachine(System.Guid logicalMachineId, System.Guid physicalMachineId, string profileName, bool isForce);

        /// <summary>
        /// Releases by machine id with isForce and returns a string.
        /// </summary>
        [OperationContract]
        string ReleaseLogicalMachine(System.Guid machineIdentifier, bool isForce);

        /// <summary>
        /// Logical id to a physical Machine. The next operation is the reverse lookup.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Machine GetPhysicalMachine(System.Guid logicalMachineId);

        /// <summary>
        /// Physical id to a logical Machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Machine GetLogicalMachine(System.Guid physicalMachineId);

        /// <summary>
        /// A count plus an optional update date.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.LatestJobInformation EnumerateLatestLogHistory(int count, System.Nullable<System.DateTime> updateDate);

        /// <summary>
        /// An event level plus string search keys.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ManagementLogHistory[] EnumerateLogHistoryAll(ZenvoNor.EventHistoryLevel level, System.Collections.Generic.Dictionary<string, string> searchKey);

        /// <summary>
        /// Groups for one resource pool compound id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerGroup[] EnumerateResourcePoolAllocatableGroup(System.Guid resourcePoolCompoundId);

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerGroup[] EnumerateResourceAvailableGroup();

        /// <summary>
        /// Takes one target group id and returns a string.
        /// </summary>
        [OperationContract]
        string NotifyMachineLocation(System.Guid targetGroupId);

        /// <summary>
        /// Returns a Guid. The WithName form adds a destination name.
        /// </summary>
        [OperationContract]
        System.Guid CopyGroup(System.Guid serverGroupId);

        /// <summary>
        /// CopyGroup plus a destinationName.
        /// </summary>
        [OperationContract]
        System.Guid CopyGroupWithName(System.Guid serverGroupId, string destinationName);

        /// <summary>
        /// Group lookup by full path string.
        /// </summary>
        [OperationContract]
        ServerGroup GetCategoryOrModelByPath(string fullPath);

        /// <summary>
        /// Top group for a given group id.
        /// </summary>
        [OperationContract]
        ServerGroup GetTopGroup(System.Guid groupId);

        /// <summary>
        /// Subgroups of a category, filtered by ServerGroupType.
        /// </summary>
        [OperationContract]
        ServerGroupDetail[] EnumerateSubGroupAllByType(System.Guid categoryIdentifier, ZenvoNor.ServerGroupType type);

        /// <summary>
        /// Creates a group together with a default model.
        /// </summary>
        [OperationContract]
        void CreateGroupAndModel(ServerGroup group, ServerGroup defaultModel);

        /// <summary>
        /// Returns bool for one group.
        /// </summary>
        [OperationContract]
        bool CanChangeGroupType(System.Guid groupIdentifier);

        /// <summary>
        /// Group and policies together in one detail object.
        /// </summary>
        [OperationContract]
        void UpdateServerGroupAndPolicies(ServerGroupPolicyDetail serverGroupPolicyDetail);

        /// <summary>
        /// Report for a target from a definition file into an output file, over a start time,
        /// period and interval. Returns a string array.
        /// </summary>
        [OperationContract]
        string[] CreateReport(System.Guid targetId, string definitionFile, string outputFile, System.DateTime startTime, System.TimeSpan period, System.TimeSpan interval);

        /// <summary>
        /// Host-level account with protocols and isOverwrite. Update and delete follow.
        /// </summary>
        [OperationContract]
        void CreateMachineAccountDefinition(System.Guid serverDefinitionId, MachineAccount machineAccount, Protocol[] protocols, bool isOverwrite);

        /// <summary>
        /// Protocols each paired with a bool.
        /// </summary>
        [OperationContract]
        void UpdateMachineAccountDefinition(System.Guid serverDefinitionId, MachineAccount machineAccount, System.Collections.Generic.KeyValuePair<Protocol, bool>[] protocolList);

        /// <summary>
        /// Deletes by connect types.
        /// </summary>
        [OperationContract]
        void DeleteMachineAccountDefinition(System.Guid serverDefinitionId, ConnectType[] connectTypes);

        /// <summary>
        /// Logical profile of one host definition. Create, update, update-with-create and delete
        /// follow.
        /// </summary>
        [OperationContract]
        MachineProfile GetLogicalMachineProfile(System.Guid serverDefinitionId);

        /// <summary>
        /// Create with a forceUpdate flag.
        /// </summary>
        [OperationContract]
        void CreateLogicalMachineProfile(System.Guid serverDefinitionId, MachineProfile profile, bool forceUpdate);

        /// <summary>
        /// Plain update.
        /// </summary>
        [OperationContract]
        void UpdateLogicalMachineProfile(System.Guid serverDefinitionId, MachineProfile machineProfile);

        /// <summary>
        /// Same arguments as UpdateLogicalMachineProfile.
        /// </summary>
        [OperationContract]
        void UpdateLogicalMachineProfileWithCreate(System.Guid serverDefinitionId, MachineProfile machineProfile);

        /// <summary>
        /// Delete by host definition id.
        /// </summary>
        [OperationContract]
        void DeleteLogicalMachineProfile(System.Guid serverDefinitionId);

        /// <summary>
        /// Host id counterpart of EnumerateMachineIdBySmartGroupPath.
        /// </summary>
        [OperationContract]
        System.Guid[] EnumerateHostIdBySmartGroupPath(string groupPath, string smartGroupPath);

        /// <summary>
        /// Batch of machines for a group; returns a string.
        /// </summary>
        [OperationContract]
        string ResourceToGroupPool(System.Guid serverGroupIdentifier, System.Guid[] machineIdentifierList);

        /// <summary>
        /// poolFlag, isForceRelease and isLogicalMachineRelease: ReleaseResource's flags without
        /// operationFlag.
        /// </summary>
        [OperationContract]
        string ResourceToSystemPool(System.Guid serverGroupIdentifier, System.Guid[] machineIdentifierList, bool poolFlag, bool isForceRelease, bool isLogicalMachineRelease);

        /// <summary>
        /// Removes Guid pairs from a group's pool.
        /// </summary>
        [OperationContract]
        string DeleteResourceFromPool(System.Guid serverGroupIdentifier, System.Collections.Generic.KeyValuePair<System.Guid, System.Guid>[] targetList);

        /// <summary>
        /// Machine onto a host definition, with an install flag, a pool id and operationFlag.
        /// </summary>
        [OperationContract]
        string AssignResource(System.Guid serverGroupIdentifier, System.Guid machineIdentifier, System.Guid serverDefinitionIdentifier, bool isSoftwareInstall, System.Guid resourcePoolId, bool operationFlag);

        /// <summary>
        /// The flags of ResourceToSystemPool plus operationFlag.
        /// </summary>
        [OperationContract]
        string ReleaseResource(System.Guid serverGroupIdentifier, System.Guid[] machineIdentifierList, bool poolFlag, bool isForceRelease, bool isLogicalMachineRelease, bool operationFlag);

        /// <summary>
        /// Source and destination machine ids.
        /// </summary>
        [OperationContract]
        string TakeOverMachine(System.Guid sourceMachineId, System.Guid destinationMachineId);

        /// <summary>
        /// Moves one machine between two groups.
        /// </summary>
        [OperationContract]
        string ChangeResourceGroup(System.Guid sourceServerGroupIdentifier, System.Guid destinationServerGroupIdentifier, System.Guid machineIdentifier);

        /// <summary>
        /// One machine with a bool option.
        /// </summary>
        [OperationContract]
        string DistributeSoftwareToMachine(System.Guid machineIdentifier, bool option);

        /// <summary>
        /// All machines in a group, with a bool option and isSequential.
        /// </summary>
        [OperationContract]
        string DistributeSoftwareToMachinesInGroup(System.Guid serverGroupIdentifier, bool option, bool isSequential);

        /// <summary>
        /// Group form with an explicit software list.
        /// </summary>
        [OperationContract]
        string DistributeSoftwareToMachinesInGroupWithSoftware(System.Guid serverGroupIdentifier, ScenarioCollection softwareList, bool isSequential);

        /// <summary>
        /// Machine form with an explicit software list.
        /// </summary>
        [OperationContract]
        string DistributeSoftwareToMachineWithSoftware(System.Guid machineIdentifier, ScenarioCollection softwareList);

        /// <summary>
        /// Takes a group, VM server, datastore, host ids and a pool.
        /// </summary>
        [OperationContract]
        string CreateVirtualMachine(Machine machineVM, System.Guid serverGroupIdentifier, System.Guid machineVmsIdentifier, System.Guid vmfsIdentifier, System.Guid[] hostIds, System.Guid resourcePoolId);

        /// <summary>
        /// Clones from a template onto a VM server and datastore.
        /// </summary>
        [OperationContract]
        string CloneVirtualMachine(string machineName, System.Guid templateIdentifier, System.Guid vmsMachineIdentifier, System.Guid vmfsIdentifier);

        /// <summary>
        /// Batch delete with a deleteDisk flag.
        /// </summary>
        [OperationContract]
        string DeleteVirtualMachine(System.Guid[] machineIdentifierList, bool deleteDisk);

        /// <summary>
        /// Source and destination servers, machines, a datastore, and eight flags.
        /// </summary>
        [OperationContract]
        string MoveVirtualMachine(System.Guid sourceVMServerIdentifier, System.Guid destinationVMServerIdentifier, System.Guid[] machineIdentifierList, System.Guid vmfsIdentifier, bool isMigrate, bool isMove, bool isFailover, bool autoPowerOn, bool isMigrateWithSuspend, bool isMoveWithShutdown, bool isMoveOnlySystemDisk, bool ignorePlacementRule);

        /// <summary>
        /// Takes one source VM server id.
        /// </summary>
        [OperationContract]
        string RecoverFailover(System.Guid sourceVMServerId);

        /// <summary>
        /// Applies a status to a batch and returns a Guid array.
        /// </summary>
        [OperationContract]
        System.Guid[] SetMaintenanceMode(System.Guid[] machineIdentifierList, MaintenanceStatus maintenanceStatus);

        /// <summary>
        /// Batch reset of hardware status.
        /// </summary>
        [OperationContract]
        string ResetHardwareStatus(System.Guid[] machineIdentifierList);

        /// <summary>
        /// Batch reset of execute status.
        /// </summary>
        [OperationContract]
        string ResetExecuteStatus(System.Guid[] machineIdentifierList);

        /// <summary>
        /// Batch delete by scenario ids.
        /// </summary>
        [OperationContract]
        string DeleteTemplate(System.Guid[] scenarioIdentifierList);

        /// <summary>
        /// The collect family follows: all, by manager, by tree node, by group and per resource
        /// kind.
        /// </summary>
        [OperationContract]
        string CollectAll();

        /// <summary>
        /// Collect by manager ids.
        /// </summary>
        [OperationContract]
        string CollectManager(System.Guid[] managerIdentifierList);

        /// <summary>
        /// Collect by tree node items.
        /// </summary>
        [OperationContract]
        string CollectResource(TreeNodeItem[] treeNodeitemList);

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        string CollectLoadBalancer();

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        string CollectStorage();

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        string CollectSwitch();

        /// <summary>
        /// Collect by ScenarioType.
        /// </summary>
        [OperationContract]
        string CollectSoftware(ScenarioType type);

        /// <summary>
        /// Takes a job id string; returns nothing.
        /// </summary>
        [OperationContract]
        void CancelJob(string jobId);

        /// <summary>
        /// The path-based family follows: groups and machines are named by strings, not ids.
        /// </summary>
        [OperationContract]
        string ChangeGroupOfMachineByPath(string destServerGroupPath, string srcServerGroupPath, string srcMachineName, int number);

        /// <summary>
        /// A group path and a machine name.
        /// </summary>
        [OperationContract]
        string ExchangeRunningMachineOfPoolMachineByPath(string serverGroupPath, string machineName);

        /// <summary>
        /// Group path, machine name and a number.
        /// </summary>
        [OperationContract]
        string RunMachineAtGroupByPath(string serverGroupPath, string machineName, int number);

        /// <summary>
        /// A netInfo string with the machine name.
        /// </summary>
        [OperationContract]
        string RunMachineAtGroupWithServerDefinitionByPath(string serverGroupPath, string netInfo, string machineName);

        /// <summary>
        /// Group path, machine name and a number.
        /// </summary>
        [OperationContract]
        string PoolMachineAtGroupByPath(string serverGroupPath, string machineName, int number);

        /// <summary>
        /// The status bool comes first.
        /// </summary>
        [OperationContract]
        string SetMaintenanceStatusByGroupPath(bool status, string serverGroupPath, string machineName);

        /// <summary>
        /// Several machine names for one group path.
        /// </summary>
        [OperationContract]
        string PowerOffMachineByPath(string serverGroupPath, string[] machineNameList);

        /// <summary>
        /// Machine names with isQuick.
        /// </summary>
        [OperationContract]
        string RebootMachineByPath(string serverGroupPath, string[] machineNameList, bool isQuick);

        /// <summary>
        /// Machine names with isQuick.
        /// </summary>
        [OperationContract]
        string PowerOnMachineByPath(string serverGroupPath, string[] machineNameList, bool isQuick);

        /// <summary>
        /// Software named by string, with compulsion and sequential flags.
        /// </summary>
        [OperationContract]
        string DistributeSoftwareByPath(string serverGroupPath, bool isCompulsion, bool isSequential, string software);

        /// <summary>
        /// One machine, with isCompulsion and isSoft.
        /// </summary>
        [OperationContract]
        string DistributeSoftwareToMachineByPath(string serverGroupPath, string machineName, bool isCompulsion, bool isSoft, string software);

        /// <summary>
        /// Group-free form by machine and software names.
        /// </summary>
        [OperationContract]
        string DistributeSoftwareToMachineByName(string machineName, string software);

        /// <summary>
        /// VM server and datastore named by strings, plus netInfo.
        /// </summary>
        [OperationContract]
        string CreateVMByPath(string serverGroupPath, string vmName, string vmsName, string vmfsName, string netInfo);

        /// <summary>
        /// A VM by name with netInfo.
        /// </summary>
        [OperationContract]
        string MoveVMByPath(string serverGroupPath, string vmName, string netInfo);

        /// <summary>
        /// A VM by name with deleteDisk.
        /// </summary>
        [OperationContract]
        string DeleteVMByPath(string serverGroupPath, string vmName, bool deleteDisk);

        /// <summary>
        /// Has no disk flag, unlike DeleteVMByPath.
        /// </summary>
        [OperationContract]
        string RemoveVMByPath(string serverGroupPath, string vmName);

        /// <summary>
        /// Target VM server by name, with isMove and autoPowerOn.
        /// </summary>
        [OperationContract]
        string MigrateVMByPath(string serverGroupPath, string machineName, string vmsName, bool isMove, bool autoPowerOn);

        /// <summary>
        /// Read-only group list, with no argument.
        /// </summary>
        [OperationContract]
        ReadOnlyCollection<GroupInfo> GetGroupList();

        /// <summary>
        /// Policies for a group path.
        /// </summary>
        [OperationContract]
        ReadOnlyCollection<GroupInfo> GetPolicyList(string groupPath);

        /// <summary>
        /// Machines for a group path.
        /// </summary>
        [OperationContract]
        MachineCollection GetMachineList(string groupPath);

        /// <summary>
        /// Software names for a group path.
        /// </summary>
        [OperationContract]
        ReadOnlyCollection<string> GetSoftwareList(string groupPath);

        /// <summary>
        /// User name with old and new passwords.
        /// </summary>
        [OperationContract]
        void ChangeUserPassword(string userName, string oldPass, string newPass);

        /// <summary>
        /// Lookup by group and policy names.
        /// </summary>
        [OperationContract]
        ServerGroup SearchPolicy(string groupName, string policyName);

        /// <summary>
        /// Parts status of one machine. Updates by enum and by string follow.
        /// </summary>
        [OperationContract]
        HardwarePartsStatus[] EnumerateHardwarePartsStatus(System.Guid machineId);

        /// <summary>
        /// Name and state as enum values.
        /// </summary>
        [OperationContract]
        void UpdateHardwarePartsStatusByEnum(System.Guid machineId, HardwarePartsStatusName partsName, HardwarePartsState status);

        /// <summary>
        /// Name and status as strings.
        /// </summary>
        [OperationContract]
        void UpdateHardwarePartsStatusByString(System.Guid machineId, string partsName, string status);

        /// <summary>
        /// History of one status record. The All form takes a machine id instead.
        /// </summary>
        [OperationContract]
        HardwarePartsStatusHistory[] EnumerateHardwarePartsStatusHistory(HardwarePartsStatus partsStatus);

        /// <summary>
        /// All status history of one machine.
        /// </summary>
        [OperationContract]
        HardwarePartsStatusHistory[] EnumerateHardwarePartsStatusHistoryAll(System.Guid machineId);

        /// <summary>
        /// Deletes by part names.
        /// </summary>
        [OperationContract]
        void DeleteHardwarePartsStatus(System.Guid machineId, string[] partsNames);

        /// <summary>
        /// Returns a string. UnregisterFilter takes a string.
        /// </summary>
        [OperationContract]
        string RegisterFilter();

        /// <summary>
        /// Takes a mngtarget string.
        /// </summary>
        [OperationContract]
        string UnregisterFilter(string mngtarget);

        /// <summary>
        /// A base time, day count, level and search keys.
        /// </summary>
        [OperationContract]
        ManagementLogHistoryCollection EnumerateLogHistory(System.Guid guid, System.DateTime dateTime, int days, EventHistoryLevel level, System.Collections.Generic.Dictionary<string, string> search);

        /// <summary>
        /// Job details since a time.
        /// </summary>
        [OperationContract]
        JobDetail[] EnumerateJobDetailLastUpdate(System.DateTime lastUpdateTime);

        /// <summary>
        /// The filters of EnumerateLogHistory without the level.
        /// </summary>
        [OperationContract]
        JobDetail[] EnumerateJobDetail(System.Guid guid, System.DateTime dateTime, int days, System.Collections.Generic.Dictionary<string, string> search);

        /// <summary>
        /// Access history per Guid key, with three flags.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, MachineAccessHistoryDetail[]> EnumerateMachineAccessHistory(bool gather, bool notCharged, bool needProfile);

        /// <summary>
        /// Batch by ids.
        /// </summary>
        [OperationContract]
        void SetMachineChargedById(System.Guid[] ids);

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        void DeleteCharged();

        /// <summary>
        /// Returns Guid ids only.
        /// </summary>
        [OperationContract]
        System.Guid[] EnumerateMachineIdOfAccessHistory();

        /// <summary>
        /// Same flags as EnumerateMachineAccessHistory, limited to the given ids.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, MachineAccessHistoryDetail[]> EnumerateMachineAccessHistoryDetailByMachineIds(bool gather, bool notCharged, bool needProfile, System.Guid[] ids);

        /// <summary>
        /// Without the gather flag, limited to the given ids.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, MachineAccessHistoryDetail[]> EnumerateMachineAccessHistoryDetailNotGather(bool notCharged, bool needProfile, System.Guid[] ids);

        /// <summary>
        /// Summary array, with no argument.
        /// </summary>
        [OperationContract]
        MachineHistorySummary[] GetMachineAccessHistorySummary();

        /// <summary>
        /// A mode flag and a day count.
        /// </summary>
        [OperationContract]
        void DeleteAccessHistoryByMode(bool noMachineDelete, int deleteOldDays);

        /// <summary>
        /// Deletes by history ids.
        /// </summary>
        [OperationContract]
        void DeleteAccessHistoryByIds(System.Guid[] historyIds);

        /// <summary>
        /// Same flags as EnumerateMachineAccessHistory.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, MachineAccessHistoryDetail[]> EnumerateDeletedMachineAccessHistory(bool gather, bool notCharged, bool needProfile);

        /// <summary>
        /// The power family follows. Each operation takes a batch of machine ids and returns a
        /// string.
        /// </summary>
        [OperationContract]
        string PowerOnMachine(System.Guid[] machineIds);

        /// <summary>
        /// Same shape as PowerOnMachine.
        /// </summary>
        [OperationContract]
        string PowerOffMachine(System.Guid[] machineIds);

        /// <summary>
        /// Same shape as PowerOnMachine.
        /// </summary>
        [OperationContract]
        string ResetMachine(System.Guid[] machineIds);

        /// <summary>
        /// Same shape as ResetMachine.
        /// </summary>
        [OperationContract]
        string ForceResetMachine(System.Guid[] machineIds);

        /// <summary>
        /// Batch of machine ids; returns a string.
        /// </summary>
        [OperationContract]
        string PowerCycleMachine(System.Guid[] machineIdentifierList);

        /// <summary>
        /// Batch of machine ids; returns a string.
        /// </summary>
        [OperationContract]
        string DumpMachine(System.Guid[] machineIdentifierList);

        /// <summary>
        /// Batch of machine ids; returns a string.
        /// </summary>
        [OperationContract]
        string AcpiShutdownMachine(System.Guid[] machineIdentifierList);

        /// <summary>
        /// LED on; paired with the next operation.
        /// </summary>
        [OperationContract]
        string LedTurnOnMachine(System.Guid[] machineIdentifierList);

        /// <summary>
        /// LED off; paired with the previous operation.
        /// </summary>
        [OperationContract]
        string LedTurnOffMachine(System.Guid[] machineIdentifierList);

        /// <summary>
        /// Takes one detail object.
        /// </summary>
        [OperationContract]
        string RegisterMasterMachine(RegisterMachineDetail registerMachineDetail);

        /// <summary>
        /// Source and destination VM servers with seven flags.
        /// </summary>
        [OperationContract]
        string FailoverVMServer(System.Guid sourceVMServerIdentifier, System.Guid destinationVMServerIdentifier, bool doMigration, bool doMove, bool doFailover, bool moveAll, bool isMigrateWithSuspend, bool isMoveWithShutdown, bool rebootRequest);

        /// <summary>
        /// Account on a machine with a range, protocols, isForce and isOverwrite. Update and delete
        /// follow, each with an Ex form.
        /// </summary>
        [OperationContract]
        string CreateMachineAccount(System.Guid machineId, MachineAccount machineAccount, TargetRange targetRange, Protocol[] protocols, bool isForce, bool isOverwrite);

        /// <summary>
        /// Protocol and bool pairs, with isForce.
        /// </summary>
        [OperationContract]
        string UpdateMachineAccount(System.Guid machineId, MachineAccount machineAccount, TargetRange targetRange, System.Collections.Generic.KeyValuePair<Protocol, bool>[] protocolList, bool isForce);

        /// <summary>
        /// Ex form taking one spec.
        /// </summary>
        [OperationContract]
        string UpdateMachineAccountEx(UpdateMachineAccountSpec spec);

        /// <summary>
        /// Deletes by connect types.
        /// </summary>
        [OperationContract]
        string DeleteMachineAccount(System.Guid machineId, ConnectType[] connectTypeList);

        /// <summary>
        /// Ex form taking one spec.
        /// </summary>
        [OperationContract]
        string DeleteMachineAccountEx(DeleteMachineAccountSpec spec);

        /// <summary>
        /// Tree nodes, a target map and a priority.
        /// </summary>
        [OperationContract]
        string CollectGroup(TreeNodeItem[] treeNodeitemList, CollectTargetMap collectTargetRequest, CollectPriority priority);

        /// <summary>
        /// Machines, a target map, a priority and isSync.
        /// </summary>
        [OperationContract]
        string RefreshMachine(System.Guid[] machineIdentifierList, CollectTargetMap collectTargetRequest, CollectPriority priority, bool isSync);

        /// <summary>
        /// A scenario collection, isForce and the info dictionary.
        /// </summary>
        [OperationContract]
        string DistributeSoftwareToMachines(System.Guid[] machineIds, ScenarioCollection scenarioCollect, bool isForce, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// Batch with the info dictionary. The restore counterpart follows.
        /// </summary>
        [OperationContract]
        string BackupMachine(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// Same parameters as BackupMachine.
        /// </summary>
        [OperationContract]
        string RestoreMachine(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// Adds a string-to-string backupInfo.
        /// </summary>
        [OperationContract]
        string BackupMachineWithDescription(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info, System.Collections.Generic.Dictionary<string, string> backupInfo);

        /// <summary>
        /// Adds a string-to-string restoreInfo.
        /// </summary>
        [OperationContract]
        string RestoreMachineWithImage(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info, System.Collections.Generic.Dictionary<string, string> restoreInfo);

        /// <summary>
        /// Per-software options keyed by Guid.
        /// </summary>
        [OperationContract]
        string DistributeSoftwareWithOption(System.Guid[] machineIds, System.Collections.Generic.Dictionary<System.Guid, SoftwareCommandOptionDetail> softwareAndOption, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// Adds backup and restore option strings keyed by Guid.
        /// </summary>
        [OperationContract]
        string DistributeSoftwareWithBackupRestoreOption(System.Guid[] machineIds, System.Collections.Generic.Dictionary<System.Guid, SoftwareCommandOptionDetail> softwareAndOption, System.Collections.Generic.Dictionary<string, int> info, System.Collections.Generic.Dictionary<System.Guid, string> backupOption, System.Collections.Generic.Dictionary<System.Guid, string> restoreOption);

        /// <summary>
        /// A ModifyMachineType with the info dictionary.
        /// </summary>
        [OperationContract]
        string ModifyRunningMachine(System.Guid[] machineIds, ModifyMachineType modifyType, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// clear and force flags, with the info dictionary.
        /// </summary>
        [OperationContract]
        string DeleteDpmInformationOfMachines(System.Guid[] machineIds, bool clear, bool force, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// Alive monitoring: regular and BMC configurations and per-target definitions, each
        /// followed by an update.
        /// </summary>
        [OperationContract]
        RegularAliveMonitoringConfiguration GetRegularAliveMonitoringConfiguration();

        /// <summary>
        /// BMC configuration, with no argument.
        /// </summary>
        [OperationContract]
        BmcAliveMonitoringConfiguration GetBmcAliveMonitoringConfiguration();

        /// <summary>
        /// Definition for a target and model.
        /// </summary>
        [OperationContract]
        AliveMonitoringDefinition GetAliveMonitoringDefinition(System.Guid targetId, System.Guid modelId);

        /// <summary>
        /// Writes the regular configuration.
        /// </summary>
        [OperationContract]
        void UpdateRegularAliveMonitoringConfiguration(RegularAliveMonitoringConfiguration conf);

        /// <summary>
        /// Writes the BMC configuration.
        /// </summary>
        [OperationContract]
        void UpdateBmcAliveMonitoringConfiguration(BmcAliveMonitoringConfiguration conf);

        /// <summary>
        /// Returns a definition after the update.
        /// </summary>
        [OperationContract]
        AliveMonitoringDefinition UpdateAliveMonitoringDefinition(AliveMonitoringDefinition def);

        /// <summary>
        /// Returns a Stream for a machine at a given width and height, with a refresh flag.
        /// </summary>
        [OperationContract]
        System.IO.Stream GetConsoleThumbnailImage(System.Guid machineIdentifier, int width, int height, bool refresh);

        /// <summary>
        /// The custom object family. Create, delete and fetch each take one spec.
        /// </summary>
        [OperationContract]
        void CreateCustomObject(CreateCustomObjectSpec spec);

        /// <summary>
        /// Delete by spec.
        /// </summary>
        [OperationContract]
        void DeleteCustomObject(DeleteCustomObjectSpec spec);

        /// <summary>
        /// Fetch by spec.
        /// </summary>
        [OperationContract]
        CustomObject[] FetchCustomObject(FetchCustomObjectSpec spec);

        /// <summary>
        /// Ids of one element type with an array of mode strings.
        /// </summary>
        [OperationContract]
        string ChangeObjectStatus(System.Guid[] targetIds, ElementType type, string[] mode);

        /// <summary>
        /// Ids of one element type.
        /// </summary>
        [OperationContract]
        string ResetObjectHardwareStatus(System.Guid[] targetIds, ElementType type);

        /// <summary>
        /// Connects a resource to a custom object in an ObjectDirection.
        /// </summary>
        [OperationContract]
        string ConnectTargetResource(System.Guid customObjectId, System.Guid resourceId, ElementType type, ObjectDirection direction);

        /// <summary>
        /// Disconnects resources from a custom object.
        /// </summary>
        [OperationContract]
        string DisconnectTargetResource(System.Guid customObjectId, System.Guid[] resourceIds);

        /// <summary>
        /// Target, element type, object and an isPolicyUpdate flag.
        /// </summary>
        [OperationContract]
        string UpdateObject(System.Guid targetId, ElementType type, CustomObject co, bool isPolicyUpdate);

        /// <summary>
        /// Custom objects, with no argument. The All form follows.
        /// </summary>
        [OperationContract]
        CustomObject[] EnumerateCustomObject();

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        CustomObject[] EnumerateCustomObjectAll();

        /// <summary>
        /// Details of all custom objects.
        /// </summary>
        [OperationContract]
        CustomObjectDetail[] EnumerateCustomObjectDetail();

        /// <summary>
        /// Detail of one custom object.
        /// </summary>
        [OperationContract]
        CustomObjectDetail QueryCustomObjectDetail(System.Guid customObjectId);

        /// <summary>
        /// Detail of one node.
        /// </summary>
        [OperationContract]
        CustomObjectNodeDetail QueryCustomObjectNodeDetail(System.Guid nodeId);

        /// <summary>
        /// Policies of one target.
        /// </summary>
        [OperationContract]
        PolicyCollection EnumeratePolicyOfTarget(System.Guid targetId, ElementType type);

        /// <summary>
        /// Events of one target.
        /// </summary>
        [OperationContract]
        EventHistory[] EnumerateEventHistoryOfTarget(System.Guid targetId, ElementType type);

        /// <summary>
        /// Properties of one target. Filtered and VM forms follow.
        /// </summary>
        [OperationContract]
        CustomProperty[] EnumerateCustomProperty(System.Guid targetId);

        /// <summary>
        /// Filtered by property type.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.CustomProperty[] EnumerateCustomPropertyByType(System.Guid targetId, ZenvoNor.CustomPropertyType type);

        /// <summary>
        /// Properties of one VM.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.CustomProperty[] EnumerateCustomPropertyOfVirtualMachine(System.Guid vmId);

        /// <summary>
        /// Writes an array of properties.
        /// </summary>
        [OperationContract]
        void UpdateCustomProperty(ZenvoNor.Model.CustomProperty[] customPropertyList);

        /// <summary>
        /// Dependency settings: create, delete, update, get and enumerate, then server
        /// dependencies.
        /// </summary>
        [OperationContract]
        void CreateDependencySetting(ZenvoNor.Model.DependencySetting dependencySetting);

        /// <summary>
        /// Delete by ids.
        /// </summary>
        [OperationContract]
        void DeleteDependencySetting(System.Guid[] dependencySettingIds);

        /// <summary>
        /// Update one setting.
        /// </summary>
        [OperationContract]
        void UpdateDependencySetting(ZenvoNor.Model.DependencySetting dependencySetting);

        /// <summary>
        /// Get one setting by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DependencySetting GetDependencySetting(System.Guid dependencySettingId);

        /// <summary>
        /// All settings.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DependencySetting[] EnumerateDependencySetting();

        /// <summary>
        /// Creates several server dependencies.
        /// </summary>
        [OperationContract]
        void CreateServerDependency(ZenvoNor.Model.ServerDependency[] serverDependencies);

        /// <summary>
        /// Delete by ids.
        /// </summary>
        [OperationContract]
        void DeleteServerDependency(System.Guid[] serverDependencyIds);

        /// <summary>
        /// Server dependencies of one setting.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerDependency[] EnumerateServerDependency(System.Guid dependencySettingId);

        /// <summary>
        /// A base date, index, filters and ids.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.EventHistory[] EnumerateEventHistory(System.DateTime baseDate, int index, ZenvoNor.Model.EventFilter[] filterList, System.Guid[] identifierList);

        /// <summary>
        /// Actions of one event history record.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.EventAction[] EnumerateEventActionByEventHistoryId(System.Guid eventHistoryIdentifier);

        /// <summary>
        /// A level and an event number string.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ManagementLogHistory[] EnumerateLogHistoryByEventNumber(ZenvoNor.EventHistoryLevel level, string eventNumber);

        /// <summary>
        /// A level and int pairs.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ManagementLogHistory[] EnumerateLogHistoryByJobNumber(ZenvoNor.EventHistoryLevel level, System.Collections.Generic.KeyValuePair<int, int>[] jobNumber);

        /// <summary>
        /// Guid and bool pairs.
        /// </summary>
        [OperationContract]
        void UpdateEventConfirmed(System.Collections.Generic.KeyValuePair<System.Guid, bool>[] confirmed);

        /// <summary>
        /// One history record by event number.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.EventHistory GetEventHistoryByEventNumber(string eventNumber);

        /// <summary>
        /// Seven filters, including periodFlag and maxCount.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ManagementLogHistory[] EnumerateLogHistoryByModel(System.Guid identifier, string name, ZenvoNor.ElementType type, System.Guid baseId, bool periodFlag, int maxCount, ZenvoNor.EventHistoryLevel level);

        /// <summary>
        /// The filters of EnumerateLogHistoryByModel without the level.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.JobDetail[] EnumerateJobHistoryByModel(System.Guid identifier, string name, ZenvoNor.ElementType type, System.Guid baseId, bool periodFlag, int maxCount);

        /// <summary>
        /// Maps EventInfo to DisableEventType.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.UniversalConnector.EventInfo,ZenvoNor.DisableEventType> EnumerateDisableEvents();

        /// <summary>
        /// Sets a disable type for events.
        /// </summary>
        [OperationContract]
        void UpdateDisableEvent(ZenvoNor.UniversalConnector.EventInfo[] providerEventList, ZenvoNor.DisableEventType type);

        /// <summary>
        /// Sets a disable type for event numbers.
        /// </summary>
        [OperationContract]
        void UpdateDisableEventByNumber(string[] eventNumberList, ZenvoNor.DisableEventType type);

        /// <summary>
        /// Removes disable entries.
        /// </summary>
        [OperationContract]
        void DeleteDisableEvent(ZenvoNor.UniversalConnector.EventInfo[] providerEventList);

        /// <summary>
        /// Event histories per Guid key for targets and a status type.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid,ZenvoNor.Model.EventHistory[]> EnumerateStatusErrorEventByTargetId(System.Guid[] targetIds, ZenvoNor.StatusType statusType);

        /// <summary>
        /// An interval, count and two optional dates.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.LatestJobInformation EnumerateLatestJob(System.TimeSpan interval, int count, System.Nullable<System.DateTime> jobUpdateDate, System.Nullable<System.DateTime> actionUpdateDate);

        /// <summary>
        /// Role with privileges, user groups and users.
        /// </summary>
        [OperationContract]
        void CreateRoleSetting(ZenvoNor.Model.Role role, ZenvoNor.Model.Privilege[] privilegeList, System.Guid[] userGroupIdList, System.Guid[] userIdList);

        /// <summary>
        /// Nested map from a string to Privilege-to-bool, for a user and culture.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<ZenvoNor.Model.Privilege, bool>> EnumerateUserPrivilege(System.Guid userId, string culture);

        /// <summary>
        /// Adds roles to a relation.
        /// </summary>
        [OperationContract]
        void AddRolesToResource(ZenvoNor.Model.RoleRelation relation, System.Guid[] roleIdList);

        /// <summary>
        /// Changes a relation's roles.
        /// </summary>
        [OperationContract]
        void ChangeRolesToResource(ZenvoNor.Model.RoleRelation relation, System.Guid[] roleIdList);

        /// <summary>
        /// Roles available to a user, by culture.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleSetting[] EnumerateAvailableRoleSettingByUserId(System.Guid userId, string culture);

        /// <summary>
        /// Parent of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerGroup GetParentGroup(System.Guid serverGroupIdentifier);

        /// <summary>
        /// Group of one host definition.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerGroup GetGroupByServerDefinitionId(System.Guid serverDefinitionIdentifier);

        /// <summary>
        /// FaultContract declares ArgumentException as a typed fault, so a client can catch it as
        /// FaultException&lt;ArgumentException&gt;.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ArgumentException))]
        string GetGroupFullPath(System.Guid serverGroupIdentifier);

        /// <summary>
        /// Takes a string-to-string option map for one group.
        /// </summary>
        [OperationContract]
        void SetEsmproSettingToGroup(System.Guid groupIdentifier, System.Collections.Generic.Dictionary<string, string> esmproSettingOption);

        /// <summary>
        /// Adds one host definition to a group.
        /// </summary>
        [OperationContract]
        void CreateServerDefinition(System.Guid groupId, ZenvoNor.Model.ServerDefinition host);

        /// <summary>
        /// Adds a host count, an IP definition and a tag.
        /// </summary>
        [OperationContract]
        void CreateHost(System.Guid groupId, ZenvoNor.Model.ServerDefinition host, int hostCount, ZenvoNor.Model.IpAddressDefinition ipAddressDefinition, string tag);

        /// <summary>
        /// Update with an updatePassword flag.
        /// </summary>
        [OperationContract]
        void UpdateServerDefinition(ZenvoNor.Model.ServerDefinition serverDefinition, bool updatePassword);

        /// <summary>
        /// Delete by id.
        /// </summary>
        [OperationContract]
        void DeleteServerDefinition(System.Guid serverDefinitionIdentifier);

        /// <summary>
        /// One host definition by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerDefinition QueryServerDefinition(System.Guid serverDefinitionIdentifier);

        /// <summary>
        /// Batch by host ids.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerDefinition[] QueryHosts(System.Guid[] hostIds);

        /// <summary>
        /// All host definitions.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerDefinitionCollection EnumerateServerDefinition();

        /// <summary>
        /// Host definitions of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerDefinitionCollection EnumerateServerDefinitionOfGroup(System.Guid serverGroupIdentifier);

        /// <summary>
        /// Unused host definitions of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerDefinitionCollection EnumerateUnusedServerDefinitionOfGroup(System.Guid serverGroupIdentifier);

        /// <summary>
        /// Host definition by machine id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerDefinition GetServerDefinitionByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Moves hosts to a model.
        /// </summary>
        [OperationContract]
        void MoveHost(System.Guid[] hostIds, System.Guid destinationModelId);

        /// <summary>
        /// Adds an IP definition to a host.
        /// </summary>
        [OperationContract]
        void CreateIPAddressDefinition(System.Guid serverDefinitionIdentifier, ZenvoNor.Model.IpAddressDefinition ipAddressDefinition);

        /// <summary>
        /// Update one IP definition.
        /// </summary>
        [OperationContract]
        void UpdateIPAddressDefinition(ZenvoNor.Model.IpAddressDefinition ipAddressDefinition);

        /// <summary>
        /// Delete by id.
        /// </summary>
        [OperationContract]
        void DeleteIPAddressDefinition(System.Guid iPAddressDefinitionIdentifier);

        /// <summary>
        /// One IP definition by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.IpAddressDefinition QueryIPAddressDefinition(System.Guid iPAddressDefinitionIdentifier);

        /// <summary>
        /// IP definitions by host definition id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.IpAddressDefinitionCollection EnumerateIPAddressDefinitionByServerDefinitionId(System.Guid serverDefinitionIdentifier);

        /// <summary>
        /// IP definitions by machine id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.IpAddressDefinitionCollection EnumerateIPAddressDefinitionByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// IP definitions by host name and group path.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.IpAddressDefinitionCollection EnumerateIPAddressDefinitionByHostPath(string hostName, string groupFullPath);

        /// <summary>
        /// Monitoring IP definition by machine id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.IpAddressDefinition GetMonitoringIPAddressDefinitionByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Monitoring IP definition by host name and group path.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.IpAddressDefinition GetMonitoringIPAddressDefinitionByHostPath(string hostName, string groupFullPath);

        /// <summary>
        /// Primary IP definition by host id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.IpAddressDefinition GetPrimaryIPAddressDefinitionByHostId(System.Guid hostIdentifier);

        /// <summary>
        /// Domain definition of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DomainDefinition GetDomainDefinition(System.Guid serverGroupIdentifier);

        /// <summary>
        /// String option map for one group.
        /// </summary>
        [OperationContract]
        void SetOptimizedPlacement(System.Guid groupIdentifier, System.Collections.Generic.Dictionary<string, string> optimizedOption);

        /// <summary>
        /// Virtual networks of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VirtualNetworkDefinitionCollection GetVirtualNetworkDefinition(System.Guid groupIdentifier);

        /// <summary>
        /// Sets a group's virtual networks.
        /// </summary>
        [OperationContract]
        void SetVirtualNetworkDefinitionToGroup(System.Guid groupIdentifier, ZenvoNor.Model.VirtualNetworkDefinitionCollection virtualNetworkList);

        /// <summary>
        /// Names as a string array.
        /// </summary>
        [OperationContract]
        string[] GetStandardPolicyNames();

        /// <summary>
        /// Creates a policy from a template policy name.
        /// </summary>
        [OperationContract]
        void CreatePolicy(ZenvoNor.Model.Policy policy, string templatePolicyName);

        /// <summary>
        /// Update one policy.
        /// </summary>
        [OperationContract]
        void UpdatePolicy(ZenvoNor.Model.Policy policy);

        /// <summary>
        /// Delete takes the policy object, not an id.
        /// </summary>
        [OperationContract]
        void DeletePolicy(ZenvoNor.Model.Policy policy);

        /// <summary>
        /// One policy by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Policy QueryPolicy(System.Guid policyIdentifier);

        /// <summary>
        /// All policies.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PolicyCollection EnumeratePolicy();

        /// <summary>
        /// Policies of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PolicyCollection EnumeratePolicyOfGroup(System.Guid groupIdentifier);

        /// <summary>
        /// Action orders per PolicySetting key.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.PolicySetting, ZenvoNor.DataAccess.PolicyActionOrder[]> GetPolicyActionOrder(System.Guid policyIdentifier);

        /// <summary>
        /// Adds orders to a policy.
        /// </summary>
        [OperationContract]
        void AddPolicyOrder(System.Guid policyIdentifier, ZenvoNor.Model.PolicySetting policySetting, ZenvoNor.DataAccess.PolicyActionOrder[] orders);

        /// <summary>
        /// Updates the orders of a setting.
        /// </summary>
        [OperationContract]
        void UpdatePolicyOrder(ZenvoNor.Model.PolicySetting policySetting, ZenvoNor.DataAccess.PolicyActionOrder[] orders);

        /// <summary>
        /// Takes event ids.
        /// </summary>
        [OperationContract]
        void UpdatePolicySettingStatus(System.Guid[] eventIDs);

        /// <summary>
        /// Updates one action order.
        /// </summary>
        [OperationContract]
        void UpdatePolicyAction(ZenvoNor.DataAccess.PolicyActionOrder order);

        /// <summary>
        /// Deletes by resource event ids.
        /// </summary>
        [OperationContract]
        void DeletePolicyOrder(System.Guid[] resourceEventIdentifierList);

        /// <summary>
        /// All action orders.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.PolicyActionOrder[] EnumeratePolicyActionOrder();

        /// <summary>
        /// A description, event lists and a waitTime.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PolicySetting GetWaitWithoutEvents(string description, ZenvoNor.UniversalConnector.EventInfo[] resourceEvents, ZenvoNor.UniversalConnector.EventInfo[] cancelResourceEvents, int waitTime);

        /// <summary>
        /// Two event lists, a composite type, a waitTime and a count.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PolicySetting GetCompoundEvents(ZenvoNor.Model.PolicySetting policySetting, string description, ZenvoNor.UniversalConnector.EventInfo[] EventList_A, ZenvoNor.UniversalConnector.EventInfo[] EventList_B, ZenvoNor.PolicyEventCompositType compositType, int waitTime, int happenedCount);

        /// <summary>
        /// PolicySettingCollection per string key.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<string, ZenvoNor.Model.PolicySettingCollection> ConvertResourceEvents(ZenvoNor.Model.PolicySetting policySetting);

        /// <summary>
        /// Converts a setting to CompoundEventsInfo.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.CompoundEventsInfo ConvertCompoundEvents(ZenvoNor.Model.PolicySetting policySetting);

        /// <summary>
        /// Same signature as ConvertCompoundEvents.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.CompoundEventsInfo ConvertCompoundEventsInfo(ZenvoNor.Model.PolicySetting policySetting);

        /// <summary>
        /// Takes a policy name.
        /// </summary>
        [OperationContract]
        void CopyDefaultPolicyTemplate(string policyName);

        /// <summary>
        /// Takes a policy name.
        /// </summary>
        [OperationContract]
        void CopyPolicy(string policyName);

        /// <summary>
        /// Policy names into a file.
        /// </summary>
        [OperationContract]
        void ExportPolicyToXml(string[] policyNames, string exportFileName);

        /// <summary>
        /// Returns bytes instead of writing a file.
        /// </summary>
        [OperationContract]
        byte[] ExportPolicyToStream(string[] policyNames);

        /// <summary>
        /// Reads from a file name.
        /// </summary>
        [OperationContract]
        void ImportPolicyFromXml(string importFileName);

        /// <summary>
        /// Template descriptions into a file.
        /// </summary>
        [OperationContract]
        void ExportActionTemplateToXml(string[] templateDescription, string exportFileName);

        /// <summary>
        /// Returns bytes instead of writing a file.
        /// </summary>
        [OperationContract]
        byte[] ExportActionTemplateToStream(string[] templateDescription);

        /// <summary>
        /// Reads from a file name.
        /// </summary>
        [OperationContract]
        void ImportActionTemplateFromXml(string importFileName);

        /// <summary>
        /// Takes and returns a PolicyActionCondition.
        /// </summary>
        [OperationContract]
        ZenvoNor.PolicyActionCondition DummyPolicyActionCondition(ZenvoNor.PolicyActionCondition c);

        /// <summary>
        /// Takes an array of event information.
        /// </summary>
        [OperationContract]
        void SendEvent(ZenvoNor.UniversalConnector.ResourceEventInformation[] resourceEventInformationList);

        /// <summary>
        /// All event info.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.EventInfo[] EnumerateEventInfoList();

        /// <summary>
        /// Event info of one category.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.EventInfo[] EnumerateCategoryEventInfoList(ZenvoNor.EventCategory category);

        /// <summary>
        /// Writes event info items.
        /// </summary>
        [OperationContract]
        void SetEventInfoList(ZenvoNor.UniversalConnector.EventInfo[] items);

        /// <summary>
        /// Template from a VM, with a manager, partition, snapshot name, image name, two flags and
        /// a password.
        /// </summary>
        [OperationContract]
        string CreateTemplate(ZenvoNor.Model.Scenario template, ZenvoNor.Model.CustomProfile customProfile, ZenvoNor.Model.Machine machineVM, System.Guid managerIdentifier, System.Guid diskPartitionIdentifier, string snapshotName, string scenarioImageName, bool isFixedReplica, bool isModeVm, string rootPassword);

        /// <summary>
        /// Delete one software by id.
        /// </summary>
        [OperationContract]
        string DeleteSoftware(System.Guid softwareIdentifier);

        /// <summary>
        /// One software by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Scenario QuerySoftware(System.Guid softwareIdentifier);

        /// <summary>
        /// All software.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ScenarioCollection EnumerateSoftware();

        /// <summary>
        /// Installed software of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.InstalledSoftwareCollection EnumerateInstalledSoftwareByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Detail by software id.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.SoftwareDetail GetSoftwareDetailBySoftwareId(System.Guid ScenarioIdentifier);

        /// <summary>
        /// Details by machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Details by group.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByServerGroupId(System.Guid serverGroupIdentifier);

        /// <summary>
        /// Details by host definition.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByServerDefinitionId(System.Guid serverDefinitionIdentifier);

        /// <summary>
        /// Details by virtual manager.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByVirtualManagerId(System.Guid virtualManagerIdentifier);

        /// <summary>
        /// Details by data center.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByDataCenterId(System.Guid dataCenterIdentifier);

        /// <summary>
        /// Details by VM server.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByVMServerId(System.Guid vmsMachineIdentifier);

        /// <summary>
        /// Update details of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateUpdateSoftwareDetailByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Update with isUpdateRootPassword.
        /// </summary>
        [OperationContract]
        void UpdateSoftwareDetail(ZenvoNor.DataAccess.SoftwareDetail softwareDetail, bool isUpdateRootPassword);

        /// <summary>
        /// Relations for one target.
        /// </summary>
        [OperationContract]
        void SetSoftwareAll(System.Guid targetIdentifier, ZenvoNor.Model.ScenarioRelationCollection scenarioRelationList);

        /// <summary>
        /// String-to-string summary.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<string, string> GetSoftwareSummary();

        /// <summary>
        /// Managed status for several disk volumes.
        /// </summary>
        [OperationContract]
        void ChangeDiskVolumeManagedStatus(ZenvoNor.ManagedStatus managedStatus, System.Guid[] targetIdentifier);

        /// <summary>
        /// Shared flag for several disk volumes.
        /// </summary>
        [OperationContract]
        void ChangeDiskVolumeSharedFlag(bool sharedFlag, System.Guid[] targetIdentifier);

        /// <summary>
        /// One disk volume by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskVolume QueryDiskVolume(System.Guid diskVolumeIdentifier);

        /// <summary>
        /// Disk volumes of an array, filtered by managed status.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskVolumeCollection EnumerateDiskVolumeByDiskArrayIdAndManaged(System.Guid diskArrayIdentifier, ZenvoNor.ManagedStatus managedStatus);

        /// <summary>
        /// Disk volumes of one controller object.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskVolumeCollection EnumerateDiskVolumeOfDiskController(ZenvoNor.Model.DiskController diskController);

        /// <summary>
        /// Managed status for several disk arrays.
        /// </summary>
        [OperationContract]
        void ChangeDiskArrayManagedStatus(ZenvoNor.ManagedStatus managedStatus, System.Guid[] targetIdentifier);

        /// <summary>
        /// One disk array by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskArray QueryDiskArray(System.Guid diskArrayIdentifier);

        /// <summary>
        /// All disk arrays.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskArrayCollection EnumerateDiskArray();

        /// <summary>
        /// Managers under one manager.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ManagerCollection EnumerateManagerByManagerId(System.Guid managerIdentifier);

        /// <summary>
        /// Creates a physical group with manager and parent ids.
        /// </summary>
        [OperationContract]
        void CreateResource(ZenvoNor.Model.PhysicalGroup physicalGroup, System.Guid managerIdentifier, System.Guid physicalGroupIdentifier);

        /// <summary>
        /// Same parameters as CreateResource.
        /// </summary>
        [OperationContract]
        void UpdateResource(ZenvoNor.Model.PhysicalGroup physicalGroup, System.Guid managerIdentifier, System.Guid physicalGroupIdentifier);

        /// <summary>
        /// Delete by id.
        /// </summary>
        [OperationContract]
        void DeleteResource(System.Guid physicalGroupIdentifier);

        /// <summary>
        /// One physical group by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PhysicalGroup QueryResource(System.Guid physicalGroupIdentifier);

        /// <summary>
        /// All physical groups.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PhysicalGroupCollection EnumerateResource();

        /// <summary>
        /// Top physical groups.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PhysicalGroupCollection EnumerateResourceTop();

        /// <summary>
        /// Physical groups under one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PhysicalGroupCollection EnumerateResourceByPhysicalGroupId(System.Guid physicalGroupIdentifier);

        /// <summary>
        /// Physical groups of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PhysicalGroupCollection EnumerateResourceByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Parent of one physical group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PhysicalGroup GetParentResourceByPhysicalGroupId(System.Guid physicalGroupIdentifier);

        /// <summary>
        /// Moves one node in a view.
        /// </summary>
        [OperationContract]
        void MoveTreeNode(ZenvoNor.DataAccess.ViewType viewType, System.Guid targetIdentifier, System.Guid destinationIdentifier);

        /// <summary>
        /// Moves several nodes in a view.
        /// </summary>
        [OperationContract]
        void MoveTreeNodes(ZenvoNor.DataAccess.ViewType viewType, System.Guid[] targetIdentifierList, System.Guid destinationIdentifier);

        /// <summary>
        /// Batch delete.
        /// </summary>
        [OperationContract]
        void DeleteMachine(System.Guid[] machineIdentifierList);

        /// <summary>
        /// Writes one machine.
        /// </summary>
        [OperationContract]
        void UpdateMachine(ZenvoNor.Model.Machine machine);

        /// <summary>
        /// Connects machines to a physical group.
        /// </summary>
        [OperationContract]
        void ConnectPhysicalGroupByMachineId(System.Guid physicalGroupIdentifier, System.Guid[] machineIdentifierList);

        /// <summary>
        /// One machine by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Machine QueryMachine(System.Guid machineIdentifier);

        /// <summary>
        /// Machine details by ids.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetailCollection QueryMachines(System.Guid[] machineIdentifierList);

        /// <summary>
        /// Managed status for machines in a physical group.
        /// </summary>
        [OperationContract]
        void ChangeMachinesManagedStatus(System.Guid[] machineIds, System.Guid physicalGroupId, ZenvoNor.ManagedStatus managedStatus);

        /// <summary>
        /// MAC address string of one machine.
        /// </summary>
        [OperationContract]
        string GetMachinePrimaryMacAddress(System.Guid machineIdentifier);

        /// <summary>
        /// All machines.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineCollection EnumerateMachine();

        /// <summary>
        /// Machines of one physical group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineCollection EnumerateMachineByPhysicalGroupId(System.Guid physicalGroupIdentifier);

        /// <summary>
        /// Machines of one device port.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineCollection EnumerateMachineByPortId(System.Guid devicePortIdentifier);

        /// <summary>
        /// Running machines of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineCollection EnumerateRunningMachineByServerGroupId(System.Guid serverGroupIdentifier);

        /// <summary>
        /// Running machines by group path.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineCollection EnumerateRunningMachineByGroupPath(string groupPath);

        /// <summary>
        /// Machine of one host definition.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Machine GetMachineByServerDefinitionId(System.Guid serverDefinitionIdentifier);

        /// <summary>
        /// Machines of one VM server.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineCollection EnumerateMachineByVMServerMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// All machine details.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetail();

        /// <summary>
        /// Machine details of one manager.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByManagerId(System.Guid managerIdentifier);

        /// <summary>
        /// Machine details of one physical group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByPhysicalGroupId(System.Guid physicalGroupIdentifier);

        /// <summary>
        /// Pool machines of a group and a resource pool.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetailCollection EnumeratePoolMachineDetailByServerGroupId(System.Guid serverGroupIdentifier, System.Guid resourcePoolId);

        /// <summary>
        /// Shared pool machines of a group and a resource pool.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetailCollection EnumerateSharedPoolMachineDetail(System.Guid serverGroupIdentifier, System.Guid resourcePoolId);

        /// <summary>
        /// One machine detail by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetail GetMachineDetailByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Unused machines of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetailCollection EnumerateUnusedMachineDetail(System.Guid serverGroupIdentifier);

        /// <summary>
        /// Machine details of one VM server.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByVMServerMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// VM servers for a host, VM model group and pool.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineCollection EnumerateVMServerByGroupInfo(System.Guid hostIdentifier, System.Guid vmModelGroupIdentifier, System.Guid resourcePoolId);

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetailCollection EnumerateDeletableMachineDetail();

        /// <summary>
        /// Machine details by managed status.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByManagedStatus(ZenvoNor.ManagedStatus managedStatus);

        /// <summary>
        /// VM server of one VM.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetail GetVMServerMachineByVMMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// VM server name of one machine.
        /// </summary>
        [OperationContract]
        string GetVMServerNameByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Parts of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PartsCollection EnumeratePartsByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Parts of one machine, of one type.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PartsCollection EnumeratePartsByMachineIdAndType(System.Guid machineIdentifier, ZenvoNor.PartsType partsType);

        /// <summary>
        /// Unused parts of one type.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PartsCollection EnumerateUnusedPartsByType(ZenvoNor.PartsType partsType);

        /// <summary>
        /// NIC part and device port for one machine.
        /// </summary>
        [OperationContract]
        void UpdateMachineNetworkSetting(System.Guid machineIdentifier, ZenvoNor.Model.Parts partsNic, System.Guid devicePortIdentifier);

        /// <summary>
        /// HBA part for one machine.
        /// </summary>
        [OperationContract]
        void UpdateMachineStorageSetting(System.Guid machineIdentifier, ZenvoNor.Model.Parts partsHba);

        /// <summary>
        /// Deletes parts of one machine.
        /// </summary>
        [OperationContract]
        void DeletePartsByMachineId(System.Guid machineIdentifier, System.Guid[] partsIdentifierList);

        /// <summary>
        /// Maps PartsGroup to Parts for one machine.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.PartsGroup, ZenvoNor.Model.Parts> GetMachineSocketInfo(System.Guid machineId);

        /// <summary>
        /// Several network devices with updatePassword.
        /// </summary>
        [OperationContract]
        void UpdateNetworkDevice(ZenvoNor.Model.NetworkDevice[] networkDevice, bool updatePassword);

        /// <summary>
        /// Network devices by ids.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkDeviceCollection QueryNetworkDevice(System.Guid[] networkDeviceIdentifierList);

        /// <summary>
        /// All network devices.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkDeviceCollection EnumerateNetworkDevice();

        /// <summary>
        /// Network devices of one manager.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkDeviceCollection EnumerateNetworkDeviceByManagerId(System.Guid managerIdentifier);

        /// <summary>
        /// Network devices of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkDeviceCollection EnumerateNetworkDeviceByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Network devices of one load balancer group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkDeviceCollection EnumerateNetworkDeviceByLoadBalancerGroupId(System.Guid loadBalancerGroupIdentifier);

        /// <summary>
        /// Network devices of one machine, of one type.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkDeviceCollection EnumerateNetworkDeviceByMachineIdAndType(System.Guid machineIdentifier, ZenvoNor.NetworkDeviceType networkDeviceType);

        /// <summary>
        /// VLAN with ports on a switch.
        /// </summary>
        [OperationContract]
        string CreateVLAN(ZenvoNor.Model.DeviceVlan deviceVlan, ZenvoNor.Model.DevicePort[] portList, System.Guid switchIdentifier);

        /// <summary>
        /// Adds a traffic shaping policy.
        /// </summary>
        [OperationContract]
        string UpdateVLAN(ZenvoNor.Model.DeviceVlan deviceVlan, ZenvoNor.Model.DevicePort[] portList, System.Guid switchIdentifier, ZenvoNor.Model.TrafficShapingPolicy trafficshappingPolicy);

        /// <summary>
        /// Batch delete on one switch.
        /// </summary>
        [OperationContract]
        string DeleteVLAN(System.Guid[] deviceVlanIdentifierList, System.Guid switchIdentifier);

        /// <summary>
        /// One VLAN by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DeviceVlan QueryVLAN(System.Guid vLANIdentifier);

        /// <summary>
        /// VLANs of one switch.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DeviceVlanCollection EnumerateVLANBySwitchId(System.Guid switchIdentifier);

        /// <summary>
        /// VLANs of one VM server.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DeviceVlanCollection EnumerateDeviceVlanByVMServerId(System.Guid vmsMachineIdentifier);

        /// <summary>
        /// Ports of one VLAN.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DevicePortCollection EnumerateDevicePortByVlanId(System.Guid deviceVlanIdentifier);

        /// <summary>
        /// Ports of one switch.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DevicePortCollection EnumerateDevicePortBySwitchId(System.Guid switchIdentifier);

        /// <summary>
        /// Ports of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DevicePortCollection EnumerateDevicePortByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Unused ports of one switch.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DevicePortCollection EnumerateUnusedDevicePortBySwitchId(System.Guid switchIdentifier);

        /// <summary>
        /// Ports of one part.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DevicePortCollection EnumerateDevicePortByPartsId(System.Guid partsIdentifier);

        /// <summary>
        /// Load balancer group under a load balancer.
        /// </summary>
        [OperationContract]
        void CreateLoadBalancerGroup(ZenvoNor.Model.LoadBalancerGroup loadBalancerGroup, System.Guid loadBalancerIdentifier);

        /// <summary>
        /// Same parameters as create.
        /// </summary>
        [OperationContract]
        void UpdateLoadBalancerGroup(ZenvoNor.Model.LoadBalancerGroup loadBalancerGroup, System.Guid loadBalancerIdentifier);

        /// <summary>
        /// Batch delete under one load balancer.
        /// </summary>
        [OperationContract]
        void DeleteLoadBalancerGroup(System.Guid[] loadBalancerGroupIdentifierList, System.Guid loadBalancerIdentifier);

        /// <summary>
        /// One load balancer group by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.LoadBalancerGroup QueryLoadBalancerGroup(System.Guid loadBalancerGroupIdentifier);

        /// <summary>
        /// Groups of one load balancer.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.LoadBalancerGroupCollection EnumerateLoadBalancerGroupByLoadBalancerId(System.Guid loadBalancerIdentifier);

        /// <summary>
        /// Load balancer groups of one server group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.LoadBalancerGroupCollection EnumerateLoadBalancerGroupByServerGroupId(System.Guid serverGroupIdentifier);

        /// <summary>
        /// Sets a server group's load balancer groups.
        /// </summary>
        [OperationContract]
        void UpdateServerGroupLoadBalancerGroupSetting(System.Guid serverGroupIdentifier, System.Guid[] loadBalancerGroupIdentifierList);

        /// <summary>
        /// All load balancer groups.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.LoadBalancerGroupCollection EnumerateLoadBalancerGroup();

        /// <summary>
        /// Create one group.
        /// </summary>
        [OperationContract]
        void CreateGroup(ZenvoNor.Model.ServerGroup serverGroup);

        /// <summary>
        /// Update with a policy name and updatePassword.
        /// </summary>
        [OperationContract]
        void UpdateGroupAndPolicy(ZenvoNor.Model.ServerGroup serverGroup, string policyName, bool updatePassword);

        /// <summary>
        /// Update with updatePassword.
        /// </summary>
        [OperationContract]
        void UpdateGroup(ZenvoNor.Model.ServerGroup serverGroup, bool updatePassword);

        /// <summary>
        /// One policy by name.
        /// </summary>
        [OperationContract]
        void SetPolicyToGroup(System.Guid groupIdentifier, string policyName);

        /// <summary>
        /// Several policies by name.
        /// </summary>
        [OperationContract]
        void SetPoliciesToGroup(System.Guid groupIdentifier, string[] policyNameList);

        /// <summary>
        /// FaultContract declares ExecuteException as a typed fault, so a client can catch it as
        /// FaultException&lt;ExecuteException&gt;.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ZenvoNor.UniversalConnector.ExecuteException))]
        void DeleteGroup(System.Guid serverGroupIdentifier);

        /// <summary>
        /// One group by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerGroup QueryGroup(System.Guid serverGroupIdentifier);

        /// <summary>
        /// Looks up by view type and path, with ArgumentException declared as a typed fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ArgumentException))]
        ZenvoNor.Model.ServerGroup QueryGroupByPath(ZenvoNor.DataAccess.ViewType viewType, string groupPath);

        /// <summary>
        /// Top groups.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerGroupCollection EnumerateGroupTop();

        /// <summary>
        /// All groups.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerGroupCollection EnumerateGroup();

        /// <summary>
        /// Subgroups of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerGroupCollection EnumerateSubgroup(System.Guid serverGroupIdentifier);

        /// <summary>
        /// Group of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerGroup GetGroupByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Pool groups of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerGroupCollection EnumeratePoolGroupByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// One private VLAN by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PrivateVlan QueryPrivateVlan(System.Guid privateVlanId);

        /// <summary>
        /// Writes one private VLAN.
        /// </summary>
        [OperationContract]
        string UpdatePrivateVlan(ZenvoNor.Model.PrivateVlan privateVlan);

        /// <summary>
        /// Disconnects ports from a VLAN.
        /// </summary>
        [OperationContract]
        string DisconnectVlanPort(System.Guid vlanId, System.Guid[] devicePortIds);

        /// <summary>
        /// Ports per network device for one VLAN.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.NetworkDevice, ZenvoNor.UniversalConnector.PortDetail[]> EnumeratePortDetailWithNetworkDeviceByVlanId(System.Guid vlanId);

        /// <summary>
        /// One port detail by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.PortDetail QueryPortDetail(System.Guid devicePortId);

        /// <summary>
        /// All networks.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Network[] EnumerateNetwork();

        /// <summary>
        /// Networks available to one target.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Network[] EnumerateAvailableNetwork(ZenvoNor.ElementType type, System.Guid targetId);

        /// <summary>
        /// All network settings.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkSetting[] EnumerateNetworkSetting();

        /// <summary>
        /// Setting of one network.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkSetting QueryNetworkSetting(System.Guid networkId);

        /// <summary>
        /// Adds an isSync flag.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkSetting QueryNetworkSettingInfo(System.Guid networkId, bool isSync);

        /// <summary>
        /// Creates a setting with a tag and returns the setting.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkSetting CreateNetworkSetting(ZenvoNor.Model.NetworkSetting networkSetting, string tag);

        /// <summary>
        /// Updates a setting with a tag and returns the setting.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkSetting UpdateNetworkSetting(ZenvoNor.Model.NetworkSetting networkSetting, string tag);

        /// <summary>
        /// Batch delete.
        /// </summary>
        [OperationContract]
        void DeleteNetwork(System.Guid[] networkIds);

        /// <summary>
        /// Tag string of one network.
        /// </summary>
        [OperationContract]
        string GetTagByNetworkId(System.Guid networkId);

        /// <summary>
        /// VLAN details per ServerGroup for one network.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ServerGroup, ZenvoNor.UniversalConnector.VlanDetail[]> EnumerateVlanDetailSettingByNetworkId(System.Guid networkId);

        /// <summary>
        /// VLAN details of one VM server.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.VlanDetail[] EnumerateVlanDetailByVMServerId(System.Guid vmsMachineId);

        /// <summary>
        /// Virtual switches of one VM server.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkDevice[] EnumerateVirtualSwitchByVMServerId(System.Guid vmsMachineId);

        /// <summary>
        /// Distributed switches of one data center.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkDevice[] EnumerateDistributedVirtualSwitchByDataCenterId(System.Guid dataCenterId);

        /// <summary>
        /// Network settings of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NetworkSetting[] EnumerateNetworkSettingByGroupId(System.Guid groupId);

        /// <summary>
        /// Connects settings to a group.
        /// </summary>
        [OperationContract]
        void ConnectNetworkSettingToGroup(System.Guid groupId, ZenvoNor.Model.NetworkSetting[] networkSettings);

        /// <summary>
        /// Disconnects settings from a group.
        /// </summary>
        [OperationContract]
        void DisconnectNetworkSettingFromGroup(System.Guid groupId, ZenvoNor.Model.NetworkSetting[] networkSettings);

        /// <summary>
        /// Nested map for a VLAN and ports.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<ZenvoNor.Model.NetworkDevice, ZenvoNor.UniversalConnector.PortDetail[]>> GetDifferencePortInfo(System.Guid vlanId, System.Guid[] devicePortIds);

        /// <summary>
        /// Disconnects one port from several VLANs.
        /// </summary>
        [OperationContract]
        string DisconnectPortFromVlan(System.Guid portId, System.Guid[] vlanIds);

        /// <summary>
        /// Network pool of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.VlanDetail[] EnumerateNetworkPool(System.Guid groupId);

        /// <summary>
        /// Names for a VM model group and host.
        /// </summary>
        [OperationContract]
        string[] EnumeratePortGroupNameByGroupInfo(System.Guid vmModelGroupId, System.Guid hostId);

        /// <summary>
        /// Name arrays per NetworkType.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.NetworkType, string[]> EnumerateVirtualNetworkNameByGroupInfo(System.Guid groupId, System.Guid hostId);

        /// <summary>
        /// VLANs of one manager.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DeviceVlan[] EnumerateDeviceVlanByManagerId(System.Guid managerId);

        /// <summary>
        /// Policies of one VLAN.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.TrafficShapingPolicy[] EnumerateTrafficShapingPolicyByVlanId(System.Guid vlanId);

        /// <summary>
        /// Real servers of one load balancer group.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.LBRealServer[] EnumerateLBRealServer(System.Guid targetLbGroupId);

        /// <summary>
        /// Releases targets from a load balancer group.
        /// </summary>
        [OperationContract]
        string ReleaseLBRealServer(System.Guid lbGroupId, System.Guid[] targetIdList);

        /// <summary>
        /// Network details of one group, with isSync.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.NetworkDetail[] EnumerateNetworkDetail(System.Guid groupId, bool isSync);

        /// <summary>
        /// Used VLAN settings.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VlanSetting[] EnumerateUsedVlanInfo();

        /// <summary>
        /// One IP address pool detail.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.IpAddressDetail QueryIpAddressDetailById(System.Guid ipAddressPoolId);

        /// <summary>
        /// One firewall setting.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.FirewallSetting QueryFirewallSetting(System.Guid firewallSettingId);

        /// <summary>
        /// One firewall profile.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.FirewallProfile QueryFirewallProfile(System.Guid firewallProfileId);

        /// <summary>
        /// All firewall profiles.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.FirewallProfile[] EnumerateFirewallProfile();

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        string CollectFirewall();

        /// <summary>
        /// Registers one network device.
        /// </summary>
        [OperationContract]
        void CreateFirewall(ZenvoNor.Model.NetworkDevice networkDevice);

        /// <summary>
        /// Releases devices by ids.
        /// </summary>
        [OperationContract]
        void ReleaseFirewall(System.Guid[] networkDeviceIds);

        /// <summary>
        /// Returns object.
        /// </summary>
        [OperationContract]
        object CreateFirewallProfile(ZenvoNor.Model.FirewallProfile firewallProfile);

        /// <summary>
        /// Returns object.
        /// </summary>
        [OperationContract]
        object DeleteFirewallProfile(System.Guid[] firewallProfileIds);

        /// <summary>
        /// Returns object.
        /// </summary>
        [OperationContract]
        object UpdateFirewallProfile(ZenvoNor.Model.FirewallProfile firewallProfile);

        /// <summary>
        /// Takes one network id.
        /// </summary>
        [OperationContract]
        string UpdateFirewallSettingStatus(System.Guid networkId);

        /// <summary>
        /// Takes one network id.
        /// </summary>
        [OperationContract]
        string ReapplyFirewallSetting(System.Guid networkId);

        /// <summary>
        /// Takes one network id.
        /// </summary>
        [OperationContract]
        string ApplyVirtualTenantNetwork(System.Guid networkId);

        /// <summary>
        /// All tenant networks.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VirtualTenantNetwork[] EnumerateVirtualTenantNetwork();

        /// <summary>
        /// Tenant networks of one controller.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VirtualTenantNetwork[] EnumerateVirtualTenantNetworkByControllerId(System.Guid controllerId);

        /// <summary>
        /// All tenant network info.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VirtualTenantNetworkInfo[] EnumerateVirtualTenantNetworkInfo();

        /// <summary>
        /// Info of one tenant network.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VirtualTenantNetworkInfo GetVirtualTenantNetworkInfo(System.Guid vtnId);

        /// <summary>
        /// Scopes of one server.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VirtualNetworkScope[] EnumerateVxlanScope(System.Guid serverId);

        /// <summary>
        /// Info form of EnumerateVxlanScope.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VirtualNetworkScope[] EnumerateVxlanScopeInfo(System.Guid serverId);

        /// <summary>
        /// One scope by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.VirtualNetworkScope QueryVirtualNetworkScope(System.Guid scopeId);

        /// <summary>
        /// Takes an overlay setting.
        /// </summary>
        [OperationContract]
        string CreateVxlan(ZenvoNor.Model.OverlayVlanSetting vxlanSetting);

        /// <summary>
        /// Delete by id.
        /// </summary>
        [OperationContract]
        string DeleteVxlan(System.Guid vxlanId);

        /// <summary>
        /// Takes user name, password and a client string, and returns a UserAccountType. LogOff
        /// takes nothing.
        /// </summary>
        [OperationContract]
        ZenvoNor.UserAccountType LogOn(string userName, string password, string clientInformation);

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        void LogOff();

        /// <summary>
        /// Summary license.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.License GetLicenseSummary();

        /// <summary>
        /// All licenses.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.License[] EnumerateLicense();

        /// <summary>
        /// Adds one license key.
        /// </summary>
        [OperationContract]
        void AddLicense(string licenseKey);

        /// <summary>
        /// Deletes one license key.
        /// </summary>
        [OperationContract]
        void DeleteLicense(string licenseKey);

        /// <summary>
        /// Nested role map with updatePassword.
        /// </summary>
        [OperationContract]
        void UpdateUserAccount(ZenvoNor.Model.UserAccount userAccount, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.UserAccountType>> roles, bool updatePassword);

        /// <summary>
        /// One user account by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.UserAccount QueryUserAccount(System.Guid userAccountIdentifier);

        /// <summary>
        /// Role info: create, update, query, delete, then queries by user and group.
        /// </summary>
        [OperationContract]
        void CreateRoleInfo(ZenvoNor.UniversalConnector.RoleInfo roleInfo);

        /// <summary>
        /// Update one role info.
        /// </summary>
        [OperationContract]
        void UpdateRoleInfo(ZenvoNor.UniversalConnector.RoleInfo roleInfo);

        /// <summary>
        /// One role info by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleInfo QueryRoleInfo(System.Guid roleInfoIdentifier);

        /// <summary>
        /// Batch delete.
        /// </summary>
        [OperationContract]
        void DeleteRoleInfo(System.Guid[] roleInfoIdentifierList);

        /// <summary>
        /// All role info.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleInfo[] EnumerateRoleInfo();

        /// <summary>
        /// Role info of one user.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleInfo[] EnumerateRoleInfoByUserAccountId(System.Guid userAccountIdentifier);

        /// <summary>
        /// Role info not used by one user.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleInfo[] EnumerateUnusedRoleInfoByUserAccountId(System.Guid userAccountIdentifier);

        /// <summary>
        /// Role info of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleInfo[] EnumerateRoleInfoByGroupId(System.Guid groupIdentifier);

        /// <summary>
        /// Role info not used by one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleInfo[] EnumerateUnusedRoleInfoByGroupId(System.Guid groupIdentifier);

        /// <summary>
        /// Sets a user's role info.
        /// </summary>
        [OperationContract]
        void SetRoleInfoToUser(System.Guid userAccountIdentifier, System.Guid[] roleInfoIdentifier);

        /// <summary>
        /// Sets a group's role info.
        /// </summary>
        [OperationContract]
        void SetRoleInfoToGroup(System.Guid groupIdentifier, System.Guid[] roleInfoIdentifier);

        /// <summary>
        /// Groups of one role info.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerGroupCollection EnumerateGroupByRoleInfoId(System.Guid roleInfoIdentifier);

        /// <summary>
        /// String-to-string settings.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<string, string> EnumerateEnvironmentSettings();

        /// <summary>
        /// Writes the settings map.
        /// </summary>
        [OperationContract]
        void UpdateEnvironmentSettings(System.Collections.Generic.Dictionary<string, string> settings);

        /// <summary>
        /// Takes a settings map.
        /// </summary>
        [OperationContract]
        void SendTestMail(System.Collections.Generic.Dictionary<string, string> settings);

        /// <summary>
        /// Creates under a manager id and returns a string.
        /// </summary>
        [OperationContract]
        string CreateManager(ZenvoNor.Model.Manager manager, System.Guid managerIdentifier);

        /// <summary>
        /// Update with updatePassword.
        /// </summary>
        [OperationContract]
        string UpdateManager(ZenvoNor.Model.Manager manager, System.Guid managerIdentifier, bool updatePassword);

        /// <summary>
        /// Delete by id.
        /// </summary>
        [OperationContract]
        string DeleteManager(System.Guid managerIdentifier);

        /// <summary>
        /// One manager by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Manager QueryManager(System.Guid managerIdentifier);

        /// <summary>
        /// All managers.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ManagerCollection EnumerateManager();

        /// <summary>
        /// Managers of one type.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ManagerCollection EnumerateManagerByType(ZenvoNor.ManagerType managerType);

        /// <summary>
        /// Managers of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ManagerCollection EnumerateManagerByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Manager of one VM server.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Manager GetVMServerManagerByVmsMachineId(System.Guid vmServerMachineIdentifier);

        /// <summary>
        /// All logical machines.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Machine[] EnumerateLogicalMachine();

        /// <summary>
        /// Maps detail to detail.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.MachineDetail, ZenvoNor.Model.MachineDetail> EnumerateLogicalMachineDetail();

        /// <summary>
        /// Same map for one machine.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.MachineDetail, ZenvoNor.Model.MachineDetail> GetLogicalMachineDetail(System.Guid machineIdentifier);

        /// <summary>
        /// Host ids of a group, with deleteDisk.
        /// </summary>
        [OperationContract]
        string DeleteRunningVirtualMachines(System.Guid groupId, System.Guid[] hostIdList, bool deleteDisk);

        /// <summary>
        /// Copies a VM to a server and datastore.
        /// </summary>
        [OperationContract]
        string CopyVirtualMachine(ZenvoNor.Model.Machine copyMahine, System.Guid sourceMachineId, System.Guid vmsMachineId, System.Guid datastoreId);

        /// <summary>
        /// Machines of one disk volume.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailByDiskVolumeId(System.Guid diskvolumeId);

        /// <summary>
        /// Profile of a target by element type.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.CustomProfile GetHostProfile(ZenvoNor.ElementType type, System.Guid targetId);

        /// <summary>
        /// Writes a profile with per-key password flags.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.CustomProfile SetHostProfile(ZenvoNor.ElementType type, System.Guid targetId, ZenvoNor.Model.CustomProfile hostProfile, System.Collections.Generic.Dictionary<string, bool> updatePasswords);

        /// <summary>
        /// Enables or disables one feature.
        /// </summary>
        [OperationContract]
        void ControlFeature(System.Guid machineIdentifier, ZenvoNor.SSCSupportFeatures funcValue, bool enable);

        /// <summary>
        /// Disabled features of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.NotSupportedFeature[] GetDisabledFeature(System.Guid machineId);

        /// <summary>
        /// Takes a machine id and a flag; returns a string.
        /// </summary>
        [OperationContract]
        string ComprehensiveDiagnosisHardwarePartsStatus(System.Guid machineId, bool isFlagForHWStutas);

        /// <summary>
        /// All host profiles.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.CustomProfile[] EnumerateHostProfile();

        /// <summary>
        /// Host profiles of a target.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.CustomProfile[] EnumerateReferenceHostProfile(System.Guid targetId, ZenvoNor.ElementType targetType);

        /// <summary>
        /// Creates a profile with password flags.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.CustomProfile CreateHostProfile(ZenvoNor.Model.CustomProfile hostProfile, System.Collections.Generic.Dictionary<string, bool> updatePasswords);

        /// <summary>
        /// Batch delete.
        /// </summary>
        [OperationContract]
        void DeleteHostProfile(System.Guid[] hostProfileIdList);

        /// <summary>
        /// Updates a profile with password flags.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.CustomProfile UpdateHostProfile(ZenvoNor.Model.CustomProfile hostProfile, System.Collections.Generic.Dictionary<string, bool> updatePasswords);

        /// <summary>
        /// All named machine profiles.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineProfile[] EnumerateNamedMachineProfile();

        /// <summary>
        /// Creates a named profile and returns it.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineProfile CreateNamedMachineProfile(ZenvoNor.Model.MachineProfile machineProfile);

        /// <summary>
        /// Batch delete.
        /// </summary>
        [OperationContract]
        void DeleteNamedMachineProfile(System.Guid[] machineProfileIdList);

        /// <summary>
        /// Updates a named profile and returns it.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineProfile UpdateNamedMachineProfile(ZenvoNor.Model.MachineProfile machineProfile);

        /// <summary>
        /// Reference machine profile settings.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineProfileSetting[] EnumerateReferenceMachineProfile();

        /// <summary>
        /// One named machine profile by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineProfile GetNamedMachineProfileById(System.Guid namedMachineProfileId);

        /// <summary>
        /// Reference machine profile settings of a target.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineProfileSetting[] EnumerateReferenceMachineProfileByTargetId(ZenvoNor.ElementType type, System.Guid targetId);

        /// <summary>
        /// IP definitions of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.IpAddressDefinition[] EnumerateIPAddressInfoByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Batch reboot; the WithInfo form adds the info dictionary.
        /// </summary>
        [OperationContract]
        string RebootMachine(System.Guid[] machineIdentifierList);

        /// <summary>
        /// Adds the info dictionary.
        /// </summary>
        [OperationContract]
        string RebootMachineWithInfo(System.Guid[] machineIdentifierList, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// Batch of machine ids; returns a string.
        /// </summary>
        [OperationContract]
        string SuspendMachine(System.Guid[] machineIdentifierList);

        /// <summary>
        /// Batch of machine ids; the WithInfo form follows.
        /// </summary>
        [OperationContract]
        string StartupMachine(System.Guid[] machineIdentifierList);

        /// <summary>
        /// Adds the info dictionary.
        /// </summary>
        [OperationContract]
        string StartupMachineWithInfo(System.Guid[] machineIdentifierList, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// Batch of machine ids; returns a string.
        /// </summary>
        [OperationContract]
        string ShutdownMachine(System.Guid[] machineIdentifierList);

        /// <summary>
        /// Restriction details of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.PlacementRestrictionDetail[] EnumerateLegacyRestriction(System.Guid groupId);

        /// <summary>
        /// Maps restrictions to error types for one group.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.PlacementRestriction, ZenvoNor.OptimalPlacement.RestrictionErrorType> VerifyPlacementRestriction(System.Guid groupId);

        /// <summary>
        /// Restriction groups under a parent, by type.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.RestrictionGroup[] EnumerateRestrictionGroup(System.Guid parentId, ZenvoNor.RestrictionGroupType type);

        /// <summary>
        /// One restriction group by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.RestrictionGroup GetRestrictionGroupById(System.Guid restGroupId);

        /// <summary>
        /// Sets a tag on one storage pool.
        /// </summary>
        [OperationContract]
        void SetTagByStoragePoolId(System.Guid storagePoolId, string tag);

        /// <summary>
        /// Sets a tag on one disk volume.
        /// </summary>
        [OperationContract]
        void SetTagByDiskVolumeId(System.Guid diskVolumeId, string tag);

        /// <summary>
        /// Tree nodes of one kind, with no argument. The eight operations that follow fetch other
        /// kinds or take filters.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateSoftwareTreeNode();

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateStorageTreeNode();

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateMachineTreeNode();

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateGroupTreeNode();

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateVirtualResourceTreeNode();

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateNetworkTreeNode();

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateCustomObjectTreeNode();

        /// <summary>
        /// Nodes by NodeType.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateTreeNode(ZenvoNor.NodeType type);

        /// <summary>
        /// Child nodes of one parent, by element type.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateChildSSCNode(System.Guid parentNodeId, ZenvoNor.ElementType type);

        /// <summary>
        /// Top nodes by element type.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateTopSSCNode(ZenvoNor.ElementType type);

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateGroupAndHost();

        /// <summary>
        /// Topology of one node, by node type.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.IntegratedTopology GetIntegratedTopology(System.Guid nodeId, ZenvoNor.IntegratedTopologyNodeType nodeType);

        /// <summary>
        /// Datastore details of a target.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.DatastoreDetail[] EnumerateDatastoreDetail(ZenvoNor.ElementType type, System.Guid targetId);

        /// <summary>
        /// One datastore setting by name.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DatastoreSetting QueryDatastoreSetting(ZenvoNor.ElementType type, System.Guid targetId, string datatoreName);

        /// <summary>
        /// Writes datastore settings.
        /// </summary>
        [OperationContract]
        void UpdateDatastoreSetting(ZenvoNor.ElementType type, System.Guid targetId, ZenvoNor.Model.DatastoreSetting[] datastoreSettingList);

        /// <summary>
        /// Deletes settings by datastore names.
        /// </summary>
        [OperationContract]
        void DeleteDatastoreSetting(ZenvoNor.ElementType type, System.Guid targetId, string[] datastoreName);

        /// <summary>
        /// Disk info of a volume for a host.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.HostDiskInformation GetHostDiskSettingByDiskVolumeId(System.Guid diskvolumeId, System.Guid hostId);

        /// <summary>
        /// Disk info of a volume for a target.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.HostDiskInformation GetServerGroupDiskSettingByDiskVolumeId(System.Guid diskvolumeId, System.Guid targetId);

        /// <summary>
        /// Creates on a VM server from a storage profile.
        /// </summary>
        [OperationContract]
        string CreateDatastore(System.Guid vmsMachineId, ZenvoNor.Model.StorageProfile storageProfile);

        /// <summary>
        /// Disconnects a partition, with enableUnmount.
        /// </summary>
        [OperationContract]
        string DisconnectDatastore(System.Guid vmsMachineId, System.Guid diskPartitionId, bool enableUnmount);

        /// <summary>
        /// Mounts from a storage profile.
        /// </summary>
        [OperationContract]
        string MountDatastore(System.Guid vmsMachineId, ZenvoNor.Model.StorageProfile storageProfile);

        /// <summary>
        /// Unmounts one partition.
        /// </summary>
        [OperationContract]
        string UnmountDatastore(System.Guid vmsMachineId, System.Guid diskPartitionId);

        /// <summary>
        /// Storage profiles per Guid key.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.StorageProfile[]> EnumerateDatastoreProfile(System.Guid[] machineIdList);

        /// <summary>
        /// Machine ids with isSync.
        /// </summary>
        [OperationContract]
        string ScanDatastore(System.Guid[] machineIdList, bool isSync);

        /// <summary>
        /// Disk settings of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.HostDiskInformation[] EnumerateServerGroupDiskSetting(System.Guid serverGroupId);

        /// <summary>
        /// Writes a group's disk settings.
        /// </summary>
        [OperationContract]
        void UpdateServerGroupDiskSetting(System.Guid serverGroupId, ZenvoNor.UniversalConnector.HostDiskInformation[] hostDiskInformationList);

        /// <summary>
        /// Takes a machine id and a profile.
        /// </summary>
        [OperationContract]
        string ConnectDiskVolumeToMachine(System.Guid machineId, ZenvoNor.Model.MachineProfile machineProfile);

        /// <summary>
        /// Takes a machine id and a profile.
        /// </summary>
        [OperationContract]
        string DisconnectDiskVolumeFromMachine(System.Guid machineId, ZenvoNor.Model.MachineProfile machineProfile);

        /// <summary>
        /// Takes profiles only.
        /// </summary>
        [OperationContract]
        string ConnectDiskVolumeToMachines(ZenvoNor.Model.MachineProfile[] machineProfiles);

        /// <summary>
        /// Takes profiles only.
        /// </summary>
        [OperationContract]
        string DisconnectDiskVolumeFromMachines(ZenvoNor.Model.MachineProfile[] machineProfiles);

        /// <summary>
        /// Takes one storage profile.
        /// </summary>
        [OperationContract]
        string CreateDiskVolume(ZenvoNor.Model.StorageProfile storageProfile);

        /// <summary>
        /// Takes one storage profile.
        /// </summary>
        [OperationContract]
        string UpdateDiskVolume(ZenvoNor.Model.StorageProfile storageProfile);

        /// <summary>
        /// Batch delete on one array.
        /// </summary>
        [OperationContract]
        string DeleteDiskVolume(System.Guid diskArryId, System.Guid[] diskVolumeIdList);

        /// <summary>
        /// Profiles of an array and a volume.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.StorageProfile[] GetDiskVolumeProfile(System.Guid diskArrayId, System.Guid diskVolumeId);

        /// <summary>
        /// Adds a string-to-object option map.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.StorageProfile[] GetDiskVolumeProfileEx(System.Guid diskArrayId, System.Guid diskVolumeId, System.Collections.Generic.Dictionary<string, object> option);

        /// <summary>
        /// Volume ids of an array under a parent.
        /// </summary>
        [OperationContract]
        System.Guid[] EnumerateAlreadySettingDiskVolumeId(System.Guid diskArrayId, System.Guid parentId);

        /// <summary>
        /// Volumes of one array object.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskVolume[] EnumerateDiskVolumeByDiskArray(ZenvoNor.Model.DiskArray array);

        /// <summary>
        /// Detail of one volume.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskVolumeDetail GetDiskVolumeDetail(System.Guid diskVolumeId);

        /// <summary>
        /// A disk type, LUN status and storage info map.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskPartition[] UpdateRdmStorage(System.Guid vmsMachineId, ZenvoNor.DiskType diskType, ZenvoNor.LunStatus lunStatus, System.Collections.Generic.Dictionary<string, string> storageInfo);

        /// <summary>
        /// All array details.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskArrayDetail[] EnumerateDiskArrayDetail();

        /// <summary>
        /// Detail of one array.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskArrayDetail GetDiskArrayDetail(System.Guid diskArryId);

        /// <summary>
        /// The array id is nullable.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.StoragePool[] EnumerateStoragePoolForResourceByDiskArrayId(System.Nullable<System.Guid> diskArryId);

        /// <summary>
        /// Volume details of an array, by status.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskVolumeDetail[] EnumerateDiskVolumeDetailByDiskArrayId(System.Guid diskArryId, ZenvoNor.ManagedStatus status);

        /// <summary>
        /// One storage pool by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.StoragePool GetStoragePoolForResource(System.Guid storagePoolId);

        /// <summary>
        /// Takes one storage profile.
        /// </summary>
        [OperationContract]
        string UpdateStoragePool(ZenvoNor.Model.StorageProfile storageProfile);

        /// <summary>
        /// Topology of an array. Pool and volume forms follow.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.StorageTopology[] EnumerateStorageTopologyByDiskArray(ZenvoNor.Model.DiskArray array);

        /// <summary>
        /// Adds a pool id string.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.StorageTopology[] EnumerateStorageTopologyByStoragePool(ZenvoNor.Model.DiskArray array, string poolId);

        /// <summary>
        /// Takes a disk volume.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.StorageTopology[] EnumerateStorageTopologyByDiskVolume(ZenvoNor.Model.DiskVolume diskVolume);

        /// <summary>
        /// Hierarchy form for an array.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.StorageTopologyHierarchy EnumerateStorageTopologyHierarchyByDiskArray(ZenvoNor.Model.DiskArray array);

        /// <summary>
        /// Hierarchy form for an array and pool.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.StorageTopologyHierarchy EnumerateStorageTopologyHierarchyByStoragePool(ZenvoNor.Model.DiskArray array, string poolId);

        /// <summary>
        /// Hierarchy form for a volume.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.StorageTopologyHierarchy EnumerateStorageTopologyHierarchyByDiskVolume(ZenvoNor.Model.DiskVolume diskVolume);

        /// <summary>
        /// Tag summaries of one array.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.StoragePoolTagSummary[] EnumerateStoragePoolTagSummary(ZenvoNor.Model.DiskArray array);

        /// <summary>
        /// Tag strings of one array.
        /// </summary>
        [OperationContract]
        string[] EnumerateStoragePoolTag(ZenvoNor.Model.DiskArray array);

        /// <summary>
        /// Files in one folder of a datastore.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DatastoreFile[] EnumerateDatastoreFileByFolderPath(System.Guid managerId, System.Guid datastoreId, string folderPath);

        /// <summary>
        /// Adds a start index, a maximum count and an int ticket.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DatastoreFile[] EnumerateDatastoreFileByFolderPathWithRange(System.Guid managerId, System.Guid datastoreId, string folderPath, int startIndex, int maxCount, int ticket);

        /// <summary>
        /// Takes a search option and an int ticket.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DatastoreFile[] EnumerateDatastoreFileByFolderPathWithOption(System.Guid managerId, System.Guid datastoreId, string folderPath, ZenvoNor.UniversalConnector.FileSearchOption option, int ticket);

        /// <summary>
        /// Returns an int of the kind the ranged and option file queries take as ticket.
        /// </summary>
        [OperationContract]
        int GetTicketForDatastoreFile();

        /// <summary>
        /// One datastore detail by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.DatastoreDetail QueryDatastoreDetailByDatastoreId(System.Guid datastoreId);

        /// <summary>
        /// Deletes files in a folder.
        /// </summary>
        [OperationContract]
        void DeleteDatastoreFile(System.Guid managerId, System.Guid datastoreId, string folderPath, ZenvoNor.Model.DatastoreFile[] datastoreFiles);

        /// <summary>
        /// ISO files for a host, model, pool and VM server.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DatastoreFile[] EnumerateISODatastoreFile(System.Guid hostId, System.Guid vmModelId, System.Guid resourcePoolId, System.Guid vmsMachineId);

        /// <summary>
        /// Same arguments as EnumerateISODatastoreFile.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DatastoreFile[] EnumerateISODatastoreFileWithVmAgent(System.Guid hostId, System.Guid vmModelId, System.Guid resourcePoolId, System.Guid vmsMachineId);

        /// <summary>
        /// Saves graph settings.
        /// </summary>
        [OperationContract]
        void SaveGraphSetting(ZenvoNor.UniversalConnector.GraphSetting[] graphSettings);

        /// <summary>
        /// Deletes by conditions.
        /// </summary>
        [OperationContract]
        void DeleteGraphSetting(ZenvoNor.UniversalConnector.SettingCondition[] settingConditions);

        /// <summary>
        /// One graph setting by conditions.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.GraphSetting GetGraphSetting(ZenvoNor.UniversalConnector.SettingCondition[] settingConditions);

        /// <summary>
        /// Profile of a target.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MonitoringProfile GetMonitoringProfile(ZenvoNor.ElementType type, System.Guid targetId);

        /// <summary>
        /// Sets a target's profile and returns it.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MonitoringProfile SetMonitoringProfile(ZenvoNor.ElementType type, System.Guid targetId, ZenvoNor.Model.MonitoringProfile monitorProfile);

        /// <summary>
        /// Profiles per ServerGroup for manager names.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ServerGroup, ZenvoNor.Model.MonitoringProfile> EnumerateMonitoringGroup(string[] managerNameList);

        /// <summary>
        /// Reference profiles.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MonitoringProfile[] EnumerateReferenceMonitoringProfile();

        /// <summary>
        /// One profile by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MonitoringProfile QueryMonitoringProfile(System.Guid targetProfileId);

        /// <summary>
        /// Creates a profile and returns it.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MonitoringProfile CreateMonitoringProfile(ZenvoNor.Model.MonitoringProfile monitorProfile);

        /// <summary>
        /// Updates a profile and returns it.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MonitoringProfile UpdateMonitoringProfile(ZenvoNor.Model.MonitoringProfile monitorProfile);

        /// <summary>
        /// Batch delete.
        /// </summary>
        [OperationContract]
        void DeleteMonitoringProfile(System.Guid[] monitorProfileIdList);

        /// <summary>
        /// Batch copy.
        /// </summary>
        [OperationContract]
        void CopyMonitoringProfile(System.Guid[] monitorProfileIdList);

        /// <summary>
        /// Names mapped to ints.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<string, int> EnumerateMonitoringSettingNames();

        /// <summary>
        /// Names mapped to ints.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<string, int> EnumerateMonitoringInterval();

        /// <summary>
        /// Profiles available to a target.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MonitoringProfile[] EnumerateAvailableMonitoringProfile(System.Guid targetId, ZenvoNor.ElementType targetType);

        /// <summary>
        /// Hosts of several groups.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.MonitoringHost[] EnumerateMonitoringHostByGroupIds(System.Guid[] groupIds);

        /// <summary>
        /// Volume details of one host definition.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskVolumeDetail[] EnumerateDiskVolumeDetailByServerDefinitionId(System.Guid serverDefinitionIdentifier);

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MonitoringProfile GetiStorageMonitoringProfile();

        /// <summary>
        /// Profiles per DiskArray for manager names.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.DiskArray, ZenvoNor.Model.MonitoringProfile> EnumerateMonitoringDiskArray(string[] managerNameList);

        /// <summary>
        /// Volumes of several arrays, filtered by managed status.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskVolumeCollection EnumerateDiskVolumeByDiskArrayIdsAndManaged(System.Guid[] diskArrayIdentifiers, ZenvoNor.ManagedStatus managedStatus);

        /// <summary>
        /// Profiles per pool compound for manager names.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.MonitoringProfile> EnumerateMonitoringResourcePool(string[] managerNameList);

        /// <summary>
        /// One pool compound by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ResourcePoolCompound GetResourcePoolCompound(System.Guid resourcePoolCompoundId);

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MonitoringProfile GetResourcePoolMonitoringProfile();

        /// <summary>
        /// Indicator names for a definition file and group type.
        /// </summary>
        [OperationContract]
        string[] GetPerformanceIndicatorsForReport(string definitionFile, ZenvoNor.ServerGroupType type);

        /// <summary>
        /// Eight tag cloud queries follow, each taking a spec and history.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.TagCloudCluster GetTagCloudClusterBySmartGroupIdAndManagedStatus(ZenvoNor.Model.TagCloudSpec spec, System.Guid smartGroupId, ZenvoNor.ManagedStatus managedStatus, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories);

        /// <summary>
        /// By managed status.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.TagCloudCluster GetTagCloudClusterByManagedStatus(ZenvoNor.Model.TagCloudSpec spec, ZenvoNor.ManagedStatus managedStatus, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories);

        /// <summary>
        /// By physical group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.TagCloudCluster GetTagCloudClusterByPhysicalGroupId(ZenvoNor.Model.TagCloudSpec spec, System.Guid physicalGroupId, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories);

        /// <summary>
        /// By smart group, machine type and optional running status.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.TagCloudCluster GetTagCloudClusterBySmartGroupIdAndMachineType(ZenvoNor.Model.TagCloudSpec spec, System.Guid smartGroupId, ZenvoNor.MachineType machineType, System.Nullable<ZenvoNor.RunningStatus> runningStatus, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories);

        /// <summary>
        /// By manager and running status.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.TagCloudCluster GetTagCloudClusterByManagerId(ZenvoNor.Model.TagCloudSpec spec, System.Guid managerId, ZenvoNor.RunningStatus runningStatus, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories);

        /// <summary>
        /// By VM server and running status.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.TagCloudCluster GetTagCloudClusterByVMServerId(ZenvoNor.Model.TagCloudSpec spec, System.Guid vmServerId, ZenvoNor.RunningStatus runningStatus, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories);

        /// <summary>
        /// By data center.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.TagCloudCluster GetTagCloudClusterByDataCenterId(ZenvoNor.Model.TagCloudSpec spec, System.Guid dataCenterId, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories);

        /// <summary>
        /// By server group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.TagCloudCluster GetOperationTagCloudClusterByServerGroupId(ZenvoNor.Model.TagCloudSpec spec, System.Guid serverGroupId, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories);

        /// <summary>
        /// Tag string of one machine.
        /// </summary>
        [OperationContract]
        string GetTagByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Tag string of one host.
        /// </summary>
        [OperationContract]
        string GetTagByHostId(System.Guid hostIdentifier);

        /// <summary>
        /// Sets a machine's tag.
        /// </summary>
        [OperationContract]
        void SetTagByMachineId(System.Guid machineIdentifier, string tag);

        /// <summary>
        /// Sets a host's tag.
        /// </summary>
        [OperationContract]
        void SetTagByHostId(System.Guid hostIdentifier, string tag);

        /// <summary>
        /// One user account by name.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.UserAccount QueryUserAccountByName(string userName);

        /// <summary>
        /// Roles of a user, by culture.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Role[] EnumerateAllRoleByUserId(System.Guid userId, string culture);

        /// <summary>
        /// Account with updatePassword, group ids and role settings.
        /// </summary>
        [OperationContract]
        void UpdateUserAccountSetting(ZenvoNor.Model.UserAccount userAccount, bool updatePassword, System.Guid[] groupIds, ZenvoNor.UniversalConnector.RoleSetting[] roleSettings);

        /// <summary>
        /// Role settings of a role.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleSetting[] EnumerateRoleSettingByRoleId(System.Guid roleId, string culture);

        /// <summary>
        /// Available role settings of a role.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleSetting[] EnumerateAvailableRoleSettingByRoleId(System.Guid roleId, string culture);

        /// <summary>
        /// A role with privileges and group and user settings.
        /// </summary>
        [OperationContract]
        void UpdateRoleSetting(ZenvoNor.Model.Role role, ZenvoNor.Model.Privilege[] privilegeList, ZenvoNor.UniversalConnector.RoleSetting[] groupRoleSettings, ZenvoNor.UniversalConnector.RoleSetting[] userRoleSettings);

        /// <summary>
        /// Roles available to a user.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleSetting[] EnumerateAvailableRole(System.Guid userAccountId, string culture);

        /// <summary>
        /// Users available to a role.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleSetting[] EnumerateAvailableUser(System.Guid roleId, string culture);

        /// <summary>
        /// User groups available to a role.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.UserGroup[] EnumerateAvailableUserGroup(System.Guid roleId, string culture);

        /// <summary>
        /// Takes privilege keywords and returns bool.
        /// </summary>
        [OperationContract]
        bool CheckOperationAuthority(ZenvoNor.UniversalConnector.PrivilegeKeyword[] keywordList);

        /// <summary>
        /// VM summaries of a target.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.VMSummary[] EnumerateVMSummary(ZenvoNor.ElementType type, System.Guid targetId);

        /// <summary>
        /// Group nodes by element type.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateAvailableGroupNode(ZenvoNor.ElementType type);

        /// <summary>
        /// A host count, tag, service profile and profile id.
        /// </summary>
        [OperationContract]
        string CreateVMWithProfile(System.Guid groupId, ZenvoNor.Model.ServerDefinition host, int hostCount, string tag, ZenvoNor.Model.ServiceProfile serviceProfile, System.Guid machineProfileId);

        /// <summary>
        /// Sixteen arguments, adding OS, image, network, file upload and ticket parameters to
        /// CreateVMWithProfile.
        /// </summary>
        [OperationContract]
        string CreateEmptyVMWithProfile(System.Guid groupId, ZenvoNor.Model.ServerDefinition host, int hostCount, string tag, bool isManual, int osCodeNumber, ZenvoNor.Model.DatastoreFile[] imageFiles, ZenvoNor.Model.ServiceProfile serviceProfile, System.Guid machineProfileId, System.Guid templeteId, ZenvoNor.Model.NetworkProfile[] networkProfiles, ZenvoNor.Model.CustomProfile customProfile, ZenvoNor.Model.DirectoryContents dirContents, ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType extension, string fileUploadTicket);

        /// <summary>
        /// Profile per MachineDetail.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.MachineDetail, ZenvoNor.Model.MachineProfile> EnumerateVMResourceInfo(ZenvoNor.ElementType type, System.Guid targetId);

        /// <summary>
        /// Summary per MachineDetail.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.MachineDetail, ZenvoNor.Model.MachineSummary> EnumerateVMPerformanceInfo(ZenvoNor.ElementType type, System.Guid targetId);

        /// <summary>
        /// Summary of one VM.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.VMSummary GetVMSummary(System.Guid machineId);

        /// <summary>
        /// Profiles available to a group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.MachineProfile[] EnumerateAvailableMachineProfile(System.Guid groupId);

        /// <summary>
        /// Organization group of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerGroup GetOrganizationGroup(System.Guid groupId);

        /// <summary>
        /// Service profile of a model.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServiceProfile GetServiceProfile(ZenvoNor.Model.ServerDefinition model);

        /// <summary>
        /// Create one service profile.
        /// </summary>
        [OperationContract]
        void CreateServiceProfile(ZenvoNor.Model.ServiceProfile model);

        /// <summary>
        /// Update one service profile.
        /// </summary>
        [OperationContract]
        void UpdateServiceProfile(ZenvoNor.Model.ServiceProfile model);

        /// <summary>
        /// Delete one service profile.
        /// </summary>
        [OperationContract]
        void DeleteServiceProfile(ZenvoNor.Model.ServiceProfile model);

        /// <summary>
        /// Counts per Guid by managed status.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, int> GetSmartGroupMachineCountByManagedStatus(System.Guid[] smartGroupIds, ZenvoNor.ManagedStatus managedStatus);

        /// <summary>
        /// Counts per Guid by machine type and optional running status.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, int> GetSmartGroupMachineCountByMachineType(System.Guid[] smartGroupIds, ZenvoNor.MachineType machineType, System.Nullable<ZenvoNor.RunningStatus> runningStatus);

        /// <summary>
        /// Condition of one smart group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.SmartGroupCondition GetSmartGroupCondition(System.Guid smartGroupId);

        /// <summary>
        /// Smart groups at a path.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.SmartGroupDetail[] EnumerateSmartGroup(string groupPath);

        /// <summary>
        /// Guids for a path.
        /// </summary>
        [OperationContract]
        System.Guid[] GetTargetGroup(string groupPath);

        /// <summary>
        /// Creates under a parent with a condition.
        /// </summary>
        [OperationContract]
        void CreateSmartGroup(System.Guid parentGroupId, ZenvoNor.Model.PhysicalGroup smartGroup, ZenvoNor.Model.SmartGroupCondition smartGroupCondition);

        /// <summary>
        /// Same arguments as create.
        /// </summary>
        [OperationContract]
        void UpdateSmartGroup(System.Guid parentGroupId, ZenvoNor.Model.PhysicalGroup smartGroup, ZenvoNor.Model.SmartGroupCondition smartGroupCondition);

        /// <summary>
        /// Delete by id.
        /// </summary>
        [OperationContract]
        void DeleteSmartGroup(System.Guid smartGroupId);

        /// <summary>
        /// Batch copy.
        /// </summary>
        [OperationContract]
        void CopySmartGroup(System.Guid[] smartGroupIds);

        /// <summary>
        /// Path form with join, target, formula and values strings.
        /// </summary>
        [OperationContract]
        void CreateSmartGroupEx(string smartGroupPath, string join, string target, string formula, string[] values);

        /// <summary>
        /// Path form with an isLump flag.
        /// </summary>
        [OperationContract]
        void DeleteSmartGroupEx(string groupPath, bool isLump);

        /// <summary>
        /// From a file name into a path.
        /// </summary>
        [OperationContract]
        void ImportSmartGroup(string fileName, string groupPath);

        /// <summary>
        /// From a path into a file name.
        /// </summary>
        [OperationContract]
        void ExportSmartGroup(string fileName, string groupPath);

        /// <summary>
        /// Snapshot for several machines. The WithInfo form adds the info dictionary.
        /// </summary>
        [OperationContract]
        string CreateSnapshot(System.Guid[] machineIds, ZenvoNor.Model.Snapshot snapshot);

        /// <summary>
        /// Adds the info dictionary.
        /// </summary>
        [OperationContract]
        string CreateSnapshotWithInfo(System.Guid[] machineIds, ZenvoNor.Model.Snapshot snapshot, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// One snapshot by machine and name.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Snapshot QuerySnapshot(System.Guid machineId, string snapshotName);

        /// <summary>
        /// Snapshots of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Snapshot[] EnumerateSnapshotByMachineId(System.Guid machineId);

        /// <summary>
        /// Renames by old name with a new snapshot object.
        /// </summary>
        [OperationContract]
        string UpdateSnapshot(System.Guid machineId, string oldSnapshotName, ZenvoNor.Model.Snapshot newSnapshot);

        /// <summary>
        /// Deletes by names.
        /// </summary>
        [OperationContract]
        string DeleteSnapshot(System.Guid machineId, string[] snapshotNameList);

        /// <summary>
        /// Reverts by name; the WithInfo form follows.
        /// </summary>
        [OperationContract]
        string RevertToSnapshot(System.Guid machineId, string snapshotName);

        /// <summary>
        /// Adds the info dictionary.
        /// </summary>
        [OperationContract]
        string RevertToSnapshotWithInfo(System.Guid machineId, string snapshotName, System.Collections.Generic.Dictionary<string, int> info);

        /// <summary>
        /// Image for a software, with a partition, VM server, master VM and isDefault.
        /// </summary>
        [OperationContract]
        string AddImage(System.Guid softwareId, ZenvoNor.Model.ScenarioImage scenarioImage, System.Guid diskPartitionId, System.Guid vmsMachineId, System.Guid masterVmId, bool isDefault);

        /// <summary>
        /// Deletes images of a software.
        /// </summary>
        [OperationContract]
        string DeleteImage(System.Guid softwareId, System.Guid[] scenarioImageIds);

        /// <summary>
        /// One image by id.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ScenarioImage QueryScenarioImage(System.Guid scenarioImageId);

        /// <summary>
        /// Maps image to int for a software.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ScenarioImage, int> EnumerateScenarioImageOfTemplate(System.Guid softwareId);

        /// <summary>
        /// Sets a software's default image.
        /// </summary>
        [OperationContract]
        void ChangeDefaultImage(System.Guid softwareId, System.Guid scenarioImageId);

        /// <summary>
        /// Update with isUpdateRootPassword.
        /// </summary>
        [OperationContract]
        void UpdateImage(ZenvoNor.Model.ScenarioImage scenarioImage, bool isUpdateRootPassword);

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ScenarioImageCollection EnumerateBackupImage();

        /// <summary>
        /// Writes one backup image.
        /// </summary>
        [OperationContract]
        void UpdateBackupImage(ZenvoNor.Model.ScenarioImage scenarioImage);

        /// <summary>
        /// Sets a BackupImageType.
        /// </summary>
        [OperationContract]
        void SetBackupImageType(ZenvoNor.BackupImageType type);

        /// <summary>
        /// History of one machine, with allFlag.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DeployHistory[] EnumerateDeployHistoryByMachineId(System.Guid machineId, bool allFlag);

        /// <summary>
        /// Deletes history of targets.
        /// </summary>
        [OperationContract]
        void DeleteDeployHistory(ZenvoNor.ElementType targetType, System.Guid[] targetIds);

        /// <summary>
        /// All software details.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetail();

        /// <summary>
        /// Installed software per Guid key for a VM server.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.InstalledSoftware[]> EnumerateVMMachineInstalledSoftwareByVMServerId(System.Guid vmsMachineId);

        /// <summary>
        /// Installed software per Guid key for machine ids.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.InstalledSoftware[]> EnumerateInstalledSoftwareByMachineIds(System.Guid[] machineIds);

        /// <summary>
        /// Software details of one partition.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByDiskPartitionId(System.Guid diskPartitionId);

        /// <summary>
        /// Templates of one VM server.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateAvailableTemplateByVMServerId(System.Guid vmserverId);

        /// <summary>
        /// Templates of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateAvailableTemplateByGroupId(System.Guid groupId);

        /// <summary>
        /// Options for a target, software and point.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail EnumerateCommandOptions(System.Guid targetId, System.Guid softwareId, ZenvoNor.ScenarioPoint scenarioPoint);

        /// <summary>
        /// Writes options for a target.
        /// </summary>
        [OperationContract]
        void UpdateCommandOptions(System.Guid targetId, ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail softwareCommandOptionDetail);

        /// <summary>
        /// Options per Guid key.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail> EnumerateOptionBySoftwareIds(System.Guid[] softwareIds);

        /// <summary>
        /// Permission for a target, software and point.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DeployFilePermission GetFilePermission(System.Guid targetId, System.Guid softwareId, ZenvoNor.ScenarioPoint scenarioPoint);

        /// <summary>
        /// Writes permissions.
        /// </summary>
        [OperationContract]
        void UpdateFilePermission(ZenvoNor.Model.DeployFilePermission[] deployFilePermissionList);

        /// <summary>
        /// Sets a PermissionMode.
        /// </summary>
        [OperationContract]
        void SetPermissionMode(ZenvoNor.PermissionMode permissionMode);

        /// <summary>
        /// Settings per Guid key for machines and a point.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.ScenarioSetting> EnumerateBackupRestoreSettingByMachineIds(System.Guid[] machineIds, ZenvoNor.ScenarioPoint scenarioPoint);

        /// <summary>
        /// Path strings of a target.
        /// </summary>
        [OperationContract]
        string[] EnumerateSysPrepFilePath(ZenvoNor.ElementType type, System.Guid targetId);

        /// <summary>
        /// Assignments of one software.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ScenarioAssignment[] EnumerateScenarioAssignment(System.Guid targetSoftwareId);

        /// <summary>
        /// Takes an array of relations.
        /// </summary>
        [OperationContract]
        void ReleaseSoftware(ZenvoNor.Model.ScenarioRelation[] targetRelationList);

        /// <summary>
        /// Takes an export spec.
        /// </summary>
        [OperationContract]
        string ExportTemplate(ZenvoNor.UniversalConnector.ExportTemplateSpec spec);

        /// <summary>
        /// Takes an import spec.
        /// </summary>
        [OperationContract]
        string ImportTemplate(ZenvoNor.UniversalConnector.ImportTemplateSpec spec);

        /// <summary>
        /// Ports of one array.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DevicePort[] EnumerateDevicePortByDiskArrayId(System.Guid diskArrayId);

        /// <summary>
        /// Controllers of one array.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskController[] EnumerateDiskControllerByDiskArrayId(System.Guid diskArrayId);

        /// <summary>
        /// Paths of an array object.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskArrayPath[] GetArrayPath(ZenvoNor.Model.DiskArray array);

        /// <summary>
        /// Paths of a machine object.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskArrayPath[] GetMachinePath(ZenvoNor.Model.Machine machine);

        /// <summary>
        /// Array, controller and a part.
        /// </summary>
        [OperationContract]
        string SetHba(System.Guid diskArrayId, System.Guid diskcontrollerId, ZenvoNor.Model.Parts parts);

        /// <summary>
        /// Same arguments as SetHba.
        /// </summary>
        [OperationContract]
        string ReleaseHba(System.Guid diskArrayId, System.Guid diskcontrollerId, ZenvoNor.Model.Parts parts);

        /// <summary>
        /// Pools of one group.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.DatastoreDetail[] EnumerateStoragePool(System.Guid groupId);

        /// <summary>
        /// Volumes per StorageProfile for an array, pool and tags.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.StorageProfile, ZenvoNor.Model.DiskVolume[]> EnumerateStoragePoolByDiskArrayId(System.Guid diskArrayId, string poolId, string[] storagePoolTags);

        /// <summary>
        /// Adds a string-to-object option map.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.StorageProfile, ZenvoNor.Model.DiskVolume[]> EnumerateStoragePoolByDiskArrayIdEx(System.Guid diskArrayId, string poolId, string[] storagePoolTags, System.Collections.Generic.Dictionary<string, object> option);

        /// <summary>
        /// Detail for a VM server and a datastore.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.DatastoreDetail QueryDatastoreDetail(System.Guid vmsMachineId, System.Guid datastoreId);

        /// <summary>
        /// Writes one detail.
        /// </summary>
        [OperationContract]
        void UpdateDatastoreDetail(ZenvoNor.UniversalConnector.DatastoreDetail datastoreDetail);

        /// <summary>
        /// Details of one VM server.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.DatastoreDetail[] EnumerateDatastoreDetailByVMServerMachineId(System.Guid vmsMachineId);

        /// <summary>
        /// Array of a volume object.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskArray GetDiskArrayOfDiskVolume(ZenvoNor.Model.DiskVolume diskVolume);

        /// <summary>
        /// Array of one controller.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskArray GetDiskArrayByDiskControllerId(System.Guid diskControllerIdentifier);

        /// <summary>
        /// Creates under a manager.
        /// </summary>
        [OperationContract]
        string CreateDiskArray(ZenvoNor.Model.DiskArray diskArray, System.Guid managerId);

        /// <summary>
        /// Update with updatePassword.
        /// </summary>
        [OperationContract]
        string UpdateDiskArray(ZenvoNor.Model.DiskArray diskArray, bool updatePassword);

        /// <summary>
        /// Batch delete.
        /// </summary>
        [OperationContract]
        string DeleteDiskArray(System.Guid[] diskArrayIds);

        /// <summary>
        /// Controllers of one machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskControllerCollection EnumerateDiskControllerByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Controllers of one part.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskControllerCollection EnumerateDiskControllerByPartsId(System.Guid partsIdentifier);

        /// <summary>
        /// Partitions of a host definition.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByServerDefinitionId(System.Guid serverDefinitionIdentifier);

        /// <summary>
        /// Partitions of a volume.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByDiskVolumeId(System.Guid diskVolumeIdentifier);

        /// <summary>
        /// Partitions of a machine.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByMachineId(System.Guid machineIdentifier);

        /// <summary>
        /// Partitions of a VM, with rdmToLun.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByVirtualMachineId(System.Guid machineIdentifier, bool rdmToLun);

        /// <summary>
        /// Disk settings of a host and model.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.HostDiskInformation[] EnumerateHostDiskSetting(System.Guid hostIdentifier, System.Guid modelIdentifier);

        /// <summary>
        /// Writes a host's disk settings.
        /// </summary>
        [OperationContract]
        void UpdateHostDiskSetting(System.Guid hostIdentifier, ZenvoNor.UniversalConnector.HostDiskInformation[] hostDiskInformationList);

        /// <summary>
        /// Host definitions of a volume.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ServerDefinitionCollection EnumerateHostByDiskVolumeId(System.Guid diskVolumeIdentifier);

        /// <summary>
        /// Parts of one type.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Parts[] EnumeratePartsByType(ZenvoNor.PartsType type);

        /// <summary>
        /// Takes an array of parts.
        /// </summary>
        [OperationContract]
        string CreateParts(ZenvoNor.Model.Parts[] parts);

        /// <summary>
        /// Creates a pool for a group and resource group and returns a pool-to-group map.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> CreateResourcePool(System.Guid groupId, ZenvoNor.Model.ResourcePoolCompound resourcePoolCompound, System.Guid resourceGroupId);

        /// <summary>
        /// Batch delete.
        /// </summary>
        [OperationContract]
        void DeleteResourcePool(System.Guid[] resourcePoolCompoundIdList);

        /// <summary>
        /// Update returning the same map shape.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> UpdateResourcePool(ZenvoNor.Model.ResourcePoolCompound resourcePoolCompound, System.Guid resourceGroupId);

        /// <summary>
        /// Same map shape for one id.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> GetResourcePool(System.Guid id);

        /// <summary>
        /// Summary with fullMode.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.ResourcePoolSummary GetResourcePoolSummary(System.Guid id, bool fullMode);

        /// <summary>
        /// Estimates per pool for a group.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.EstimatedAllocation[]> EnumerateResourcePoolwithEstimated(System.Guid groupId);

        /// <summary>
        /// Available pools with isCategoryCreate.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ResourcePoolCompound[] EnumerateAvailableResourcePool(System.Guid groupId, bool isCategoryCreate);

        /// <summary>
        /// Assignable pools of a group.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ResourcePoolCompound[] EnumerateAssignAvailableResourcePool(System.Guid groupId);

        /// <summary>
        /// LUN summaries of a target.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.LunSummary[] EnumerateLunSummary(System.Guid targetId);

        /// <summary>
        /// LUN settings of a target.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.LunSetting[] EnumerateLunSetting(System.Guid targetId);

        /// <summary>
        /// RDM LUN settings of a target.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.LunSetting[] EnumerateAvailableRdmLunSetting(System.Guid targetId);

        /// <summary>
        /// Writes and returns one LUN setting.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.LunSetting UpdateLunSetting(ZenvoNor.Model.LunSetting lunSetting);

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.ResourcePoolCompoundCollection EnumerateResourcePoolCompound();

        /// <summary>
        /// Thresholds per ResourceType.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.ResourceType, ZenvoNor.ResourceSummaryThreshold> GetResourceSummaryThreshold(System.Guid targetId);

        /// <summary>
        /// Same shape as GetResourceSummaryThreshold.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.ResourceType, ZenvoNor.ResourceSummaryThreshold> GetResourcePoolMonitorSetting(System.Guid targetId);

        /// <summary>
        /// Writes the threshold map for a target.
        /// </summary>
        [OperationContract]
        void SetResourcePoolMonitorSetting(System.Guid targetId, System.Collections.Generic.Dictionary<ZenvoNor.ResourceType, ZenvoNor.ResourceSummaryThreshold> settings);

        /// <summary>
        /// Pool-to-group map by pool name.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> GetResourcePoolByName(string resourcePoolName);

        /// <summary>
        /// Sub pools of a parent.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> EnumerateSubResourcePool(System.Guid parentId);

        /// <summary>
        /// Creates a sub pool under a parent.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> CreateSubResourcePool(System.Guid parentId, ZenvoNor.Model.ResourcePoolCompound subResourcePoolCompound, System.Guid targetGroupId);

        /// <summary>
        /// One sub pool by id.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> GetSubResourcePool(System.Guid subResourcePoolCompound);

        /// <summary>
        /// Updates a sub pool.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> UpdateSubResourcePool(ZenvoNor.Model.ResourcePoolCompound subResourcePoolCompound, System.Guid targetGroupId);

        /// <summary>
        /// Pool-to-group map for one id.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> GetResourcePoolMaxAllocatable(System.Guid rpcId);

        /// <summary>
        /// Privilege-to-bool map for a role.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.Privilege, bool> EnumeratePrivilege(System.Guid roleId, string culture);

        /// <summary>
        /// Privilege-to-bool map for a RoleType.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<ZenvoNor.Model.Privilege, bool> EnumerateInitPrivilege(ZenvoNor.RoleType type, string culture);

        /// <summary>
        /// A role with privileges.
        /// </summary>
        [OperationContract]
        void CreateRole(ZenvoNor.Model.Role role, ZenvoNor.Model.Privilege[] privilegeList);

        /// <summary>
        /// Batch delete.
        /// </summary>
        [OperationContract]
        void DeleteRole(System.Guid[] roleIdList);

        /// <summary>
        /// A role with privileges.
        /// </summary>
        [OperationContract]
        void UpdateRole(ZenvoNor.Model.Role role, ZenvoNor.Model.Privilege[] privilegeList);

        /// <summary>
        /// A role id with a culture.
        /// </summary>
        [OperationContract]
        void CopyRole(System.Guid roleId, string culture);

        /// <summary>
        /// One role by id and culture.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Role QueryRole(System.Guid roleId, string culture);

        /// <summary>
        /// All roles, by culture.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Role[] EnumerateRole(string culture);

        /// <summary>
        /// Roles of one type.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Role[] EnumerateRoleByType(ZenvoNor.RoleType type, string culture);

        /// <summary>
        /// Takes a culture.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Role[] EnumerateInitRole(string culture);

        /// <summary>
        /// Roles of a user.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.Role[] EnumerateRoleByUserId(System.Guid userId, string culture);

        /// <summary>
        /// A user with one role id.
        /// </summary>
        [OperationContract]
        void CreateUserAccount(ZenvoNor.Model.UserAccount user, System.Guid roleId);

        /// <summary>
        /// Delete by id.
        /// </summary>
        [OperationContract]
        void DeleteUserAccount(System.Guid userId);

        /// <summary>
        /// All user accounts.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.UserAccountCollection EnumerateUserAccount();

        /// <summary>
        /// User name and password; returns a string.
        /// </summary>
        [OperationContract]
        string ReflectLDAPUserInformation(string userName, string password);

        /// <summary>
        /// Takes no argument.
        /// </summary>
        [OperationContract]
        ZenvoNor.DataAccess.ViewType[] GetViewAccessAuthority();

        /// <summary>
        /// Settings of a resource, by type and culture.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleSetting[] EnumerateRoleSettingByResourceId(System.Guid resourceId, ZenvoNor.ElementType resourceType, string culture);

        /// <summary>
        /// Settings of a user, by culture.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleSetting[] EnumerateRoleSettingByUserId(System.Guid userId, string culture);

        /// <summary>
        /// Setting for a user and location.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.RoleSetting GetRoleSetting(System.Guid userId, System.Guid locationId);

        /// <summary>
        /// Adds one relation.
        /// </summary>
        [OperationContract]
        void AddRoleToResource(ZenvoNor.Model.RoleRelation relation);

        /// <summary>
        /// Releases several relations.
        /// </summary>
        [OperationContract]
        void ReleaseRoleFromResource(ZenvoNor.Model.RoleRelation[] relationList);

        /// <summary>
        /// Changes a relation's role.
        /// </summary>
        [OperationContract]
        void ChangeRoleToResource(ZenvoNor.Model.RoleRelation relation, System.Guid roleId);

        /// <summary>
        /// Returns bool for one machine.
        /// </summary>
        [OperationContract]
        bool CheckScreenAuthority(System.Guid machineId);

        /// <summary>
        /// Takes user ids.
        /// </summary>
        [OperationContract]
        void UpdateUserAccountStatus(System.Guid[] userIds);

        /// <summary>
        /// All user groups.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.UserGroup[] EnumerateUserGroup();

        /// <summary>
        /// Batch delete.
        /// </summary>
        [OperationContract]
        void DeleteUserGroup(System.Guid[] userGroupIds);

        /// <summary>
        /// One user group, by culture.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.UserGroup QueryUserGroup(System.Guid userGroupId, string culture);

        /// <summary>
        /// A group with group and role ids.
        /// </summary>
        [OperationContract]
        void CreateUserGroup(ZenvoNor.UniversalConnector.UserGroup userGroup, System.Guid[] userGroupIds, System.Guid[] roleIds);

        /// <summary>
        /// Same arguments as create.
        /// </summary>
        [OperationContract]
        void UpdateUserGroup(ZenvoNor.UniversalConnector.UserGroup userGroup, System.Guid[] userGroupIds, System.Guid[] roleIds);

        /// <summary>
        /// Groups of a user.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.UserGroup[] EnumerateUserGroupByUserAccountId(System.Guid userAccountId, string culture);

        /// <summary>
        /// Groups available to a user.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.UserGroup[] EnumerateAvailableUserGroupByUserAccountId(System.Guid userAccountId);

        /// <summary>
        /// Adds a user to groups.
        /// </summary>
        [OperationContract]
        void AddUserAccountToUserGroups(System.Guid userAccountId, System.Guid[] userGroupIdList);

        /// <summary>
        /// Removes a user from groups.
        /// </summary>
        [OperationContract]
        void ReleaseUserAccountFromUserGroups(System.Guid userAccountId, System.Guid[] userGroupIdList);

        /// <summary>
        /// User id with group ids.
        /// </summary>
        [OperationContract]
        void AddRoleToUserGroups(System.Guid userAccountId, System.Guid[] userGroupIdList);

        /// <summary>
        /// Adds a role to users.
        /// </summary>
        [OperationContract]
        void AddRoleToUserAccounts(System.Guid roleId, System.Guid[] userIdList);

        /// <summary>
        /// Releases a role from groups.
        /// </summary>
        [OperationContract]
        void ReleaseRoleFromUserGroups(System.Guid roleId, System.Guid[] userGroupIdList);

        /// <summary>
        /// Releases a role from users.
        /// </summary>
        [OperationContract]
        void ReleaseRoleFromUserAccounts(System.Guid roleId, System.Guid[] userIdList);

        /// <summary>
        /// Groups of a role, by culture.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.UserGroup[] EnumerateUserGroupByRoleId(System.Guid roleId, string culture);

        /// <summary>
        /// Groups available to a role.
        /// </summary>
        [OperationContract]
        ZenvoNor.UniversalConnector.UserGroup[] EnumerateAvailableUserGroupByRoleId(System.Guid roleId);

        /// <summary>
        /// Users of a role.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.UserAccountCollection EnumerateUserAccountByRoleId(System.Guid roleId);

        /// <summary>
        /// Users available to a role.
        /// </summary>
        [OperationContract]
        ZenvoNor.Model.UserAccountCollection EnumerateAvailableUserAccountByRoleId(System.Guid roleId);

        /// <summary>
        /// A user with group and role ids.
        /// </summary>
        [OperationContract]
        void CreateUserAccountSetting(ZenvoNor.Model.UserAccount user, System.Guid[] groupIds, System.Guid[] roleIds);
    }
}
