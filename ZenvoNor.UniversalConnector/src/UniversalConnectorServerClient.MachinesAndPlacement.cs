/*
 * A client-side proxy for a remote service: each method shown takes its arguments, passes them in
 * the same order to the matching operation on the channel from the ClientBase base class, and
 * returns whatever that call returns. The operations cover restriction groups, placement rules and
 * home positions, virtual machine creation, import and export, hardware and sensor data,
 * management servers, accounts and log history. No method checks its arguments, catches exceptions
 * or keeps state of its own, so nulls, empty arrays and out-of-range numbers reach the service
 * unchanged. Any fault, timeout or communication error from the channel reaches the caller
 * unchanged. Because the methods only relay, any needed call order between them is left to the
 * caller and to the service.
 */
using Caltetix.UniversalConnectorService;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.ServiceModel;
using System.Reflection.Emit;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using ZenvoNor.UniversalConnector;
using ZenvoNor;
using MireZa.Alert;
using MireZa.Performance;

public partial class UniversalConnectorServerClient : System.ServiceModel.ClientBase<IUniversalConnectorServer>, IUniversalConnectorServer {
    
    /// <summary>
    /// Looks up server definitions for one restriction group through the service; the returned
    /// array comes straight from the channel, so whether an unknown id yields an empty array, null
    /// or a fault is decided remotely.
    /// </summary>
    public ZenvoNor.Model.ServerDefinition[] EnumerateServerDefinitionByRestrictionGroup(System.Guid groupId) {
        return base.Channel.EnumerateServerDefinitionByRestrictionGroup(groupId);
    }
    
    /// <summary>
    /// Passes id, parent id, name and the member array to the service in one call; the members
    /// array is forwarded as given, so null or duplicate entries are not filtered here.
    /// </summary>
    public object SetRestrictionGroup(System.Guid id, System.Guid parentId, string name, System.Guid[] members) {
        return base.Channel.SetRestrictionGroup(id, parentId, name, members);
    }
    
    /// <summary>
    /// Returns the service's result typed only as object, so callers must know the runtime type the
    /// service sends before casting it.
    /// </summary>
    public object DeleteRestrictionGroup(System.Guid id) {
        return base.Channel.DeleteRestrictionGroup(id);
    }
    
    /// <summary>
    /// The result maps Guid keys to a restriction type; because it is a Dictionary, each Guid can
    /// appear only once in it. The restrictionGroups array is forwarded unchanged alongside the
    /// group id.
    /// </summary>
    public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.RestrictionType> SelectRestrictionGroupWithVMRelation(System.Guid groupId, ZenvoNor.Model.RestrictionGroup[] restrictionGroups) {
        return base.Channel.SelectRestrictionGroupWithVMRelation(groupId, restrictionGroups);
    }
    
    /// <summary>
    /// Sends a whole PlacementRestriction object rather than separate fields; changes the caller
    /// makes to that object after this returns are not seen by the call already made.
    /// </summary>
    public object SetPlacementRestriction(ZenvoNor.Model.PlacementRestriction restriction) {
        return base.Channel.SetPlacementRestriction(restriction);
    }
    
    /// <summary>
    /// Takes an array of ids so several restrictions go in one round trip; an empty or null array
    /// is forwarded without a local check.
    /// </summary>
    public object DeletePlacementRestriction(System.Guid[] placementRestrictionIds) {
        return base.Channel.DeletePlacementRestriction(placementRestrictionIds);
    }

    /// <summary>
    /// Unlike the id-array delete above, this one picks restrictions by group and target pair,
    /// letting callers remove one without first knowing its restriction id.
    /// </summary>
    public object DeletePlacementRestrictionByGroupId(System.Guid groupId, System.Guid targetId) {
        return base.Channel.DeletePlacementRestrictionByGroupId(groupId, targetId);
    }

    /// <summary>
    /// The keyword argument ties this home position to a name that ShowHomePosition,
    /// DeleteHomePosition and ApplyHomePosition also take, so the same string must be passed to
    /// them to reach the same entry.
    /// </summary>
    public object SetHomePosition(System.Guid groupId, System.Guid sourceId, System.Guid targetId, string keyword) {
        return base.Channel.SetHomePosition(groupId, sourceId, targetId, keyword);
    }

    /// <summary>
    /// The result is keyed by ServerDefinition objects, so a lookup with a separately built
    /// instance finds an entry only if that type's Equals and GetHashCode treat the two as equal;
    /// iterating the pairs avoids that dependence.
    /// </summary>
    public System.Collections.Generic.Dictionary<ZenvoNor.Model.ServerDefinition, ZenvoNor.Model.ServerDefinition> ShowHomePosition(System.Guid groupId, string keyword) {
        return base.Channel.ShowHomePosition(groupId, keyword);
    }
    
    /// <summary>
    /// Returns the keyword strings known for a group, which are the values the keyword parameter of
    /// the neighbouring home position calls can take.
    /// </summary>
    public string[] ShowHomePositionKeys(System.Guid groupId) {
        return base.Channel.ShowHomePositionKeys(groupId);
    }
    
