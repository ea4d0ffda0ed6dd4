/*
 * Most methods make one forwarding call to the service client for disk arrays, disk volumes,
 * storage pools and their tags. Four methods do more. Two enumerations copy the service's result
 * into a new List. The two by-manage-status enumerations fetch every disk array and keep only
 * those whose ManagedStatus equals the argument, so that filtering happens here rather than in the
 * service. Create, update, delete and collect return the service's string reply unchanged. No
 * state is kept between calls, so they need no order.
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

namespace WebConsole.Business
{
    /// <summary>
    /// Forwards the disk array, disk volume and storage pool operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public class StorageManager : AbstractManager, IStorageManager
    {
        /// <summary>
        /// One status is applied to every id in the array in a single call.
        /// ChangeDiskVolumeManagedStatus has the same shape for volumes.
        /// </summary>
        public void ChangeDiskArrayManagedStatus(ZenvoNor.ManagedStatus managedStatus, System.Guid[] targetIdentifier)
        {
            try
            {
                WcfClient.ChangeDiskArrayManagedStatus(managedStatus, targetIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void ChangeDiskVolumeManagedStatus(ZenvoNor.ManagedStatus managedStatus, System.Guid[] targetIdentifier)
        {
            try
            {
                WcfClient.ChangeDiskVolumeManagedStatus(managedStatus, targetIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// A single flag covers all the listed volumes, so volumes that need different shared
        /// settings require separate calls.
        /// </summary>
        public void ChangeDiskVolumeSharedFlag(bool sharedFlag, System.Guid[] targetIdentifier)
        {
            try
            {
                WcfClient.ChangeDiskVolumeSharedFlag(sharedFlag, targetIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string CollectStorage()
        {
            try
            {
                return WcfClient.CollectStorage();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// managerId is sent alongside the array object; this method does not set it on the array.
        /// </summary>
        public string CreateDiskArray(ZenvoNor.Model.DiskArray diskArray, System.Guid managerId)
        {
            try
            {
                return WcfClient.CreateDiskArray(diskArray, managerId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string CreateDiskVolume(ZenvoNor.Model.StorageProfile storageProfile)
        {
            try
            {
                return WcfClient.CreateDiskVolume(storageProfile);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string DeleteDiskArray(System.Guid[] diskArrayIds)
        {
            try
            {
                return WcfClient.DeleteDiskArray(diskArrayIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The disk array id and the volume ids go out as given. Nothing here checks that the
        /// volumes belong to that array.
        /// </summary>
        public string DeleteDiskVolume(System.Guid diskArryId, System.Guid[] diskVolumeIdList)
        {
            try
            {
                return WcfClient.DeleteDiskVolume(diskArryId, diskVolumeIdList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The service's id array is returned untouched, so an empty or null reply reaches the
        /// caller as it is.
        /// </summary>
        public System.Guid[] EnumerateAlreadySettingDiskVolumeId(System.Guid diskArrayId, System.Guid parentId)
        {
            try
            {
                return WcfClient.EnumerateAlreadySettingDiskVolumeId(diskArrayId, parentId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.DevicePort[] EnumerateDevicePortByDiskArrayId(System.Guid diskArrayId)
        {
            try
            {
                return WcfClient.EnumerateDevicePortByDiskArrayId(diskArrayId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.DiskArrayCollection EnumerateDiskArray()
        {
            try
            {
                return WcfClient.EnumerateDiskArray();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Unlike the Detail variant below, this returns the service's collection type directly
        /// instead of copying it into a List.
        /// </summary>
        public ZenvoNor.Model.DiskVolumeCollection EnumerateDiskVolumeByDiskArrayIdAndManaged(System.Guid diskArrayIdentifier, ZenvoNor.ManagedStatus managedStatus)
        {
            try
            {
                return WcfClient.EnumerateDiskVolumeByDiskArrayIdAndManaged(diskArrayIdentifier, managedStatus);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public List<ZenvoNor.Model.DiskVolumeDetail> EnumerateDiskVolumeDetailByDiskArrayId(System.Guid diskArryId, ZenvoNor.ManagedStatus status)
        {
            try
            {
                // The List constructor copies the service's result into a list the caller can
                // modify. If the service returned null, that constructor would throw
                // ArgumentNullException, which is not a FaultException and would escape without
                // being wrapped.
                return new List<ZenvoNor.Model.DiskVolumeDetail>(WcfClient.EnumerateDiskVolumeDetailByDiskArrayId(diskArryId, status));
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailByDiskVolumeId(System.Guid diskvolumeId)
        {
            try
            {
                return WcfClient.EnumerateMachineDetailByDiskVolumeId(diskvolumeId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The id is nullable and forwarded as it is, so null reaches the service and is not
        /// replaced here with Guid.Empty.
        /// </summary>
        public List<ZenvoNor.Model.StoragePool> EnumerateStoragePoolForResourceByDiskArrayId(System.Nullable<System.Guid> diskArryId)
        {
            try
            {
                // Uses the same list copy as EnumerateDiskVolumeDetailByDiskArrayId, with the same
                // ArgumentNullException outside the fault handling if the reply were null.
                return new List<ZenvoNor.Model.StoragePool>(WcfClient.EnumerateStoragePoolForResourceByDiskArrayId(diskArryId));
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes a whole DiskArray rather than an id, so callers need an array object first, for
        /// example from QueryDiskArray or EnumerateDiskArray. The two methods below take it the
        /// same way.
        /// </summary>
        public string[] EnumerateStoragePoolTag(ZenvoNor.Model.DiskArray array)
        {
            try
            {
                return WcfClient.EnumerateStoragePoolTag(array);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.StoragePoolTagSummary[] EnumerateStoragePoolTagSummary(ZenvoNor.Model.DiskArray array)
        {
            try
            {
                return WcfClient.EnumerateStoragePoolTagSummary(array);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.StorageTopologyHierarchy EnumerateStorageTopologyHierarchyByDiskArray(ZenvoNor.Model.DiskArray array)
        {
            try
            {
                return WcfClient.EnumerateStorageTopologyHierarchyByDiskArray(array);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.DiskArrayDetail GetDiskArrayDetail(System.Guid diskArryId)
        {
            try
            {
                return WcfClient.GetDiskArrayDetail(diskArryId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.DiskVolumeDetail GetDiskVolumeDetail(System.Guid diskVolumeId)
        {
            try
            {
                return WcfClient.GetDiskVolumeDetail(diskVolumeId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.StoragePool GetStoragePoolForResource(System.Guid storagePoolId)
        {
            try
            {
                return WcfClient.GetStoragePoolForResource(storagePoolId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.DiskArray QueryDiskArray(System.Guid diskArrayIdentifier)
        {
            try
            {
                return WcfClient.QueryDiskArray(diskArrayIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.DiskVolume QueryDiskVolume(System.Guid diskVolumeIdentifier)
        {
            try
            {
                return WcfClient.QueryDiskVolume(diskVolumeIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The tag is forwarded as given; null or empty strings are not rejected here.
        /// SetTagByStoragePoolId behaves the same for pools.
        /// </summary>
        public void SetTagByDiskVolumeId(System.Guid diskVolumeId, string tag)
        {
            try
            {
                WcfClient.SetTagByDiskVolumeId(diskVolumeId, tag);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void SetTagByStoragePoolId(System.Guid storagePoolId, string tag)
        {
            try
            {
                WcfClient.SetTagByStoragePoolId(storagePoolId, tag);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// updatePassword is forwarded with the array; this method never reads or changes the
        /// array's own fields.
        /// </summary>
        public string UpdateDiskArray(ZenvoNor.Model.DiskArray diskArray, bool updatePassword)
        {
            try
            {
                return WcfClient.UpdateDiskArray(diskArray, updatePassword);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// CreateDiskVolume, UpdateDiskVolume and UpdateStoragePool all take a StorageProfile. The
        /// method called, not the profile, selects the operation.
        /// </summary>
        public string UpdateDiskVolume(ZenvoNor.Model.StorageProfile storageProfile)
        {
            try
            {
                return WcfClient.UpdateDiskVolume(storageProfile);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string UpdateStoragePool(ZenvoNor.Model.StorageProfile storageProfile)
        {
            try
            {
                return WcfClient.UpdateStoragePool(storageProfile);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>The disk arrays in the given managed status.</summary>
        public List<DiskArray> EnumerateDiskArrayByManageStatus(ManagedStatus status)
        {
            try
            {
                // A fresh list is built on every call and nothing is cached, so each call fetches
                // all arrays from the service again.
                List<DiskArray> result = new List<DiskArray>();
                // The full collection is fetched and then filtered locally. For example, with five
                // arrays of which two match the status, all five are transferred and two are
                // returned. A null collection would throw NullReferenceException in the foreach,
                // outside the fault handling.
                foreach (DiskArray diskArray in WcfClient.EnumerateDiskArray())
                {
                    // The enum is compared for exact equality. When nothing matches, or the
                    // service returns an empty collection, the result is an empty list, not null.
                    if (diskArray.ManagedStatus == status)
                    {
                        result.Add(diskArray);
                    }
                }
                // Items are added in the order they are met, so the result keeps the service's
                // order.
                return result;
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>The disk arrays, with their details, in the given managed status.</summary>
        public List<DiskArrayDetail> EnumerateDiskArrayDetailByManageStatus(ManagedStatus status)
        {
            try
            {
                List<DiskArrayDetail> result = new List<DiskArrayDetail>();
                // Applies the same local filter as EnumerateDiskArrayByManageStatus, but to
                // EnumerateDiskArrayDetail, which this class does not otherwise expose. The
                // service's order is kept, and an empty result is an empty list.
                foreach (DiskArrayDetail diskArray in WcfClient.EnumerateDiskArrayDetail())
                {
                    if (diskArray.ManagedStatus == status)
                    {
                        result.Add(diskArray);
                    }
                }
                return result;
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
