/*
 * Validates the disk list of a host request under separate rules for creating, reconfiguring and
 * importing a host. Each entry-point parses RequestType, Type and DiskType of every disk into
 * enums, applies its own rules on request type and device slot, and checks the size through
 * ValidateDiskSize. It then calls ValidateCommon, which checks the list as a whole for system
 * disks. An empty list passes every method untouched, and the first exception ends validation, so
 * later disks are not examined.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20131013;
using DiskProfile = ZenvoNor.WebConnector.Models.Base.v20131013.DiskProfile;
using DiskProfiles = ZenvoNor.WebConnector.Models.Base.v20131013.DiskProfiles;

namespace ZenvoNor.WebConnector.Models.Validator
{
    /// <summary>
    /// class DiskProfilesValidator
    /// </summary>
    public static class DiskProfilesValidator
    {
        #region Method
        /// <summary>
        /// Validate create host request.
        /// </summary>
        /// <param name="model">The DiskProfile collection model.</param>
        /// <param name="allowSystemDiskSizeIsZero">If system disk size zero allow, true.</param>
        public static void ValidateCreateHostRequest(this DiskProfiles model, bool allowSystemDiskSizeIsZero)
        {
            if (model.IsEmpty())
            {
                return;
            }

            foreach (var diskProfile in model)
            {
                var requestType = diskProfile.RequestType.ToEnum<WebDiskProfileRequest>("Disks.RequestType");
                var storageType = diskProfile.Type.ToEnum<WebStorageType>("Disks.Type");
                var diskType = diskProfile.DiskType.ToEnum<WebDiskType>("Disks.DiskType");
                var deviceSlot = diskProfile.DeviceSlot;

                // On create, each disk must be an Add request with a blank DeviceSlot. Any other
                // request type, or any slot value, throws with both values.
                if (requestType != WebDiskProfileRequest.Add || deviceSlot.IsNotBlank())
                {
                    throw new HttpInvalidDiskProfileException(deviceSlot, requestType);
                }

                // The caller's flag decides whether a system disk of size 0 is accepted; every
                // other size goes through the normal range check.
                ValidateDiskSize(diskProfile, diskType, storageType, allowSystemDiskSizeIsZero);
            }

            model.ValidateCommon();
        }
        
        /// <summary>
        /// Validate reconfigure host request.
        /// </summary>
        /// <param name="model">The DiskProfile collection model.</param>
        public static void ValidateReconfigureHostRequest(this DiskProfiles model)
        {
            if (model.IsEmpty())
            {
                return;
            }

            // Holds the slots already seen, so two entries naming the same non-blank slot are
            // rejected. Only the keys matter; the bool values are never read.
            var duplicatedUUIDs = new System.Collections.Generic.Dictionary<string, bool>();

            foreach (var diskProfile in model)
            {
                var requestType = diskProfile.RequestType.ToEnum<WebDiskProfileRequest>("Disks.RequestType");
                var storageType = diskProfile.Type.ToEnum<WebStorageType>("Disks.Type");
                var diskType = diskProfile.DiskType.ToEnum<WebDiskType>("Disks.DiskType");
                var deviceSlot = diskProfile.DeviceSlot;

                // Entries without a slot may only be Add or None. Entries with a slot may use any
                // request type except Add, and each slot may appear only once. Example: two Modify
                // entries with slot "x" throw the duplicate exception at the second one.
                if (deviceSlot.IsBlank())
                {
                    if (requestType != WebDiskProfileRequest.Add && requestType != WebDiskProfileRequest.None)
                    {
                        throw new HttpInvalidDiskProfileException(deviceSlot, requestType);
                    }
                }
                else 
                {
                    if (requestType == WebDiskProfileRequest.Add)
                    {
                        throw new HttpInvalidDiskProfileException(deviceSlot, requestType);
                    }

                    if (duplicatedUUIDs.ContainsKey(deviceSlot))
                    {
                        throw new HttpDuplicatedDiskProfileException(deviceSlot);
                    }
                    duplicatedUUIDs[deviceSlot] = true;
                }

                // Modify and Delete are refused for raw disks, and Disconnect is refused for any
                // disk that is not raw.
                if (requestType == WebDiskProfileRequest.Modify ||
                    requestType == WebDiskProfileRequest.Delete)
                {
                    if (diskType.IsRaw())
                    {
                        throw new HttpInvalidDiskProfileException(storageType, diskType, requestType);
                    }
                }
                if (requestType == WebDiskProfileRequest.Disconnect)
                {
                    if (diskType.IsRaw() == false)
                    {
                        throw new HttpInvalidDiskProfileException(storageType, diskType, requestType);
                    }
                }

                // A system disk can be neither added nor deleted in a reconfigure request,
                // whatever its slot.
                if (requestType == WebDiskProfileRequest.Add || requestType == WebDiskProfileRequest.Delete)
                {
                    if (storageType == WebStorageType.SystemDisk)
                    {
                        throw new HttpInvalidDiskProfileException(storageType, diskType, requestType);
                    }
                }
            
                // Sizes are checked only for Add and Modify. The optional flag stays false here,
                // so a system disk modified to size 0 falls outside 10..99999999.
                if (requestType == WebDiskProfileRequest.Add || requestType == WebDiskProfileRequest.Modify)
                {
                    ValidateDiskSize(diskProfile, diskType, storageType);
                }
            }

            model.ValidateCommon();
        }

        /// <summary>
        /// Validate import host request.
        /// </summary>
        /// <param name="model">The DiskProfile collection model.</param>
        public static void ValidateImportHostRequest(this DiskProfiles model)
        {
            if (model.IsEmpty())
            {
                return;
            }

            // Unlike reconfigure, every entry must be Add. The slot is optional, but when it is
            // given it must be unique across the list.
            var duplicatedDeviceUUIDs = new System.Collections.Generic.Dictionary<string, bool>();
            
            foreach (var diskProfile in model)
            {
                var requestType = diskProfile.RequestType.ToEnum<WebDiskProfileRequest>("Disks.RequestType");
                var storageType = diskProfile.Type.ToEnum<WebStorageType>("Disks.Type");
                var diskType = diskProfile.DiskType.ToEnum<WebDiskType>("Disks.DiskType");
                var deviceSlot = diskProfile.DeviceSlot;

                if (requestType != WebDiskProfileRequest.Add)
                {
                    throw new HttpInvalidDiskProfileException(deviceSlot, requestType);
                }

                if (deviceSlot.IsNotBlank())
                {
                    if (duplicatedDeviceUUIDs.ContainsKey(deviceSlot))
                    {
                        throw new HttpDuplicatedDiskProfileException(deviceSlot);
                    }
                    duplicatedDeviceUUIDs[deviceSlot] = true;
                }

                // Import always passes true, so a non-raw system disk with size 0 is accepted.
                ValidateDiskSize(diskProfile, diskType, storageType, true);
            }

            model.ValidateCommon();
        }

        /// <summary>
        /// Validate common.
        /// </summary>
        /// <param name="model">The DiskProfile collection model.</param>
        public static void ValidateCommon(this DiskProfiles model)
        {
            if (model.IsEmpty())
            {
                return;
            }

            var systemDiskCount = 0;
            foreach (var diskProfile in model)
            {
                var requestType = diskProfile.RequestType.ToEnum<WebDiskProfileRequest>("Disks.RequestType");
                var storageType = diskProfile.Type.ToEnum<WebStorageType>("Disks.Type");
                var diskType = diskProfile.DiskType.ToEnum<WebDiskType>("Disks.DiskType");

                // Every system disk must be non-raw. The count runs over the whole list, so three
                // disks with two SystemDisk entries end with a count of 2 and throw the
                // duplicated-profile exception after the loop.
                if (storageType == WebStorageType.SystemDisk)
                {
                    if (diskType.IsRaw()){
                        throw new HttpInvalidDiskProfileException(storageType, diskType, requestType);
                    }
                    systemDiskCount++;
                }
            }

            if (systemDiskCount > 1)
            {
                throw new HttpDuplicatedDiskProfileException(WebStorageType.SystemDisk);
            }
        }

        /// <summary>
        /// Validate disk size.
        /// </summary>
        /// <param name="diskProfile">The DiskProfile model.</param>
        /// <param name="diskType">The DiskType enum.</param>
        /// <param name="storageType">The StorageType enum.</param>
        /// <param name="allowSystemDiskSizeIsZero">If system disk size zero allow, true.</param>
        private static void ValidateDiskSize(DiskProfile diskProfile, WebDiskType diskType, WebStorageType storageType, bool allowSystemDiskSizeIsZero = false)
        {
            // Raw disks are bounded from Constants.DiskSizeBase up to Int32.MaxValue. Every other
            // disk must lie within 10..99999999.
            if (diskType.IsRaw())
            {
                BaseValidator.ValidateRange(diskProfile.Size, "Disks.Size", Constants.DiskSizeBase, System.Int32.MaxValue);
            }
            else
            {
                if (storageType == WebStorageType.SystemDisk)
                {
                    // The empty branch is the single exception: a non-raw system disk of exactly
                    // size 0 skips the range check when the flag is true. Any other size, such as
                    // 5, still falls below the lower bound of 10.
                    if (allowSystemDiskSizeIsZero && diskProfile.Size == 0)
                    {
                    }
                    else
                    {
                        BaseValidator.ValidateRange(diskProfile.Size, "Disks.Size", 10, 99999999);
                    }
                }
                else
                {
                    BaseValidator.ValidateRange(diskProfile.Size, "Disks.Size", 10, 99999999);
                }
            }
        }
        #endregion
    }
}
