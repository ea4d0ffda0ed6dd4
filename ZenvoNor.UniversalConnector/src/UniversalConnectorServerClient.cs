/*
 * Exposes the IUniversalConnectorServer operations to local callers as plain methods on a WCF
 * ClientBase proxy. The operations cover roles and privileges, server groups and definitions, IP
 * address definitions, policies and their event orders, software, disk volumes and arrays,
 * physical groups, machines, parts and network devices. Every method reads base.Channel and makes
 * exactly one call to the operation of the same name, passing its arguments unchanged and in the
 * same order, and returns the result unchanged when there is one. The only state involved is the
 * channel that ClientBase holds, which all calls on one client instance share. Nothing here checks
 * arguments, caches results or catches exceptions.
 */
using Caltetix.UniversalConnectorService;
#pragma warning disable 1591

public partial class UniversalConnectorServerClient : System.ServiceModel.ClientBase<IUniversalConnectorServer>, IUniversalConnectorServer
{
    /// <summary>
    /// The role, its privilege array, the user group ids and the user ids all go out in one call.
    /// Null or empty arrays are forwarded as they are, because this client checks none of them.
    /// </summary>
    public void CreateRoleSetting(ZenvoNor.Model.Role role, ZenvoNor.Model.Privilege[] privilegeList, System.Guid[] userGroupIdList, System.Guid[] userIdList)
    {
        // base.Channel is the proxy that ClientBase builds for IUniversalConnectorServer, and
        // every method here reuses it. If that channel faults, this call and every later call on
        // the same client instance fail, so the caller has to create a new client. Faults,
        // timeouts and communication errors are not caught here and reach the caller directly.
        base.Channel.CreateRoleSetting(role, privilegeList, userGroupIdList, userIdList);
    }
    
    /// <summary>
    /// The nested dictionary is returned exactly as the reply holds it: string keys, each mapped to
    /// a Privilege-to-bool table. The culture string is passed through untouched, and this client
    /// supplies no default when it is null or empty.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<ZenvoNor.Model.Privilege, bool>> EnumerateUserPrivilege(System.Guid userId, string culture)
    {
        return base.Channel.EnumerateUserPrivilege(userId, culture);
    }
    
    /// <summary>
    /// This method and ChangeRolesToResource have identical parameter lists and both forward
    /// relation and roleIdList unchanged. Only the choice of method tells the service whether to
    /// add or to change roles, so swapping the two at a call site still compiles but sends a
    /// different operation.
    /// </summary>
    public void AddRolesToResource(ZenvoNor.Model.RoleRelation relation, System.Guid[] roleIdList)
    {
        base.Channel.AddRolesToResource(relation, roleIdList);
    }
    
    public void ChangeRolesToResource(ZenvoNor.Model.RoleRelation relation, System.Guid[] roleIdList)
    {
        base.Channel.ChangeRolesToResource(relation, roleIdList);
    }
    
    /// <summary>
    /// The RoleSetting array comes straight from the reply. No empty array is substituted when the
    /// service sends none, so callers may receive null.
    /// </summary>
    public ZenvoNor.UniversalConnector.RoleSetting[] EnumerateAvailableRoleSettingByUserId(System.Guid userId, string culture)
    {
        return base.Channel.EnumerateAvailableRoleSettingByUserId(userId, culture);
    }
    
    /// <summary>
    /// Each group lookup by Guid goes over the channel on every call, because nothing is cached.
    /// Asking twice for the same id costs two round trips.
    /// </summary>
    public ZenvoNor.Model.ServerGroup GetParentGroup(System.Guid serverGroupIdentifier)
    {
        return base.Channel.GetParentGroup(serverGroupIdentifier);
    }
    
    public ZenvoNor.Model.ServerGroup GetGroupByServerDefinitionId(System.Guid serverDefinitionIdentifier)
    {
        return base.Channel.GetGroupByServerDefinitionId(serverDefinitionIdentifier);
    }
    
    /// <summary>
    /// The path string is returned as received. The client does no trimming, splitting or separator
    /// handling.
    /// </summary>
    public string GetGroupFullPath(System.Guid serverGroupIdentifier)
    {
        return base.Channel.GetGroupFullPath(serverGroupIdentifier);
    }
    
    /// <summary>
    /// The option dictionary goes out unchanged alongside the group id. SetOptimizedPlacement uses
    /// the same Guid-plus-string-dictionary shape, so the two are easy to confuse at a call site.
    /// </summary>
    public void SetEsmproSettingToGroup(System.Guid groupIdentifier, System.Collections.Generic.Dictionary<string, string> esmproSettingOption)
    {
        base.Channel.SetEsmproSettingToGroup(groupIdentifier, esmproSettingOption);
    }
    
    public void CreateServerDefinition(System.Guid groupId, ZenvoNor.Model.ServerDefinition host)
    {
        base.Channel.CreateServerDefinition(groupId, host);
    }
    
