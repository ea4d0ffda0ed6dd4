namespace ZenvoNor.WebConnector.Logics.Impl.v20110902
{
    using Base;
    using Base.Extensions;
    using Base.ModelExtensions;
    using Models.Base;
    using PvmLogWrapper;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Model = ZenvoNor.Model;
    using WebModel = ZenvoNor.WebConnector.Models.Base;

    /// <summary>
    /// Creates and converts a <see cref="WebModel.MachineProfileBase"/> instance.
    /// </summary>
    public class MachineProfileLogic : LogicBase
    {
        /// <summary>
        /// Creates an instance of the <see cref="MachineProfileBase"/> class from a CMDB model.
        /// </summary>
        /// <param name="machineProfile">A <see cref="Model.MachineProfile"/> which may be null.</param>
        /// <returns>An instance of the <see cref="MachineProfileBase"/>, or <c>null</c> if the specified machine profile is <c>null</c>.</returns>
        public WebModel.MachineProfileBase CreateMachineProfileFromCmdbModel(Model.MachineProfile machineProfile)
        {
            if (machineProfile == null)
            {
                return null;
            }

            // Each part is converted separately; any of them may come back null when the source
            // part is absent.
            var cpu = CreateCpuProfileFromCmdbModel(machineProfile.CpuProfile);
            var memory = CreateMemoryProfileFromCmdbModel(machineProfile.MemoryProfile);
            var disks = CreateDiskProfilesFromCmdbModel(machineProfile.StorageProfiles);

            return ConvertMachineProfile(cpu, memory, disks, machineProfile);
        }

        private WebModel.CpuProfile CreateCpuProfileFromCmdbModel(Model.ResourceAllocationBase cpuProfile)
        {
            if (cpuProfile == null)
            {
                return null;
            }

            // A weight that maps to Custom is logged, but the share string still reads "custom",
            // so the raw value appears only in the log.
            var share = cpuProfile.Weight.ToEnum<CpuShare>();
            if (share == CpuShare.Custom)
            {
                Logger.Info("Found custom CPU share: {0}", cpuProfile.Weight);
            }

            return new WebModel.CpuProfile
            {
                Count = cpuProfile.VirtualQuantity,
                Limit = cpuProfile.Limit,
                Share = share.ToLowerString(),
                Reservation = cpuProfile.Reservation,
            };
        }

        private WebModel.MemoryProfile CreateMemoryProfileFromCmdbModel(Model.ResourceAllocationBase memoryProfile)
        {
            if (memoryProfile == null)
            {
                return null;
            }

            // Same handling as the CPU share: a Custom weight is logged, and only its lower-case
            // name is returned.
            var share = memoryProfile.Weight.ToEnum<MemoryShare>();
            if (share == MemoryShare.Custom)
            {
                Logger.Info("Found custom Memory share: {0}", memoryProfile.Weight);
            }

            return new WebModel.MemoryProfile
            {
                Size = memoryProfile.VirtualQuantity,
                Limit = memoryProfile.Limit,
                Share = share.ToLowerString(),
                Reservation = memoryProfile.Reservation,
            };
        }

        private IEnumerable<DiskProfile> CreateDiskProfilesFromCmdbModel(Model.StorageProfile[] storageProfiles)
        {
            // Null or empty input returns null rather than an empty list, so Disks ends up null
            // too.
            if (storageProfiles.IsEmpty())
            {
                return null;
            }

            var logic = LogicFactory.Get<IDatastoreLogic>();
            var list = new List<DiskProfile>();
            foreach (var diskProfile in storageProfiles)
            {
                // Only system and extended disks are emitted; other storage types are traced and
                // dropped.
                if (diskProfile.Type != StorageType.SystemDisk && diskProfile.Type != StorageType.ExtendedDisk)
                {
                    Logger.Trace("Unsupported storage profile: type={0}, slot={1}", diskProfile.Type, diskProfile.GetDeviceSlot());
                    continue;
                }
                // GetDatastoreTags never returns null, so every disk gets a tag collection,
                // possibly empty.
                var tags = logic.GetDatastoreTags(diskProfile);
                list.Add(ConvertDiskProfile(diskProfile, tags));
            }
            return list;
        }

        /// <summary>
        /// Converts a <see cref="MachineProfileBase"/> instance with the specified values.
        /// </summary>
        protected WebModel.MachineProfileBase ConvertMachineProfile(WebModel.CpuProfile cpu, WebModel.MemoryProfile memory, IEnumerable<DiskProfile> disks, Model.MachineProfile machineProfile)
        {
            // The order below matters: the instance comes from the virtual factory, and
            // SetMachineProfile runs last so overrides see CPU, memory and disks already set.
            var res = CreateMachineProfile();
            res.CPU = cpu;
            res.Memory = memory;
            SetDiskProfiles(res, disks);
            SetMachineProfile(res, machineProfile);
            return res;
        }

        /// <summary>
        /// Sets disk profiles to be passed to clients.
        /// </summary>
        /// <param name="r">A <see cref="WebModel.MachineProfileBase"/> instance to customize.</param>
        /// <param name="disks">An enumeration of <see cref="DiskProfile"/> converted from a CMDB model
        /// instance.</param>
        protected virtual void SetDiskProfiles(WebModel.MachineProfileBase r, IEnumerable<DiskProfile> disks)
        {
            ((WebModel.MachineProfile)r).Disks = ConvertDiskProfiles(disks);
        }

        /// <summary>
        /// Converts a list of disk profiles.
        /// </summary>
        /// <param name="disks">An enumeration of <see cref="DiskProfile"/> instances.</param>
        /// <returns>An instance of the <see cref="DiskProfiles"/> class.</returns>
        protected DiskProfiles ConvertDiskProfiles(IEnumerable<DiskProfile> disks)
        {
            // An empty or null enumeration serializes as a missing Disks value, not an empty one.
            if (disks.IsEmpty())
            {
                return null;
            }
            return disks.ToCollection<DiskProfiles, DiskProfile>();
        }

        /// <summary>
        /// Converts a disk profile with the specified values.
        /// </summary>
        /// <param name="diskProfile">A CMDB model instance that represents a disk.</param>
        /// <param name="tags">A list of tags to apply to datastores.</param>
        /// <returns>An instance of the <see cref="DiskProfile"/> class.</returns>
        protected virtual DiskProfile ConvertDiskProfile(Model.StorageProfile diskProfile, StringCollection tags)
        {
            var res = CreateDiskProfile();
            res.DeviceSlot = diskProfile.GetDeviceSlot();
            res.Type = diskProfile.Type.ToLowerString();
            res.DiskType = diskProfile.DiskType.ToJsonString();
            res.DatastoreTags = tags;
            res.Size = diskProfile.Size;
            return res;
        }

        /// <summary>
        /// Customizes the specified <see cref="MachineProfileBase"/> instance.
        /// </summary>
        /// <param name="r">A <see cref="MachineProfileBase"/> instance to customize.</param>
        /// <param name="machineProfile">A <see cref="Model.MachineProfile"/> instance.</param>
        protected virtual void SetMachineProfile(WebModel.MachineProfileBase r, Model.MachineProfile machineProfile)
        {
        }

        /// <summary>
        /// Creates an instance to be customized in the conversion methods.
        /// </summary>
        /// <returns>An instance of the <see cref="MachineProfileBase"/> class.</returns>
        protected virtual WebModel.MachineProfileBase CreateMachineProfile()
        {
            // SetDiskProfiles casts to MachineProfile, so an override of this factory must also
            // override SetDiskProfiles unless it returns that type.
            return new WebModel.MachineProfile();
        }

        /// <summary>
        /// Creates an instance to be customized in the conversion methods.
        /// </summary>
        /// <returns>An instance of the <see cref="DiskProfile"/> class.</returns>
        protected virtual DiskProfile CreateDiskProfile()
        {
            return new DiskProfile();
        }
    }
}
