/*
 * Exposes the remote service's operations as ordinary synchronous methods on a WCF client proxy.
 * Each method passes its arguments unchanged and in the same order to the matching operation on
 * Channel, the proxy that ClientBase builds for IUniversalConnectorServer, and returns that call's
 * result as is. The only state involved is the channel inherited from ClientBase. No method
 * validates, converts, caches or retries anything, so every rule about null, empty or unknown
 * input is decided by the service and by message serialization. Because the class also implements
 * the interface, callers can hold it as IUniversalConnectorServer, and another implementation can
 * take its place.
 */
using Caltetix.UniversalConnectorService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.ServiceModel;

using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

public partial class UniversalConnectorServerClient : ClientBase<IUniversalConnectorServer>, IUniversalConnectorServer {
    /// <summary>
    /// Reading Channel creates the underlying channel on first use, and the first call opens it if
    /// the client was not opened explicitly. From then on, every method in this class shares that
    /// one channel. Once it enters the Faulted state, each later call throws
    /// CommunicationObjectFaultedException, so the client must be aborted and a new instance built.
    /// </summary>
    public ZenvoNor.Model.ServerGroup[] EnumerateResourceAvailableGroup() {
        return Channel.EnumerateResourceAvailableGroup();
    }
    
    /// <summary>
    /// An error the service reports is thrown from this line as a FaultException (or
    /// FaultException&lt;T&gt; for a declared fault contract), not returned as a string. A
    /// transport failure or timeout raises CommunicationException or TimeoutException instead.
    /// </summary>
    public string NotifyMachineLocation(System.Guid targetGroupId) {
        return Channel.NotifyMachineLocation(targetGroupId);
    }
    
    /// <summary>
    /// Both copy variants return the Guid the service produces. CopyGroupWithName only adds
    /// destinationName, which is sent without trimming or a null check.
    /// </summary>
    public System.Guid CopyGroup(System.Guid serverGroupId) {
        return Channel.CopyGroup(serverGroupId);
    }
    
    public System.Guid CopyGroupWithName(System.Guid serverGroupId, string destinationName) {
        return Channel.CopyGroupWithName(serverGroupId, destinationName);
    }
    
    /// <summary>
    /// fullPath goes out exactly as given. How separators, case, or a path that matches nothing are
    /// treated is decided remotely, not here.
    /// </summary>
    public ServerGroup GetCategoryOrModelByPath(string fullPath) {
        return Channel.GetCategoryOrModelByPath(fullPath);
    }
    
    public ServerGroup GetTopGroup(System.Guid groupId) {
        return Channel.GetTopGroup(groupId);
    }
    
    /// <summary>
    /// categoryIdentifier and the type filter are passed together. No local filtering is applied to
    /// the returned array.
    /// </summary>
    public ServerGroupDetail[] EnumerateSubGroupAllByType(System.Guid categoryIdentifier, ZenvoNor.ServerGroupType type) {
        return Channel.EnumerateSubGroupAllByType(categoryIdentifier, type);
    }
    
    /// <summary>
    /// Both objects travel in one request. With no return value, success is known only by the
    /// absence of an exception, unless the contract marks the operation one-way, in which case
    /// service errors never reach the caller.
    /// </summary>
    public void CreateGroupAndModel(ServerGroup group, ServerGroup defaultModel) {
        Channel.CreateGroupAndModel(group, defaultModel);
    }
    
    /// <summary>
    /// The answer is a snapshot read from the service and not held anywhere. Another client can
    /// change the group before the caller's next request, so a later update can still fail even
    /// after this returned true.
    /// </summary>
    public bool CanChangeGroupType(System.Guid groupIdentifier) {
        return Channel.CanChangeGroupType(groupIdentifier);
    }
    
    public void UpdateServerGroupAndPolicies(ServerGroupPolicyDetail serverGroupPolicyDetail) {
        Channel.UpdateServerGroupAndPolicies(serverGroupPolicyDetail);
    }
    
    /// <summary>
    /// This method opens neither definitionFile nor outputFile; both names go to the service as
    /// plain strings. startTime, period and interval are sent as DateTime and TimeSpan values with
    /// no range check, so a zero interval is forwarded unchanged.
    /// </summary>
    public string[] CreateReport(System.Guid targetId, string definitionFile, string outputFile, System.DateTime startTime, System.TimeSpan period, System.TimeSpan interval) {
        return Channel.CreateReport(targetId, definitionFile, outputFile, startTime, period, interval);
    }
    
    /// <summary>
    /// Create takes a plain Protocol array plus isOverwrite, while Update below takes Protocol/bool
    /// pairs. An array of pairs can name the same Protocol twice, and nothing here rejects such
    /// duplicates.
    /// </summary>
    public void CreateMachineAccountDefinition(System.Guid serverDefinitionId, MachineAccount machineAccount, Protocol[] protocols, bool isOverwrite) {
        Channel.CreateMachineAccountDefinition(serverDefinitionId, machineAccount, protocols, isOverwrite);
    }
    
