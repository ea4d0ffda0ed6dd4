/*
 * Exposes to the console the service operations for virtual machines, VM servers, templates and
 * their images, snapshots, datastores and overlay networks, each as a call on the inherited
 * WcfClient. Most methods are single pass-throughs with the same fault handling. A few combine
 * calls: DeleteAllSnapshot lists names and then deletes them, CollectVirtualManager enumerates
 * managers before one collect request, and the string overload of DeleteTemplate converts
 * identifiers before delegating. Several methods reorder arguments or call a differently named
 * service operation, so a wrapper signature does not always mirror the service. Many operations
 * return a string straight from the service, with no interpretation here.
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
using Machine = ZenvoNor.Model.Machine;
using Manager = ZenvoNor.Model.Manager;

namespace WebConsole.Business
{
    /// <summary>
    /// Forwards the virtual machine, VM server, template, snapshot and datastore operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public partial class VMManager : AbstractManager, IVMManager
    {
        /// <summary>
        /// Returns nothing, so only an exception signals that the default image was not changed.
        /// </summary>
        public void ChangeDefaultImage(System.Guid softwareId, System.Guid scenarioImageId)
        {
            try
            {
                WcfClient.ChangeDefaultImage(softwareId, scenarioImageId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Applies one MachineProfile to every machine in the array in a single request. The
        /// returned string is passed back uninterpreted.
        /// </summary>
        public string ChangeMachineConfiguration(System.Guid[] machineIds, ZenvoNor.Model.MachineProfile machineProfile)
        {
            try
            {
                return WcfClient.ChangeMachineConfiguration(machineIds, machineProfile);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Three Guids follow the name in the same order as the service call. Because all three are
        /// Guid, swapping them compiles but addresses different objects.
        /// </summary>
        public string CloneVirtualMachine(string machineName, System.Guid templateIdentifier, System.Guid vmsMachineIdentifier, System.Guid vmfsIdentifier)
        {
            try
            {
                return WcfClient.CloneVirtualMachine(machineName, templateIdentifier, vmsMachineIdentifier, vmfsIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes the same TreeNodeItem type the tree enumerations return, so nodes read from the
        /// tree can be passed straight in.
        /// </summary>
        public string CollectResource(TreeNodeItem[] treeNodeitemList)
        {
            try
            {
                return WcfClient.CollectResource(treeNodeitemList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The whole array of VM server Guids goes in one request.
        /// </summary>
        public string ConnectVirtualMachineServer(System.Guid[] vmsMachineIds)
        {
            try
            {
                return WcfClient.ConnectVirtualMachineServer(vmsMachineIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// All eight arguments are forwarded in the same order. serverGroupId, machineVmsId, vmfsId
        /// and resourcePoolId are all Guids, so a swap among them compiles silently. osNameCode is
        /// an int that is passed through unchanged.
        /// </summary>
        public string CreateEmptyMachineToGroup(ZenvoNor.Model.Machine vm, System.Guid serverGroupId, System.Guid machineVmsId, System.Guid vmfsId, System.Guid[] serverDefinitionIds, System.Guid resourcePoolId, int osNameCode, ZenvoNor.Model.DatastoreFile[] imageFiles)
        {
            try
            {
                return WcfClient.CreateEmptyMachineToGroup(vm, serverGroupId, machineVmsId, vmfsId, serverDefinitionIds, resourcePoolId, osNameCode, imageFiles);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Unlike CreateEmptyMachineToGroup, this takes a MachineProfile and a plain int osCode,
        /// with no group, datastore or image arguments.
        /// </summary>
        public string CreateEmptyVirtualMachine(ZenvoNor.Model.Machine vm, System.Guid vmsId, ZenvoNor.Model.MachineProfile profile, int osCode)
        {
            try
            {
                return WcfClient.CreateEmptyVirtualMachine(vm, vmsId, profile, osCode);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// One Snapshot description is applied to every machine Guid in the array within a single
        /// request.
        /// </summary>
        public string CreateSnapshot(System.Guid[] machineIds, ZenvoNor.Model.Snapshot snapshot)
        {
            try
            {
                return WcfClient.CreateSnapshot(machineIds, snapshot);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Machine here is the alias declared at the top of the file. hostIds and resourcePoolId
        /// follow the group, VM server and vmfs Guids exactly as the service call takes them.
        /// </summary>
        public string CreateVirtualMachine(Machine machineVM, System.Guid serverGroupIdentifier, System.Guid machineVmsIdentifier, System.Guid vmfsIdentifier, System.Guid[] hostIds, System.Guid resourcePoolId)
        {
            try
            {
                return WcfClient.CreateVirtualMachine(machineVM, serverGroupIdentifier, machineVmsIdentifier, vmfsIdentifier, hostIds, resourcePoolId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The OverlayVlanSetting is forwarded whole, and the service's string comes back
        /// unchanged.
        /// </summary>
        public string CreateVxlan(ZenvoNor.Model.OverlayVlanSetting vxlanSetting)
        {
            try
            {
                return WcfClient.CreateVxlan(vxlanSetting);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The wrapper takes (names, target, type) but the service takes (type, target, names). The
        /// reordering happens in this call, so callers must use the wrapper's order.
        /// </summary>
        public void DeleteDatastoreSetting(string[] datastoreName, System.Guid targetId, ZenvoNor.ElementType type)
        {
            try
            {
                WcfClient.DeleteDatastoreSetting(type, targetId, datastoreName);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Removes the listed scenario images from one software entry in a single request.
        /// </summary>
        public string DeleteImage(System.Guid softwareId, System.Guid[] scenarioImageIds)
        {
            try
            {
                return WcfClient.DeleteImage(softwareId, scenarioImageIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// groupId, hostIdList and the deleteDisk flag are forwarded in that order, as the service
        /// call takes them.
        /// </summary>
        public string DeleteRunningVirtualMachines(System.Guid groupId, System.Guid[] hostIdList, bool deleteDisk)
        {
            try
            {
                return WcfClient.DeleteRunningVirtualMachines(groupId, hostIdList, deleteDisk);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Snapshots are identified by name, not Guid. An empty array is still sent to the service.
        /// </summary>
        public string DeleteSnapshot(System.Guid machineId, string[] snapshotNameList)
        {
            try
            {
                return WcfClient.DeleteSnapshot(machineId, snapshotNameList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>Deletes every snapshot of the machine (DeleteSnapshot of the names it has).</summary>
        public string DeleteAllSnapshot(System.Guid machineId)
        {
            // A null list becomes an empty array, so ConvertAll below always has an array to work
            // on. Calling the wrapper rather than WcfClient means a fault here already arrives as
            // SSCException.
            ZenvoNor.Model.Snapshot[] snapshots = EnumerateSnapshotByMachineId(machineId) ?? new ZenvoNor.Model.Snapshot[0];
            // Each snapshot is reduced to its Name in enumeration order, so snapshots A and B
            // become {"A","B"} in one DeleteSnapshot call. With no snapshots the call is still
            // made, with an empty array. Listing and deleting are two requests, so a snapshot
            // created between them is not included.
            return DeleteSnapshot(machineId, System.Array.ConvertAll(snapshots, snapshot => snapshot.Name));
        }

        /// <summary>Reverts the machine to the snapshot (the service's RevertToSnapshot).</summary>
        public string RevertSnapshot(System.Guid machineId, string snapshotName)
        {
            try
            {
                // The service operation is named RevertToSnapshot, which differs from this
                // wrapper's name.
                return WcfClient.RevertToSnapshot(machineId, snapshotName);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// This is the Guid overload. The string[] overload further down converts its input and
        /// delegates here, so both share this fault handling.
        /// </summary>
        public string DeleteTemplate(System.Guid[] scenarioIdentifierList)
        {
            try
            {
                return WcfClient.DeleteTemplate(scenarioIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Removes all listed VM server machines in one request and returns the service's string.
        /// </summary>
        public string DeleteVMServers(System.Guid[] vmsMachineIdentifierList)
        {
            try
            {
                return WcfClient.DeleteVMServers(vmsMachineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// deleteDisk travels once with the whole list, so it applies to every machine in the
        /// request.
        /// </summary>
        public string DeleteVirtualMachine(System.Guid[] machineIdentifierList, bool deleteDisk)
        {
            try
            {
                return WcfClient.DeleteVirtualMachine(machineIdentifierList, deleteDisk);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// One overlay network is removed per call, by its Guid.
        /// </summary>
        public string DeleteVxlan(System.Guid vxlanId)
        {
            try
            {
                return WcfClient.DeleteVxlan(vxlanId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// EnumerateTemplateByVMServerId below takes the same kind of Guid but calls
        /// EnumerateSoftwareDetailByVMServerId instead.
        /// </summary>
        public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateAvailableTemplateByVMServerId(System.Guid vmserverId)
        {
            try
            {
                return WcfClient.EnumerateAvailableTemplateByVMServerId(vmserverId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.CustomProperty[] EnumerateCustomPropertyOfVirtualMachine(System.Guid vmId)
        {
            try
            {
                return WcfClient.EnumerateCustomPropertyOfVirtualMachine(vmId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// virtualCenterIdentifier is sent as the Guid of EnumerateDataCenterByManagerId, and the
        /// result is a PhysicalGroupCollection.
        /// </summary>
        public ZenvoNor.Model.PhysicalGroupCollection EnumerateDataCenterByManagerId(System.Guid virtualCenterIdentifier)
        {
            try
            {
                return WcfClient.EnumerateDataCenterByManagerId(virtualCenterIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the detail of every datastore for one VM server machine. QueryDatastoreDetail
        /// further down fetches just one.
        /// </summary>
        public ZenvoNor.UniversalConnector.DatastoreDetail[] EnumerateDatastoreDetailByVMServerMachineId(System.Guid vmsMachineId)
        {
            try
            {
                return WcfClient.EnumerateDatastoreDetailByVMServerMachineId(vmsMachineId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns a DeviceSlotInformation array for one machine, exactly as the service sends it.
        /// </summary>
        public ZenvoNor.DeviceSlotInformation[] EnumerateDeviceSlots(System.Guid machineId)
        {
            try
            {
                return WcfClient.EnumerateDeviceSlots(machineId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The key is the VM server machine Guid, and the result is a DeviceVlanCollection.
        /// </summary>
        public ZenvoNor.Model.DeviceVlanCollection EnumerateDeviceVlanByVMServerId(System.Guid vmsMachineIdentifier)
        {
            try
            {
                return WcfClient.EnumerateDeviceVlanByVMServerId(vmsMachineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// rdmToLun is forwarded unchanged as the second argument. This layer does not act on it.
        /// </summary>
        public ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByVirtualMachineId(System.Guid machineIdentifier, bool rdmToLun)
        {
            try
            {
                return WcfClient.EnumerateDiskPartitionByVirtualMachineId(machineIdentifier, rdmToLun);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByPhysicalGroupId(System.Guid physicalGroupIdentifier)
        {
            try
            {
                return WcfClient.EnumerateMachineDetailByPhysicalGroupId(physicalGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Filtered by OperatingSystemType, and the entries come back as the service returns them.
        /// </summary>
        public ZenvoNor.OsNameInformation[] EnumerateOsNameInformation(ZenvoNor.OperatingSystemType type)
        {
            try
            {
                return WcfClient.EnumerateOsNameInformation(type);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.TimeZoneInformation[] EnumerateTimeZones()
        {
            try
            {
                return WcfClient.EnumerateTimeZones();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The Dictionary from the service, mapping each ScenarioImage to an int, is returned
        /// without being inspected here.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ScenarioImage, int> EnumerateScenarioImageOfTemplate(System.Guid softwareId)
        {
            try
            {
                return WcfClient.EnumerateScenarioImageOfTemplate(softwareId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.Snapshot[] EnumerateSnapshotByMachineId(System.Guid machineId)
        {
            try
            {
                return WcfClient.EnumerateSnapshotByMachineId(machineId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// EnumerateVMPerformanceInfo and EnumerateVMResourceInfo take the same (type, targetId)
        /// pair. Each returns a Dictionary keyed by MachineDetail, the first mapping to
        /// MachineSummary and the second to MachineProfile.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.MachineDetail, ZenvoNor.Model.MachineSummary> EnumerateVMPerformanceInfo(ZenvoNor.ElementType type, System.Guid targetId)
        {
            try
            {
                return WcfClient.EnumerateVMPerformanceInfo(type, targetId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public System.Collections.Generic.Dictionary<ZenvoNor.Model.MachineDetail, ZenvoNor.Model.MachineProfile> EnumerateVMResourceInfo(ZenvoNor.ElementType type, System.Guid targetId)
        {
            try
            {
                return WcfClient.EnumerateVMResourceInfo(type, targetId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Uses the same (type, targetId) selection as the two dictionary reads above but returns a
        /// VMSummary array.
        /// </summary>
        public ZenvoNor.UniversalConnector.VMSummary[] EnumerateVMSummary(ZenvoNor.ElementType type, System.Guid targetId)
        {
            try
            {
                return WcfClient.EnumerateVMSummary(type, targetId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes no arguments and returns the top-level ManagerCollection.
        /// </summary>
        public ZenvoNor.Model.ManagerCollection EnumerateVirtualTop()
        {
            try
            {
                return WcfClient.EnumerateVirtualTop();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.VirtualNetworkScope[] EnumerateVxlanScope(System.Guid serverId)
        {
            try
            {
                return WcfClient.EnumerateVxlanScope(serverId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// folderFullPath and fileDownloadTicket are strings passed through unchanged.
        /// GetTicketForFileTransfer below is the method here that yields a ticket string.
        /// </summary>
        public string ExportVirtualMachine(System.Guid machineId, ZenvoNor.FileExtensionType type, string folderFullPath, string fileDownloadTicket)
        {
            try
            {
                return WcfClient.ExportVirtualMachine(machineId, type, folderFullPath, fileDownloadTicket);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// ForceResetMachine and ResetMachine call separate service operations with the same
        /// Guid-array shape.
        /// </summary>
        public string ForceResetMachine(System.Guid[] machineIds)
        {
            try
            {
                return WcfClient.ForceResetMachine(machineIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Both Guids are forwarded in order, machine first and then software. The name string
        /// comes back as the service returns it.
        /// </summary>
        public string GetDefaultImageName(System.Guid machineId, System.Guid softwareId)
        {
            try
            {
                return WcfClient.GetDefaultImageName(machineId, softwareId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.MachineDetail GetMachineDetailByMachineId(System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.GetMachineDetailByMachineId(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// modelId comes third, after the same (type, targetId) pair the enumeration reads use.
        /// </summary>
        public ZenvoNor.Model.MachineProfile GetMachineProfile(ZenvoNor.ElementType type, System.Guid targetId, System.Guid modelId)
        {
            try
            {
                return WcfClient.GetMachineProfile(type, targetId, modelId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.ServerDefinition GetServerDefinitionByMachineId(System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.GetServerDefinitionByMachineId(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Each call is a new request, and this class neither caches nor reuses the ticket string.
        /// </summary>
        public string GetTicketForFileTransfer()
        {
            try
            {
                return WcfClient.GetTicketForFileTransfer();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Given a virtual machine Guid, returns the MachineDetail of its VM server machine from
        /// the service.
        /// </summary>
        public ZenvoNor.Model.MachineDetail GetVMServerMachineByVMMachineId(System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.GetVMServerMachineByVMMachineId(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Given a VM server machine Guid, returns a Manager. Manager here is the alias declared at
        /// the top of the file.
        /// </summary>
        public ZenvoNor.Model.Manager GetVMServerManagerByVmsMachineId(System.Guid vmServerMachineIdentifier)
        {
            try
            {
                return WcfClient.GetVMServerManagerByVmsMachineId(vmServerMachineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes a data center Guid and returns a Manager.
        /// </summary>
        public ZenvoNor.Model.Manager GetVirtualManagerByDataCenterId(System.Guid dataCenterIdentifier)
        {
            try
            {
                return WcfClient.GetVirtualManagerByDataCenterId(dataCenterIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The directory contents, file contents, MachineProfile and fileUploadTicket all travel in
        /// the single import request.
        /// </summary>
        public string ImportVirtualMachine(ZenvoNor.Model.Machine vm, System.Guid vmServerMachineId, ZenvoNor.Model.DirectoryContents dirContents, ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType type, ZenvoNor.Model.MachineProfile machineProfile, string fileUploadTicket)
        {
            try
            {
                return WcfClient.ImportVirtualMachine(vm, vmServerMachineId, dirContents, fileContents, type, machineProfile, fileUploadTicket);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Ten arguments are forwarded positionally. Unlike ImportVirtualMachine, this adds a
        /// group, datastore, server definitions and resource pool but takes no MachineProfile.
        /// Swapping its Guid arguments compiles but addresses different objects.
        /// </summary>
        public string ImportVirtualMachineToGroup(ZenvoNor.Model.Machine vm, System.Guid serverGroupId, System.Guid vmServerMachineId, System.Guid datastoreId, System.Guid[] serverDefinitionIds, System.Guid resourcePoolId, ZenvoNor.Model.DirectoryContents dirContents, ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType type, string fileUploadTicket)
        {
            try
            {
                return WcfClient.ImportVirtualMachineToGroup(vm, serverGroupId, vmServerMachineId, datastoreId, serverDefinitionIds, resourcePoolId, dirContents, fileContents, type, fileUploadTicket);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The source and destination data center Guids follow the VM server list, in the same
        /// order as the service call.
        /// </summary>
        public string MoveVMServers(System.Guid[] vmsMachineIdentifierList, System.Guid sourceDataCenterIdentifier, System.Guid destinationDataCenterIdentifier)
        {
            try
            {
                return WcfClient.MoveVMServers(vmsMachineIdentifierList, sourceDataCenterIdentifier, destinationDataCenterIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// PowerOffMachine and PowerOnMachine share one shape: a Guid array in and the service's
        /// string out, with one request however many machines are listed.
        /// </summary>
        public string PowerOffMachine(System.Guid[] machineIds)
        {
            try
            {
                return WcfClient.PowerOffMachine(machineIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string PowerOnMachine(System.Guid[] machineIds)
        {
            try
            {
                return WcfClient.PowerOnMachine(machineIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The VM server Guid comes first and the datastore Guid second, as the service takes them.
        /// </summary>
        public ZenvoNor.UniversalConnector.DatastoreDetail QueryDatastoreDetail(System.Guid vmsMachineId, System.Guid datastoreId)
        {
            try
            {
                return WcfClient.QueryDatastoreDetail(vmsMachineId, datastoreId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Both the name and the argument order differ from the service: the wrapper takes
        /// (targetId, type) and calls EnumerateDatastoreDetail(type, targetId).
        /// </summary>
        public ZenvoNor.UniversalConnector.DatastoreDetail[] EnumerateDatastoreSettingInfo(System.Guid targetId, ZenvoNor.ElementType type)
        {
            try
            {
                return WcfClient.EnumerateDatastoreDetail(type, targetId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes (name, target, type) and calls QueryDatastoreSetting(type, target, name). The
        /// parameter keeps its spelling datatoreName.
        /// </summary>
        public ZenvoNor.Model.DatastoreSetting QueryDatastoreSetting(string datatoreName, System.Guid targetId, ZenvoNor.ElementType type)
        {
            try
            {
                return WcfClient.QueryDatastoreSetting(type, targetId, datatoreName);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.Machine QueryMachine(System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.QueryMachine(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The whole Guid array goes in one request and comes back as a MachineDetailCollection.
        /// </summary>
        public ZenvoNor.Model.MachineDetailCollection QueryMachines(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.QueryMachines(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.ScenarioImage QueryScenarioImage(System.Guid scenarioImageId)
        {
            try
            {
                return WcfClient.QueryScenarioImage(scenarioImageId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// A scenario image Guid maps here to its SoftwareDetail, returned as the service sends it.
        /// </summary>
        public ZenvoNor.DataAccess.SoftwareDetail GetSoftwareDetailByScenarioImageId(System.Guid scenarioImageId)
        {
            try
            {
                return WcfClient.GetSoftwareDetailByScenarioImageId(scenarioImageId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the MachineDetail array the service associates with one scenario image.
        /// </summary>
        public ZenvoNor.Model.MachineDetail[] EnumerateDifferentialCloneVMByScenarioImageId(System.Guid scenarioImageId)
        {
            try
            {
                return WcfClient.EnumerateDifferentialCloneVMByScenarioImageId(scenarioImageId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// A snapshot is looked up by machine Guid plus name, the same keys DeleteSnapshot and
        /// RevertSnapshot use.
        /// </summary>
        public ZenvoNor.Model.Snapshot QuerySnapshot(System.Guid machineId, string snapshotName)
        {
            try
            {
                return WcfClient.QuerySnapshot(machineId, snapshotName);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.VirtualNetworkScope QueryVirtualNetworkScope(System.Guid scopeId)
        {
            try
            {
                return WcfClient.QueryVirtualNetworkScope(scopeId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// RebootMachine, ResetMachine, ShutdownMachine, StartupMachine and SuspendMachine each
        /// send the whole Guid array in one request and return the service's string.
        /// </summary>
        public string RebootMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.RebootMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string ResetMachine(System.Guid[] machineIds)
        {
            try
            {
                return WcfClient.ResetMachine(machineIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string ShutdownMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.ShutdownMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string StartupMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.StartupMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string SuspendMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.SuspendMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns nothing, so only an exception shows the update failed.
        /// </summary>
        public void UpdateDatastoreDetail(ZenvoNor.UniversalConnector.DatastoreDetail datastoreDetail)
        {
            try
            {
                WcfClient.UpdateDatastoreDetail(datastoreDetail);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes (type, targetId, list) in the service's own order, unlike the datastore methods
        /// above that reorder their arguments.
        /// </summary>
        public void UpdateDatastoreSetting(ZenvoNor.ElementType type, System.Guid targetId, ZenvoNor.Model.DatastoreSetting[] datastoreSettingList)
        {
            try
            {
                WcfClient.UpdateDatastoreSetting(type, targetId, datastoreSettingList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// isUpdateRootPassword is forwarded alongside the image.
        /// </summary>
        public void UpdateImage(ZenvoNor.Model.ScenarioImage scenarioImage, bool isUpdateRootPassword)
        {
            try
            {
                WcfClient.UpdateImage(scenarioImage, isUpdateRootPassword);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The machine Guid, oldSnapshotName and newSnapshot are forwarded in that order.
        /// </summary>
        public string UpdateSnapshot(System.Guid machineId, string oldSnapshotName, ZenvoNor.Model.Snapshot newSnapshot)
        {
            try
            {
                return WcfClient.UpdateSnapshot(machineId, oldSnapshotName, newSnapshot);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>Collects from every hypervisor manager the service knows.</summary>
        public string CollectVirtualManager()
        {
            try
            {
                // Collects every manager Guid the service lists, in its order, so one
                // CollectManager call covers them all. With no managers, an empty array is sent.
                List<Guid> ids = new List<Guid>();
                // EnumerateManager and CollectManager are two requests inside one try, so a fault
                // from either becomes SSCException. A manager added between the two requests is
                // left out.
                foreach (Manager manager in WcfClient.EnumerateManager())
                {
                    ids.Add(manager.Identifier);
                }
                return WcfClient.CollectManager(ids.ToArray());
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string CollectVirtualManagerById(Guid managerIdentifier)
        {
            try
            {
                // Wraps the single Guid in a one-element array, so the same CollectManager
                // operation serves both this method and CollectVirtualManager.
                return WcfClient.CollectManager(new Guid[] { managerIdentifier });
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateTemplateByDatacenterId(System.Guid dataCenterIdentifier)
        {
            try
            {
                // At this layer templates are the service's software details, so this calls
                // EnumerateSoftwareDetailByDataCenterId.
                return WcfClient.EnumerateSoftwareDetailByDataCenterId(dataCenterIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateTemplateByVitualManagerId(System.Guid virtualManagerIdentifier)
        {
            try
            {
                // The method keeps its spelling Vitual and forwards to
                // EnumerateSoftwareDetailByVirtualManagerId.
                return WcfClient.EnumerateSoftwareDetailByVirtualManagerId(virtualManagerIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateTemplateByVMServerId(System.Guid vmsMachineIdentifier)
        {
            try
            {
                // Same service family as the two above, keyed by the VM server machine Guid.
                return WcfClient.EnumerateSoftwareDetailByVMServerId(vmsMachineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string DeleteTemplate(string[] scenarioIdentifierList)
        {
            // Each string goes through SSCUtility.StringToGuid before the Guid overload is called.
            // The conversion runs outside any try, so whatever it throws reaches the caller
            // unwrapped. Since every string is converted first, a failure on any one of them means
            // no delete request is sent.
            return DeleteTemplate(Array.ConvertAll(scenarioIdentifierList, SSCUtility.StringToGuid));
        }

        /// <summary>
        /// The wrapper is named AddeImage but calls the service's AddImage. isDefault is forwarded
        /// with the image, separately from ChangeDefaultImage above.
        /// </summary>
        public string AddeImage(System.Guid softwareId, ZenvoNor.Model.ScenarioImage scenarioImage, System.Guid diskPartitionId, System.Guid vmsMachineId, System.Guid masterVmId, bool isDefault)
        {
            try
            {
                return WcfClient.AddImage(softwareId, scenarioImage, diskPartitionId, vmsMachineId, masterVmId, isDefault);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