    /// <summary>
    /// Beyond the ServerDefinition, this call also forwards hostCount, the IpAddressDefinition and
    /// the tag. For example, a hostCount of 3 is sent as 3. Nothing here repeats the host per count
    /// or rejects zero or negative counts.
    /// </summary>
    public void CreateHost(System.Guid groupId, ZenvoNor.Model.ServerDefinition host, int hostCount, ZenvoNor.Model.IpAddressDefinition ipAddressDefinition, string tag)
    {
        base.Channel.CreateHost(groupId, host, hostCount, ipAddressDefinition, tag);
    }
    
    /// <summary>
    /// The updatePassword flag travels next to the definition. The client neither reads nor changes
    /// the ServerDefinition before sending it.
    /// </summary>
    public void UpdateServerDefinition(ZenvoNor.Model.ServerDefinition serverDefinition, bool updatePassword)
    {
        base.Channel.UpdateServerDefinition(serverDefinition, updatePassword);
    }
    
    /// <summary>
    /// The delete is sent by id alone, with no existence check or confirmation on this side.
    /// </summary>
    public void DeleteServerDefinition(System.Guid serverDefinitionIdentifier)
    {
        base.Channel.DeleteServerDefinition(serverDefinitionIdentifier);
    }
    
    public ZenvoNor.Model.ServerDefinition QueryServerDefinition(System.Guid serverDefinitionIdentifier)
    {
        return base.Channel.QueryServerDefinition(serverDefinitionIdentifier);
    }
    
    /// <summary>
    /// QueryHosts takes an array of ids and returns an array of definitions. This client does not
    /// match the length or order of the result against hostIds.
    /// </summary>
    public ZenvoNor.Model.ServerDefinition[] QueryHosts(System.Guid[] hostIds)
    {
        return base.Channel.QueryHosts(hostIds);
    }
    
    public ZenvoNor.Model.ServerDefinitionCollection EnumerateServerDefinition()
    {
        return base.Channel.EnumerateServerDefinition();
    }
    
    public ZenvoNor.Model.ServerDefinitionCollection EnumerateServerDefinitionOfGroup(System.Guid serverGroupIdentifier)
    {
        return base.Channel.EnumerateServerDefinitionOfGroup(serverGroupIdentifier);
    }
    
    /// <summary>
    /// This method takes the same Guid as EnumerateServerDefinitionOfGroup and returns the same
    /// collection type. Only the operation name tells the two requests apart.
    /// </summary>
    public ZenvoNor.Model.ServerDefinitionCollection EnumerateUnusedServerDefinitionOfGroup(System.Guid serverGroupIdentifier)
    {
        return base.Channel.EnumerateUnusedServerDefinitionOfGroup(serverGroupIdentifier);
    }
    
