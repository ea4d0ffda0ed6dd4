/*
 * Declares the storage contract: disk arrays, their volumes and storage pools, with managed
 * status, shared flags, tags, topology and collection. Creating and updating volumes and updating
 * pools all take a StorageProfile. Reads filter by disk array and ManagedStatus.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
namespace WebConsole.Business
{
    /// <summary>The disk array, disk volume and storage pool operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IStorageManager
    {
        void ChangeDiskArrayManagedStatus(ZenvoNor.ManagedStatus managedStatus, System.Guid[] targetIdentifier);
        void ChangeDiskVolumeManagedStatus(ZenvoNor.ManagedStatus managedStatus, System.Guid[] targetIdentifier);
        /// <summary>
        /// One sharedFlag value applies to every listed volume.
        /// </summary>
        void ChangeDiskVolumeSharedFlag(bool sharedFlag, System.Guid[] targetIdentifier);
        string CollectStorage();
        string CreateDiskArray(ZenvoNor.Model.DiskArray diskArray, System.Guid managerId);
        string CreateDiskVolume(ZenvoNor.Model.StorageProfile storageProfile);
        string DeleteDiskArray(System.Guid[] diskArrayIds);
        /// <summary>
        /// Deletes volumes within the one disk array given by diskArryId.
        /// </summary>
        string DeleteDiskVolume(System.Guid diskArryId, System.Guid[] diskVolumeIdList);
        /// <summary>
        /// Takes a disk array id and a parent id and returns the volume ids already set for them.
        /// </summary>
        System.Guid[] EnumerateAlreadySettingDiskVolumeId(System.Guid diskArrayId, System.Guid parentId);
        ZenvoNor.Model.DevicePort[] EnumerateDevicePortByDiskArrayId(System.Guid diskArrayId);
        ZenvoNor.Model.DiskArrayCollection EnumerateDiskArray();
        ZenvoNor.Model.DiskVolumeCollection EnumerateDiskVolumeByDiskArrayIdAndManaged(System.Guid diskArrayIdentifier, ZenvoNor.ManagedStatus managedStatus);
        List<ZenvoNor.Model.DiskVolumeDetail> EnumerateDiskVolumeDetailByDiskArrayId(System.Guid diskArryId, ZenvoNor.ManagedStatus status);
        ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailByDiskVolumeId(System.Guid diskvolumeId);
        /// <summary>
        /// diskArryId is a nullable Guid, so a caller may pass null as well as a real id.
        /// </summary>
        List<ZenvoNor.Model.StoragePool> EnumerateStoragePoolForResourceByDiskArrayId(System.Nullable<System.Guid> diskArryId);
        /// <summary>
        /// This call and the next two take the whole DiskArray model rather than its id.
        /// </summary>
        string[] EnumerateStoragePoolTag(ZenvoNor.Model.DiskArray array);
        ZenvoNor.Model.StoragePoolTagSummary[] EnumerateStoragePoolTagSummary(ZenvoNor.Model.DiskArray array);
        ZenvoNor.Model.StorageTopologyHierarchy EnumerateStorageTopologyHierarchyByDiskArray(ZenvoNor.Model.DiskArray array);
        ZenvoNor.Model.DiskArrayDetail GetDiskArrayDetail(System.Guid diskArryId);
        ZenvoNor.Model.DiskVolumeDetail GetDiskVolumeDetail(System.Guid diskVolumeId);
        ZenvoNor.Model.StoragePool GetStoragePoolForResource(System.Guid storagePoolId);
        ZenvoNor.Model.DiskArray QueryDiskArray(System.Guid diskArrayIdentifier);
        ZenvoNor.Model.DiskVolume QueryDiskVolume(System.Guid diskVolumeIdentifier);
        void SetTagByDiskVolumeId(System.Guid diskVolumeId, string tag);
        void SetTagByStoragePoolId(System.Guid storagePoolId, string tag);
        /// <summary>
        /// updatePassword is passed beside the model as a separate flag.
        /// </summary>
        string UpdateDiskArray(ZenvoNor.Model.DiskArray diskArray, bool updatePassword);
        string UpdateDiskVolume(ZenvoNor.Model.StorageProfile storageProfile);
        string UpdateStoragePool(ZenvoNor.Model.StorageProfile storageProfile);
        /// <summary>
        /// Returns a List, unlike the collection types the other enumerations use.
        /// </summary>
        List<DiskArray> EnumerateDiskArrayByManageStatus(ManagedStatus status);
        List<DiskArrayDetail> EnumerateDiskArrayDetailByManageStatus(ManagedStatus status);
    }
}
