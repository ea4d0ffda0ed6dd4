/*
 * Declares the virtual machine operations: VM server connection, collection and moves, machine
 * creation, clone and import, power actions, snapshots, templates and their images, datastores,
 * VXLAN networks, and OS, time zone and device-slot lookups. Most actions return a string from the
 * service instead of void, while the datastore, default-image and image updates return nothing.
 * Many lookups pair a target id with an ElementType, which says what kind of object the id belongs
 * to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Machine = ZenvoNor.Model.Machine;
namespace WebConsole.Business
{
    /// <summary>The virtual machine, VM server, template, snapshot and datastore operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IVMManager
    {
        /// <summary>
        /// ChangeDefaultImage, GetDefaultImageName and DeleteImage all name images under a software
        /// (template) id.
        /// </summary>
        void ChangeDefaultImage(System.Guid softwareId, System.Guid scenarioImageId);
        /// <summary>
        /// One MachineProfile goes with the whole machineIds array, not one profile per machine.
        /// </summary>
        string ChangeMachineConfiguration(System.Guid[] machineIds, ZenvoNor.Model.MachineProfile machineProfile);
        string CloneVirtualMachine(string machineName, System.Guid templateIdentifier, System.Guid vmsMachineIdentifier, System.Guid vmfsIdentifier);
        string CollectResource(TreeNodeItem[] treeNodeitemList);
        /// <summary>
        /// Takes VM server machine ids, the same kind of id that DeleteVMServers and MoveVMServers
        /// take.
        /// </summary>
        string ConnectVirtualMachineServer(System.Guid[] vmsMachineIds);
        /// <summary>
        /// The group form adds server group, datastore, server definition and resource pool ids and
        /// image files. CreateEmptyVirtualMachine below takes only a VM server id, a profile and an
        /// OS code.
        /// </summary>
        string CreateEmptyMachineToGroup(ZenvoNor.Model.Machine vm, System.Guid serverGroupId, System.Guid machineVmsId, System.Guid vmfsId, System.Guid[] serverDefinitionIds, System.Guid resourcePoolId, int osNameCode, ZenvoNor.Model.DatastoreFile[] imageFiles);
        string CreateEmptyVirtualMachine(ZenvoNor.Model.Machine vm, System.Guid vmsId, ZenvoNor.Model.MachineProfile profile, int osCode);
        /// <summary>
        /// One Snapshot description is sent for every machine in machineIds.
        /// </summary>
        string CreateSnapshot(System.Guid[] machineIds, ZenvoNor.Model.Snapshot snapshot);
        /// <summary>
        /// Machine here is the alias set by the using directive at the top, the same type as the vm
        /// parameters elsewhere.
        /// </summary>
        string CreateVirtualMachine(Machine machineVM, System.Guid serverGroupIdentifier, System.Guid machineVmsIdentifier, System.Guid vmfsIdentifier, System.Guid[] hostIds, System.Guid resourcePoolId);
        string CreateVxlan(ZenvoNor.Model.OverlayVlanSetting vxlanSetting);
        /// <summary>
        /// The target pair is not always in the same order. It is (targetId, type) here and in
        /// QueryDatastoreSetting and EnumerateDatastoreSettingInfo. It is (type, targetId) in the
        /// VM performance, resource and summary lists, GetMachineProfile, UpdateDatastoreSetting
        /// and GetDeviceSlotInformation. Because one is a Guid and the other an enum, swapping them
        /// fails to compile.
        /// </summary>
        void DeleteDatastoreSetting(string[] datastoreName, System.Guid targetId, ZenvoNor.ElementType type);
        string DeleteImage(System.Guid softwareId, System.Guid[] scenarioImageIds);
        /// <summary>
        /// deleteDisk is passed as a flag beside the group and host ids; DeleteVirtualMachine takes
        /// the same flag.
        /// </summary>
        string DeleteRunningVirtualMachines(System.Guid groupId, System.Guid[] hostIdList, bool deleteDisk);
        /// <summary>
        /// A snapshot is named by its machine id and snapshot name, not by an id of its own.
        /// DeleteAllSnapshot, RevertSnapshot, QuerySnapshot and UpdateSnapshot work the same way.
        /// </summary>
        string DeleteSnapshot(System.Guid machineId, string[] snapshotNameList);
        string DeleteAllSnapshot(System.Guid machineId);
        string RevertSnapshot(System.Guid machineId, string snapshotName);
        /// <summary>
        /// Overloaded by a string[] form further down; a Guid[] argument binds here and a string[]
        /// argument binds there.
        /// </summary>
        string DeleteTemplate(System.Guid[] scenarioIdentifierList);
        string DeleteVMServers(System.Guid[] vmsMachineIdentifierList);
        string DeleteVirtualMachine(System.Guid[] machineIdentifierList, bool deleteDisk);
        string DeleteVxlan(System.Guid vxlanId);
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateAvailableTemplateByVMServerId(System.Guid vmserverId);
        ZenvoNor.Model.CustomProperty[] EnumerateCustomPropertyOfVirtualMachine(System.Guid vmId);
        ZenvoNor.Model.PhysicalGroupCollection EnumerateDataCenterByManagerId(System.Guid virtualCenterIdentifier);
        ZenvoNor.UniversalConnector.DatastoreDetail[] EnumerateDatastoreDetailByVMServerMachineId(System.Guid vmsMachineId);
        ZenvoNor.DeviceSlotInformation[] EnumerateDeviceSlots(System.Guid machineId);
        ZenvoNor.Model.DeviceVlanCollection EnumerateDeviceVlanByVMServerId(System.Guid vmsMachineIdentifier);
        ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByVirtualMachineId(System.Guid machineIdentifier, bool rdmToLun);
        ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByPhysicalGroupId(System.Guid physicalGroupIdentifier);
        ZenvoNor.OsNameInformation[] EnumerateOsNameInformation(ZenvoNor.OperatingSystemType type);
        ZenvoNor.TimeZoneInformation[] EnumerateTimeZones();
        /// <summary>
        /// Keyed by ScenarioImage objects, so a lookup by key relies on that type's equality.
        /// </summary>
        System.Collections.Generic.Dictionary<ZenvoNor.Model.ScenarioImage, int> EnumerateScenarioImageOfTemplate(System.Guid softwareId);
        ZenvoNor.Model.Snapshot[] EnumerateSnapshotByMachineId(System.Guid machineId);
        /// <summary>
        /// Keyed by MachineDetail objects, as is EnumerateVMResourceInfo, so lookups depend on
        /// MachineDetail's equality.
        /// </summary>
        System.Collections.Generic.Dictionary<ZenvoNor.Model.MachineDetail, ZenvoNor.Model.MachineSummary> EnumerateVMPerformanceInfo(ZenvoNor.ElementType type, System.Guid targetId);
        System.Collections.Generic.Dictionary<ZenvoNor.Model.MachineDetail, ZenvoNor.Model.MachineProfile> EnumerateVMResourceInfo(ZenvoNor.ElementType type, System.Guid targetId);
        ZenvoNor.UniversalConnector.VMSummary[] EnumerateVMSummary(ZenvoNor.ElementType type, System.Guid targetId);
        ZenvoNor.Model.ManagerCollection EnumerateVirtualTop();
        ZenvoNor.Model.VirtualNetworkScope[] EnumerateVxlanScope(System.Guid serverId);
        /// <summary>
        /// The export takes a fileDownloadTicket and the imports take a fileUploadTicket;
        /// GetTicketForFileTransfer is the member here that yields a ticket string.
        /// </summary>
        string ExportVirtualMachine(System.Guid machineId, ZenvoNor.FileExtensionType type, string folderFullPath, string fileDownloadTicket);
        string ForceResetMachine(System.Guid[] machineIds);
        string GetDefaultImageName(System.Guid machineId, System.Guid softwareId);
        ZenvoNor.Model.MachineDetail GetMachineDetailByMachineId(System.Guid machineIdentifier);
        /// <summary>
        /// Takes the same type, target and model ids as GetDeviceSlotInformation.
        /// </summary>
        ZenvoNor.Model.MachineProfile GetMachineProfile(ZenvoNor.ElementType type, System.Guid targetId, System.Guid modelId);
        ZenvoNor.Model.ServerDefinition GetServerDefinitionByMachineId(System.Guid machineIdentifier);
        string GetTicketForFileTransfer();
        /// <summary>
        /// Goes from a VM's machine id to the MachineDetail of its VM server;
        /// GetVMServerManagerByVmsMachineId, in turn, takes a server machine id.
        /// </summary>
        ZenvoNor.Model.MachineDetail GetVMServerMachineByVMMachineId(System.Guid machineIdentifier);
        ZenvoNor.Model.Manager GetVMServerManagerByVmsMachineId(System.Guid vmServerMachineIdentifier);
        ZenvoNor.Model.Manager GetVirtualManagerByDataCenterId(System.Guid dataCenterIdentifier);
        /// <summary>
        /// ImportVirtualMachineToGroup below adds server group, datastore, server definition and
        /// resource pool ids but drops the MachineProfile.
        /// </summary>
        string ImportVirtualMachine(ZenvoNor.Model.Machine vm, System.Guid vmServerMachineId, ZenvoNor.Model.DirectoryContents dirContents, ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType type, ZenvoNor.Model.MachineProfile machineProfile, string fileUploadTicket);
        string ImportVirtualMachineToGroup(ZenvoNor.Model.Machine vm, System.Guid serverGroupId, System.Guid vmServerMachineId, System.Guid datastoreId, System.Guid[] serverDefinitionIds, System.Guid resourcePoolId, ZenvoNor.Model.DirectoryContents dirContents, ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType type, string fileUploadTicket);
        /// <summary>
        /// Moves the listed VM servers from the source data center to the destination data center
        /// in one call.
        /// </summary>
        string MoveVMServers(System.Guid[] vmsMachineIdentifierList, System.Guid sourceDataCenterIdentifier, System.Guid destinationDataCenterIdentifier);
        string PowerOffMachine(System.Guid[] machineIds);
        string PowerOnMachine(System.Guid[] machineIds);
        ZenvoNor.UniversalConnector.DatastoreDetail QueryDatastoreDetail(System.Guid vmsMachineId, System.Guid datastoreId);
        ZenvoNor.Model.DatastoreSetting QueryDatastoreSetting(string datatoreName, System.Guid targetId, ZenvoNor.ElementType type);

        /// <summary>The datastores of a group or host, with their settings (the service's EnumerateDatastoreDetail).</summary>
        ZenvoNor.UniversalConnector.DatastoreDetail[] EnumerateDatastoreSettingInfo(System.Guid targetId, ZenvoNor.ElementType type);
        ZenvoNor.Model.Machine QueryMachine(System.Guid machineIdentifier);
        /// <summary>
        /// Returns MachineDetail entries, while QueryMachine returns a bare Machine.
        /// </summary>
        ZenvoNor.Model.MachineDetailCollection QueryMachines(System.Guid[] machineIdentifierList);
        ZenvoNor.Model.ScenarioImage QueryScenarioImage(System.Guid scenarioImageId);
        /// <summary>The software (template) the image is of (the service's GetSoftwareDetailByScenarioImageId).</summary>
        ZenvoNor.DataAccess.SoftwareDetail GetSoftwareDetailByScenarioImageId(System.Guid scenarioImageId);
        /// <summary>The VMs made from the image (the service's EnumerateDifferentialCloneVMByScenarioImageId).</summary>
        ZenvoNor.Model.MachineDetail[] EnumerateDifferentialCloneVMByScenarioImageId(System.Guid scenarioImageId);
        ZenvoNor.Model.Snapshot QuerySnapshot(System.Guid machineId, string snapshotName);
        ZenvoNor.Model.VirtualNetworkScope QueryVirtualNetworkScope(System.Guid scopeId);
        /// <summary>
        /// Each power action takes an id list, so one call covers all selected machines.
        /// </summary>
        string RebootMachine(System.Guid[] machineIdentifierList);
        string ResetMachine(System.Guid[] machineIds);
        string ShutdownMachine(System.Guid[] machineIdentifierList);
        string StartupMachine(System.Guid[] machineIdentifierList);
        string SuspendMachine(System.Guid[] machineIdentifierList);
        void UpdateDatastoreDetail(ZenvoNor.UniversalConnector.DatastoreDetail datastoreDetail);
        void UpdateDatastoreSetting(ZenvoNor.ElementType type, System.Guid targetId, ZenvoNor.Model.DatastoreSetting[] datastoreSettingList);
        /// <summary>
        /// isUpdateRootPassword travels beside the image as a separate flag.
        /// </summary>
        void UpdateImage(ZenvoNor.Model.ScenarioImage scenarioImage, bool isUpdateRootPassword);
        /// <summary>
        /// Takes the current snapshot name separately from newSnapshot.
        /// </summary>
        string UpdateSnapshot(System.Guid machineId, string oldSnapshotName, ZenvoNor.Model.Snapshot newSnapshot);
        /// <summary>
        /// CollectVirtualManagerById narrows the collection to one manager.
        /// </summary>
        string CollectVirtualManager();
        string CollectVirtualManagerById(Guid managerIdentifier);
        /// <summary>The templates of a datacenter (the service's EnumerateSoftwareDetailByDataCenterId).</summary>
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateTemplateByDatacenterId(System.Guid dataCenterIdentifier);
        /// <summary>The templates of a virtual manager (the service's EnumerateSoftwareDetailByVirtualManagerId).</summary>
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateTemplateByVitualManagerId(System.Guid virtualManagerIdentifier);
        /// <summary>The templates of a VM server (the service's EnumerateSoftwareDetailByVMServerId).</summary>
        ZenvoNor.DataAccess.SoftwareDetail[] EnumerateTemplateByVMServerId(System.Guid vmsMachineIdentifier);
        /// <summary>DeleteTemplate of the templates by their ids as the pages send them.</summary>
        string DeleteTemplate(string[] scenarioIdentifierList);
        /// <summary>Adds an image of the template (the service's AddImage).</summary>
        string AddeImage(System.Guid softwareId, ZenvoNor.Model.ScenarioImage scenarioImage, System.Guid diskPartitionId, System.Guid vmsMachineId, System.Guid masterVmId, bool isDefault);
        /// <summary>The name of the OS installed on the machine (the service's installed software of type OperatingSystem).</summary>
        string GetOSNameByMachineId(System.Guid machineIdentifier);
        ZenvoNor.Model.DeployHistory[] EnumerateDeployHistoryByMachineId(System.Guid machineId, bool allFlag);
        /// <summary>
        /// Returns a DiskPartitionCollection, the same type as
        /// EnumerateDiskPartitionByVirtualMachineId.
        /// </summary>
        ZenvoNor.Model.DiskPartitionCollection EnumerateDataStoreByMachineId(System.Guid vmsMachineId);
        /// <summary>The disk slots a VM of the target may use (the service's EnumerateDeviceSlots).</summary>
        ZenvoNor.DeviceSlotInformation[] GetDeviceSlotInformation(ZenvoNor.ElementType type, System.Guid targetId, System.Guid modelId);
        ZenvoNor.Model.VirtualMachineFormat GetVirtualMachineFormatByType(ZenvoNor.FileExtensionType type);
        /// <summary>
        /// Takes host, VM model, resource pool and VM server machine ids together.
        /// </summary>
        ZenvoNor.Model.DatastoreFile[] EnumerateISODatastoreFile(System.Guid hostId, System.Guid vmModelId, System.Guid resourcePoolId, System.Guid vmsMachineId);
    }
}