    public void UpdateMachineAccountDefinition(System.Guid serverDefinitionId, MachineAccount machineAccount, System.Collections.Generic.KeyValuePair<Protocol, bool>[] protocolList) {
        Channel.UpdateMachineAccountDefinition(serverDefinitionId, machineAccount, protocolList);
    }
    
    /// <summary>
    /// connectTypes selects what to delete. An empty or null array is forwarded as is.
    /// </summary>
    public void DeleteMachineAccountDefinition(System.Guid serverDefinitionId, ConnectType[] connectTypes) {
        Channel.DeleteMachineAccountDefinition(serverDefinitionId, connectTypes);
    }
    
    /// <summary>
    /// The logical profile operations from here to DeleteLogicalMachineProfile all key on
    /// serverDefinitionId. Choosing between Create with forceUpdate, Update and UpdateWithCreate is
    /// left entirely to the caller.
    /// </summary>
    public MachineProfile GetLogicalMachineProfile(System.Guid serverDefinitionId) {
        return Channel.GetLogicalMachineProfile(serverDefinitionId);
    }
    
    public void CreateLogicalMachineProfile(System.Guid serverDefinitionId, MachineProfile profile, bool forceUpdate) {
        Channel.CreateLogicalMachineProfile(serverDefinitionId, profile, forceUpdate);
    }
    
    public void UpdateLogicalMachineProfile(System.Guid serverDefinitionId, MachineProfile machineProfile) {
        Channel.UpdateLogicalMachineProfile(serverDefinitionId, machineProfile);
    }
    
    public void UpdateLogicalMachineProfileWithCreate(System.Guid serverDefinitionId, MachineProfile machineProfile) {
        Channel.UpdateLogicalMachineProfileWithCreate(serverDefinitionId, machineProfile);
    }
    
    public void DeleteLogicalMachineProfile(System.Guid serverDefinitionId) {
        Channel.DeleteLogicalMachineProfile(serverDefinitionId);
    }
    
    /// <summary>
    /// Both paths are strings resolved by the service. The result is an array of Guids, not names.
    /// </summary>
    public System.Guid[] EnumerateHostIdBySmartGroupPath(string groupPath, string smartGroupPath) {
        return Channel.EnumerateHostIdBySmartGroupPath(groupPath, smartGroupPath);
    }
    
    /// <summary>
    /// machineIdentifierList is forwarded as is, including an empty array or null.
    /// </summary>
    public string ResourceToGroupPool(System.Guid serverGroupIdentifier, System.Guid[] machineIdentifierList) {
        return Channel.ResourceToGroupPool(serverGroupIdentifier, machineIdentifierList);
    }
    
    /// <summary>
    /// This and ReleaseResource share the same first five parameters in the same order;
    /// ReleaseResource only appends operationFlag. The three bools are positional, so swapping two
    /// at a call site still compiles.
    /// </summary>
    public string ResourceToSystemPool(System.Guid serverGroupIdentifier, System.Guid[] machineIdentifierList, bool poolFlag, bool isForceRelease, bool isLogicalMachineRelease) {
        return Channel.ResourceToSystemPool(serverGroupIdentifier, machineIdentifierList, poolFlag, isForceRelease, isLogicalMachineRelease);
    }
    
    /// <summary>
    /// Each pair carries two Guids. Because it is an array rather than a dictionary, repeated keys
    /// are possible and are not checked here.
    /// </summary>
    public string DeleteResourceFromPool(System.Guid serverGroupIdentifier, System.Collections.Generic.KeyValuePair<System.Guid, System.Guid>[] targetList) {
        return Channel.DeleteResourceFromPool(serverGroupIdentifier, targetList);
    }
    
    /// <summary>
    /// Three of the four Guid arguments come first and resourcePoolId comes after a bool. The
    /// compiler cannot catch Guids passed in the wrong order, so named arguments at call sites help
    /// keep them straight.
    /// </summary>
    public string AssignResource(System.Guid serverGroupIdentifier, System.Guid machineIdentifier, System.Guid serverDefinitionIdentifier, bool isSoftwareInstall, System.Guid resourcePoolId, bool operationFlag) {
        return Channel.AssignResource(serverGroupIdentifier, machineIdentifier, serverDefinitionIdentifier, isSoftwareInstall, resourcePoolId, operationFlag);
    }
    
    public string ReleaseResource(System.Guid serverGroupIdentifier, System.Guid[] machineIdentifierList, bool poolFlag, bool isForceRelease, bool isLogicalMachineRelease, bool operationFlag) {
        return Channel.ReleaseResource(serverGroupIdentifier, machineIdentifierList, poolFlag, isForceRelease, isLogicalMachineRelease, operationFlag);
    }
    
    /// <summary>
    /// The source machine comes before the destination, the same order ChangeResourceGroup uses for
    /// its groups.
    /// </summary>
    public string TakeOverMachine(System.Guid sourceMachineId, System.Guid destinationMachineId) {
        return Channel.TakeOverMachine(sourceMachineId, destinationMachineId);
    }
    
