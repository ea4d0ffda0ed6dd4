/*
 * Acts as a client-side proxy for the IUniversalConnectorServer service contract. Every method
 * here hands its arguments unchanged to the WCF channel that ClientBase owns and returns the
 * channel's result unchanged, with no validation, caching, retries or error handling. All calls on
 * one instance share that single channel, which WCF opens on the first call if it is not already
 * open. Each call blocks until the reply arrives. If a communication error leaves the channel
 * faulted, later calls on the same instance throw, so a new client instance is needed. The class
 * is partial, so other members may be declared elsewhere, and the constructors and endpoint
 * configuration come from ClientBase.
 */
using Caltetix.UniversalConnectorService;
using ZenvoNor;
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using ZenvoNor.Model;
    using System.Web.Services;
    using weberrors = ZenvoNor.Common.WebErrorCode;
    using weberrorconst = ZenvoNor.Common.WebErrorConstants;
    
    
    public partial class UniversalConnectorServerClient : System.ServiceModel.ClientBase<IUniversalConnectorServer>, IUniversalConnectorServer {
        
        /// public System.Collections.Generic.Dictionary<System.Guid, int> GetSmartGroupMachineCountByManagedStatus(System.Guid[] smartGroupIds,ZenvoNor.ManagedStatus managedStatus)
        public System.Collections.Generic.Dictionary<System.Guid, int> GetSmartGroupMachineCountByManagedStatus(System.Guid[] smartGroupIds, ZenvoNor.ManagedStatus managedStatus) {
            // The dictionary is built from the reply message, and its keys are whatever group ids
            // the service chose to include. A requested id that is missing from the result must be
            // handled by the caller, because nothing here fills in a zero for it. A null or empty
            // smartGroupIds array is sent exactly as given.
            return base.Channel.GetSmartGroupMachineCountByManagedStatus(smartGroupIds, managedStatus);
        }

        /// public System.Collections.Generic.Dictionary<System.Guid, int> GetSmartGroupMachineCountByMachineType(System.Guid[] smartGroupIds,ZenvoNor.MachineType machineType,System.Nullable<ZenvoNor.RunningStatus> runningStatus)
        public System.Collections.Generic.Dictionary<System.Guid, int> GetSmartGroupMachineCountByMachineType(System.Guid[] smartGroupIds, ZenvoNor.MachineType machineType, System.Nullable<ZenvoNor.RunningStatus> runningStatus) {
            // runningStatus is a Nullable, so passing null sends no running-status value at all.
            // That differs from passing the enum member whose value is zero, and how the service
            // reads a null filter is decided on its side.
            return base.Channel.GetSmartGroupMachineCountByMachineType(smartGroupIds, machineType, runningStatus);
        }
        
        /// public ZenvoNor.Model.SmartGroupCondition GetSmartGroupCondition(System.Guid smartGroupId)
        public ZenvoNor.Model.SmartGroupCondition GetSmartGroupCondition(System.Guid smartGroupId) {
            // The result is exactly what the channel yields, and that can be null when the reply
            // carries no object. Callers that read its members should check for this first.
            return base.Channel.GetSmartGroupCondition(smartGroupId);
        }
        
        /// public ZenvoNor.Model.SmartGroupDetail[] EnumerateSmartGroup(string groupPath)
        public ZenvoNor.Model.SmartGroupDetail[] EnumerateSmartGroup(string groupPath) {
            // groupPath passes through untouched. No trimming, separator handling or empty-string
            // check happens here, so a path in an unexpected form reaches the service as is.
            return base.Channel.EnumerateSmartGroup(groupPath);
        }
        
        /// public System.Guid[] GetTargetGroup(string groupPath)
        public System.Guid[] GetTargetGroup(string groupPath) {
            // Takes the same kind of string path as EnumerateSmartGroup but returns bare Guids
            // instead of detail records. A caller that needs names or other details must make a
            // further call.
            return base.Channel.GetTargetGroup(groupPath);
        }
        
        /// public void CreateSmartGroup(System.Guid parentGroupId,ZenvoNor.Model.PhysicalGroup smartGroup,ZenvoNor.Model.SmartGroupCondition smartGroupCondition)
        public void CreateSmartGroup(System.Guid parentGroupId, ZenvoNor.Model.PhysicalGroup smartGroup, ZenvoNor.Model.SmartGroupCondition smartGroupCondition) {
            // Nothing is returned, so success shows only as the call finishing without an
            // exception. The group object and its condition go in the same request, so both reach
            // the service in one round trip.
            base.Channel.CreateSmartGroup(parentGroupId, smartGroup, smartGroupCondition);
        }

        /// public void UpdateSmartGroup(System.Guid parentGroupId,ZenvoNor.Model.PhysicalGroup smartGroup,ZenvoNor.Model.SmartGroupCondition smartGroupCondition)
        public void UpdateSmartGroup(System.Guid parentGroupId, ZenvoNor.Model.PhysicalGroup smartGroup, ZenvoNor.Model.SmartGroupCondition smartGroupCondition) {
            // Has the same argument shape as CreateSmartGroup. This wrapper makes no existence
            // check, so the caller must pick the right operation.
            base.Channel.UpdateSmartGroup(parentGroupId, smartGroup, smartGroupCondition);
        }
        
        /// public void DeleteSmartGroup(System.Guid smartGroupId)
        public void DeleteSmartGroup(System.Guid smartGroupId) {
            // Removes one id per call. Removing several groups this way costs one round trip per
            // id over the shared channel, unlike the array-based calls nearby.
            base.Channel.DeleteSmartGroup(smartGroupId);
        }
        
        /// public void CopySmartGroup(System.Guid[] smartGroupIds)
        public void CopySmartGroup(System.Guid[] smartGroupIds) {
            // Takes an array, so a batch of group ids costs one round trip. An empty array is
            // still sent to the service.
            base.Channel.CopySmartGroup(smartGroupIds);
        }
        
        /// public void CreateSmartGroupEx(string smartGroupPath,string join,string target,string formula,string[] values)
        public void CreateSmartGroupEx(string smartGroupPath, string join, string target, string formula, string[] values) {
            // This is the string-based variant. The path, join, target and formula go as raw
            // strings and values as a string array, with no parsing here. Any check on their
            // content happens on the far side of the channel, if it happens at all.
            base.Channel.CreateSmartGroupEx(smartGroupPath, join, target, formula, values);
        }

        /// public void DeleteSmartGroupEx(string groupPath,bool isLump)
        public void DeleteSmartGroupEx(string groupPath, bool isLump) {
            // isLump is forwarded untouched. What it changes is decided by the service, not by
            // this method.
            base.Channel.DeleteSmartGroupEx(groupPath, isLump);
        }

        /// public void ImportSmartGroup(string fileName,string groupPath)
        public void ImportSmartGroup(string fileName, string groupPath) {
            // Only the fileName string crosses the channel. This method opens no file, so the name
            // must make sense wherever the service resolves it.
            base.Channel.ImportSmartGroup(fileName, groupPath);
        }

        /// public void ExportSmartGroup(string fileName,string groupPath)
        public void ExportSmartGroup(string fileName, string groupPath) {
            // As with ImportSmartGroup, the service resolves fileName. This client reads and
            // writes nothing locally.
            base.Channel.ExportSmartGroup(fileName, groupPath);
        }
        
        /// public string CreateSnapshot(System.Guid[] machineIds,ZenvoNor.Model.Snapshot snapshot)
        public string CreateSnapshot(System.Guid[] machineIds, ZenvoNor.Model.Snapshot snapshot) {
            // The string result comes back unchanged. This method does not interpret it.
            return base.Channel.CreateSnapshot(machineIds, snapshot);
        }
        
        /// public string CreateSnapshotWithInfo(System.Guid[] machineIds,ZenvoNor.Model.Snapshot snapshot,System.Collections.Generic.Dictionary<string, int> info)
        public string CreateSnapshotWithInfo(System.Guid[] machineIds, ZenvoNor.Model.Snapshot snapshot, System.Collections.Generic.Dictionary<string, int> info) {
            // Works like CreateSnapshot but adds a string-to-int dictionary that is serialized
            // into the same request. A null dictionary is sent as null.
            return base.Channel.CreateSnapshotWithInfo(machineIds, snapshot, info);
        }
        
        /// public ZenvoNor.Model.Snapshot QuerySnapshot(System.Guid machineId,string snapshotName)
        public ZenvoNor.Model.Snapshot QuerySnapshot(System.Guid machineId, string snapshotName) {
            // machineId and snapshotName together select the snapshot. The name keeps whatever
            // case and whitespace the caller supplied, because nothing here normalizes it.
            return base.Channel.QuerySnapshot(machineId, snapshotName);
        }
        
        /// public ZenvoNor.Model.Snapshot[] EnumerateSnapshotByMachineId(System.Guid machineId)
        public ZenvoNor.Model.Snapshot[] EnumerateSnapshotByMachineId(System.Guid machineId) {
            // The array comes straight from the reply and may be empty or null, so callers should
            // check before iterating.
            return base.Channel.EnumerateSnapshotByMachineId(machineId);
        }
        
        /// public string UpdateSnapshot(System.Guid machineId,string oldSnapshotName,ZenvoNor.Model.Snapshot newSnapshot)
        public string UpdateSnapshot(System.Guid machineId, string oldSnapshotName, ZenvoNor.Model.Snapshot newSnapshot) {
            // oldSnapshotName picks the existing snapshot and newSnapshot carries the replacement
            // values. Both travel in one request.
            return base.Channel.UpdateSnapshot(machineId, oldSnapshotName, newSnapshot);
        }
        
        /// public string DeleteSnapshot(System.Guid machineId,string[] snapshotNameList)
        public string DeleteSnapshot(System.Guid machineId, string[] snapshotNameList) {
            // The list of names applies to a single machine. Removing snapshots on several
            // machines takes one call per machineId.
            return base.Channel.DeleteSnapshot(machineId, snapshotNameList);
        }
        
        /// public string RevertToSnapshot(System.Guid machineId,string snapshotName)
        public string RevertToSnapshot(System.Guid machineId, string snapshotName) {
            // Returns the service's string unchanged. The snapshot is chosen by the machine id and
            // name pair, exactly as in QuerySnapshot.
            return base.Channel.RevertToSnapshot(machineId, snapshotName);
        }
        
        /// public string RevertToSnapshotWithInfo(System.Guid machineId,string snapshotName,System.Collections.Generic.Dictionary<string, int> info)
        public string RevertToSnapshotWithInfo(System.Guid machineId, string snapshotName, System.Collections.Generic.Dictionary<string, int> info) {
            // This is the WithInfo form of RevertToSnapshot. It carries the same kind of
            // string-to-int dictionary seen on CreateSnapshotWithInfo.
            return base.Channel.RevertToSnapshotWithInfo(machineId, snapshotName, info);
        }
        
        /// public string AddImage(System.Guid softwareId,ZenvoNor.Model.ScenarioImage scenarioImage,System.Guid diskPartitionId,System.Guid vmsMachineId,System.Guid masterVmId,bool isDefault)
        public string AddImage(System.Guid softwareId, ZenvoNor.Model.ScenarioImage scenarioImage, System.Guid diskPartitionId, System.Guid vmsMachineId, System.Guid masterVmId, bool isDefault) {
            // The six arguments are forwarded in declaration order. Four of them are Guids, so
            // swapping two ids still compiles and is caught, if at all, only by the service.
            return base.Channel.AddImage(softwareId, scenarioImage, diskPartitionId, vmsMachineId, masterVmId, isDefault);
        }
        
        /// public string DeleteImage(System.Guid softwareId,System.Guid[] scenarioImageIds)
        public string DeleteImage(System.Guid softwareId, System.Guid[] scenarioImageIds) {
            // Removes a batch of image ids tied to one softwareId. Images under different software
            // ids need separate calls.
            return base.Channel.DeleteImage(softwareId, scenarioImageIds);
        }
        
        /// public ZenvoNor.Model.ScenarioImage QueryScenarioImage(System.Guid scenarioImageId)
        public ZenvoNor.Model.ScenarioImage QueryScenarioImage(System.Guid scenarioImageId) {
            // The result is whatever the reply holds, and it may be null. Nothing here checks that
            // the id exists.
            return base.Channel.QueryScenarioImage(scenarioImageId);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.ScenarioImage, int> EnumerateScenarioImageOfTemplate(System.Guid softwareId)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ScenarioImage, int> EnumerateScenarioImageOfTemplate(System.Guid softwareId) {
            // The keys are ScenarioImage objects. A lookup with a separately built ScenarioImage
            // only matches if that type overrides equality, so walking the key-value pairs is the
            // dependable way to read the result.
            return base.Channel.EnumerateScenarioImageOfTemplate(softwareId);
        }
        
        /// public void ChangeDefaultImage(System.Guid softwareId,System.Guid scenarioImageId)
        public void ChangeDefaultImage(System.Guid softwareId, System.Guid scenarioImageId) {
            // Both arguments are Guids, softwareId first and scenarioImageId second. Swapping them
            // still compiles.
            base.Channel.ChangeDefaultImage(softwareId, scenarioImageId);
        }

        /// public void UpdateImage(ZenvoNor.Model.ScenarioImage scenarioImage,bool isUpdateRootPassword)
        public void UpdateImage(ZenvoNor.Model.ScenarioImage scenarioImage, bool isUpdateRootPassword) {
            // isUpdateRootPassword travels as a separate flag next to the image object. Nothing
            // here ties the flag to the object's contents.
            base.Channel.UpdateImage(scenarioImage, isUpdateRootPassword);
        }
        
        /// public ZenvoNor.Model.ScenarioImageCollection EnumerateBackupImage()
        public ZenvoNor.Model.ScenarioImageCollection EnumerateBackupImage() {
            // Takes no arguments, so the result depends only on the service's state at the moment
            // of the call.
            return base.Channel.EnumerateBackupImage();
        }
        
        /// public void UpdateBackupImage(ZenvoNor.Model.ScenarioImage scenarioImage)
        public void UpdateBackupImage(ZenvoNor.Model.ScenarioImage scenarioImage) {
            // Sends a single ScenarioImage. No result comes back, so only an exception signals a
            // problem.
            base.Channel.UpdateBackupImage(scenarioImage);
        }
        
        /// public void SetBackupImageType(ZenvoNor.BackupImageType type)
        public void SetBackupImageType(ZenvoNor.BackupImageType type) {
            // Forwards one BackupImageType value. Nothing is checked or returned here.
            base.Channel.SetBackupImageType(type);
        }

        /// public ZenvoNor.Model.DeployHistory[] EnumerateDeployHistoryByMachineId(System.Guid machineId,bool allFlag)
        public ZenvoNor.Model.DeployHistory[] EnumerateDeployHistoryByMachineId(System.Guid machineId, bool allFlag) {
            // allFlag is forwarded as given. The service decides how it widens or narrows the
            // history returned for the machine.
            return base.Channel.EnumerateDeployHistoryByMachineId(machineId, allFlag);
        }
        
        /// public void DeleteDeployHistory(ZenvoNor.ElementType targetType,System.Guid[] targetIds)
        public void DeleteDeployHistory(ZenvoNor.ElementType targetType, System.Guid[] targetIds) {
            // targetType and targetIds go out together. Nothing here checks that the ids belong to
            // the chosen ElementType.
            base.Channel.DeleteDeployHistory(targetType, targetIds);
        }
        
        /// public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetail()
        public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetail() {
            // Takes no filter, so every call asks the service for its full list. Nothing is cached
            // on this side between calls.
            return base.Channel.EnumerateSoftwareDetail();
        }
        
        /// public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.InstalledSoftware[]> EnumerateVMMachineInstalledSoftwareByVMServerId(System.Guid vmsMachineId)
        public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.InstalledSoftware[]> EnumerateVMMachineInstalledSoftwareByVMServerId(System.Guid vmsMachineId) {
            // The result is keyed by Guid, and each value is an array of InstalledSoftware. A
            // value array may be empty or null depending on the reply.
            return base.Channel.EnumerateVMMachineInstalledSoftwareByVMServerId(vmsMachineId);
        }

        /// public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.InstalledSoftware[]> EnumerateInstalledSoftwareByMachineIds(System.Guid[] machineIds)
        public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.InstalledSoftware[]> EnumerateInstalledSoftwareByMachineIds(System.Guid[] machineIds) {
            // This is the batch form, taking several machine ids in one round trip. The result has
            // the same dictionary shape as EnumerateVMMachineInstalledSoftwareByVMServerId.
            return base.Channel.EnumerateInstalledSoftwareByMachineIds(machineIds);
        }
        
        /// public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByDiskPartitionId(System.Guid diskPartitionId)
        public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateSoftwareDetailByDiskPartitionId(System.Guid diskPartitionId) {
            // Filters by a single disk partition id. It returns the same SoftwareDetail element
            // type as EnumerateSoftwareDetail.
            return base.Channel.EnumerateSoftwareDetailByDiskPartitionId(diskPartitionId);
        }

        /// public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateAvailableTemplateByVMServerId(System.Guid vmserverId)
        public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateAvailableTemplateByVMServerId(System.Guid vmserverId) {
            // The server id is forwarded unchanged. Which templates count as available is decided
            // by the service.
            return base.Channel.EnumerateAvailableTemplateByVMServerId(vmserverId);
        }

        /// public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateAvailableTemplateByGroupId(System.Guid groupId)
        public ZenvoNor.DataAccess.SoftwareDetail[] EnumerateAvailableTemplateByGroupId(System.Guid groupId) {
            // Works like EnumerateAvailableTemplateByVMServerId but is keyed by a group id. The
            // two Guid kinds are not distinguished by type, so passing the wrong one compiles.
            return base.Channel.EnumerateAvailableTemplateByGroupId(groupId);
        }

        /// public ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail EnumerateCommandOptions(System.Guid targetId,System.Guid softwareId,ZenvoNor.ScenarioPoint scenarioPoint)
        public ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail EnumerateCommandOptions(System.Guid targetId, System.Guid softwareId, ZenvoNor.ScenarioPoint scenarioPoint) {
            // targetId, softwareId and scenarioPoint together identify which options are wanted.
            // The two Guids can be swapped without a compile error.
            return base.Channel.EnumerateCommandOptions(targetId, softwareId, scenarioPoint);
        }
        
        /// public void UpdateCommandOptions(System.Guid targetId,ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail softwareCommandOptionDetail)
        public void UpdateCommandOptions(System.Guid targetId, ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail softwareCommandOptionDetail) {
            // The detail object fetched with EnumerateCommandOptions can be edited and passed back
            // here with the same targetId, which gives a read-then-write sequence.
            base.Channel.UpdateCommandOptions(targetId, softwareCommandOptionDetail);
        }
        
        /// public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail> EnumerateOptionBySoftwareIds(System.Guid[] softwareIds)
        public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail> EnumerateOptionBySoftwareIds(System.Guid[] softwareIds) {
            // The result is keyed by software Guid. An id with no entry in the reply is simply
            // absent from the dictionary.
            return base.Channel.EnumerateOptionBySoftwareIds(softwareIds);
        }
        
        /// public ZenvoNor.Model.DeployFilePermission GetFilePermission(System.Guid targetId,System.Guid softwareId,ZenvoNor.ScenarioPoint scenarioPoint)
        public ZenvoNor.Model.DeployFilePermission GetFilePermission(System.Guid targetId, System.Guid softwareId, ZenvoNor.ScenarioPoint scenarioPoint) {
            // Uses the same three-part key as EnumerateCommandOptions: target, software and
            // scenario point.
            return base.Channel.GetFilePermission(targetId, softwareId, scenarioPoint);
        }
        
        /// public void UpdateFilePermission(ZenvoNor.Model.DeployFilePermission[] deployFilePermissionList)
        public void UpdateFilePermission(ZenvoNor.Model.DeployFilePermission[] deployFilePermissionList) {
            // Takes a whole array of permissions in one request. An empty array still makes a
            // round trip.
            base.Channel.UpdateFilePermission(deployFilePermissionList);
        }
        
        /// public void SetPermissionMode(ZenvoNor.PermissionMode permissionMode)
        public void SetPermissionMode(ZenvoNor.PermissionMode permissionMode) {
            // Sends one PermissionMode value and returns nothing.
            base.Channel.SetPermissionMode(permissionMode);
        }

        /// public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.ScenarioSetting> EnumerateBackupRestoreSettingByMachineIds(System.Guid[] machineIds,ZenvoNor.ScenarioPoint scenarioPoint)
        public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.ScenarioSetting> EnumerateBackupRestoreSettingByMachineIds(System.Guid[] machineIds, ZenvoNor.ScenarioPoint scenarioPoint) {
            // The result is keyed by machine Guid for the given scenarioPoint. Machines with no
            // setting may be missing from the dictionary.
            return base.Channel.EnumerateBackupRestoreSettingByMachineIds(machineIds, scenarioPoint);
        }
        
        /// public string[] EnumerateSysPrepFilePath(ZenvoNor.ElementType type,System.Guid targetId)
        public string[] EnumerateSysPrepFilePath(ZenvoNor.ElementType type, System.Guid targetId) {
            // type tells the service what kind of element targetId is. A mismatch between the two
            // is not detected here.
            return base.Channel.EnumerateSysPrepFilePath(type, targetId);
        }

        /// public ZenvoNor.Model.ScenarioAssignment[] EnumerateScenarioAssignment(System.Guid targetSoftwareId)
        public ZenvoNor.Model.ScenarioAssignment[] EnumerateScenarioAssignment(System.Guid targetSoftwareId) {
            // Returns the assignments for one software id as an array, which may be empty.
            return base.Channel.EnumerateScenarioAssignment(targetSoftwareId);
        }
        
        /// public void ReleaseSoftware(ZenvoNor.Model.ScenarioRelation[] targetRelationList)
        public void ReleaseSoftware(ZenvoNor.Model.ScenarioRelation[] targetRelationList) {
            // Takes an array of relations in one request and returns nothing. Any failure arrives
            // only as an exception from the channel.
            base.Channel.ReleaseSoftware(targetRelationList);
        }
        
        /// public string ExportTemplate(ZenvoNor.UniversalConnector.ExportTemplateSpec spec)
        public string ExportTemplate(ZenvoNor.UniversalConnector.ExportTemplateSpec spec) {
            // The export is described by one spec object. The string result is handed back
            // untouched.
            return base.Channel.ExportTemplate(spec);
        }
        
        /// public string ImportTemplate(ZenvoNor.UniversalConnector.ImportTemplateSpec spec)
        public string ImportTemplate(ZenvoNor.UniversalConnector.ImportTemplateSpec spec) {
            // Mirrors ExportTemplate, with a spec object sent and a string returned.
            return base.Channel.ImportTemplate(spec);
        }
        
        /// public ZenvoNor.Model.DevicePort[] EnumerateDevicePortByDiskArrayId(System.Guid diskArrayId)
        public ZenvoNor.Model.DevicePort[] EnumerateDevicePortByDiskArrayId(System.Guid diskArrayId) {
            // Filters ports by one disk array id. The array may come back empty.
            return base.Channel.EnumerateDevicePortByDiskArrayId(diskArrayId);
        }
        
        /// public ZenvoNor.Model.DiskController[] EnumerateDiskControllerByDiskArrayId(System.Guid diskArrayId)
        public ZenvoNor.Model.DiskController[] EnumerateDiskControllerByDiskArrayId(System.Guid diskArrayId) {
            // Works like EnumerateDevicePortByDiskArrayId but returns controllers for the same
            // disk array id.
            return base.Channel.EnumerateDiskControllerByDiskArrayId(diskArrayId);
        }
        
        /// public ZenvoNor.Model.DiskArrayPath[] GetArrayPath(ZenvoNor.Model.DiskArray array)
        public ZenvoNor.Model.DiskArrayPath[] GetArrayPath(ZenvoNor.Model.DiskArray array) {
            // Sends the whole DiskArray object rather than just its id, so the request size grows
            // with that object.
            return base.Channel.GetArrayPath(array);
        }
        
        /// public ZenvoNor.Model.DiskArrayPath[] GetMachinePath(ZenvoNor.Model.Machine machine)
        public ZenvoNor.Model.DiskArrayPath[] GetMachinePath(ZenvoNor.Model.Machine machine) {
            // Sends a full Machine object. This pairs with GetArrayPath, which starts from the
            // array side.
            return base.Channel.GetMachinePath(machine);
        }
        
        /// public string SetHba(System.Guid diskArrayId,System.Guid diskcontrollerId,ZenvoNor.Model.Parts parts)
        public string SetHba(System.Guid diskArrayId, System.Guid diskcontrollerId, ZenvoNor.Model.Parts parts) {
            // Three arguments identify the target: diskArrayId, diskcontrollerId and a Parts
            // object. The two Guids can be swapped without a compile error.
            return base.Channel.SetHba(diskArrayId, diskcontrollerId, parts);
        }
        
        /// public string ReleaseHba(System.Guid diskArrayId,System.Guid diskcontrollerId,ZenvoNor.Model.Parts parts)
        public string ReleaseHba(System.Guid diskArrayId, System.Guid diskcontrollerId, ZenvoNor.Model.Parts parts) {
            // Takes exactly the same arguments as SetHba. Callers that undo an earlier SetHba pass
            // the same three values.
            return base.Channel.ReleaseHba(diskArrayId, diskcontrollerId, parts);
        }
        
        /// public ZenvoNor.UniversalConnector.DatastoreDetail[] EnumerateStoragePool(System.Guid groupId)
        public ZenvoNor.UniversalConnector.DatastoreDetail[] EnumerateStoragePool(System.Guid groupId) {
            // Returns DatastoreDetail records for one group id. The result may be empty or null.
            return base.Channel.EnumerateStoragePool(groupId);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.StorageProfile, ZenvoNor.Model.DiskVolume[]> EnumerateStoragePoolByDiskArrayId(System.Guid diskArrayId,string poolId,string[] storagePoolTags)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.StorageProfile, ZenvoNor.Model.DiskVolume[]> EnumerateStoragePoolByDiskArrayId(System.Guid diskArrayId, string poolId, string[] storagePoolTags) {
            // The keys are StorageProfile objects, so reading by key depends on that type's
            // equality. Iterating the pairs avoids this. poolId and storagePoolTags are sent as
            // given, null included.
            return base.Channel.EnumerateStoragePoolByDiskArrayId(diskArrayId, poolId, storagePoolTags);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.StorageProfile, ZenvoNor.Model.DiskVolume[]> EnumerateStoragePoolByDiskArrayIdEx(System.Guid diskArrayId,string poolId,string[] storagePoolTags,System.Collections.Generic.Dictionary<string, object> option)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.StorageProfile, ZenvoNor.Model.DiskVolume[]> EnumerateStoragePoolByDiskArrayIdEx(System.Guid diskArrayId, string poolId, string[] storagePoolTags, System.Collections.Generic.Dictionary<string, object> option) {
            // This is the Ex form of EnumerateStoragePoolByDiskArrayId. It adds an option
            // dictionary of string to object, and its values must be serializable by the channel,
            // or the call fails before reaching the service.
            return base.Channel.EnumerateStoragePoolByDiskArrayIdEx(diskArrayId, poolId, storagePoolTags, option);
        }
        
        /// public ZenvoNor.UniversalConnector.DatastoreDetail QueryDatastoreDetail(System.Guid vmsMachineId,System.Guid datastoreId)
        public ZenvoNor.UniversalConnector.DatastoreDetail QueryDatastoreDetail(System.Guid vmsMachineId, System.Guid datastoreId) {
            // Looks up one datastore under one VM server. Both ids are Guids, so their order
            // matters and is not checked.
            return base.Channel.QueryDatastoreDetail(vmsMachineId, datastoreId);
        }
        
        /// public void UpdateDatastoreDetail(ZenvoNor.UniversalConnector.DatastoreDetail datastoreDetail)
        public void UpdateDatastoreDetail(ZenvoNor.UniversalConnector.DatastoreDetail datastoreDetail) {
            // The object read by QueryDatastoreDetail can be edited and passed back here. Nothing
            // is returned.
            base.Channel.UpdateDatastoreDetail(datastoreDetail);
        }
        
        /// public ZenvoNor.UniversalConnector.DatastoreDetail[] EnumerateDatastoreDetailByVMServerMachineId(System.Guid vmsMachineId)
        public ZenvoNor.UniversalConnector.DatastoreDetail[] EnumerateDatastoreDetailByVMServerMachineId(System.Guid vmsMachineId) {
            // Returns every datastore detail for one VM server machine in a single call.
            return base.Channel.EnumerateDatastoreDetailByVMServerMachineId(vmsMachineId);
        }
        
        /// public ZenvoNor.Model.DiskArray GetDiskArrayOfDiskVolume(ZenvoNor.Model.DiskVolume diskVolume)
        public ZenvoNor.Model.DiskArray GetDiskArrayOfDiskVolume(ZenvoNor.Model.DiskVolume diskVolume) {
            // Sends a full DiskVolume object and gets back the DiskArray the service associates
            // with it, or null.
            return base.Channel.GetDiskArrayOfDiskVolume(diskVolume);
        }
        
        /// public ZenvoNor.Model.DiskArray GetDiskArrayByDiskControllerId(System.Guid diskControllerIdentifier)
        public ZenvoNor.Model.DiskArray GetDiskArrayByDiskControllerId(System.Guid diskControllerIdentifier) {
            // Works like GetDiskArrayOfDiskVolume but starts from a disk controller id.
            return base.Channel.GetDiskArrayByDiskControllerId(diskControllerIdentifier);
        }
        
        /// public string CreateDiskArray(ZenvoNor.Model.DiskArray diskArray,System.Guid managerId)
        public string CreateDiskArray(ZenvoNor.Model.DiskArray diskArray, System.Guid managerId) {
            // The string result is returned untouched. managerId is a second Guid sent next to the
            // array object.
            return base.Channel.CreateDiskArray(diskArray, managerId);
        }
        
        /// public string UpdateDiskArray(ZenvoNor.Model.DiskArray diskArray,bool updatePassword)
        public string UpdateDiskArray(ZenvoNor.Model.DiskArray diskArray, bool updatePassword) {
            // updatePassword is forwarded as a separate flag. Nothing here checks it against the
            // password carried in diskArray.
            return base.Channel.UpdateDiskArray(diskArray, updatePassword);
        }
        
        /// public string DeleteDiskArray(System.Guid[] diskArrayIds)
        public string DeleteDiskArray(System.Guid[] diskArrayIds) {
            // Deletes a batch of arrays in one round trip. The string result is passed back
            // untouched.
            return base.Channel.DeleteDiskArray(diskArrayIds);
        }
        
        /// public ZenvoNor.Model.DiskControllerCollection EnumerateDiskControllerByMachineId(System.Guid machineIdentifier)
        public ZenvoNor.Model.DiskControllerCollection EnumerateDiskControllerByMachineId(System.Guid machineIdentifier) {
            // Returns a DiskControllerCollection rather than an array. This differs from
            // EnumerateDiskControllerByDiskArrayId, so callers must handle both result types.
            return base.Channel.EnumerateDiskControllerByMachineId(machineIdentifier);
        }
        
        /// public ZenvoNor.Model.DiskControllerCollection EnumerateDiskControllerByPartsId(System.Guid partsIdentifier)
        public ZenvoNor.Model.DiskControllerCollection EnumerateDiskControllerByPartsId(System.Guid partsIdentifier) {
            // Uses the same collection type as EnumerateDiskControllerByMachineId, filtered by a
            // parts id.
            return base.Channel.EnumerateDiskControllerByPartsId(partsIdentifier);
        }
        
        /// public ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByServerDefinitionId(System.Guid serverDefinitionIdentifier)
        public ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByServerDefinitionId(System.Guid serverDefinitionIdentifier) {
            // Returns a DiskPartitionCollection for one server definition id.
            return base.Channel.EnumerateDiskPartitionByServerDefinitionId(serverDefinitionIdentifier);
        }
        
        /// public ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByDiskVolumeId(System.Guid diskVolumeIdentifier)
        public ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByDiskVolumeId(System.Guid diskVolumeIdentifier) {
            // Returns the same collection type, keyed instead by a disk volume id.
            return base.Channel.EnumerateDiskPartitionByDiskVolumeId(diskVolumeIdentifier);
        }
        
        /// public ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByMachineId(System.Guid machineIdentifier)
        public ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByMachineId(System.Guid machineIdentifier) {
            // Returns the same collection type, keyed by a machine id.
            return base.Channel.EnumerateDiskPartitionByMachineId(machineIdentifier);
        }

        /// public ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByVirtualMachineId(System.Guid machineIdentifier,bool rdmToLun)
        public ZenvoNor.Model.DiskPartitionCollection EnumerateDiskPartitionByVirtualMachineId(System.Guid machineIdentifier, bool rdmToLun) {
            // rdmToLun is forwarded as given. This is the only partition lookup here that takes a
            // flag next to its id.
            return base.Channel.EnumerateDiskPartitionByVirtualMachineId(machineIdentifier, rdmToLun);
        }
        
        /// public ZenvoNor.UniversalConnector.HostDiskInformation[] EnumerateHostDiskSetting(System.Guid hostIdentifier,System.Guid modelIdentifier)
        public ZenvoNor.UniversalConnector.HostDiskInformation[] EnumerateHostDiskSetting(System.Guid hostIdentifier, System.Guid modelIdentifier) {
            // Two Guids, host first and model second. They are not distinguishable by type.
            return base.Channel.EnumerateHostDiskSetting(hostIdentifier, modelIdentifier);
        }
        
        /// public void UpdateHostDiskSetting(System.Guid hostIdentifier,ZenvoNor.UniversalConnector.HostDiskInformation[] hostDiskInformationList)
        public void UpdateHostDiskSetting(System.Guid hostIdentifier, ZenvoNor.UniversalConnector.HostDiskInformation[] hostDiskInformationList) {
            // The array read through EnumerateHostDiskSetting can be edited and passed back here
            // with the same host id.
            base.Channel.UpdateHostDiskSetting(hostIdentifier, hostDiskInformationList);
        }
        
        /// public ZenvoNor.Model.ServerDefinitionCollection EnumerateHostByDiskVolumeId(System.Guid diskVolumeIdentifier)
        public ZenvoNor.Model.ServerDefinitionCollection EnumerateHostByDiskVolumeId(System.Guid diskVolumeIdentifier) {
            // Returns a ServerDefinitionCollection for one disk volume. It is the reverse
            // direction of EnumerateDiskPartitionByDiskVolumeId.
            return base.Channel.EnumerateHostByDiskVolumeId(diskVolumeIdentifier);
        }
        
        /// public ZenvoNor.Model.Parts[] EnumeratePartsByType(ZenvoNor.PartsType type)
        public ZenvoNor.Model.Parts[] EnumeratePartsByType(ZenvoNor.PartsType type) {
            // Filters parts by one PartsType value.
            return base.Channel.EnumeratePartsByType(type);
        }
        
        /// public string CreateParts(ZenvoNor.Model.Parts[] parts)
        public string CreateParts(ZenvoNor.Model.Parts[] parts) {
            // Creates several Parts in one round trip. The string result is passed back untouched.
            return base.Channel.CreateParts(parts);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> CreateResourcePool(System.Guid groupId,ZenvoNor.Model.ResourcePoolCompound resourcePoolCompound,System.Guid resourceGroupId)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> CreateResourcePool(System.Guid groupId, ZenvoNor.Model.ResourcePoolCompound resourcePoolCompound, System.Guid resourceGroupId) {
            // The result maps each ResourcePoolCompound to a ServerGroup, so reading by key
            // depends on that type's equality. groupId and resourceGroupId are both Guids and can
            // be swapped without a compile error.
            return base.Channel.CreateResourcePool(groupId, resourcePoolCompound, resourceGroupId);
        }
        
        /// public void DeleteResourcePool(System.Guid[] resourcePoolCompoundIdList)
        public void DeleteResourcePool(System.Guid[] resourcePoolCompoundIdList) {
            // Deletes by a list of compound ids in one request and returns nothing.
            base.Channel.DeleteResourcePool(resourcePoolCompoundIdList);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> UpdateResourcePool(ZenvoNor.Model.ResourcePoolCompound resourcePoolCompound,System.Guid resourceGroupId)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> UpdateResourcePool(ZenvoNor.Model.ResourcePoolCompound resourcePoolCompound, System.Guid resourceGroupId) {
            // Returns the same dictionary shape as CreateResourcePool, so callers can handle
            // create and update results with the same code.
            return base.Channel.UpdateResourcePool(resourcePoolCompound, resourceGroupId);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> GetResourcePool(System.Guid id)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> GetResourcePool(System.Guid id) {
            // Even a single-id lookup returns a dictionary. Callers usually expect at most one
            // pair but should not assume it, since nothing here enforces a count.
            return base.Channel.GetResourcePool(id);
        }
        
        /// public ZenvoNor.UniversalConnector.ResourcePoolSummary GetResourcePoolSummary(System.Guid id,bool fullMode)
        public ZenvoNor.UniversalConnector.ResourcePoolSummary GetResourcePoolSummary(System.Guid id, bool fullMode) {
            // fullMode is forwarded as given, and its effect on the summary is decided by the
            // service.
            return base.Channel.GetResourcePoolSummary(id, fullMode);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.EstimatedAllocation[]> EnumerateResourcePoolwithEstimated(System.Guid groupId)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.EstimatedAllocation[]> EnumerateResourcePoolwithEstimated(System.Guid groupId) {
            // Each pool maps to an array of EstimatedAllocation. A pool with no estimates may map
            // to an empty array or null, depending on the reply.
            return base.Channel.EnumerateResourcePoolwithEstimated(groupId);
        }
        
        /// public ZenvoNor.Model.ResourcePoolCompound[] EnumerateAvailableResourcePool(System.Guid groupId,bool isCategoryCreate)
        public ZenvoNor.Model.ResourcePoolCompound[] EnumerateAvailableResourcePool(System.Guid groupId, bool isCategoryCreate) {
            // isCategoryCreate is a flag sent with the group id. Its meaning is left to the
            // service.
            return base.Channel.EnumerateAvailableResourcePool(groupId, isCategoryCreate);
        }
        
        /// public ZenvoNor.Model.ResourcePoolCompound[] EnumerateAssignAvailableResourcePool(System.Guid groupId)
        public ZenvoNor.Model.ResourcePoolCompound[] EnumerateAssignAvailableResourcePool(System.Guid groupId) {
            // This has the same return type as EnumerateAvailableResourcePool but no flag
            // argument.
            return base.Channel.EnumerateAssignAvailableResourcePool(groupId);
        }

        /// <summary>
        /// Returns LunSummary records for one target id and forwards that id unchanged, in the same
        /// way as the calls above.
        /// </summary>
        public ZenvoNor.Model.LunSummary[] EnumerateLunSummary(System.Guid targetId)
        {
            return base.Channel.EnumerateLunSummary(targetId);
        }

        /// <summary>
        /// Returns full LunSetting records for one target id. Their type matches what
        /// UpdateLunSetting accepts.
        /// </summary>
        public ZenvoNor.Model.LunSetting[] EnumerateLunSetting(System.Guid targetId)
        {
            return base.Channel.EnumerateLunSetting(targetId);
        }

        /// <summary>
        /// Returns the same element type as EnumerateLunSetting, so a result from either list can
        /// be passed to UpdateLunSetting.
        /// </summary>
        public ZenvoNor.Model.LunSetting[] EnumerateAvailableRdmLunSetting(System.Guid targetId)
        {
            return base.Channel.EnumerateAvailableRdmLunSetting(targetId);
        }

        /// <summary>
        /// Unlike most updates here, which return nothing or a string, this returns a LunSetting.
        /// Callers can read from it the values the service reports after the change.
        /// </summary>
        public ZenvoNor.Model.LunSetting UpdateLunSetting(ZenvoNor.Model.LunSetting lunSetting)
        {
            return base.Channel.UpdateLunSetting(lunSetting);
        }
        
        /// <summary>
        /// Takes no arguments and returns the whole compound collection. Each call makes a new
        /// round trip.
        /// </summary>
        public ZenvoNor.Model.ResourcePoolCompoundCollection EnumerateResourcePoolCompound()
        {
            return base.Channel.EnumerateResourcePoolCompound();
        }

        /// <summary>
        /// The result is keyed by ResourceType. A type missing from the reply is simply absent, so
        /// use TryGetValue rather than the indexer.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.ResourceType, ZenvoNor.ResourceSummaryThreshold> GetResourceSummaryThreshold(System.Guid targetId)
        {
            return base.Channel.GetResourceSummaryThreshold(targetId);
        }

        /// <summary>
        /// Has the same dictionary shape as GetResourceSummaryThreshold. Its result is what
        /// SetResourcePoolMonitorSetting takes back.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.ResourceType, ZenvoNor.ResourceSummaryThreshold> GetResourcePoolMonitorSetting(System.Guid targetId)
        {
            return base.Channel.GetResourcePoolMonitorSetting(targetId);
        }

        /// <summary>
        /// Accepts the dictionary shape returned by GetResourcePoolMonitorSetting, so a read, edit
        /// and write can send back the fetched dictionary. Keys the caller removed are simply not
        /// sent.
        /// </summary>
        public void SetResourcePoolMonitorSetting(System.Guid targetId, System.Collections.Generic.Dictionary<ZenvoNor.ResourceType, ZenvoNor.ResourceSummaryThreshold> settings)
        {
            base.Channel.SetResourcePoolMonitorSetting(targetId, settings);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> GetResourcePoolByName(string resourcePoolName)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> GetResourcePoolByName(string resourcePoolName) {
            // Looks up by name string, which is sent as given with no trimming or case handling.
            // The result uses the same pool-to-group dictionary shape as GetResourcePool.
            return base.Channel.GetResourcePoolByName(resourcePoolName);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> EnumerateSubResourcePool(System.Guid parentId)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> EnumerateSubResourcePool(System.Guid parentId) {
            // Returns the children of parentId in the same pool-to-group dictionary shape. An
            // empty dictionary means the reply held none.
            return base.Channel.EnumerateSubResourcePool(parentId);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> CreateSubResourcePool(System.Guid parentId,ZenvoNor.Model.ResourcePoolCompound subResourcePoolCompound,System.Guid targetGroupId)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> CreateSubResourcePool(System.Guid parentId, ZenvoNor.Model.ResourcePoolCompound subResourcePoolCompound, System.Guid targetGroupId) {
            // Takes parentId and targetGroupId, both Guids, plus the new compound. Swapping the
            // two ids still compiles.
            return base.Channel.CreateSubResourcePool(parentId, subResourcePoolCompound, targetGroupId);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> GetSubResourcePool(System.Guid subResourcePoolCompound)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> GetSubResourcePool(System.Guid subResourcePoolCompound) {
            // Despite its name, subResourcePoolCompound is a Guid id, not an object.
            return base.Channel.GetSubResourcePool(subResourcePoolCompound);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> UpdateSubResourcePool(ZenvoNor.Model.ResourcePoolCompound subResourcePoolCompound,System.Guid targetGroupId)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> UpdateSubResourcePool(ZenvoNor.Model.ResourcePoolCompound subResourcePoolCompound, System.Guid targetGroupId) {
            // Mirrors UpdateResourcePool for sub-pools and returns the same dictionary shape.
            return base.Channel.UpdateSubResourcePool(subResourcePoolCompound, targetGroupId);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> GetResourcePoolMaxAllocatable(System.Guid rpcId)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.ServerGroup> GetResourcePoolMaxAllocatable(System.Guid rpcId) {
            // rpcId is forwarded as given. The result has the same pool-to-group dictionary shape
            // as GetResourcePool.
            return base.Channel.GetResourcePoolMaxAllocatable(rpcId);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.Privilege, bool> EnumeratePrivilege(System.Guid roleId,string culture)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.Privilege, bool> EnumeratePrivilege(System.Guid roleId, string culture) {
            // Each Privilege key maps to a bool. culture is a plain string, so its format is
            // whatever the service accepts, and nothing here checks it.
            return base.Channel.EnumeratePrivilege(roleId, culture);
        }
        
        /// public System.Collections.Generic.Dictionary<ZenvoNor.Model.Privilege, bool> EnumerateInitPrivilege(ZenvoNor.RoleType type,string culture)
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.Privilege, bool> EnumerateInitPrivilege(ZenvoNor.RoleType type, string culture) {
            // Works like EnumeratePrivilege but starts from a RoleType instead of a role id. The
            // same culture string applies.
            return base.Channel.EnumerateInitPrivilege(type, culture);
        }

        /// public void CreateRole(ZenvoNor.Model.Role role,ZenvoNor.Model.Privilege[] privilegeList)
        public void CreateRole(ZenvoNor.Model.Role role, ZenvoNor.Model.Privilege[] privilegeList) {
            // The role and its privilege list go in one request, so both reach the service
            // together.
            base.Channel.CreateRole(role, privilegeList);
        }
        
        /// public void DeleteRole(System.Guid[] roleIdList)
        public void DeleteRole(System.Guid[] roleIdList) {
            // Deletes a batch of roles by id and returns nothing.
            base.Channel.DeleteRole(roleIdList);
        }
        
        /// public void UpdateRole(ZenvoNor.Model.Role role,ZenvoNor.Model.Privilege[] privilegeList)
        public void UpdateRole(ZenvoNor.Model.Role role, ZenvoNor.Model.Privilege[] privilegeList) {
            // Has the same argument shape as CreateRole. The privilege array is sent with the role
            // rather than through separate calls.
            base.Channel.UpdateRole(role, privilegeList);
        }

        /// public void CopyRole(System.Guid roleId,string culture)
        public void CopyRole(System.Guid roleId, string culture) {
            // culture is passed with the role id. Nothing comes back, so a caller needing the copy
            // must look it up afterward.
            base.Channel.CopyRole(roleId, culture);
        }
        
        /// public ZenvoNor.Model.Role QueryRole(System.Guid roleId,string culture)
        public ZenvoNor.Model.Role QueryRole(System.Guid roleId, string culture) {
            // Returns one role for the given culture, or null if the reply has none.
            return base.Channel.QueryRole(roleId, culture);
        }
        
        /// public ZenvoNor.Model.Role[] EnumerateRole(string culture)
        public ZenvoNor.Model.Role[] EnumerateRole(string culture) {
            // Lists roles for one culture string, sent as given.
            return base.Channel.EnumerateRole(culture);
        }
        
        /// public ZenvoNor.Model.Role[] EnumerateRoleByType(ZenvoNor.RoleType type,string culture)
        public ZenvoNor.Model.Role[] EnumerateRoleByType(ZenvoNor.RoleType type, string culture) {
            // Filters by RoleType, using the same culture parameter as EnumerateRole.
            return base.Channel.EnumerateRoleByType(type, culture);
        }
        
        /// public ZenvoNor.Model.Role[] EnumerateInitRole(string culture)
        public ZenvoNor.Model.Role[] EnumerateInitRole(string culture) {
            // Works like EnumerateRole but asks for the initial set. It pairs with
            // EnumerateInitPrivilege.
            return base.Channel.EnumerateInitRole(culture);
        }
        
        /// public ZenvoNor.Model.Role[] EnumerateRoleByUserId(System.Guid userId,string culture)
        public ZenvoNor.Model.Role[] EnumerateRoleByUserId(System.Guid userId, string culture) {
            // Filters roles by user id with the usual culture string.
            return base.Channel.EnumerateRoleByUserId(userId, culture);
        }
        
        /// public void CreateUserAccount(ZenvoNor.Model.UserAccount user,System.Guid roleId)
        public void CreateUserAccount(ZenvoNor.Model.UserAccount user, System.Guid roleId) {
            // The account object and a single role id travel together.
            base.Channel.CreateUserAccount(user, roleId);
        }
        
        /// public void DeleteUserAccount(System.Guid userId)
        public void DeleteUserAccount(System.Guid userId) {
            // Deletes one account per call, so several deletions cost one round trip each.
            base.Channel.DeleteUserAccount(userId);
        }

        /// public ZenvoNor.Model.UserAccountCollection EnumerateUserAccount()
        public ZenvoNor.Model.UserAccountCollection EnumerateUserAccount() {
            // Takes no filter and returns the whole collection on each call.
            return base.Channel.EnumerateUserAccount();
        }
        
        /// public string ReflectLDAPUserInformation(string userName,string password)
        public string ReflectLDAPUserInformation(string userName, string password) {
            // userName and password go into the request exactly as given. How they are protected
            // in transit depends on the binding configured for this client, not on this method.
            return base.Channel.ReflectLDAPUserInformation(userName, password);
        }
        
        /// public ZenvoNor.DataAccess.ViewType[] GetViewAccessAuthority()
        public ZenvoNor.DataAccess.ViewType[] GetViewAccessAuthority() {
            // Takes no arguments. The result reflects the identity the channel calls under, which
            // is the only context this method sends.
            return base.Channel.GetViewAccessAuthority();
        }
        
        /// public ZenvoNor.UniversalConnector.RoleSetting[] EnumerateRoleSettingByResourceId(System.Guid resourceId,ZenvoNor.ElementType resourceType,string culture)
        public ZenvoNor.UniversalConnector.RoleSetting[] EnumerateRoleSettingByResourceId(System.Guid resourceId, ZenvoNor.ElementType resourceType, string culture) {
            // resourceType tells the service what kind of resource resourceId is. A mismatch
            // between the two is not detected here.
            return base.Channel.EnumerateRoleSettingByResourceId(resourceId, resourceType, culture);
        }
        
        /// public ZenvoNor.UniversalConnector.RoleSetting[] EnumerateRoleSettingByUserId(System.Guid userId,string culture)
        public ZenvoNor.UniversalConnector.RoleSetting[] EnumerateRoleSettingByUserId(System.Guid userId, string culture) {
            // Lists role settings per user in the requested culture.
            return base.Channel.EnumerateRoleSettingByUserId(userId, culture);
        }
        
        /// public ZenvoNor.UniversalConnector.RoleSetting GetRoleSetting(System.Guid userId,System.Guid locationId)
        public ZenvoNor.UniversalConnector.RoleSetting GetRoleSetting(System.Guid userId, System.Guid locationId) {
            // Takes a user id and a location id, both Guids, so their order matters and is not
            // checked.
            return base.Channel.GetRoleSetting(userId, locationId);
        }
        
        /// public void AddRoleToResource(ZenvoNor.Model.RoleRelation relation)
        public void AddRoleToResource(ZenvoNor.Model.RoleRelation relation) {
            // Adds one relation per call, while ReleaseRoleFromResource takes an array.
            base.Channel.AddRoleToResource(relation);
        }
        
        /// public void ReleaseRoleFromResource(ZenvoNor.Model.RoleRelation[] relationList)
        public void ReleaseRoleFromResource(ZenvoNor.Model.RoleRelation[] relationList) {
            // Releases a batch of relations in one round trip.
            base.Channel.ReleaseRoleFromResource(relationList);
        }
        
        /// public void ChangeRoleToResource(ZenvoNor.Model.RoleRelation relation,System.Guid roleId)
        public void ChangeRoleToResource(ZenvoNor.Model.RoleRelation relation, System.Guid roleId) {
            // The relation and the new roleId go together in one request.
            base.Channel.ChangeRoleToResource(relation, roleId);
        }
        
        /// public bool CheckScreenAuthority(System.Guid machineId)
        public bool CheckScreenAuthority(System.Guid machineId) {
            // Returns a plain bool from the reply. Any error reaches the caller as an exception
            // rather than as false.
            return base.Channel.CheckScreenAuthority(machineId);
        }
        
        /// public void UpdateUserAccountStatus(System.Guid[] userIds)
        public void UpdateUserAccountStatus(System.Guid[] userIds) {
            // Takes a batch of user ids. No status value is passed, so what changes is decided by
            // the service.
            base.Channel.UpdateUserAccountStatus(userIds);
        }
        
        /// public ZenvoNor.UniversalConnector.UserGroup[] EnumerateUserGroup()
        public ZenvoNor.UniversalConnector.UserGroup[] EnumerateUserGroup() {
            // Takes no filter and returns every user group on each call.
            return base.Channel.EnumerateUserGroup();
        }
        
        /// public void DeleteUserGroup(System.Guid[] userGroupIds)
        public void DeleteUserGroup(System.Guid[] userGroupIds) {
            // Deletes a batch of user groups by id and returns nothing.
            base.Channel.DeleteUserGroup(userGroupIds);
        }
        
        /// public ZenvoNor.UniversalConnector.UserGroup QueryUserGroup(System.Guid userGroupId,string culture)
        public ZenvoNor.UniversalConnector.UserGroup QueryUserGroup(System.Guid userGroupId, string culture) {
            // Returns one group in the requested culture, or null if the reply has none.
            return base.Channel.QueryUserGroup(userGroupId, culture);
        }
        
        /// public void CreateUserGroup(ZenvoNor.UniversalConnector.UserGroup userGroup,System.Guid[] userGroupIds,System.Guid[] roleIds)
        public void CreateUserGroup(ZenvoNor.UniversalConnector.UserGroup userGroup, System.Guid[] userGroupIds, System.Guid[] roleIds) {
            // The group goes with two id arrays, userGroupIds and roleIds, which are easy to swap
            // because both are Guid arrays.
            base.Channel.CreateUserGroup(userGroup, userGroupIds, roleIds);
        }
        
        /// public void UpdateUserGroup(ZenvoNor.UniversalConnector.UserGroup userGroup,System.Guid[] userGroupIds,System.Guid[] roleIds)
        public void UpdateUserGroup(ZenvoNor.UniversalConnector.UserGroup userGroup, System.Guid[] userGroupIds, System.Guid[] roleIds) {
            // Has the same argument shape as CreateUserGroup, with the same risk of swapping its
            // two arrays.
            base.Channel.UpdateUserGroup(userGroup, userGroupIds, roleIds);
        }
        
        /// public ZenvoNor.UniversalConnector.UserGroup[] EnumerateUserGroupByUserAccountId(System.Guid userAccountId,string culture)
        public ZenvoNor.UniversalConnector.UserGroup[] EnumerateUserGroupByUserAccountId(System.Guid userAccountId, string culture) {
            // Lists the groups one account belongs to, in the given culture.
            return base.Channel.EnumerateUserGroupByUserAccountId(userAccountId, culture);
        }
        
        /// public ZenvoNor.UniversalConnector.UserGroup[] EnumerateAvailableUserGroupByUserAccountId(System.Guid userAccountId)
        public ZenvoNor.UniversalConnector.UserGroup[] EnumerateAvailableUserGroupByUserAccountId(System.Guid userAccountId) {
            // Has no culture parameter, unlike EnumerateUserGroupByUserAccountId.
            return base.Channel.EnumerateAvailableUserGroupByUserAccountId(userAccountId);
        }
        
        /// public void AddUserAccountToUserGroups(System.Guid userAccountId,System.Guid[] userGroupIdList)
        public void AddUserAccountToUserGroups(System.Guid userAccountId, System.Guid[] userGroupIdList) {
            // One account joins a batch of groups in one round trip.
            base.Channel.AddUserAccountToUserGroups(userAccountId, userGroupIdList);
        }
        
        /// public void ReleaseUserAccountFromUserGroups(System.Guid userAccountId,System.Guid[] userGroupIdList)
        public void ReleaseUserAccountFromUserGroups(System.Guid userAccountId, System.Guid[] userGroupIdList) {
            // This is the exact reverse argument shape of AddUserAccountToUserGroups.
            base.Channel.ReleaseUserAccountFromUserGroups(userAccountId, userGroupIdList);
        }
        
        /// public void AddRoleToUserGroups(System.Guid userAccountId,System.Guid[] userGroupIdList)
        public void AddRoleToUserGroups(System.Guid userAccountId, System.Guid[] userGroupIdList) {
            // The first parameter is named userAccountId here, while the similar calls below take
            // roleId. The Guid is forwarded under that name unchanged.
            base.Channel.AddRoleToUserGroups(userAccountId, userGroupIdList);
        }
        
        /// public void AddRoleToUserAccounts(System.Guid roleId,System.Guid[] userIdList)
        public void AddRoleToUserAccounts(System.Guid roleId, System.Guid[] userIdList) {
            // One role goes to a batch of user ids in one round trip.
            base.Channel.AddRoleToUserAccounts(roleId, userIdList);
        }
        
        /// public void ReleaseRoleFromUserGroups(System.Guid roleId,System.Guid[] userGroupIdList)
        public void ReleaseRoleFromUserGroups(System.Guid roleId, System.Guid[] userGroupIdList) {
            // Releases one role from a batch of groups, mirroring the role-to-group direction.
            base.Channel.ReleaseRoleFromUserGroups(roleId, userGroupIdList);
        }
        
        /// public void ReleaseRoleFromUserAccounts(System.Guid roleId,System.Guid[] userIdList)
        public void ReleaseRoleFromUserAccounts(System.Guid roleId, System.Guid[] userIdList) {
            // This is the exact reverse argument shape of AddRoleToUserAccounts.
            base.Channel.ReleaseRoleFromUserAccounts(roleId, userIdList);
        }
        
        /// public ZenvoNor.UniversalConnector.UserGroup[] EnumerateUserGroupByRoleId(System.Guid roleId,string culture)
        public ZenvoNor.UniversalConnector.UserGroup[] EnumerateUserGroupByRoleId(System.Guid roleId, string culture) {
            // Lists the groups holding a role, in the given culture.
            return base.Channel.EnumerateUserGroupByRoleId(roleId, culture);
        }
        
        /// public ZenvoNor.UniversalConnector.UserGroup[] EnumerateAvailableUserGroupByRoleId(System.Guid roleId)
        public ZenvoNor.UniversalConnector.UserGroup[] EnumerateAvailableUserGroupByRoleId(System.Guid roleId) {
            // Has no culture parameter, unlike EnumerateUserGroupByRoleId.
            return base.Channel.EnumerateAvailableUserGroupByRoleId(roleId);
        }
        
        /// public ZenvoNor.Model.UserAccountCollection EnumerateUserAccountByRoleId(System.Guid roleId)
        public ZenvoNor.Model.UserAccountCollection EnumerateUserAccountByRoleId(System.Guid roleId) {
            // Returns a UserAccountCollection, the same type as EnumerateUserAccount, filtered by
            // role.
            return base.Channel.EnumerateUserAccountByRoleId(roleId);
        }
        
        /// public ZenvoNor.Model.UserAccountCollection EnumerateAvailableUserAccountByRoleId(System.Guid roleId)
        public ZenvoNor.Model.UserAccountCollection EnumerateAvailableUserAccountByRoleId(System.Guid roleId) {
            // Pairs with EnumerateUserAccountByRoleId but asks for the accounts available to the
            // role.
            return base.Channel.EnumerateAvailableUserAccountByRoleId(roleId);
        }

        /// public void CreateUserAccountSetting(ZenvoNor.Model.UserAccount user,System.Guid[] groupIds,System.Guid[] roleIds)
        public void CreateUserAccountSetting(ZenvoNor.Model.UserAccount user, System.Guid[] groupIds, System.Guid[] roleIds) {
            // The account, its group ids and its role ids go in one request. This differs from
            // CreateUserAccount, which takes a single role id.
            base.Channel.CreateUserAccountSetting(user, groupIds, roleIds);
        }
    }