    public object DeleteHomePosition(System.Guid groupId, System.Guid hostId, string keyword) {
        return base.Channel.DeleteHomePosition(groupId, hostId, keyword);
    }
    
    /// <summary>
    /// Returns a string result from the service rather than throwing for every outcome, so callers
    /// need to inspect that string as well as catch exceptions.
    /// </summary>
    public string ApplyHomePosition(System.Guid groupId, System.Guid targetId, string keyword) {
        return base.Channel.ApplyHomePosition(groupId, targetId, keyword);
    }
    
    /// <summary>
    /// Both paths are plain strings forwarded as is; their format and separators are interpreted
    /// only by the service.
    /// </summary>
    public System.Guid[] EnumerateMachineIdBySmartGroupPath(string groupPath, string smartGroupPath) {
        return base.Channel.EnumerateMachineIdBySmartGroupPath(groupPath, smartGroupPath);
    }
    
    /// <summary>
    /// The resource pool id is passed second, after the group id, matching the order the channel
    /// operation expects.
    /// </summary>
    public ZenvoNor.Model.MachineProfile[] EnumerateNamedMachineProfileWithEstimated(System.Guid groupId, System.Guid resourcePooolId) {
        return base.Channel.EnumerateNamedMachineProfileWithEstimated(groupId, resourcePooolId);
    }
    
    /// <summary>
    /// Accepts several group ids in one call, unlike EnumerateHostDetailByGroupId below, which
    /// takes a single id; both return a dictionary keyed by ServerDefinition with the same key
    /// equality caveat as ShowHomePosition.
    /// </summary>
    public System.Collections.Generic.Dictionary<ZenvoNor.Model.ServerDefinition, ZenvoNor.Model.MachineDetail> EnumerateHostDetailAndMonitoringIp(System.Guid[] groupIdList) {
        return base.Channel.EnumerateHostDetailAndMonitoringIp(groupIdList);
    }
    
    public System.Collections.Generic.Dictionary<ZenvoNor.Model.ServerDefinition, ZenvoNor.Model.MachineDetail> EnumerateHostDetailByGroupId(System.Guid groupIdentifier) {
        return base.Channel.EnumerateHostDetailByGroupId(groupIdentifier);
    }
    
    /// <summary>
    /// Returns one Parts array per machine Guid; a Dictionary holds at most one entry per key, so
    /// duplicate ids in machineIds cannot produce duplicate entries.
    /// </summary>
    public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.Parts[]> EnumeratePartsByMachineIds(System.Guid[] machineIds) {
        return base.Channel.EnumeratePartsByMachineIds(machineIds);
    }
    
    public ZenvoNor.DeviceSlotInformation[] EnumerateDeviceSlots(System.Guid machineId) {
        return base.Channel.EnumerateDeviceSlots(machineId);
    }
    
    /// <summary>
    /// The count is forwarded with no range check, so zero or a negative number reaches the service
    /// and its handling of those values decides the outcome.
    /// </summary>
    public string CreateVirtualMachineWithCount(string vmName, System.Guid serverGroupIdentifier, System.Guid machineVmsIdentifier, System.Guid vmfsIdentifier, int count) {
        return base.Channel.CreateVirtualMachineWithCount(vmName, serverGroupIdentifier, machineVmsIdentifier, vmfsIdentifier, count);
    }
    
    /// <summary>
    /// Eight arguments are relayed in declared order; mixing up the several Guid parameters would
    /// not fail to compile, so call sites must keep the order exactly.
    /// </summary>
    public string CreateEmptyMachineToGroup(ZenvoNor.Model.Machine vm, System.Guid serverGroupId, System.Guid machineVmsId, System.Guid vmfsId, System.Guid[] serverDefinitionIds, System.Guid resourcePoolId, int osNameCode, ZenvoNor.Model.DatastoreFile[] imageFiles) {
        return base.Channel.CreateEmptyMachineToGroup(vm, serverGroupId, machineVmsId, vmfsId, serverDefinitionIds, resourcePoolId, osNameCode, imageFiles);
    }
    
    public string CreateEmptyVirtualMachine(ZenvoNor.Model.Machine vm, System.Guid vmsId, ZenvoNor.Model.MachineProfile profile, int osCode) {
        return base.Channel.CreateEmptyVirtualMachine(vm, vmsId, profile, osCode);
    }

    /// <summary>
    /// Returns nothing, so the only sign of failure visible here is an exception from the channel
    /// call.
    /// </summary>
    public void ReadHardwarePartsStatus(System.Guid machineId) {
        base.Channel.ReadHardwarePartsStatus(machineId);
    }

    /// <summary>
    /// Returns one MachineProcessor per machine Guid, keyed the same way as the input ids.
    /// </summary>
    public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.UniversalConnector.MachineProcessor> GetMachinesSocketInfo(System.Guid[] machineIds) {
        return base.Channel.GetMachinesSocketInfo(machineIds);
    }

    public ZenvoNor.Model.VirtualMachineFormat[] GetVirtualMachineFormatByMachineId(System.Guid machineId) {
        return base.Channel.GetVirtualMachineFormatByMachineId(machineId);
    }
    