    public string ChangeResourceGroup(System.Guid sourceServerGroupIdentifier, System.Guid destinationServerGroupIdentifier, System.Guid machineIdentifier) {
        return Channel.ChangeResourceGroup(sourceServerGroupIdentifier, destinationServerGroupIdentifier, machineIdentifier);
    }
    
    /// <summary>
    /// The four distribution variants differ only in their arguments. A single machine or a whole
    /// group is the target; either a bool option or an explicit ScenarioCollection is supplied; and
    /// the group forms add isSequential.
    /// </summary>
    public string DistributeSoftwareToMachine(System.Guid machineIdentifier, bool option) {
        return Channel.DistributeSoftwareToMachine(machineIdentifier, option);
    }
    
    public string DistributeSoftwareToMachinesInGroup(System.Guid serverGroupIdentifier, bool option, bool isSequential) {
        return Channel.DistributeSoftwareToMachinesInGroup(serverGroupIdentifier, option, isSequential);
    }
    
    public string DistributeSoftwareToMachinesInGroupWithSoftware(System.Guid serverGroupIdentifier, ScenarioCollection softwareList, bool isSequential) {
        return Channel.DistributeSoftwareToMachinesInGroupWithSoftware(serverGroupIdentifier, softwareList, isSequential);
    }
    
    public string DistributeSoftwareToMachineWithSoftware(System.Guid machineIdentifier, ScenarioCollection softwareList) {
        return Channel.DistributeSoftwareToMachineWithSoftware(machineIdentifier, softwareList);
    }
    
    /// <summary>
    /// The new machine is described by machineVM. hostIds and the four Guids are sent without
    /// checking one another for consistency.
    /// </summary>
    public string CreateVirtualMachine(Machine machineVM, System.Guid serverGroupIdentifier, System.Guid machineVmsIdentifier, System.Guid vmfsIdentifier, System.Guid[] hostIds, System.Guid resourcePoolId) {
        return Channel.CreateVirtualMachine(machineVM, serverGroupIdentifier, machineVmsIdentifier, vmfsIdentifier, hostIds, resourcePoolId);
    }
    
    public string CloneVirtualMachine(string machineName, System.Guid templateIdentifier, System.Guid vmsMachineIdentifier, System.Guid vmfsIdentifier) {
        return Channel.CloneVirtualMachine(machineName, templateIdentifier, vmsMachineIdentifier, vmfsIdentifier);
    }
    
    /// <summary>
    /// One call covers every id in the array, and the single deleteDisk flag applies to all of
    /// them.
    /// </summary>
    public string DeleteVirtualMachine(System.Guid[] machineIdentifierList, bool deleteDisk) {
        return Channel.DeleteVirtualMachine(machineIdentifierList, deleteDisk);
    }

    /// <summary>
    /// Eight bool flags follow the Guids and are matched purely by position. For example, (…, true,
    /// false, false, true, false, false, false, false) sets isMigrate and autoPowerOn only. Any
    /// reordering here must match the interface exactly.
    /// </summary>
    public string MoveVirtualMachine(System.Guid sourceVMServerIdentifier, System.Guid destinationVMServerIdentifier, System.Guid[] machineIdentifierList, System.Guid vmfsIdentifier, bool isMigrate, bool isMove, bool isFailover, bool autoPowerOn, bool isMigrateWithSuspend, bool isMoveWithShutdown, bool isMoveOnlySystemDisk,  bool ignorePlacementRule) {
        return Channel.MoveVirtualMachine(sourceVMServerIdentifier, destinationVMServerIdentifier, machineIdentifierList, vmfsIdentifier, isMigrate, isMove, isFailover, autoPowerOn, isMigrateWithSuspend, isMoveWithShutdown, isMoveOnlySystemDisk, ignorePlacementRule);
    }
    
    public string RecoverFailover(System.Guid sourceVMServerId) {
        return Channel.RecoverFailover(sourceVMServerId);
    }
    
    /// <summary>
    /// Unlike most multi-machine operations here, this one returns a Guid array rather than a
    /// string. maintenanceStatus is a single value applied to the whole list.
    /// </summary>
    public System.Guid[] SetMaintenanceMode(System.Guid[] machineIdentifierList, MaintenanceStatus maintenanceStatus) {
        return Channel.SetMaintenanceMode(machineIdentifierList, maintenanceStatus);
    }
    
    /// <summary>
    /// ResetHardwareStatus and ResetExecuteStatus take the same id array. Only the operation called
    /// on the channel differs.
    /// </summary>
    public string ResetHardwareStatus(System.Guid[] machineIdentifierList) {
        return Channel.ResetHardwareStatus(machineIdentifierList);
    }
    
    public string ResetExecuteStatus(System.Guid[] machineIdentifierList) {
        return Channel.ResetExecuteStatus(machineIdentifierList);
    }
    
