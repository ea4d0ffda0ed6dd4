/*
 * Declares the contract for server groups, their hosts (server definitions) and resource pools. It
 * covers placing machines into groups and pools and taking them out, host and group disk settings,
 * tags, tree moves and maintenance state. Operations on several machines take an array of ids, so
 * one call covers a batch. Many of them return a string, and the interface itself fixes nothing
 * about that string's content.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using ServerGroup = ZenvoNor.Model.ServerGroup;
using ServerDefinition = ZenvoNor.Model.ServerDefinition;
using Machine = ZenvoNor.Model.Machine;
namespace WebConsole.Business
{
    /// <summary>The group, host and pool operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IGroupManager
    {
        /// <summary>
        /// operationFlag is optional with default true. A call made through this interface takes
        /// the default from this declaration, whatever default an implementing class declares, so
        /// omitting the argument passes true.
        /// </summary>
        string AssignResource(System.Guid serverGroupIdentifier, System.Guid machineIdentifier, System.Guid serverDefinitionIdentifier, bool isSoftwareInstall, System.Guid resourcePoolId, bool operationFlag = true);
        string ChangeResourceGroup(System.Guid sourceServerGroupIdentifier, System.Guid destinationServerGroupIdentifier, System.Guid machineIdentifier);
        /// <summary>The groups directly under the group (the service's EnumerateSubgroup).</summary>
        ServerGroupCollection EnumerateSubGroup(System.Guid serverGroupIdentifier);
        /// <summary>
        /// With params, a caller may list keywords as separate arguments or pass an array. A call
        /// with no keywords passes an empty array, not null.
        /// </summary>
        bool CheckOperationAuthority(params ZenvoNor.UniversalConnector.PrivilegeKeyword[] keywordList);
        void CreateHost(System.Guid groupId, ZenvoNor.Model.ServerDefinition host, int hostCount, ZenvoNor.Model.IpAddressDefinition ipAddressDefinition, string tag);
        void DeleteGroup(System.Guid serverGroupIdentifier);
        /// <summary>
        /// Each entry of targetList pairs two identifiers as a KeyValuePair, so several removals go
        /// in one call.
        /// </summary>
        string DeleteResourceFromPool(System.Guid serverGroupIdentifier, System.Collections.Generic.KeyValuePair<System.Guid, System.Guid>[] targetList);
        void DeleteServerDefinition(System.Guid serverDefinitionIdentifier);
        /// <summary>
        /// The result is keyed by ServerDefinition objects. A lookup with a different instance
        /// finds an entry only as far as that type's equality allows, so iterating the pairs is the
        /// dependable way to read it.
        /// </summary>
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ServerDefinition, ZenvoNor.Model.MachineDetail> EnumerateHostDetailByGroupId(System.Guid groupIdentifier);
        ZenvoNor.UniversalConnector.HostDiskInformation[] EnumerateHostDiskSetting(System.Guid hostIdentifier, System.Guid modelIdentifier);
        ZenvoNor.Model.LunSetting[] EnumerateLunSetting(System.Guid targetId);
        ZenvoNor.UniversalConnector.VlanDetail[] EnumerateNetworkPool(System.Guid groupId);
        ZenvoNor.Model.PolicyCollection EnumeratePolicyOfGroup(System.Guid groupIdentifier);
        ZenvoNor.Model.MachineDetailCollection EnumeratePoolMachineDetailByServerGroupId(System.Guid serverGroupIdentifier, System.Guid resourcePoolId);
        ZenvoNor.Model.ServerDefinitionCollection EnumerateServerDefinitionOfGroup(System.Guid serverGroupIdentifier);
        /// <summary>
        /// The group-level counterpart of EnumerateHostDiskSetting. It is keyed by group id alone,
        /// and UpdateServerGroupDiskSetting writes the array back.
        /// </summary>
        ZenvoNor.UniversalConnector.HostDiskInformation[] EnumerateServerGroupDiskSetting(System.Guid serverGroupId);
        ZenvoNor.Model.MachineDetailCollection EnumerateUnusedMachineDetail(System.Guid serverGroupIdentifier);
        /// <summary>
        /// Finds a group from a path string rather than an id.
        /// </summary>
        ServerGroup GetCategoryOrModelByPath(string fullPath);
        ZenvoNor.UniversalConnector.HostDiskInformation GetHostDiskSettingByDiskVolumeId(System.Guid diskvolumeId, System.Guid hostId);
        ZenvoNor.Model.MonitoringProfile GetMonitoringProfile(ZenvoNor.ElementType type, System.Guid targetId);
        ZenvoNor.UniversalConnector.HostDiskInformation GetServerGroupDiskSettingByDiskVolumeId(System.Guid diskvolumeId, System.Guid targetId);
        string GetTagByHostId(System.Guid hostIdentifier);
        /// <summary>
        /// info maps string keys to int values, the same shape that BackupMachine, RestoreMachine
        /// and the scenario batch calls take. The overload below leaves it out.
        /// </summary>
        string ModifyRunningMachine(System.Guid[] machineIds, ModifyMachineType modifyType, System.Collections.Generic.Dictionary<string, int> info);
        /// <summary>ModifyRunningMachine with no more information.</summary>
        string ModifyRunningMachine(System.Guid[] machineIds, ModifyMachineType modifyType);
        void MoveTreeNode(ZenvoNor.DataAccess.ViewType viewType, System.Guid targetIdentifier, System.Guid destinationIdentifier);
        /// <summary>
        /// Batch form of MoveTreeNode: many targets go to one destination within the given view
        /// type.
        /// </summary>
        void MoveTreeNodes(ZenvoNor.DataAccess.ViewType viewType, System.Guid[] targetIdentifierList, System.Guid destinationIdentifier);
        ZenvoNor.Model.ServerDefinition[] QueryHosts(System.Guid[] hostIds);
        string ResetExecuteStatus(System.Guid[] machineIdentifierList);
        string ResetHardwareStatus(System.Guid[] machineIdentifierList);
        string ResourceToGroupPool(System.Guid serverGroupIdentifier, System.Guid[] machineIdentifierList);
        /// <summary>
        /// Returns Guid[] rather than the string that most batch operations here return.
        /// </summary>
        System.Guid[] SetMaintenanceMode(System.Guid[] machineIdentifierList, MaintenanceStatus maintenanceStatus);
        void SetTagByHostId(System.Guid hostIdentifier, string tag);
        /// <summary>
        /// Writes the whole array of disk settings for one host. These are the records that
        /// EnumerateHostDiskSetting and GetHostDiskSettingByDiskVolumeId read.
        /// </summary>
        void UpdateHostDiskSetting(System.Guid hostIdentifier, ZenvoNor.UniversalConnector.HostDiskInformation[] hostDiskInformationList);
        ZenvoNor.Model.LunSetting UpdateLunSetting(ZenvoNor.Model.LunSetting lunSetting);
        /// <summary>
        /// sharedPool is a single flag passed with the group and machine ids.
        /// </summary>
        void UpdateRunningMachineToPool(System.Guid serverGroupIdentifier, System.Guid machineIdentifier, bool sharedPool);
        /// <summary>
        /// updatePassword is passed beside the definition as a separate flag.
        /// </summary>
        void UpdateServerDefinition(ZenvoNor.Model.ServerDefinition serverDefinition, bool updatePassword);
        void UpdateServerGroupDiskSetting(System.Guid serverGroupId, ZenvoNor.UniversalConnector.HostDiskInformation[] hostDiskInformationList);
        ServerGroup QueryGroupById(Guid serverGroupIdentifier);
        ServerDefinition QueryServerDefinitionById(Guid serverDefinitionIdentifier);
        /// <summary>The VM servers a VM of the model may be put on for the host (the service's EnumerateVMServerByGroupInfo).</summary>
        MachineCollection EnumerateVMServerOfVMModel(Guid hostIdentifier, Guid vmModelGroupIdentifier, Guid resourcePoolId);
        Machine GetMachineOfServerDefinition(Guid serverDefinitionIdentifier);
        /// <summary>Releases the machines from the group (the service's ReleaseResource, as an operation).</summary>
        string DeleteMachineToPoolGroup(Guid serverGroupIdentifier, Guid[] machineIdentifierList, bool poolFlag, bool isForceRelease, bool isLogicalMachineRelease);
        /// <summary>
        /// IMachineManager declares this with the same signature. A class implementing both
        /// interfaces satisfies both with one public method.
        /// </summary>
        string GetMachinePrimaryMacAddress(Guid machineIdentifier);
        /// <summary>The groups whose pool holds the machine (the service's EnumeratePoolGroupByMachineId).</summary>
        ServerGroupCollection EnumeratePoolGroupOfMachine(Guid machineIdentifier);
        /// <summary>The groups directly under the group that are of the type.</summary>
        ServerGroupCollection EnumerateSubGroupByType(Guid serverGroupIdentifier, ServerGroupType type);
        /// <summary>The tags of the group's hosts (the service's GetOperationTagCloudClusterByServerGroupId).</summary>
        TagCloudCluster GetOperationTagCloudClusterByServerGroupId(Guid serverGroupIdentifier);
        /// <summary>
        /// Maps each resource pool of the group to an array of EstimatedAllocation values.
        /// </summary>
        System.Collections.Generic.Dictionary<ResourcePoolCompound, EstimatedAllocation[]> EnumerateResourcePoolwithEstimated(Guid groupId);
    }
}