    public ZenvoNor.Model.VirtualMachineFormat[] GetVirtualMachineFormatForAllocateByMachineId(System.Guid machineId) {
        return base.Channel.GetVirtualMachineFormatForAllocateByMachineId(machineId);
    }
    
    /// <summary>
    /// Returns a single format for one extension type, whereas the neighbouring methods return
    /// arrays for a machine or a group.
    /// </summary>
    public ZenvoNor.Model.VirtualMachineFormat GetVirtualMachineFormatByType(ZenvoNor.FileExtensionType type) {
        return base.Channel.GetVirtualMachineFormatByType(type);
    }

    public ZenvoNor.Model.VirtualMachineFormat[] GetVirtualMachineFormatByGroup(ZenvoNor.Model.ServerGroup serverGroup, System.Guid resourcePoolId) {
        return base.Channel.GetVirtualMachineFormatByGroup(serverGroup, resourcePoolId);
    }

    /// <summary>
    /// Like GetVirtualMachineFormatByGroup but through the separate allocate operation; the
    /// ServerGroup object is sent whole along with the pool id.
    /// </summary>
    public ZenvoNor.Model.VirtualMachineFormat[] GetVirtualMachineFormatForAllocateByGroup(ZenvoNor.Model.ServerGroup serverGroup, System.Guid resourcePoolId) {
        return base.Channel.GetVirtualMachineFormatForAllocateByGroup(serverGroup, resourcePoolId);
    }

    /// <summary>
    /// Builds a machine profile from file contents on the service side; the type argument tells the
    /// service how to read those contents.
    /// </summary>
    public ZenvoNor.Model.MachineProfile ConvertToMachineProfileFromFile(ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType type) {
        return base.Channel.ConvertToMachineProfileFromFile(fileContents, type);
    }
    
    /// <summary>
    /// The import methods below take a fileUploadTicket string and ExportVirtualMachine takes a
    /// fileDownloadTicket string; this client does not obtain or attach a ticket by itself, so the
    /// caller must pass one along.
    /// </summary>
    public string GetTicketForFileTransfer() {
        return base.Channel.GetTicketForFileTransfer();
    }
    
    /// <summary>
    /// Takes both directory and file contents plus a profile and ticket; none are validated here,
    /// so a missing ticket is only detected, if at all, by the service.
    /// </summary>
    public string ImportVirtualMachine(ZenvoNor.Model.Machine vm, System.Guid vmServerMachineId, ZenvoNor.Model.DirectoryContents dirContents, ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType type, ZenvoNor.Model.MachineProfile machineProfile, string fileUploadTicket) {
        return base.Channel.ImportVirtualMachine(vm, vmServerMachineId, dirContents, fileContents, type, machineProfile, fileUploadTicket);
    }
    
    public string ExportVirtualMachine(System.Guid machineId, ZenvoNor.FileExtensionType type, string folderFullPath, string fileDownloadTicket) {
        return base.Channel.ExportVirtualMachine(machineId, type, folderFullPath, fileDownloadTicket);
    }
    
    /// <summary>
    /// Shares its parameter list with ImportAndAssignVirtualMachine below but calls a different
    /// service operation; the two differ only in which remote operation receives the same
    /// arguments.
    /// </summary>
    public string ImportVirtualMachineToGroup(ZenvoNor.Model.Machine vm, System.Guid serverGroupId, System.Guid vmServerMachineId, System.Guid datastoreId, System.Guid[] serverDefinitionIds, System.Guid resourcePoolId, ZenvoNor.Model.DirectoryContents dirContents, ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType type, string fileUploadTicket) {
        return base.Channel.ImportVirtualMachineToGroup(vm, serverGroupId, vmServerMachineId, datastoreId, serverDefinitionIds, resourcePoolId, dirContents, fileContents, type, fileUploadTicket);
    }
    
    public string ImportAndAssignVirtualMachine(ZenvoNor.Model.Machine vm, System.Guid serverGroupId, System.Guid vmServerMachineId, System.Guid datastoreId, System.Guid[] serverDefinitionIds, System.Guid resourcePoolId, ZenvoNor.Model.DirectoryContents dirContents, ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType type, string fileUploadTicket) {
        return base.Channel.ImportAndAssignVirtualMachine(vm, serverGroupId, vmServerMachineId, datastoreId, serverDefinitionIds, resourcePoolId, dirContents, fileContents, type, fileUploadTicket);
    }
    
    public ZenvoNor.Model.CustomProfile GetHostProfileByModel(System.Guid hostId, System.Guid modelId) {
        return base.Channel.GetHostProfileByModel(hostId, modelId);
    }
    
    public ZenvoNor.Model.OsServiceSetting[] EnumerateOsServiceSettingByMachineId(System.Guid machineId) {
        return base.Channel.EnumerateOsServiceSettingByMachineId(machineId);
    }
    
    public void UpdateOsServiceSetting(ZenvoNor.Model.OsServiceSetting setting) {
        base.Channel.UpdateOsServiceSetting(setting);
    }
    