    public string DeleteTemplate(System.Guid[] scenarioIdentifierList) {
        return Channel.DeleteTemplate(scenarioIdentifierList);
    }
    
    /// <summary>
    /// The collection family ranges from no argument (CollectAll, load balancer, storage, switch)
    /// to id arrays, tree nodes, or a ScenarioType. Any scope narrowing happens remotely.
    /// </summary>
    public string CollectAll() {
        return Channel.CollectAll();
    }
    
    public string CollectManager(System.Guid[] managerIdentifierList) {
        return Channel.CollectManager(managerIdentifierList);
    }
    
    public string CollectResource(TreeNodeItem[] treeNodeitemList) {
        return Channel.CollectResource(treeNodeitemList);
    }
    
    public string CollectLoadBalancer() {
        return Channel.CollectLoadBalancer();
    }
    
    public string CollectStorage() {
        return Channel.CollectStorage();
    }
    
    public string CollectSwitch() {
        return Channel.CollectSwitch();
    }
    
    public string CollectSoftware(ScenarioType type) {
        return Channel.CollectSoftware(type);
    }
    
    /// <summary>
    /// jobId is a plain string with no format check. With a void return, the outcome is visible
    /// only through exceptions.
    /// </summary>
    public void CancelJob(string jobId) {
        Channel.CancelJob(jobId);
    }
    
    /// <summary>
    /// The destination path comes first here and the source second, the reverse of
    /// ChangeResourceGroup's source-then-destination order. number is an int forwarded without
    /// range checks.
    /// </summary>
    public string ChangeGroupOfMachineByPath(string destServerGroupPath, string srcServerGroupPath, string srcMachineName, int number) {
        return Channel.ChangeGroupOfMachineByPath(destServerGroupPath, srcServerGroupPath, srcMachineName, number);
    }
    
    /// <summary>
    /// The path-based operations from here to MigrateVMByPath address groups and machines by path
    /// and name strings instead of Guids. Name matching is done entirely by the service.
    /// </summary>
    public string ExchangeRunningMachineOfPoolMachineByPath(string serverGroupPath, string machineName) {
        return Channel.ExchangeRunningMachineOfPoolMachineByPath(serverGroupPath, machineName);
    }
    
    public string RunMachineAtGroupByPath(string serverGroupPath, string machineName, int number) {
        return Channel.RunMachineAtGroupByPath(serverGroupPath, machineName, number);
    }
    
    public string RunMachineAtGroupWithServerDefinitionByPath(string serverGroupPath, string netInfo, string machineName) {
        return Channel.RunMachineAtGroupWithServerDefinitionByPath(serverGroupPath, netInfo, machineName);
    }
    
    public string PoolMachineAtGroupByPath(string serverGroupPath, string machineName, int number) {
        return Channel.PoolMachineAtGroupByPath(serverGroupPath, machineName, number);
    }
    
    /// <summary>
    /// The bool status comes first. SetMaintenanceMode, by contrast, takes ids first and a
    /// MaintenanceStatus value.
    /// </summary>
    public string SetMaintenanceStatusByGroupPath(bool status, string serverGroupPath, string machineName) {
        return Channel.SetMaintenanceStatusByGroupPath(status, serverGroupPath, machineName);
    }
    
    /// <summary>
    /// PowerOffMachineByPath has no isQuick flag, while RebootMachineByPath and
    /// PowerOnMachineByPath do. All three send the whole name array in one request.
    /// </summary>
    public string PowerOffMachineByPath(string serverGroupPath, string[] machineNameList) {
        return Channel.PowerOffMachineByPath(serverGroupPath, machineNameList);
    }
    
    public string RebootMachineByPath(string serverGroupPath, string[] machineNameList, bool isQuick) {
        return Channel.RebootMachineByPath(serverGroupPath, machineNameList, isQuick);
    }
    
    public string PowerOnMachineByPath(string serverGroupPath, string[] machineNameList, bool isQuick) {
        return Channel.PowerOnMachineByPath(serverGroupPath, machineNameList, isQuick);
    }
    
    /// <summary>
    /// software is a single string, not a collection. The machine-level variant below adds isSoft
    /// alongside isCompulsion.
    /// </summary>
    public string DistributeSoftwareByPath(string serverGroupPath, bool isCompulsion, bool isSequential, string software) {
        return Channel.DistributeSoftwareByPath(serverGroupPath, isCompulsion, isSequential, software);
    }
    
    public string DistributeSoftwareToMachineByPath(string serverGroupPath, string machineName, bool isCompulsion, bool isSoft, string software) {
        return Channel.DistributeSoftwareToMachineByPath(serverGroupPath, machineName, isCompulsion, isSoft, software);
    }
    
    public string DistributeSoftwareToMachineByName(string machineName, string software) {
        return Channel.DistributeSoftwareToMachineByName(machineName, software);
    }
    
    public string CreateVMByPath(string serverGroupPath, string vmName, string vmsName, string vmfsName, string netInfo) {
        return Channel.CreateVMByPath(serverGroupPath, vmName, vmsName, vmfsName, netInfo);
    }
    