    public ZenvoNor.Model.ServerDefinition GetServerDefinitionByMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.GetServerDefinitionByMachineId(machineIdentifier);
    }
    
    /// <summary>
    /// All ids in hostIds share the one destinationModelId, and the whole move is a single call.
    /// </summary>
    public void MoveHost(System.Guid[] hostIds, System.Guid destinationModelId)
    {
        base.Channel.MoveHost(hostIds, destinationModelId);
    }
    
    public void CreateIPAddressDefinition(System.Guid serverDefinitionIdentifier, ZenvoNor.Model.IpAddressDefinition ipAddressDefinition)
    {
        base.Channel.CreateIPAddressDefinition(serverDefinitionIdentifier, ipAddressDefinition);
    }
    
    /// <summary>
    /// The update carries no separate id, unlike the create and delete calls nearby. Anything that
    /// selects which definition to update must travel inside ipAddressDefinition.
    /// </summary>
    public void UpdateIPAddressDefinition(ZenvoNor.Model.IpAddressDefinition ipAddressDefinition)
    {
        base.Channel.UpdateIPAddressDefinition(ipAddressDefinition);
    }
    
    public void DeleteIPAddressDefinition(System.Guid iPAddressDefinitionIdentifier)
    {
        base.Channel.DeleteIPAddressDefinition(iPAddressDefinitionIdentifier);
    }
    
    public ZenvoNor.Model.IpAddressDefinition QueryIPAddressDefinition(System.Guid iPAddressDefinitionIdentifier)
    {
        return base.Channel.QueryIPAddressDefinition(iPAddressDefinitionIdentifier);
    }
    
    public ZenvoNor.Model.IpAddressDefinitionCollection EnumerateIPAddressDefinitionByServerDefinitionId(System.Guid serverDefinitionIdentifier)
    {
        return base.Channel.EnumerateIPAddressDefinitionByServerDefinitionId(serverDefinitionIdentifier);
    }
    
    public ZenvoNor.Model.IpAddressDefinitionCollection EnumerateIPAddressDefinitionByMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.EnumerateIPAddressDefinitionByMachineId(machineIdentifier);
    }
    
    /// <summary>
    /// The two lookups by host path take hostName first and groupFullPath second. Both are strings,
    /// so the compiler will not catch them being swapped.
    /// </summary>
    public ZenvoNor.Model.IpAddressDefinitionCollection EnumerateIPAddressDefinitionByHostPath(string hostName, string groupFullPath)
    {
        return base.Channel.EnumerateIPAddressDefinitionByHostPath(hostName, groupFullPath);
    }
    
    public ZenvoNor.Model.IpAddressDefinition GetMonitoringIPAddressDefinitionByMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.GetMonitoringIPAddressDefinitionByMachineId(machineIdentifier);
    }
    
    public ZenvoNor.Model.IpAddressDefinition GetMonitoringIPAddressDefinitionByHostPath(string hostName, string groupFullPath)
    {
        return base.Channel.GetMonitoringIPAddressDefinitionByHostPath(hostName, groupFullPath);
    }
    
    /// <summary>
    /// This lookup is keyed by a host id rather than the machine id or host path used by the
    /// lookups just above it.
    /// </summary>
    public ZenvoNor.Model.IpAddressDefinition GetPrimaryIPAddressDefinitionByHostId(System.Guid hostIdentifier)
    {
        return base.Channel.GetPrimaryIPAddressDefinitionByHostId(hostIdentifier);
    }
    
    public ZenvoNor.Model.DomainDefinition GetDomainDefinition(System.Guid serverGroupIdentifier)
    {
        return base.Channel.GetDomainDefinition(serverGroupIdentifier);
    }
    
    /// <summary>
    /// The optimizedOption dictionary is forwarded unchanged; its keys and values are not checked
    /// here.
    /// </summary>
    public void SetOptimizedPlacement(System.Guid groupIdentifier, System.Collections.Generic.Dictionary<string, string> optimizedOption)
    {
        base.Channel.SetOptimizedPlacement(groupIdentifier, optimizedOption);
    }
    
    public ZenvoNor.Model.VirtualNetworkDefinitionCollection GetVirtualNetworkDefinition(System.Guid groupIdentifier)
    {
        return base.Channel.GetVirtualNetworkDefinition(groupIdentifier);
    }
    
    /// <summary>
    /// This setter sends the whole VirtualNetworkDefinitionCollection for the group in one call.
    /// GetVirtualNetworkDefinition reads the same collection type back.
    /// </summary>
    public void SetVirtualNetworkDefinitionToGroup(System.Guid groupIdentifier, ZenvoNor.Model.VirtualNetworkDefinitionCollection virtualNetworkList)
    {
        base.Channel.SetVirtualNetworkDefinitionToGroup(groupIdentifier, virtualNetworkList);
    }
    
    public string[] GetStandardPolicyNames()
    {
        return base.Channel.GetStandardPolicyNames();
    }
    
    /// <summary>
    /// templatePolicyName is forwarded next to the new Policy. This client does not look the
    /// template up or check that it exists.
    /// </summary>
    public void CreatePolicy(ZenvoNor.Model.Policy policy, string templatePolicyName)
    {
        base.Channel.CreatePolicy(policy, templatePolicyName);
    }
    
    public void UpdatePolicy(ZenvoNor.Model.Policy policy)
    {
        base.Channel.UpdatePolicy(policy);
    }
    
    /// <summary>
    /// The delete takes the whole Policy object, whereas QueryPolicy takes only its Guid.
    /// </summary>
    public void DeletePolicy(ZenvoNor.Model.Policy policy)
    {
        base.Channel.DeletePolicy(policy);
    }
    
    public ZenvoNor.Model.Policy QueryPolicy(System.Guid policyIdentifier)
    {
        return base.Channel.QueryPolicy(policyIdentifier);
    }
    
    public ZenvoNor.Model.PolicyCollection EnumeratePolicy()
    {
        return base.Channel.EnumeratePolicy();
    }
    
    public ZenvoNor.Model.PolicyCollection EnumeratePolicyOfGroup(System.Guid groupIdentifier)
    {
        return base.Channel.EnumeratePolicyOfGroup(groupIdentifier);
    }
    
    /// <summary>
    /// The reply's dictionary is keyed by PolicySetting, and each key maps to an array of
    /// PolicyActionOrder.
    /// </summary>
    public System.Collections.Generic.Dictionary<ZenvoNor.Model.PolicySetting, ZenvoNor.DataAccess.PolicyActionOrder[]> GetPolicyActionOrder(System.Guid policyIdentifier)
    {
        return base.Channel.GetPolicyActionOrder(policyIdentifier);
    }
    
    /// <summary>
    /// Adding orders takes the policy id along with the setting, but updating them does not. Any
    /// link to a policy in an update has to come from the PolicySetting itself.
    /// </summary>
    public void AddPolicyOrder(System.Guid policyIdentifier, ZenvoNor.Model.PolicySetting policySetting, ZenvoNor.DataAccess.PolicyActionOrder[] orders)
    {
        base.Channel.AddPolicyOrder(policyIdentifier, policySetting, orders);
    }
    
    public void UpdatePolicyOrder(ZenvoNor.Model.PolicySetting policySetting, ZenvoNor.DataAccess.PolicyActionOrder[] orders)
    {
        base.Channel.UpdatePolicyOrder(policySetting, orders);
    }
    
    /// <summary>
    /// The event ids are sent as a single array, and this client does not remove duplicates.
    /// </summary>
    public void UpdatePolicySettingStatus(System.Guid[] eventIDs)
    {
        base.Channel.UpdatePolicySettingStatus(eventIDs);
    }
    
    public void UpdatePolicyAction(ZenvoNor.DataAccess.PolicyActionOrder order)
    {
        base.Channel.UpdatePolicyAction(order);
    }
    
    public void DeletePolicyOrder(System.Guid[] resourceEventIdentifierList)
    {
        base.Channel.DeletePolicyOrder(resourceEventIdentifierList);
    }
    
    public ZenvoNor.DataAccess.PolicyActionOrder[] EnumeratePolicyActionOrder()
    {
        return base.Channel.EnumeratePolicyActionOrder();
    }
    
    /// <summary>
    /// The service builds the returned PolicySetting from the description, the two EventInfo arrays
    /// and waitTime. The client applies no range check to waitTime.
    /// </summary>
    public ZenvoNor.Model.PolicySetting GetWaitWithoutEvents(string description, ZenvoNor.UniversalConnector.EventInfo[] resourceEvents, ZenvoNor.UniversalConnector.EventInfo[] cancelResourceEvents, int waitTime)
    {
        return base.Channel.GetWaitWithoutEvents(description, resourceEvents, cancelResourceEvents, waitTime);
    }
    
    /// <summary>
    /// EventList_A and EventList_B are sent in that order, followed by compositType, waitTime and
    /// happenedCount. Swapping the two lists, or the two ints, still compiles.
    /// </summary>
    public ZenvoNor.Model.PolicySetting GetCompoundEvents(ZenvoNor.Model.PolicySetting policySetting, string description, ZenvoNor.UniversalConnector.EventInfo[] EventList_A, ZenvoNor.UniversalConnector.EventInfo[] EventList_B, ZenvoNor.PolicyEventCompositType compositType, int waitTime, int happenedCount)
    {
        return base.Channel.GetCompoundEvents(policySetting, description, EventList_A, EventList_B, compositType, waitTime, happenedCount);
    }
    
    public System.Collections.Generic.Dictionary<string, ZenvoNor.Model.PolicySettingCollection> ConvertResourceEvents(ZenvoNor.Model.PolicySetting policySetting)
    {
        return base.Channel.ConvertResourceEvents(policySetting);
    }
    
    /// <summary>
    /// This method and ConvertCompoundEventsInfo share a parameter and return type but call
    /// different operations, so the method name is the only thing that selects which one runs.
    /// </summary>
    public ZenvoNor.UniversalConnector.CompoundEventsInfo ConvertCompoundEvents(ZenvoNor.Model.PolicySetting policySetting)
    {
        return base.Channel.ConvertCompoundEvents(policySetting);
    }
    
    public ZenvoNor.UniversalConnector.CompoundEventsInfo ConvertCompoundEventsInfo(ZenvoNor.Model.PolicySetting policySetting)
    {
        return base.Channel.ConvertCompoundEventsInfo(policySetting);
    }
    
    public void CopyDefaultPolicyTemplate(string policyName)
    {
        base.Channel.CopyDefaultPolicyTemplate(policyName);
    }
    
    public void CopyPolicy(string policyName)
    {
        base.Channel.CopyPolicy(policyName);
    }
    
    /// <summary>
    /// This method opens no file itself; it only forwards exportFileName to the service.
    /// ExportPolicyToStream returns the content as a byte array in the reply instead.
    /// </summary>
    public void ExportPolicyToXml(string[] policyNames, string exportFileName)
    {
        base.Channel.ExportPolicyToXml(policyNames, exportFileName);
    }
    
    public byte[] ExportPolicyToStream(string[] policyNames)
    {
        return base.Channel.ExportPolicyToStream(policyNames);
    }
    
    /// <summary>
    /// The client sends only the file name and reads nothing locally.
    /// </summary>
    public void ImportPolicyFromXml(string importFileName)
    {
        base.Channel.ImportPolicyFromXml(importFileName);
    }
    
    public void ExportActionTemplateToXml(string[] templateDescription, string exportFileName)
    {
        base.Channel.ExportActionTemplateToXml(templateDescription, exportFileName);
    }
    
    /// <summary>
    /// The exported content arrives as the byte array in the reply and is returned unchanged.
    /// </summary>
    public byte[] ExportActionTemplateToStream(string[] templateDescription)
    {
        return base.Channel.ExportActionTemplateToStream(templateDescription);
    }
    
    public void ImportActionTemplateFromXml(string importFileName)
    {
        base.Channel.ImportActionTemplateFromXml(importFileName);
    }
    
    /// <summary>
    /// c is forwarded and the PolicyActionCondition from the reply is returned.
    /// </summary>
    public ZenvoNor.PolicyActionCondition DummyPolicyActionCondition(ZenvoNor.PolicyActionCondition c)
    {
        return base.Channel.DummyPolicyActionCondition(c);
    }
    
    /// <summary>
    /// All resource events go out together in one call, in the order of the array.
    /// </summary>
    public void SendEvent(ZenvoNor.UniversalConnector.ResourceEventInformation[] resourceEventInformationList)
    {
        base.Channel.SendEvent(resourceEventInformationList);
    }
    
    public ZenvoNor.UniversalConnector.EventInfo[] EnumerateEventInfoList()
    {
        return base.Channel.EnumerateEventInfoList();
    }
    
    public ZenvoNor.UniversalConnector.EventInfo[] EnumerateCategoryEventInfoList(ZenvoNor.EventCategory category)
    {
        return base.Channel.EnumerateCategoryEventInfoList(category);
    }
    
    /// <summary>
    /// The EventInfo array is sent whole. EnumerateEventInfoList and EnumerateCategoryEventInfoList
    /// read such arrays back.
    /// </summary>
    public void SetEventInfoList(ZenvoNor.UniversalConnector.EventInfo[] items)
    {
        base.Channel.SetEventInfoList(items);
    }
    
    /// <summary>
    /// The ten arguments are forwarded positionally. The two adjacent bools, isFixedReplica and
    /// isModeVm, would still compile if swapped. The string result is returned as received.
    /// </summary>
    public string CreateTemplate(ZenvoNor.Model.Scenario template, ZenvoNor.Model.CustomProfile customProfile, ZenvoNor.Model.Machine machineVM, System.Guid managerIdentifier, System.Guid diskPartitionIdentifier, string snapshotName, string scenarioImageName, bool isFixedReplica, bool isModeVm, string rootPassword)
    {
        return base.Channel.CreateTemplate(template, customProfile, machineVM, managerIdentifier, diskPartitionIdentifier, snapshotName, scenarioImageName, isFixedReplica, isModeVm, rootPassword);
    }
    
    /// <summary>
    /// Unlike the other deletes in this client, this one returns a string from the reply instead of
    /// void.
    /// </summary>
    public string DeleteSoftware(System.Guid softwareIdentifier)
    {
        return base.Channel.DeleteSoftware(softwareIdentifier);
    }
    
    public ZenvoNor.Model.Scenario QuerySoftware(System.Guid softwareIdentifier)
    {
        return base.Channel.QuerySoftware(softwareIdentifier);
    }
    
    public ZenvoNor.Model.ScenarioCollection EnumerateSoftware()
    {
        return base.Channel.EnumerateSoftware();
    }
    
    public ZenvoNor.Model.InstalledSoftwareCollection EnumerateInstalledSoftwareByMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.EnumerateInstalledSoftwareByMachineId(machineIdentifier);
    }
    
    /// <summary>
    /// The SoftwareDetail lookups that follow differ only in which Guid they are keyed by. Because
    /// every key is a Guid, passing an id of the wrong kind compiles and is sent as is.
    /// </summary>
    public ZenvoNor.DataAccess.SoftwareDetail GetSoftwareDetailBySoftwareId(System.Guid ScenarioIdentifier)
    {
        return base.Channel.GetSoftwareDetailBySoftwareId(ScenarioIdentifier);
    }
    
    public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.EnumerateSoftwareDetailByMachineId(machineIdentifier);
    }
    
    public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByServerGroupId(System.Guid serverGroupIdentifier)
    {
        return base.Channel.EnumerateSoftwareDetailByServerGroupId(serverGroupIdentifier);
    }
    
    public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByServerDefinitionId(System.Guid serverDefinitionIdentifier)
    {
        return base.Channel.EnumerateSoftwareDetailByServerDefinitionId(serverDefinitionIdentifier);
    }
    
    public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByVirtualManagerId(System.Guid virtualManagerIdentifier)
    {
        return base.Channel.EnumerateSoftwareDetailByVirtualManagerId(virtualManagerIdentifier);
    }
    
    public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByDataCenterId(System.Guid dataCenterIdentifier)
    {
        return base.Channel.EnumerateSoftwareDetailByDataCenterId(dataCenterIdentifier);
    }
    
    public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByVMServerId(System.Guid vmsMachineIdentifier)
    {
        return base.Channel.EnumerateSoftwareDetailByVMServerId(vmsMachineIdentifier);
    }
    
    public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateUpdateSoftwareDetailByMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.EnumerateUpdateSoftwareDetailByMachineId(machineIdentifier);
    }
    
    /// <summary>
    /// The isUpdateRootPassword flag is forwarded with the detail, and the client changes neither.
    /// </summary>
    public void UpdateSoftwareDetail(ZenvoNor.DataAccess.SoftwareDetail softwareDetail, bool isUpdateRootPassword)
    {
        base.Channel.UpdateSoftwareDetail(softwareDetail, isUpdateRootPassword);
    }
    
    /// <summary>
    /// The whole ScenarioRelationCollection for targetIdentifier goes out in one call.
    /// </summary>
    public void SetSoftwareAll(System.Guid targetIdentifier, ZenvoNor.Model.ScenarioRelationCollection scenarioRelationList)
    {
        base.Channel.SetSoftwareAll(targetIdentifier, scenarioRelationList);
    }
    
    public System.Collections.Generic.Dictionary<string, string> GetSoftwareSummary()
    {
        return base.Channel.GetSoftwareSummary();
    }
    
    /// <summary>
    /// The disk-related status and flag changes take the new value first and the id array second.
    /// ChangeMachinesManagedStatus takes its ids first and the status last.
    /// </summary>
    public void ChangeDiskVolumeManagedStatus(ZenvoNor.ManagedStatus managedStatus, System.Guid[] targetIdentifier)
    {
        base.Channel.ChangeDiskVolumeManagedStatus(managedStatus, targetIdentifier);
    }
    
    public void ChangeDiskVolumeSharedFlag(bool sharedFlag, System.Guid[] targetIdentifier)
    {
        base.Channel.ChangeDiskVolumeSharedFlag(sharedFlag, targetIdentifier);
    }
    
    public ZenvoNor.Model.DiskVolume QueryDiskVolume(System.Guid diskVolumeIdentifier)
    {
        return base.Channel.QueryDiskVolume(diskVolumeIdentifier);
    }
    
    /// <summary>
    /// The disk array id and the managed status travel together, so the service receives both in a
    /// single request.
    /// </summary>
    public ZenvoNor.Model.DiskVolumeCollection EnumerateDiskVolumeByDiskArrayIdAndManaged(System.Guid diskArrayIdentifier, ZenvoNor.ManagedStatus managedStatus)
    {
        return base.Channel.EnumerateDiskVolumeByDiskArrayIdAndManaged(diskArrayIdentifier, managedStatus);
    }
    
    public ZenvoNor.Model.DiskVolumeCollection EnumerateDiskVolumeOfDiskController(ZenvoNor.Model.DiskController diskController)
    {
        return base.Channel.EnumerateDiskVolumeOfDiskController(diskController);
    }
    
    public void ChangeDiskArrayManagedStatus(ZenvoNor.ManagedStatus managedStatus, System.Guid[] targetIdentifier)
    {
        base.Channel.ChangeDiskArrayManagedStatus(managedStatus, targetIdentifier);
    }
    
    public ZenvoNor.Model.DiskArray QueryDiskArray(System.Guid diskArrayIdentifier)
    {
        return base.Channel.QueryDiskArray(diskArrayIdentifier);
    }
    
    public ZenvoNor.Model.DiskArrayCollection EnumerateDiskArray()
    {
        return base.Channel.EnumerateDiskArray();
    }
    
    public ZenvoNor.Model.ManagerCollection EnumerateManagerByManagerId(System.Guid managerIdentifier)
    {
        return base.Channel.EnumerateManagerByManagerId(managerIdentifier);
    }
    
    /// <summary>
    /// The create and update calls share the same three parameters: a PhysicalGroup followed by two
    /// Guids of the same type, so their order is not checked by the compiler.
    /// </summary>
    public void CreateResource(ZenvoNor.Model.PhysicalGroup physicalGroup, System.Guid managerIdentifier, System.Guid physicalGroupIdentifier)
    {
        base.Channel.CreateResource(physicalGroup, managerIdentifier, physicalGroupIdentifier);
    }
    
    public void UpdateResource(ZenvoNor.Model.PhysicalGroup physicalGroup, System.Guid managerIdentifier, System.Guid physicalGroupIdentifier)
    {
        base.Channel.UpdateResource(physicalGroup, managerIdentifier, physicalGroupIdentifier);
    }
    
    public void DeleteResource(System.Guid physicalGroupIdentifier)
    {
        base.Channel.DeleteResource(physicalGroupIdentifier);
    }
    
    public ZenvoNor.Model.PhysicalGroup QueryResource(System.Guid physicalGroupIdentifier)
    {
        return base.Channel.QueryResource(physicalGroupIdentifier);
    }
    
    public ZenvoNor.Model.PhysicalGroupCollection EnumerateResource()
    {
        return base.Channel.EnumerateResource();
    }
    
    /// <summary>
    /// Takes no arguments and returns the PhysicalGroupCollection from the reply unchanged.
    /// </summary>
    public ZenvoNor.Model.PhysicalGroupCollection EnumerateResourceTop()
    {
        return base.Channel.EnumerateResourceTop();
    }
    
    public ZenvoNor.Model.PhysicalGroupCollection EnumerateResourceByPhysicalGroupId(System.Guid physicalGroupIdentifier)
    {
        return base.Channel.EnumerateResourceByPhysicalGroupId(physicalGroupIdentifier);
    }
    
    public ZenvoNor.Model.PhysicalGroupCollection EnumerateResourceByMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.EnumerateResourceByMachineId(machineIdentifier);
    }
    
    public ZenvoNor.Model.PhysicalGroup GetParentResourceByPhysicalGroupId(System.Guid physicalGroupIdentifier)
    {
        return base.Channel.GetParentResourceByPhysicalGroupId(physicalGroupIdentifier);
    }
    
    /// <summary>
    /// MoveTreeNode moves one target and MoveTreeNodes moves an array. Both pass the ViewType first
    /// and the destination last.
    /// </summary>
    public void MoveTreeNode(ZenvoNor.DataAccess.ViewType viewType, System.Guid targetIdentifier, System.Guid destinationIdentifier)
    {
        base.Channel.MoveTreeNode(viewType, targetIdentifier, destinationIdentifier);
    }
    
    public void MoveTreeNodes(ZenvoNor.DataAccess.ViewType viewType, System.Guid[] targetIdentifierList, System.Guid destinationIdentifier)
    {
        base.Channel.MoveTreeNodes(viewType, targetIdentifierList, destinationIdentifier);
    }
    
    /// <summary>
    /// Every machine id in the array goes to the service in one call; this client does not split
    /// the array into batches.
    /// </summary>
    public void DeleteMachine(System.Guid[] machineIdentifierList)
    {
        base.Channel.DeleteMachine(machineIdentifierList);
    }
    
    public void UpdateMachine(ZenvoNor.Model.Machine machine)
    {
        base.Channel.UpdateMachine(machine);
    }
    
    public void ConnectPhysicalGroupByMachineId(System.Guid physicalGroupIdentifier, System.Guid[] machineIdentifierList)
    {
        base.Channel.ConnectPhysicalGroupByMachineId(physicalGroupIdentifier, machineIdentifierList);
    }
    
    public ZenvoNor.Model.Machine QueryMachine(System.Guid machineIdentifier)
    {
        return base.Channel.QueryMachine(machineIdentifier);
    }
    
    /// <summary>
    /// A single QueryMachine call returns a Machine, but this array form returns a
    /// MachineDetailCollection.
    /// </summary>
    public ZenvoNor.Model.MachineDetailCollection QueryMachines(System.Guid[] machineIdentifierList)
    {
        return base.Channel.QueryMachines(machineIdentifierList);
    }
    
    /// <summary>
    /// The array of machine ids comes first, then the physical group id, then the new managed
    /// status.
    /// </summary>
    public void ChangeMachinesManagedStatus(System.Guid[] machineIds, System.Guid physicalGroupId, ZenvoNor.ManagedStatus managedStatus)
    {
        base.Channel.ChangeMachinesManagedStatus(machineIds, physicalGroupId, managedStatus);
    }
    
    public string GetMachinePrimaryMacAddress(System.Guid machineIdentifier)
    {
        return base.Channel.GetMachinePrimaryMacAddress(machineIdentifier);
    }
    
    public ZenvoNor.Model.MachineCollection EnumerateMachine()
    {
        return base.Channel.EnumerateMachine();
    }
    
    public ZenvoNor.Model.MachineCollection EnumerateMachineByPhysicalGroupId(System.Guid physicalGroupIdentifier)
    {
        return base.Channel.EnumerateMachineByPhysicalGroupId(physicalGroupIdentifier);
    }
    
    public ZenvoNor.Model.MachineCollection EnumerateMachineByPortId(System.Guid devicePortIdentifier)
    {
        return base.Channel.EnumerateMachineByPortId(devicePortIdentifier);
    }
    
    public ZenvoNor.Model.MachineCollection EnumerateRunningMachineByServerGroupId(System.Guid serverGroupIdentifier)
    {
        return base.Channel.EnumerateRunningMachineByServerGroupId(serverGroupIdentifier);
    }
    
    /// <summary>
    /// This method works like EnumerateRunningMachineByServerGroupId but selects by a group path
    /// string instead of a Guid.
    /// </summary>
    public ZenvoNor.Model.MachineCollection EnumerateRunningMachineByGroupPath(string groupPath)
    {
        return base.Channel.EnumerateRunningMachineByGroupPath(groupPath);
    }
    
    public ZenvoNor.Model.Machine GetMachineByServerDefinitionId(System.Guid serverDefinitionIdentifier)
    {
        return base.Channel.GetMachineByServerDefinitionId(serverDefinitionIdentifier);
    }
    
    public ZenvoNor.Model.MachineCollection EnumerateMachineByVMServerMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.EnumerateMachineByVMServerMachineId(machineIdentifier);
    }
    
    public ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetail()
    {
        return base.Channel.EnumerateMachineDetail();
    }
    
    public ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByManagerId(System.Guid managerIdentifier)
    {
        return base.Channel.EnumerateMachineDetailByManagerId(managerIdentifier);
    }
    
    public ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByPhysicalGroupId(System.Guid physicalGroupIdentifier)
    {
        return base.Channel.EnumerateMachineDetailByPhysicalGroupId(physicalGroupIdentifier);
    }
    
    /// <summary>
    /// serverGroupIdentifier and resourcePoolId are both Guids and are forwarded in this order.
    /// EnumerateSharedPoolMachineDetail uses the same order.
    /// </summary>
    public ZenvoNor.Model.MachineDetailCollection EnumeratePoolMachineDetailByServerGroupId(System.Guid serverGroupIdentifier, System.Guid resourcePoolId)
    {
        return base.Channel.EnumeratePoolMachineDetailByServerGroupId(serverGroupIdentifier, resourcePoolId);
    }
    
    public ZenvoNor.Model.MachineDetailCollection EnumerateSharedPoolMachineDetail(System.Guid serverGroupIdentifier, System.Guid resourcePoolId)
    {
        return base.Channel.EnumerateSharedPoolMachineDetail(serverGroupIdentifier, resourcePoolId);
    }
    
    public ZenvoNor.Model.MachineDetail GetMachineDetailByMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.GetMachineDetailByMachineId(machineIdentifier);
    }
    
    public ZenvoNor.Model.MachineDetailCollection EnumerateUnusedMachineDetail(System.Guid serverGroupIdentifier)
    {
        return base.Channel.EnumerateUnusedMachineDetail(serverGroupIdentifier);
    }
    
    public ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByVMServerMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.EnumerateMachineDetailByVMServerMachineId(machineIdentifier);
    }
    
    /// <summary>
    /// Three Guids are forwarded positionally as host, group and pool. A mix-up compiles and still
    /// reaches the service.
    /// </summary>
    public ZenvoNor.Model.MachineCollection EnumerateVMServerByGroupInfo(System.Guid hostIdentifier, System.Guid vmModelGroupIdentifier, System.Guid resourcePoolId)
    {
        return base.Channel.EnumerateVMServerByGroupInfo(hostIdentifier, vmModelGroupIdentifier, resourcePoolId);
    }
    
    public ZenvoNor.Model.MachineDetailCollection EnumerateDeletableMachineDetail()
    {
        return base.Channel.EnumerateDeletableMachineDetail();
    }
    
    public ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByManagedStatus(ZenvoNor.ManagedStatus managedStatus)
    {
        return base.Channel.EnumerateMachineDetailByManagedStatus(managedStatus);
    }
    
    public ZenvoNor.Model.MachineDetail GetVMServerMachineByVMMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.GetVMServerMachineByVMMachineId(machineIdentifier);
    }
    
    public string GetVMServerNameByMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.GetVMServerNameByMachineId(machineIdentifier);
    }
    
    public ZenvoNor.Model.PartsCollection EnumeratePartsByMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.EnumeratePartsByMachineId(machineIdentifier);
    }
    
    /// <summary>
    /// The PartsType filter is sent with the machine id. EnumerateUnusedPartsByType filters by type
    /// alone.
    /// </summary>
    public ZenvoNor.Model.PartsCollection EnumeratePartsByMachineIdAndType(System.Guid machineIdentifier, ZenvoNor.PartsType partsType)
    {
        return base.Channel.EnumeratePartsByMachineIdAndType(machineIdentifier, partsType);
    }
    
    public ZenvoNor.Model.PartsCollection EnumerateUnusedPartsByType(ZenvoNor.PartsType partsType)
    {
        return base.Channel.EnumerateUnusedPartsByType(partsType);
    }
    
    /// <summary>
    /// The network setting sends the machine id, a Parts object and a device port id. The storage
    /// setting that follows sends no port.
    /// </summary>
    public void UpdateMachineNetworkSetting(System.Guid machineIdentifier, ZenvoNor.Model.Parts partsNic, System.Guid devicePortIdentifier)
    {
        base.Channel.UpdateMachineNetworkSetting(machineIdentifier, partsNic, devicePortIdentifier);
    }
    
    public void UpdateMachineStorageSetting(System.Guid machineIdentifier, ZenvoNor.Model.Parts partsHba)
    {
        base.Channel.UpdateMachineStorageSetting(machineIdentifier, partsHba);
    }
    
    /// <summary>
    /// The array of parts ids is sent together with the machine id in one call.
    /// </summary>
    public void DeletePartsByMachineId(System.Guid machineIdentifier, System.Guid[] partsIdentifierList)
    {
        base.Channel.DeletePartsByMachineId(machineIdentifier, partsIdentifierList);
    }
    
    /// <summary>
    /// The dictionary maps each PartsGroup to a Parts object and is returned as received.
    /// </summary>
    public System.Collections.Generic.Dictionary<ZenvoNor.Model.PartsGroup, ZenvoNor.Model.Parts> GetMachineSocketInfo(System.Guid machineId)
    {
        return base.Channel.GetMachineSocketInfo(machineId);
    }
    
    /// <summary>
    /// All network devices in the array share the single updatePassword flag.
    /// </summary>
    public void UpdateNetworkDevice(ZenvoNor.Model.NetworkDevice[] networkDevice, bool updatePassword)
    {
        base.Channel.UpdateNetworkDevice(networkDevice, updatePassword);
    }
    
    /// <summary>
    /// The array of ids goes out in one request, and the reply's collection is returned without
    /// being matched against it.
    /// </summary>
    public ZenvoNor.Model.NetworkDeviceCollection QueryNetworkDevice(System.Guid[] networkDeviceIdentifierList)
    {
        return base.Channel.QueryNetworkDevice(networkDeviceIdentifierList);
    }
    
    public ZenvoNor.Model.NetworkDeviceCollection EnumerateNetworkDevice()
    {
        return base.Channel.EnumerateNetworkDevice();
    }
    
    public ZenvoNor.Model.NetworkDeviceCollection EnumerateNetworkDeviceByManagerId(System.Guid managerIdentifier)
    {
        return base.Channel.EnumerateNetworkDeviceByManagerId(managerIdentifier);
    }
    
    public ZenvoNor.Model.NetworkDeviceCollection EnumerateNetworkDeviceByMachineId(System.Guid machineIdentifier)
    {
        return base.Channel.EnumerateNetworkDeviceByMachineId(machineIdentifier);
    }
    
    public ZenvoNor.Model.NetworkDeviceCollection EnumerateNetworkDeviceByLoadBalancerGroupId(System.Guid loadBalancerGroupIdentifier)
    {
        return base.Channel.EnumerateNetworkDeviceByLoadBalancerGroupId(loadBalancerGroupIdentifier);
    }
}

#pragma warning restore 1591
