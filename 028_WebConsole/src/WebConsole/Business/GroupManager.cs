/*
 * Forwards each group, host, pool, disk, LUN, tag, maintenance and tree-node operation to
 * WcfClient in a single call and returns the service's result unchanged, holding no state between
 * calls. Every call to WcfClient is wrapped the same way: a FaultException from the service is
 * caught and rethrown as an SSCException built from it. Any other exception, such as a
 * communication or timeout failure, reaches the caller as thrown. The aliases fix ServerGroup,
 * ServerDefinition and Machine to the ZenvoNor.Model types, whatever the other imported namespaces
 * hold. EnumerateSubGroupByType builds on EnumerateSubGroup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using System.ServiceModel;
using WebConsole.Web.Util;
using ServerGroup = ZenvoNor.Model.ServerGroup;
using ServerDefinition = ZenvoNor.Model.ServerDefinition;
using Machine = ZenvoNor.Model.Machine;

namespace WebConsole.Business
{
    /// <summary>
    /// Forwards the group, host and pool operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public partial class GroupManager : AbstractManager, IGroupManager
    {
        /// <summary>
        /// The default operationFlag of true is written into each call site that omits it. Changing
        /// the default here affects a caller only once that caller is recompiled.
        /// </summary>
        public string AssignResource(System.Guid serverGroupIdentifier, System.Guid machineIdentifier, System.Guid serverDefinitionIdentifier, bool isSoftwareInstall, System.Guid resourcePoolId, bool operationFlag = true)
        {
            try
            {
                return WcfClient.AssignResource(serverGroupIdentifier, machineIdentifier, serverDefinitionIdentifier, isSoftwareInstall, resourcePoolId, operationFlag);
            }
            catch (FaultException e)
            {
                // Only FaultException and types derived from it, such as the typed
                // FaultException<T>, become SSCException. The same rule holds for every method
                // below.
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Moves one machine between two groups in one service call. The returned string is passed
        /// on without any check here.
        /// </summary>
        public string ChangeResourceGroup(System.Guid sourceServerGroupIdentifier, System.Guid destinationServerGroupIdentifier, System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.ChangeResourceGroup(sourceServerGroupIdentifier, destinationServerGroupIdentifier, machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns whatever the service gives, null included. EnumerateSubGroupByType treats a null
        /// here as an empty collection.
        /// </summary>
        public ServerGroupCollection EnumerateSubGroup(System.Guid serverGroupIdentifier)
        {
            try
            {
                return WcfClient.EnumerateSubgroup(serverGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Called with no keywords, params passes an empty array, not null, to the service.
        /// </summary>
        public bool CheckOperationAuthority(params ZenvoNor.UniversalConnector.PrivilegeKeyword[] keywordList)
        {
            try
            {
                return WcfClient.CheckOperationAuthority(keywordList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The definition, count, address definition and tag go to the service in one call.
        /// hostCount and tag are not checked here, so a zero or negative count reaches the service
        /// as it is.
        /// </summary>
        public void CreateHost(System.Guid groupId, ZenvoNor.Model.ServerDefinition host, int hostCount, ZenvoNor.Model.IpAddressDefinition ipAddressDefinition, string tag)
        {
            try
            {
                WcfClient.CreateHost(groupId, host, hostCount, ipAddressDefinition, tag);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Nothing is returned, so failure shows only as an exception: an SSCException for a
        /// service fault, the raw exception otherwise.
        /// </summary>
        public void DeleteGroup(System.Guid serverGroupIdentifier)
        {
            try
            {
                WcfClient.DeleteGroup(serverGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Each pair in targetList is forwarded unchanged, keeping the pairing and order the caller
        /// built.
        /// </summary>
        public string DeleteResourceFromPool(System.Guid serverGroupIdentifier, System.Collections.Generic.KeyValuePair<System.Guid, System.Guid>[] targetList)
        {
            try
            {
                return WcfClient.DeleteResourceFromPool(serverGroupIdentifier, targetList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void DeleteServerDefinition(System.Guid serverDefinitionIdentifier)
        {
            try
            {
                WcfClient.DeleteServerDefinition(serverDefinitionIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Each host definition of the group is paired with its machine detail, and the dictionary
        /// is returned as the service built it.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ServerDefinition, ZenvoNor.Model.MachineDetail> EnumerateHostDetailByGroupId(System.Guid groupIdentifier)
        {
            try
            {
                return WcfClient.EnumerateHostDetailByGroupId(groupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Needs both a host and a model identifier, unlike EnumerateServerGroupDiskSetting, which
        /// takes only the group.
        /// </summary>
        public ZenvoNor.UniversalConnector.HostDiskInformation[] EnumerateHostDiskSetting(System.Guid hostIdentifier, System.Guid modelIdentifier)
        {
            try
            {
                return WcfClient.EnumerateHostDiskSetting(hostIdentifier, modelIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.LunSetting[] EnumerateLunSetting(System.Guid targetId)
        {
            try
            {
                return WcfClient.EnumerateLunSetting(targetId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes a group id and returns the VlanDetail entries the service reports for it.
        /// </summary>
        public ZenvoNor.UniversalConnector.VlanDetail[] EnumerateNetworkPool(System.Guid groupId)
        {
            try
            {
                return WcfClient.EnumerateNetworkPool(groupId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.PolicyCollection EnumeratePolicyOfGroup(System.Guid groupIdentifier)
        {
            try
            {
                return WcfClient.EnumeratePolicyOfGroup(groupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The pool identifier narrows the group's machines to one resource pool, and both ids go
        /// to the service together.
        /// </summary>
        public ZenvoNor.Model.MachineDetailCollection EnumeratePoolMachineDetailByServerGroupId(System.Guid serverGroupIdentifier, System.Guid resourcePoolId)
        {
            try
            {
                return WcfClient.EnumeratePoolMachineDetailByServerGroupId(serverGroupIdentifier, resourcePoolId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.ServerDefinitionCollection EnumerateServerDefinitionOfGroup(System.Guid serverGroupIdentifier)
        {
            try
            {
                return WcfClient.EnumerateServerDefinitionOfGroup(serverGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.UniversalConnector.HostDiskInformation[] EnumerateServerGroupDiskSetting(System.Guid serverGroupId)
        {
            try
            {
                return WcfClient.EnumerateServerGroupDiskSetting(serverGroupId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the service's collection as is; no filtering is added here.
        /// </summary>
        public ZenvoNor.Model.MachineDetailCollection EnumerateUnusedMachineDetail(System.Guid serverGroupIdentifier)
        {
            try
            {
                return WcfClient.EnumerateUnusedMachineDetail(serverGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The path string is passed unchanged; no trimming or normalising happens here.
        /// </summary>
        public ServerGroup GetCategoryOrModelByPath(string fullPath)
        {
            try
            {
                return WcfClient.GetCategoryOrModelByPath(fullPath);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The disk volume id comes first and the host id second. Swapping the two Guids still
        /// compiles but asks for a different record.
        /// </summary>
        public ZenvoNor.UniversalConnector.HostDiskInformation GetHostDiskSettingByDiskVolumeId(System.Guid diskvolumeId, System.Guid hostId)
        {
            try
            {
                return WcfClient.GetHostDiskSettingByDiskVolumeId(diskvolumeId, hostId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The element type and target id together select the profile.
        /// </summary>
        public ZenvoNor.Model.MonitoringProfile GetMonitoringProfile(ZenvoNor.ElementType type, System.Guid targetId)
        {
            try
            {
                return WcfClient.GetMonitoringProfile(type, targetId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Same argument order as GetHostDiskSettingByDiskVolumeId, with disk volume first and the
        /// group's target id second.
        /// </summary>
        public ZenvoNor.UniversalConnector.HostDiskInformation GetServerGroupDiskSettingByDiskVolumeId(System.Guid diskvolumeId, System.Guid targetId)
        {
            try
            {
                return WcfClient.GetServerGroupDiskSettingByDiskVolumeId(diskvolumeId, targetId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Reads the tag that SetTagByHostId stores for the host.
        /// </summary>
        public string GetTagByHostId(System.Guid hostIdentifier)
        {
            try
            {
                return WcfClient.GetTagByHostId(hostIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Supplies a new empty dictionary, so this overload never sends a null info. Example:
        /// ModifyRunningMachine(ids, type) sends ids, type and a dictionary with 0 entries.
        /// </summary>
        public string ModifyRunningMachine(System.Guid[] machineIds, ModifyMachineType modifyType)
        {
            return ModifyRunningMachine(machineIds, modifyType, new System.Collections.Generic.Dictionary<string, int>());
        }

        /// <summary>
        /// info is sent as given; this method neither reads nor changes it.
        /// </summary>
        public string ModifyRunningMachine(System.Guid[] machineIds, ModifyMachineType modifyType, System.Collections.Generic.Dictionary<string, int> info)
        {
            try
            {
                return WcfClient.ModifyRunningMachine(machineIds, modifyType, info);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Moves a single node. MoveTreeNodes moves a whole list to one destination.
        /// </summary>
        public void MoveTreeNode(ZenvoNor.DataAccess.ViewType viewType, System.Guid targetIdentifier, System.Guid destinationIdentifier)
        {
            try
            {
                WcfClient.MoveTreeNode(viewType, targetIdentifier, destinationIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Moves every listed node to one destination in a single service call rather than one
        /// MoveTreeNode call per node.
        /// </summary>
        public void MoveTreeNodes(ZenvoNor.DataAccess.ViewType viewType, System.Guid[] targetIdentifierList, System.Guid destinationIdentifier)
        {
            try
            {
                WcfClient.MoveTreeNodes(viewType, targetIdentifierList, destinationIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the definitions as the service orders them; nothing here maps them back to the
        /// positions in hostIds.
        /// </summary>
        public ZenvoNor.Model.ServerDefinition[] QueryHosts(System.Guid[] hostIds)
        {
            try
            {
                return WcfClient.QueryHosts(hostIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Resets the execute status for all listed machines in one call. ResetHardwareStatus takes
        /// the same list shape for the hardware status.
        /// </summary>
        public string ResetExecuteStatus(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.ResetExecuteStatus(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string ResetHardwareStatus(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.ResetHardwareStatus(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Places the listed machines into the group's pool in one call and returns the service's
        /// string.
        /// </summary>
        public string ResourceToGroupPool(System.Guid serverGroupIdentifier, System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.ResourceToGroupPool(serverGroupIdentifier, machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the Guid array produced by the service; which machines it lists is decided
        /// there.
        /// </summary>
        public System.Guid[] SetMaintenanceMode(System.Guid[] machineIdentifierList, MaintenanceStatus maintenanceStatus)
        {
            try
            {
                return WcfClient.SetMaintenanceMode(machineIdentifierList, maintenanceStatus);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The tag is forwarded as given, null or empty included. GetTagByHostId reads it back.
        /// </summary>
        public void SetTagByHostId(System.Guid hostIdentifier, string tag)
        {
            try
            {
                WcfClient.SetTagByHostId(hostIdentifier, tag);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The whole disk list for the host is sent in one call.
        /// </summary>
        public void UpdateHostDiskSetting(System.Guid hostIdentifier, ZenvoNor.UniversalConnector.HostDiskInformation[] hostDiskInformationList)
        {
            try
            {
                WcfClient.UpdateHostDiskSetting(hostIdentifier, hostDiskInformationList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the LunSetting the service gives back, not the argument.
        /// </summary>
        public ZenvoNor.Model.LunSetting UpdateLunSetting(ZenvoNor.Model.LunSetting lunSetting)
        {
            try
            {
                return WcfClient.UpdateLunSetting(lunSetting);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// sharedPool is forwarded unchanged together with the group and machine.
        /// </summary>
        public void UpdateRunningMachineToPool(System.Guid serverGroupIdentifier, System.Guid machineIdentifier, bool sharedPool)
        {
            try
            {
                WcfClient.UpdateRunningMachineToPool(serverGroupIdentifier, machineIdentifier, sharedPool);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// updatePassword is forwarded as given; this method does not inspect the definition's
        /// password itself.
        /// </summary>
        public void UpdateServerDefinition(ZenvoNor.Model.ServerDefinition serverDefinition, bool updatePassword)
        {
            try
            {
                WcfClient.UpdateServerDefinition(serverDefinition, updatePassword);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void UpdateServerGroupDiskSetting(System.Guid serverGroupId, ZenvoNor.UniversalConnector.HostDiskInformation[] hostDiskInformationList)
        {
            try
            {
                WcfClient.UpdateServerGroupDiskSetting(serverGroupId, hostDiskInformationList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Wraps the service's QueryGroup; the ById name exists only in this class.
        /// </summary>
        public ServerGroup QueryGroupById(Guid serverGroupIdentifier)
        {
            try
            {
                return WcfClient.QueryGroup(serverGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Wraps the service's QueryServerDefinition and returns its result, null included.
        /// </summary>
        public ServerDefinition QueryServerDefinitionById(Guid serverDefinitionIdentifier)
        {
            try
            {
                return WcfClient.QueryServerDefinition(serverDefinitionIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Looks up the machine through the service's GetMachineByServerDefinitionId and passes the
        /// result on unchanged, null included.
        /// </summary>
        public Machine GetMachineOfServerDefinition(Guid serverDefinitionIdentifier)
        {
            try
            {
                return WcfClient.GetMachineByServerDefinitionId(serverDefinitionIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