    public string MoveVMByPath(string serverGroupPath, string vmName, string netInfo) {
        return Channel.MoveVMByPath(serverGroupPath, vmName, netInfo);
    }
    
    /// <summary>
    /// DeleteVMByPath carries deleteDisk, whereas RemoveVMByPath takes only the path and the name.
    /// </summary>
    public string DeleteVMByPath(string serverGroupPath, string vmName, bool deleteDisk) {
        return Channel.DeleteVMByPath(serverGroupPath, vmName, deleteDisk);
    }

    public string RemoveVMByPath(string serverGroupPath, string vmName) {
        return Channel.RemoveVMByPath(serverGroupPath, vmName);
    }
    
    public string MigrateVMByPath(string serverGroupPath, string machineName, string vmsName, bool isMove, bool autoPowerOn) {
        return Channel.MigrateVMByPath(serverGroupPath, machineName, vmsName, isMove, autoPowerOn);
    }
    
    /// <summary>
    /// Callers receive a ReadOnlyCollection, so the list cannot be changed through its own
    /// interface. A new copy must be built before editing.
    /// </summary>
    public ReadOnlyCollection<GroupInfo> GetGroupList() {
        return Channel.GetGroupList();
    }
    
    public ReadOnlyCollection<GroupInfo> GetPolicyList(string groupPath) {
        return Channel.GetPolicyList(groupPath);
    }
    
    public MachineCollection GetMachineList(string groupPath) {
        return Channel.GetMachineList(groupPath);
    }

    public ReadOnlyCollection<string> GetSoftwareList(string groupPath) {
        return Channel.GetSoftwareList(groupPath);
    }
    
    /// <summary>
    /// The user name and both passwords go into the request as given. Nothing in this method
    /// inspects them.
    /// </summary>
    public void ChangeUserPassword(string userName, string oldPass, string newPass) {
        Channel.ChangeUserPassword(userName, oldPass, newPass);
    }
    
    public ServerGroup SearchPolicy(string groupName, string policyName) {
        return Channel.SearchPolicy(groupName, policyName);
    }
    
    public HardwarePartsStatus[] EnumerateHardwarePartsStatus(System.Guid machineId) {
        return Channel.EnumerateHardwarePartsStatus(machineId);
    }
    
    /// <summary>
    /// Two update paths exist: one takes typed enum values, the other free strings, which the
    /// compiler cannot check.
    /// </summary>
    public void UpdateHardwarePartsStatusByEnum(System.Guid machineId, HardwarePartsStatusName partsName, HardwarePartsState status) {
        Channel.UpdateHardwarePartsStatusByEnum(machineId, partsName, status);
    }
    
    public void UpdateHardwarePartsStatusByString(System.Guid machineId, string partsName, string status) {
        Channel.UpdateHardwarePartsStatusByString(machineId, partsName, status);
    }
    
    /// <summary>
    /// The whole HardwarePartsStatus object is serialized into the request, not just an identifier.
    /// The All variant below takes only a machine id.
    /// </summary>
    public HardwarePartsStatusHistory[] EnumerateHardwarePartsStatusHistory(HardwarePartsStatus partsStatus) {
        return Channel.EnumerateHardwarePartsStatusHistory(partsStatus);
    }
    
    public HardwarePartsStatusHistory[] EnumerateHardwarePartsStatusHistoryAll(System.Guid machineId) {
        return Channel.EnumerateHardwarePartsStatusHistoryAll(machineId);
    }
    
    /// <summary>
    /// partsNames is forwarded as is; an empty array is not treated specially here.
    /// </summary>
    public void DeleteHardwarePartsStatus(System.Guid machineId, string[] partsNames) {
        Channel.DeleteHardwarePartsStatus(machineId, partsNames);
    }
    
    /// <summary>
    /// RegisterFilter takes no argument, while UnregisterFilter needs mngtarget.
    /// </summary>
    public string RegisterFilter() {
        return Channel.RegisterFilter();
    }
    
    public string UnregisterFilter(string mngtarget) {
        return Channel.UnregisterFilter(mngtarget);
    }
    
    /// <summary>
    /// dateTime, days, level and the search dictionary are sent together. A zero or negative days
    /// value is not rejected locally.
    /// </summary>
    public ManagementLogHistoryCollection EnumerateLogHistory(System.Guid guid, System.DateTime dateTime, int days, EventHistoryLevel level, System.Collections.Generic.Dictionary<string, string> search) {
        return Channel.EnumerateLogHistory(guid, dateTime, days, level, search);
    }
    
    public JobDetail[] EnumerateJobDetailLastUpdate(System.DateTime lastUpdateTime) {
        return Channel.EnumerateJobDetailLastUpdate(lastUpdateTime);
    }
    
    public JobDetail[] EnumerateJobDetail(System.Guid guid, System.DateTime dateTime, int days, System.Collections.Generic.Dictionary<string, string> search) {
        return Channel.EnumerateJobDetail(guid, dateTime, days, search);
    }
    