    /// <summary>
    /// Passes the old and new ids in that order; swapping them would still compile since both are
    /// Guids.
    /// </summary>
    public string UpdateServerManager(System.Guid oldId, System.Guid newId) {
        return base.Channel.UpdateServerManager(oldId, newId);
    }
    
    /// <summary>
    /// The isUuid flag is forwarded alongside the old and new string values; how it changes their
    /// meaning is decided remotely.
    /// </summary>
    public string UpdateMachineNotifySubSystem(ZenvoNor.Model.Machine machine, bool isUuid, string oldValue, string newValue) {
        return base.Channel.UpdateMachineNotifySubSystem(machine, isUuid, oldValue, newValue);
    }
    
    /// <summary>
    /// Returns nothing; a call that completes without an exception is the only result the caller
    /// gets.
    /// </summary>
    public void Ping() {
        base.Channel.Ping();
    }
    
    public string GetPvmProductVersion() {
        return base.Channel.GetPvmProductVersion();
    }
    
    public string GetProductVersion() {
        return base.Channel.GetProductVersion();
    }

    /// <summary>
    /// Returns a dictionary of job arrays keyed by string; the jobId argument is forwarded as
    /// given, including null or empty.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, ZenvoNor.UniversalConnector.JobInfo[]> GetJobList(string jobId) {
        return base.Channel.GetJobList(jobId);
    }

    public void AddLicenseKeys(string[] licenseKeys) {
        base.Channel.AddLicenseKeys(licenseKeys);
    }

    /// <summary>
    /// The dictionary maps each manager Guid to a bool and is sent whole in one call.
    /// </summary>
    public void UpdateRefreshAllTarget(System.Collections.Generic.Dictionary<System.Guid, bool> managerRefreshInfo) {
        base.Channel.UpdateRefreshAllTarget(managerRefreshInfo);
    }

    public ZenvoNor.Model.Manager[] EnumerateFailureManager() {
        return base.Channel.EnumerateFailureManager();
    }

    public ZenvoNor.Model.DeviceVlan[] EnumerateVlan() {
        return base.Channel.EnumerateVlan();
    }

    public ZenvoNor.UniversalConnector.PortDetail[] EnumeratePortDetailByNetworkDeviceId(System.Guid networkDeviceId) {
        return base.Channel.EnumeratePortDetailByNetworkDeviceId(networkDeviceId);
    }

    public ZenvoNor.Model.PrivateVlan[] EnumeratePrivateVlanBydvSwitchId(System.Guid dvSwitchId) {
        return base.Channel.EnumeratePrivateVlanBydvSwitchId(dvSwitchId);
    }
    
    /// <summary>
    /// Both private VLAN calls take the switch id as a separate argument from the VLAN data, so the
    /// same id must be supplied to create and delete within one switch.
    /// </summary>
    public string CreatePrivateVlan(ZenvoNor.Model.PrivateVlan privateVlan, System.Guid dvSwitchId) {
        return base.Channel.CreatePrivateVlan(privateVlan, dvSwitchId);
    }
    
    public string DeletePrivateVlan(System.Guid[] privateVlanIds, System.Guid dvSwitchId) {
        return base.Channel.DeletePrivateVlan(privateVlanIds, dvSwitchId);
    }

    /// <summary>
    /// The search string and running flag are sent unchanged; matching rules live in the service.
    /// </summary>
    public ZenvoNor.Model.MachineDetailCollection Search(string searchString, bool isRunningMachine) {
        return base.Channel.Search(searchString, isRunningMachine);
    }

    public ZenvoNor.DataAccess.TreeNodeItem[] EnumerateTreeNodeItemTop(ZenvoNor.DataAccess.ViewType viewType) {
        return base.Channel.EnumerateTreeNodeItemTop(viewType);
    }

    public ZenvoNor.DataAccess.TreeNodeItem[] EnumerateTreeNodeItemAll(ZenvoNor.DataAccess.ViewType viewType) {
        return base.Channel.EnumerateTreeNodeItemAll(viewType);
    }

    /// <summary>
    /// Returns the children of one node for the given view, while the two methods above return the
    /// top level or the whole tree.
    /// </summary>
    public ZenvoNor.DataAccess.TreeNodeItem[] EnumerateChildTreeNodeItem(ZenvoNor.DataAccess.ViewType viewType, System.Guid targetIdentifier) {
        return base.Channel.EnumerateChildTreeNodeItem(viewType, targetIdentifier);
    }

    public ZenvoNor.UniversalConnector.ManagementServerInformation[] EnumerateManagementServer() {
        return base.Channel.EnumerateManagementServer();
    }
    
    public void CreateManagementServer(ZenvoNor.UniversalConnector.ManagementServerInformation managementServerInformation) {
        base.Channel.CreateManagementServer(managementServerInformation);
    }
    
    /// <summary>
    /// The updatePassword flag is forwarded with the object, so the service can tell whether the
    /// password field in it should be applied.
    /// </summary>
    public void UpdateManagementServer(ZenvoNor.UniversalConnector.ManagementServerInformation managementServerInformation, bool updatePassword) {
        base.Channel.UpdateManagementServer(managementServerInformation, updatePassword);
    }
    
    /// <summary>
    /// Deletes by name list rather than by id; names are forwarded exactly as given.
    /// </summary>
    public void DeleteManagementServer(string[] managementServerNameList) {
        base.Channel.DeleteManagementServer(managementServerNameList);
    }
    
    public void CollectManagementServerInformation() {
        base.Channel.CollectManagementServerInformation();
    }
    
    public ZenvoNor.Model.GroupMachineSummary GetGroupMachineSummary() {
        return base.Channel.GetGroupMachineSummary();
    }
    
    public ZenvoNor.OsNameInformation[] EnumerateOsNameInformation(ZenvoNor.OperatingSystemType type) {
        return base.Channel.EnumerateOsNameInformation(type);
    }
    
    public ZenvoNor.TimeZoneInformation[] EnumerateTimeZones() {
        return base.Channel.EnumerateTimeZones();
    }

    /// <summary>
    /// Looks up a time zone by its display string, the same kind of value returned inside
    /// EnumerateTimeZones results.
    /// </summary>
    public ZenvoNor.TimeZoneInformation GetTimeZoneByDisplay(string display) {
        return base.Channel.GetTimeZoneByDisplay(display);
    }

    public System.Collections.Generic.Dictionary<string, string> GetViewSummary(ZenvoNor.DataAccess.ViewType viewType) {
        return base.Channel.GetViewSummary(viewType);
    }

    public System.Collections.Generic.Dictionary<string, string> GetConsoleInfo(System.Guid machineIdentifier) {
        return base.Channel.GetConsoleInfo(machineIdentifier);
    }

    /// <summary>
    /// Three Guids in order: source group, destination group, server definition; all share one
    /// type, so order at the call site matters.
    /// </summary>
    public void UpdateRunningGroupOfHost(System.Guid sourceServerGroupIdentifier, System.Guid destinationServerGroupIdentifier, System.Guid serverDefinitionIdentifier) {
        base.Channel.UpdateRunningGroupOfHost(sourceServerGroupIdentifier, destinationServerGroupIdentifier, serverDefinitionIdentifier);
    }

    public void UpdateRunningMachineToPool(System.Guid serverGroupIdentifier, System.Guid machineIdentifier, bool sharedPool) {
        base.Channel.UpdateRunningMachineToPool(serverGroupIdentifier, machineIdentifier, sharedPool);
    }

    public System.Collections.Generic.Dictionary<ZenvoNor.DataAccess.ViewType, string> GetMachineViewPath(System.Guid machineId) {
        return base.Channel.GetMachineViewPath(machineId);
    }

    /// <summary>
    /// The old password is sent as a plain string argument, and the bool result comes straight from
    /// the service.
    /// </summary>
    public bool CheckPassword(ZenvoNor.ElementType modelType, System.Guid targetId, string oldPassword) {
        return base.Channel.CheckPassword(modelType, targetId, oldPassword);
    }

    public ZenvoNor.UniversalConnector.GroupConfigInfo GetGroupConfigInfoByGroupId(System.Guid groupId) {
        return base.Channel.GetGroupConfigInfoByGroupId(groupId);
    }

    public ZenvoNor.UniversalConnector.ModelGroupConfigInfo[] EnumerateModelGroupConfigInfoByGroupId(System.Guid groupId) {
        return base.Channel.EnumerateModelGroupConfigInfoByGroupId(groupId);
    }

    public ZenvoNor.UniversalConnector.HostConfigInfo[] EnumerateHostConfigInfoByGroupId(System.Guid groupId) {
        return base.Channel.EnumerateHostConfigInfoByGroupId(groupId);
    }
    
    public ZenvoNor.Model.SELInformation GetSELInformation(System.Guid machineIdentifier) {
        return base.Channel.GetSELInformation(machineIdentifier);
    }
    
    /// <summary>
    /// Returns a string outcome from the service; callers reading it must handle whatever text the
    /// service uses for failures.
    /// </summary>
    public string ClearSELRecord(System.Guid machineIdentifier) {
        return base.Channel.ClearSELRecord(machineIdentifier);
    }
    
    public ZenvoNor.Model.SensorCategoryInformation[] EnumerateSensor(System.Guid machineIdentifier) {
        return base.Channel.EnumerateSensor(machineIdentifier);
    }
    
    /// <summary>
    /// Sends the whole configuration array for one machine in one call; null or empty arrays are
    /// not checked here.
    /// </summary>
    public void SetSensorConfiguration(System.Guid machineIdentifier, ZenvoNor.Model.SensorConfiguration[] configuration) {
        base.Channel.SetSensorConfiguration(machineIdentifier, configuration);
    }
    
    /// <summary>
    /// The result is a nullable double, so it may be null and callers must check HasValue before
    /// reading Value.
    /// </summary>
    public System.Nullable<double> GetWattage(System.Guid machineIdentifier) {
        return base.Channel.GetWattage(machineIdentifier);
    }
    
    /// <summary>
    /// Port is an int forwarded without range checking; user name and password go to the service as
    /// plain string arguments.
    /// </summary>
    public void LogOnSysmonPfm(string sysmonService, string userName, string password, int port) {
        base.Channel.LogOnSysmonPfm(sysmonService, userName, password, port);
    }
    
    /// <summary>
    /// Takes an array of query specs and returns an array of data series from the performance
    /// library types.
    /// </summary>
    public MireZa.Performance.PerformanceDataSeries[] GetDataFromSysmonPfm(MireZa.Performance.QuerySpec[] querySpec) {
        return base.Channel.GetDataFromSysmonPfm(querySpec);
    }
    
    public MireZa.Performance.PerformanceIndicator[] EnumeratePerformanceIndicator(string sysmonService) {
        return base.Channel.EnumeratePerformanceIndicator(sysmonService);
    }

    public ZenvoNor.Model.ManagerCollection EnumerateVirtualTop() {
        return base.Channel.EnumerateVirtualTop();
    }

    public ZenvoNor.Model.PhysicalGroupCollection EnumerateDataCenterByManagerId(System.Guid virtualCenterIdentifier) {
        return base.Channel.EnumerateDataCenterByManagerId(virtualCenterIdentifier);
    }

    public ZenvoNor.Model.MachineCollection EnumerateVMServerByDataCenterId(System.Guid dataCenterIdentifier) {
        return base.Channel.EnumerateVMServerByDataCenterId(dataCenterIdentifier);
    }
    
    public void CreateDataCenter(ZenvoNor.Model.PhysicalGroup dataCenter, System.Guid managerIdentifier) {
        base.Channel.CreateDataCenter(dataCenter, managerIdentifier);
    }

    public string AddVMServer(ZenvoNor.Model.Manager vmsManager, System.Guid dataCenterIdentifier) {
        return base.Channel.AddVMServer(vmsManager, dataCenterIdentifier);
    }
    
    /// <summary>
    /// Removes several VM servers in one call and reports through a returned string instead of
    /// void.
    /// </summary>
    public string DeleteVMServers(System.Guid[] vmsMachineIdentifierList) {
        return base.Channel.DeleteVMServers(vmsMachineIdentifierList);
    }
    
    /// <summary>
    /// Source and destination data center ids follow the server list; reversing them would move
    /// servers the other way without a compile error.
    /// </summary>
    public string MoveVMServers(System.Guid[] vmsMachineIdentifierList, System.Guid sourceDataCenterIdentifier, System.Guid destinationDataCenterIdentifier) {
        return base.Channel.MoveVMServers(vmsMachineIdentifierList, sourceDataCenterIdentifier, destinationDataCenterIdentifier);
    }
    
    public ZenvoNor.Model.Manager GetVirtualManagerByDataCenterId(System.Guid dataCenterIdentifier) {
        return base.Channel.GetVirtualManagerByDataCenterId(dataCenterIdentifier);
    }
    
    public ZenvoNor.Model.Manager GetVirtualManagerByVMServerMachineId(System.Guid vmServerMachineIdentifier) {
        return base.Channel.GetVirtualManagerByVMServerMachineId(vmServerMachineIdentifier);
    }
    
    public ZenvoNor.Model.Manager GetVirtualManagerByVMMachineId(System.Guid vmMachineIdentifier) {
        return base.Channel.GetVirtualManagerByVMMachineId(vmMachineIdentifier);
    }
    
    public ZenvoNor.Model.PlacementRestriction[] EnumeratePlacementRestriction() {
        return base.Channel.EnumeratePlacementRestriction();
    }
    
    public ZenvoNor.Model.PlacementRestrictionDetail[] EnumeratePlacementRestrictionDetailByGroupId(System.Guid groupID) {
        return base.Channel.EnumeratePlacementRestrictionDetailByGroupId(groupID);
    }

    /// <summary>
    /// Returns a string result for applying the rule to one host in one group.
    /// </summary>
    public string ApplyOptimizedPlacementRule(System.Guid groupId, System.Guid hostId) {
        return base.Channel.ApplyOptimizedPlacementRule(groupId, hostId);
    }

    public string ConnectVirtualMachineServer(System.Guid[] vmsMachineIds) {
        return base.Channel.ConnectVirtualMachineServer(vmsMachineIds);
    }
    
    public string ReconstructImage(System.Guid[] scenarioImageIds) {
        return base.Channel.ReconstructImage(scenarioImageIds);
    }
    
    public string GetDefaultImageName(System.Guid machineId, System.Guid softwareId) {
        return base.Channel.GetDefaultImageName(machineId, softwareId);
    }
    
    public ZenvoNor.DataAccess.SoftwareDetail GetSoftwareDetailByScenarioImageId(System.Guid scenarioImageId) {
        return base.Channel.GetSoftwareDetailByScenarioImageId(scenarioImageId);
    }

    /// <summary>
    /// Returns an array of key-value pairs rather than a dictionary, so the same Protocol may
    /// appear more than once and order is kept as sent.
    /// </summary>
    public System.Collections.Generic.KeyValuePair<ZenvoNor.Model.Protocol, ZenvoNor.ProtocolStatus>[] EnumerateTargetProtocolByAccount(System.Guid machineId, ZenvoNor.ConnectType type) {
        return base.Channel.EnumerateTargetProtocolByAccount(machineId, type);
    }

    public ZenvoNor.Model.MachineAccount QueryMachineAccount(System.Guid machineAccountId) {
        return base.Channel.QueryMachineAccount(machineAccountId);
    }

    public ZenvoNor.Model.MachineAccount QueryMachineAccountByParentId(System.Guid parentId, ZenvoNor.ConnectType type) {
        return base.Channel.QueryMachineAccountByParentId(parentId, type);
    }

    public ZenvoNor.Model.MachineAccount[] EnumerateMachineAccount() {
        return base.Channel.EnumerateMachineAccount();
    }

    public ZenvoNor.Model.MachineAccount[] EnumerateMachineAccountByParentId(System.Guid parentId) {
        return base.Channel.EnumerateMachineAccountByParentId(parentId);
    }

    public ZenvoNor.Model.MachineAccount[] EnumerateMachineAccountRelatedHost() {
        return base.Channel.EnumerateMachineAccountRelatedHost();
    }

    public ZenvoNor.Model.MachineAccount[] EnumerateMachineAccountByGroup(System.Guid groupId) {
        return base.Channel.EnumerateMachineAccountByGroup(groupId);
    }

    /// <summary>
    /// The scope argument travels with the id list; each returned summary is keyed by machine Guid.
    /// </summary>
    public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.MachineSummary> EnumerateMachineSummary(System.Guid[] machineIdentifiers, ZenvoNor.MachineSummaryScope scope) {
        return base.Channel.EnumerateMachineSummary(machineIdentifiers, scope);
    }
    
    public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.MachineSummary> EnumerateMachineSummarySpec(ZenvoNor.Model.Machine[] machineList) {
        return base.Channel.EnumerateMachineSummarySpec(machineList);
    }

    public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.MachineSettings> EnumerateMachineSettings() {
        return base.Channel.EnumerateMachineSettings();
    }
    
    public ZenvoNor.Model.MachineSettings GetMachineSettingsByMachineId(System.Guid machineId) {
        return base.Channel.GetMachineSettingsByMachineId(machineId);
    }
    
    public void UpdateMachineSpecSetting(ZenvoNor.Model.MachineSpec machineSpec) {
        base.Channel.UpdateMachineSpecSetting(machineSpec);
    }
    
    public ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailBySmartGroupIdAndManagedStatus(System.Guid smartGroupId, ZenvoNor.ManagedStatus managedStatus) {
        return base.Channel.EnumerateMachineDetailBySmartGroupIdAndManagedStatus(smartGroupId, managedStatus);
    }
    
    public ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailBySmartGroupIdAndMachineType(System.Guid smartGroupId, ZenvoNor.MachineType machineType) {
        return base.Channel.EnumerateMachineDetailBySmartGroupIdAndMachineType(smartGroupId, machineType);
    }
    
    public ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailBySmartSearchAndManagedStatus(System.Guid parentGroupId, ZenvoNor.Model.SmartGroupCondition smartSearch, ZenvoNor.ManagedStatus managedStatus) {
        return base.Channel.EnumerateMachineDetailBySmartSearchAndManagedStatus(parentGroupId, smartSearch, managedStatus);
    }
    
    /// <summary>
    /// runningStatus is nullable, so passing null sends no status value and the service decides
    /// what that means.
    /// </summary>
    public ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailBySmartSearchAndMachineType(ZenvoNor.Model.SmartGroupCondition smartSearch, ZenvoNor.MachineType machineType, System.Nullable<ZenvoNor.RunningStatus> runningStatus) {
        return base.Channel.EnumerateMachineDetailBySmartSearchAndMachineType(smartSearch, machineType, runningStatus);
    }
    
    public ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailByMachineIds(System.Guid[] machineIds) {
        return base.Channel.EnumerateMachineDetailByMachineIds(machineIds);
    }
    
    public ZenvoNor.Model.MachineDetail[] EnumerateReplicaMachineDetailByScenarioImageId(System.Guid scenarioImageId) {
        return base.Channel.EnumerateReplicaMachineDetailByScenarioImageId(scenarioImageId);
    }
    
    public ZenvoNor.Model.MachineDetail GetMasterReplicaMachineDetailByScenarioImageId(System.Guid scenarioImageId) {
        return base.Channel.GetMasterReplicaMachineDetailByScenarioImageId(scenarioImageId);
    }
    
    public int GetDifferentialCloneInstalledCount(System.Guid scenarioImageId) {
        return base.Channel.GetDifferentialCloneInstalledCount(scenarioImageId);
    }
    
    public ZenvoNor.Model.MachineDetail[] EnumerateDifferentialCloneVMByScenarioImageId(System.Guid scenarioImageId) {
        return base.Channel.EnumerateDifferentialCloneVMByScenarioImageId(scenarioImageId);
    }
    
    public ZenvoNor.Model.MachineProfile GetMachineProfile(ZenvoNor.ElementType type, System.Guid targetId, System.Guid modelId) {
        return base.Channel.GetMachineProfile(type, targetId, modelId);
    }
    
    public void SetMachineProfile(ZenvoNor.ElementType type, System.Guid targetId, ZenvoNor.Model.MachineProfile machineProfile) {
        base.Channel.SetMachineProfile(type, targetId, machineProfile);
    }
    
    /// <summary>
    /// The info dictionary of string to int is forwarded unchanged, as in RevertMachine,
    /// ApplyMachineProfile and ChangeMachineConfigurationWithInfo; null is not replaced with an
    /// empty one.
    /// </summary>
    public string ReconstructMachine(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info) {
        return base.Channel.ReconstructMachine(machineIds, info);
    }
    
    public string RevertMachine(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info) {
        return base.Channel.RevertMachine(machineIds, info);
    }
    
    public string ApplyMachineProfile(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info) {
        return base.Channel.ApplyMachineProfile(machineIds, info);
    }

    public string ChangeMachineConfiguration(System.Guid[] machineIds, ZenvoNor.Model.MachineProfile machineProfile) {
        return base.Channel.ChangeMachineConfiguration(machineIds, machineProfile);
    }
    
    public string ChangeMachineConfigurationWithInfo(System.Guid[] machineIds, ZenvoNor.Model.MachineProfile machineProfile, System.Collections.Generic.Dictionary<string, int> info) {
        return base.Channel.ChangeMachineConfigurationWithInfo(machineIds, machineProfile, info);
    }
    
    /// <summary>
    /// The mode is a free string; accepted values are decided only by the service, and the method
    /// returns nothing.
    /// </summary>
    public void ChangeMachineStatus(System.Guid[] machineIds, string mode) {
        base.Channel.ChangeMachineStatus(machineIds, mode);
    }
    
    public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.MachineDetail[]> EnumerateVirtualMachineByDiskPartitionId(System.Guid[] diskpartitionIds) {
        return base.Channel.EnumerateVirtualMachineByDiskPartitionId(diskpartitionIds);
    }
    
    public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.MachineDetail[]> EnumerateVirtualMachineByDiskPartitionIdBySystemDisk(System.Guid[] diskpartitionIds) {
        return base.Channel.EnumerateVirtualMachineByDiskPartitionIdBySystemDisk(diskpartitionIds);
    }
    
    /// <summary>
    /// RegisterMachine and RegisterMachineForce take identical arguments and differ only in which
    /// service operation receives them.
    /// </summary>
    public string RegisterMachine(System.Guid physicalGroupId, System.Guid uuid, string name, string mac, string dpmAddress) {
        return base.Channel.RegisterMachine(physicalGroupId, uuid, name, mac, dpmAddress);
    }
    
    public string RegisterMachineForce(System.Guid physicalGroupId, System.Guid uuid, string name, string mac, string dpmAddress) {
        return base.Channel.RegisterMachineForce(physicalGroupId, uuid, name, mac, dpmAddress);
    }

    public string UnregisterMachine(System.Guid[] machineIds) {
        return base.Channel.UnregisterMachine(machineIds);
    }

    /// <summary>
    /// The isForce flag and profile name go with the two machine ids; this void method reports
    /// failure only by exception.
    /// </summary>
    public void AssignLogicalMachine(System.Guid logicalMachineId, System.Guid physicalMachineId, string profileName, bool isForce) {
        base.Channel.AssignLogicalMachine(logicalMachineId, physicalMachineId, profileName, isForce);
    }

    public string ReleaseLogicalMachine(System.Guid machineIdentifier, bool isForce) {
        return base.Channel.ReleaseLogicalMachine(machineIdentifier, isForce);
    }

    public ZenvoNor.Model.Machine GetPhysicalMachine(System.Guid logicalMachineId) {
        return base.Channel.GetPhysicalMachine(logicalMachineId);
    }

    public ZenvoNor.Model.Machine GetLogicalMachine(System.Guid physicalMachineId) {
        return base.Channel.GetLogicalMachine(physicalMachineId);
    }

    /// <summary>
    /// count has no local range check, and a null updateDate is sent as an absent value.
    /// </summary>
    public ZenvoNor.UniversalConnector.LatestJobInformation EnumerateLatestLogHistory(int count, System.Nullable<System.DateTime> updateDate) {
        return base.Channel.EnumerateLatestLogHistory(count, updateDate);
    }

    /// <summary>
    /// The search keys dictionary is forwarded as is together with the level; keys and their
    /// meaning are interpreted remotely.
    /// </summary>
    public ZenvoNor.Model.ManagementLogHistory[] EnumerateLogHistoryAll(ZenvoNor.EventHistoryLevel level, System.Collections.Generic.Dictionary<string, string> searchKey) {
        return base.Channel.EnumerateLogHistoryAll(level, searchKey);
    }

    public ZenvoNor.Model.ServerGroup[] EnumerateResourcePoolAllocatableGroup(System.Guid resourcePoolCompoundId) {
        return base.Channel.EnumerateResourcePoolAllocatableGroup(resourcePoolCompoundId);
    }
}