    /// <summary>
    /// The flags gather, notCharged and needProfile appear in this order again in
    /// EnumerateMachineAccessHistoryDetailByMachineIds and EnumerateDeletedMachineAccessHistory.
    /// The NotGather variant drops gather, so the bool positions shift there.
    /// </summary>
    public System.Collections.Generic.Dictionary<System.Guid, MachineAccessHistoryDetail[]> EnumerateMachineAccessHistory(bool gather, bool notCharged, bool needProfile) {
        return Channel.EnumerateMachineAccessHistory(gather, notCharged, needProfile);
    }
    
    public void SetMachineChargedById(System.Guid[] ids) {
        Channel.SetMachineChargedById(ids);
    }
    
    /// <summary>
    /// DeleteCharged takes no ids, so its scope is decided by the service, not by any earlier
    /// SetMachineChargedById call made through this client.
    /// </summary>
    public void DeleteCharged() {
        Channel.DeleteCharged();
    }
    
    public System.Guid[] EnumerateMachineIdOfAccessHistory() {
        return Channel.EnumerateMachineIdOfAccessHistory();
    }
    
    public System.Collections.Generic.Dictionary<System.Guid, MachineAccessHistoryDetail[]> EnumerateMachineAccessHistoryDetailByMachineIds(bool gather, bool notCharged, bool needProfile, System.Guid[] ids) {
        return Channel.EnumerateMachineAccessHistoryDetailByMachineIds(gather, notCharged, needProfile, ids);
    }
    
    public System.Collections.Generic.Dictionary<System.Guid, MachineAccessHistoryDetail[]> EnumerateMachineAccessHistoryDetailNotGather(bool notCharged, bool needProfile, System.Guid[] ids) {
        return Channel.EnumerateMachineAccessHistoryDetailNotGather(notCharged, needProfile, ids);
    }

    public MachineHistorySummary[] GetMachineAccessHistorySummary() {
        return Channel.GetMachineAccessHistorySummary();
    }

    /// <summary>
    /// deleteOldDays is an int sent without range checks, so zero or negative values reach the
    /// service unchanged.
    /// </summary>
    public void DeleteAccessHistoryByMode(bool noMachineDelete, int deleteOldDays) {
        Channel.DeleteAccessHistoryByMode(noMachineDelete, deleteOldDays);
    }

    public void DeleteAccessHistoryByIds(System.Guid[] historyIds) {
        Channel.DeleteAccessHistoryByIds(historyIds);
    }

    public System.Collections.Generic.Dictionary<System.Guid, MachineAccessHistoryDetail[]> EnumerateDeletedMachineAccessHistory(bool gather, bool notCharged, bool needProfile) {
        return Channel.EnumerateDeletedMachineAccessHistory(gather, notCharged, needProfile);
    }

    /// <summary>
    /// The id-based power and LED operations from here to LedTurnOffMachine each take one Guid
    /// array and return one string, whatever its length.
    /// </summary>
    public string PowerOnMachine(System.Guid[] machineIds) {
        return Channel.PowerOnMachine(machineIds);
    }
    
    public string PowerOffMachine(System.Guid[] machineIds) {
        return Channel.PowerOffMachine(machineIds);
    }
    
    public string ResetMachine(System.Guid[] machineIds) {
        return Channel.ResetMachine(machineIds);
    }
    
    public string ForceResetMachine(System.Guid[] machineIds) {
        return Channel.ForceResetMachine(machineIds);
    }
    
    public string PowerCycleMachine(System.Guid[] machineIdentifierList) {
        return Channel.PowerCycleMachine(machineIdentifierList);
    }
    
    public string DumpMachine(System.Guid[] machineIdentifierList) {
        return Channel.DumpMachine(machineIdentifierList);
    }
    
    public string AcpiShutdownMachine(System.Guid[] machineIdentifierList) {
        return Channel.AcpiShutdownMachine(machineIdentifierList);
    }
    
    public string LedTurnOnMachine(System.Guid[] machineIdentifierList) {
        return Channel.LedTurnOnMachine(machineIdentifierList);
    }
    
    public string LedTurnOffMachine(System.Guid[] machineIdentifierList) {
        return Channel.LedTurnOffMachine(machineIdentifierList);
    }
    
    public string RegisterMasterMachine(RegisterMachineDetail registerMachineDetail) {
        return Channel.RegisterMasterMachine(registerMachineDetail);
    }
    
    /// <summary>
    /// Seven positional bools follow the two server ids. As with MoveVirtualMachine, an exchanged
    /// pair compiles silently.
    /// </summary>
    public string FailoverVMServer(System.Guid sourceVMServerIdentifier, System.Guid destinationVMServerIdentifier, bool doMigration, bool doMove, bool doFailover, bool moveAll, bool isMigrateWithSuspend, bool isMoveWithShutdown, bool rebootRequest) {
        return Channel.FailoverVMServer(sourceVMServerIdentifier, destinationVMServerIdentifier, doMigration, doMove, doFailover, moveAll, isMigrateWithSuspend, isMoveWithShutdown, rebootRequest);
    }
    
    /// <summary>
    /// Account changes come in a flat-argument form and an Ex form that takes a single spec object.
    /// Both Update variants and both Delete variants reach distinct operations on the channel.
    /// </summary>
    public string CreateMachineAccount(System.Guid machineId, MachineAccount machineAccount, TargetRange targetRange, Protocol[] protocols, bool isForce, bool isOverwrite) {
        return Channel.CreateMachineAccount(machineId, machineAccount, targetRange, protocols, isForce, isOverwrite);
    }
    
    public string UpdateMachineAccount(System.Guid machineId, MachineAccount machineAccount, TargetRange targetRange, System.Collections.Generic.KeyValuePair<Protocol, bool>[] protocolList, bool isForce) {
        return Channel.UpdateMachineAccount(machineId, machineAccount, targetRange, protocolList, isForce);
    }

    public string UpdateMachineAccountEx(UpdateMachineAccountSpec spec) {
        return Channel.UpdateMachineAccountEx(spec);
    }

    public string DeleteMachineAccount(System.Guid machineId, ConnectType[] connectTypeList) {
        return Channel.DeleteMachineAccount(machineId, connectTypeList);
    }

    public string DeleteMachineAccountEx(DeleteMachineAccountSpec spec) {
        return Channel.DeleteMachineAccountEx(spec);
    }

    public string CollectGroup(TreeNodeItem[] treeNodeitemList, CollectTargetMap collectTargetRequest, CollectPriority priority) {
        return Channel.CollectGroup(treeNodeitemList, collectTargetRequest, priority);
    }
    
    /// <summary>
    /// isSync is only a value sent to the service. This method itself waits for the reply either
    /// way, unless the operation is one-way.
    /// </summary>
    public string RefreshMachine(System.Guid[] machineIdentifierList, CollectTargetMap collectTargetRequest, CollectPriority priority, bool isSync) {
        return Channel.RefreshMachine(machineIdentifierList, collectTargetRequest, priority, isSync);
    }
    
    /// <summary>
    /// The shared Dictionary&lt;string, int&gt; info argument in this group is passed through with
    /// whatever keys the caller supplies. Nothing here adds defaults.
    /// </summary>
    public string DistributeSoftwareToMachines(System.Guid[] machineIds, ScenarioCollection scenarioCollect, bool isForce, System.Collections.Generic.Dictionary<string, int> info) {
        return Channel.DistributeSoftwareToMachines(machineIds, scenarioCollect, isForce, info);
    }
    
    public string BackupMachine(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info) {
        return Channel.BackupMachine(machineIds, info);
    }
    
    public string RestoreMachine(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info) {
        return Channel.RestoreMachine(machineIds, info);
    }
    
    public string BackupMachineWithDescription(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info, System.Collections.Generic.Dictionary<string, string> backupInfo) {
        return Channel.BackupMachineWithDescription(machineIds, info, backupInfo);
    }
    
    public string RestoreMachineWithImage(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info, System.Collections.Generic.Dictionary<string, string> restoreInfo) {
        return Channel.RestoreMachineWithImage(machineIds, info, restoreInfo);
    }
    
    public string DistributeSoftwareWithOption(System.Guid[] machineIds, System.Collections.Generic.Dictionary<System.Guid, SoftwareCommandOptionDetail> softwareAndOption, System.Collections.Generic.Dictionary<string, int> info) {
        return Channel.DistributeSoftwareWithOption(machineIds, softwareAndOption, info);
    }
    
    /// <summary>
    /// Five arguments, three of them dictionaries keyed by Guid, are serialized into one request,
    /// so large maps make large messages.
    /// </summary>
    public string DistributeSoftwareWithBackupRestoreOption(System.Guid[] machineIds, System.Collections.Generic.Dictionary<System.Guid, SoftwareCommandOptionDetail> softwareAndOption, System.Collections.Generic.Dictionary<string, int> info, System.Collections.Generic.Dictionary<System.Guid, string> backupOption, System.Collections.Generic.Dictionary<System.Guid, string> restoreOption) {
        return Channel.DistributeSoftwareWithBackupRestoreOption(machineIds, softwareAndOption, info, backupOption, restoreOption);
    }
    
    public string ModifyRunningMachine(System.Guid[] machineIds, ModifyMachineType modifyType, System.Collections.Generic.Dictionary<string, int> info) {
        return Channel.ModifyRunningMachine(machineIds, modifyType, info);
    }
    
    public string DeleteDpmInformationOfMachines(System.Guid[] machineIds, bool clear, bool force, System.Collections.Generic.Dictionary<string, int> info) {
        return Channel.DeleteDpmInformationOfMachines(machineIds, clear, force, info);
    }
    
    /// <summary>
    /// Regular and Bmc configurations each have a matching Update below. Reading, editing and
    /// writing back are separate calls, with nothing here to detect a concurrent change in between.
    /// </summary>
    public RegularAliveMonitoringConfiguration GetRegularAliveMonitoringConfiguration() {
        return Channel.GetRegularAliveMonitoringConfiguration();
    }

    public BmcAliveMonitoringConfiguration GetBmcAliveMonitoringConfiguration() {
        return Channel.GetBmcAliveMonitoringConfiguration();
    }
    
    public AliveMonitoringDefinition GetAliveMonitoringDefinition(System.Guid targetId, System.Guid modelId) {
        return Channel.GetAliveMonitoringDefinition(targetId, modelId);
    }
    
    public void UpdateRegularAliveMonitoringConfiguration(RegularAliveMonitoringConfiguration conf) {
        Channel.UpdateRegularAliveMonitoringConfiguration(conf);
    }

    public void UpdateBmcAliveMonitoringConfiguration(BmcAliveMonitoringConfiguration conf) {
        Channel.UpdateBmcAliveMonitoringConfiguration(conf);
    }
    
    /// <summary>
    /// The argument is serialized into the request, so changes the service makes come back only in
    /// the returned definition.
    /// </summary>
    public AliveMonitoringDefinition UpdateAliveMonitoringDefinition(AliveMonitoringDefinition def) {
        return Channel.UpdateAliveMonitoringDefinition(def);
    }
    
    /// <summary>
    /// The caller owns the returned Stream and should dispose it. width, height and refresh are
    /// forwarded without checks.
    /// </summary>
    public System.IO.Stream GetConsoleThumbnailImage(System.Guid machineIdentifier, int width, int height, bool refresh) {
        return Channel.GetConsoleThumbnailImage(machineIdentifier, width, height, refresh);
    }
    
    /// <summary>
    /// Create, delete and fetch each take a single spec object; only fetch returns data.
    /// </summary>
    public void CreateCustomObject(CreateCustomObjectSpec spec) {
        Channel.CreateCustomObject(spec);
    }

    public void DeleteCustomObject(DeleteCustomObjectSpec spec) {
        Channel.DeleteCustomObject(spec);
    }
    
    public CustomObject[] FetchCustomObject(FetchCustomObjectSpec spec) {
        return Channel.FetchCustomObject(spec);
    }
    
    public string ChangeObjectStatus(System.Guid[] targetIds, ElementType type, string[] mode) {
        return Channel.ChangeObjectStatus(targetIds, type, mode);
    }
    
    public string ResetObjectHardwareStatus(System.Guid[] targetIds, ElementType type) {
        return Channel.ResetObjectHardwareStatus(targetIds, type);
    }
    
    /// <summary>
    /// Connecting handles one resource with a type and direction, while disconnecting takes an
    /// array of resource ids.
    /// </summary>
    public string ConnectTargetResource(System.Guid customObjectId, System.Guid resourceId, ElementType type, ObjectDirection direction) {
        return Channel.ConnectTargetResource(customObjectId, resourceId, type, direction);
    }
    
    public string DisconnectTargetResource(System.Guid customObjectId, System.Guid[] resourceIds) {
        return Channel.DisconnectTargetResource(customObjectId, resourceIds);
    }
    
    public string UpdateObject(System.Guid targetId, ElementType type, CustomObject co, bool isPolicyUpdate) {
        return Channel.UpdateObject(targetId, type, co, isPolicyUpdate);
    }
    
    /// <summary>
    /// EnumerateCustomObject and EnumerateCustomObjectAll call different operations. Which objects
    /// each returns is decided remotely.
    /// </summary>
    public CustomObject[] EnumerateCustomObject() {
        return Channel.EnumerateCustomObject();
    }
    
    public CustomObject[] EnumerateCustomObjectAll() {
        return Channel.EnumerateCustomObjectAll();
    }
    
    public CustomObjectDetail[] EnumerateCustomObjectDetail() {
        return Channel.EnumerateCustomObjectDetail();
    }
    
    public CustomObjectDetail QueryCustomObjectDetail(System.Guid customObjectId) {
        return Channel.QueryCustomObjectDetail(customObjectId);
    }
    
    public CustomObjectNodeDetail QueryCustomObjectNodeDetail(System.Guid nodeId) {
        return Channel.QueryCustomObjectNodeDetail(nodeId);
    }
    
    public PolicyCollection EnumeratePolicyOfTarget(System.Guid targetId, ElementType type) {
        return Channel.EnumeratePolicyOfTarget(targetId, type);
    }
    
    /// <summary>
    /// targetId and type are forwarded together, as in EnumeratePolicyOfTarget. Nothing checks
    /// locally that the id matches the stated ElementType.
    /// </summary>
    public EventHistory[] EnumerateEventHistoryOfTarget(System.Guid targetId, ElementType type) {
        return Channel.EnumerateEventHistoryOfTarget(targetId, type);
    }
    
    public CustomProperty[] EnumerateCustomProperty(System.Guid targetId) {
        return Channel.EnumerateCustomProperty(targetId);
    }
}
