// Part of the management-server stand-in: disk arrays (TBL_DiskArray, related to their storage
// manager in TBL_ManagerRelation), their storage pools (TBL_StoragePool by DiskArrayId and PoolId)
// and disk volumes (TBL_DiskVolume by DiskArrayId and StoragePoolId). A volume is assigned to a
// machine as the arrays do it: it is bound (TBL_DiskVolumeRelation, with its LUN) to the array's
// disk controller of that machine (TBL_DiskController, named by the machine), to which the
// machine's HBAs are connected (TBL_DiskControllerRelation). The stand-in reaches no array: the
// jobs change pvminf as their end would and are recorded as finished.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static DiskArray ReadDiskArray(Transaction t, Guid id)
        {
            DiskArray array = t.GetDao<Dao.DiskArray>().Read(id);
            if (array == null)
            {
                throw NotFound("Disk array", id);
            }
            return array;
        }

        private static DiskVolume ReadDiskVolume(Transaction t, Guid id)
        {
            DiskVolume volume = t.GetDao<Dao.DiskVolume>().Read(id);
            if (volume == null)
            {
                throw NotFound("Disk volume", id);
            }
            return volume;
        }

        private static Exception Refused(string message)
        {
            return new FaultException<ArgumentException>(new ArgumentException(message), message);
        }

        private static List<DiskVolume> VolumesOf(Transaction t, DiskArray array)
        {
            return t.GetDao<Dao.DiskVolume>().EnumerateWithTag(array).OrderBy(v => v.Number).ToList();
        }

        private static List<StoragePool> PoolsOf(Transaction t, DiskArray array)
        {
            return t.GetDao<Dao.StoragePool>().EnumerateWithTag(array).ToList();
        }

        /// <summary>The machines the volume is assigned to: through the HBAs of the controllers it is bound to.</summary>
        private static List<Machine> MachinesOfVolume(Transaction t, Guid volumeId)
        {
            List<Guid> ids = Ids(t, "SELECT mr.MachineId FROM TBL_DiskVolumeRelation AS dvr INNER JOIN TBL_DiskControllerRelation AS dcr ON dcr.DiskControllerId = dvr.TargetId "
                + "INNER JOIN TBL_MachineRelation AS mr ON mr.TargetId = dcr.TargetId WHERE dvr.DiskVolumeId = @Id", volumeId);
            List<Machine> machines = t.GetDao<Dao.Machine>().Enumerate(ids.Distinct()).ToList();
            machines.AddRange(t.GetDao<Dao.Machine>().Enumerate(new DiskVolume { Identifier = volumeId }).Where(m => !ids.Contains(m.Identifier)));
            return machines;
        }

        private static List<DiskController> ControllersOf(Transaction t, Guid arrayId)
        {
            return t.GetDao<Dao.DiskController>().Enumerate(Ids(t, "SELECT Identifier FROM TBL_DiskController WHERE DiskArrayId = @Id", arrayId)).ToList();
        }

        /// <summary>The array's controller of the machine (named by it), made when asked to.</summary>
        private static DiskController ControllerOf(Transaction t, DiskArray array, Machine machine, bool create)
        {
            DiskController controller = ControllersOf(t, array.Identifier).FirstOrDefault(c => c.Name == machine.Name);
            if (controller == null && create)
            {
                controller = new DiskController { DiskArrayId = array.Identifier, Name = machine.Name,
                    Number = ControllersOf(t, array.Identifier).Select(c => c.Number).DefaultIfEmpty(-1).Max() + 1 };
                t.GetDao<Dao.DiskController>().Create(controller);
            }
            return controller;
        }

        /// <summary>The array's volume that the profile names (by number, else by name).</summary>
        private static DiskVolume VolumeOfProfile(Transaction t, DiskArray array, StorageProfile profile)
        {
            DiskVolume volume = VolumesOf(t, array).FirstOrDefault(v => (profile.Number >= 0 && v.Number == profile.Number) || (profile.Number < 0 && v.Name == profile.Name));
            if (volume == null)
            {
                throw NotFound("Disk volume", profile.Number >= 0 ? profile.Number.ToString() : profile.Name);
            }
            return volume;
        }

        /// <summary>The machine a profile is for: its ComputerSystemProfile's TargetID, else the machine given.</summary>
        private static Machine MachineOfProfile(Transaction t, Guid machineId, MachineProfile profile)
        {
            string target = null;
            if (profile.ComputerSystemProfile != null && profile.ComputerSystemProfile.ExtendedParameters != null)
            {
                profile.ComputerSystemProfile.ExtendedParameters.TryGetValue("TargetID", out target);
            }
            return ReadMachine(t, string.IsNullOrEmpty(target) ? machineId : new Guid(target));
        }

        /// <summary>
        /// Binds (or unbinds) each volume of the profile (one profile a volume and HBA) to the array's
        /// controller of the machine, with the machine's HBAs the profile names (every HBA when it
        /// names none); the machine then sees the volume as a LUN, a partition of its own (gone when
        /// released, a datastore on it aside).
        /// </summary>
        private static void Assign(Transaction t, Machine machine, MachineProfile profile, bool connect)
        {
            HashSet<Guid> released = new HashSet<Guid>();
            foreach (StorageProfile storage in profile.StorageProfiles ?? new StorageProfile[0])
            {
                DiskArray array = ReadDiskArray(t, storage.TargetGuid);
                DiskVolume volume = VolumeOfProfile(t, array, storage);
                DiskController controller = ControllerOf(t, array, machine, connect);
                if (!connect)
                {
                    if (!released.Add(volume.Identifier))
                    {
                        continue;
                    }
                    if (controller == null || !t.GetDao<Dao.DiskVolume>().EnumerateBelong(controller).Any(v => v.Identifier == volume.Identifier))
                    {
                        throw Refused(string.Format("The disk volume {0} is not assigned to {1}.", volume.Name, machine.Name));
                    }
                    t.GetDao<Dao.DiskVolume>().Disconnect(controller, new[] { volume });
                    foreach (DiskPartition lun in PartitionsOf(t, machine.Identifier).Where(p => p.DiskVolumeId == volume.Identifier && (p.Type & DiskType.DataStore) != DiskType.DataStore))
                    {
                        SetRelation(t, "DiskPartition", lun.Identifier, machine.Identifier, false);
                        t.GetDao<Dao.DiskPartition>().Delete(lun.Identifier);
                    }
                    SetHostUsed(t, volume);
                    continue;
                }
                List<Parts> hbas = t.GetDao<Dao.Parts>().Enumerate(machine, PartsType.Hba)
                    .Where(p => string.IsNullOrEmpty(storage.Address) || string.Equals(p.Address, storage.Address, StringComparison.OrdinalIgnoreCase)).ToList();
                if (hbas.Count == 0)
                {
                    throw NotFound("HBA of " + machine.Name, storage.Address);
                }
                if (!volume.SharedFlag && MachinesOfVolume(t, volume.Identifier).Any(m => m.Identifier != machine.Identifier))
                {
                    throw Refused(string.Format("The disk volume {0} is assigned to another machine.", volume.Name));
                }
                List<DiskVolume> bound = t.GetDao<Dao.DiskVolume>().EnumerateBelong(controller).ToList();
                if (!bound.Any(v => v.Identifier == volume.Identifier))
                {
                    int lun = storage.IndexId >= 0 ? storage.IndexId : Enumerable.Range(0, bound.Count + 1).First(l => !bound.Any(v => (t.GetDao<Dao.DiskVolumeRelation>().Read(v.Identifier, controller.Identifier) ?? new DiskVolumeRelation()).Lun == l));
                    t.GetDao<Dao.DiskVolume>().Connect(controller, volume, lun);
                }
                if (!PartitionsOf(t, machine.Identifier).Any(p => p.DiskVolumeId == volume.Identifier))
                {
                    DiskPartition lun = new DiskPartition { Name = volume.Name, DiskVolumeId = volume.Identifier, Type = storage.DiskType, Size = volume.Size, LunStatus = LunStatus.Clean };
                    t.GetDao<Dao.DiskPartition>().Create(lun);
                    SetRelation(t, "DiskPartition", lun.Identifier, machine.Identifier, true);
                }
                List<Parts> connected = t.GetDao<Dao.Parts>().Enumerate(controller).ToList();
                t.GetDao<Dao.Parts>().Connect(controller, hbas.Where(h => !connected.Any(c => c.Identifier == h.Identifier)));
                SetHostUsed(t, volume);
            }
        }

        /// <summary>Records on the volume whether a machine uses it (its extended parameter HostUsedFlag, which the volume lists read).</summary>
        private static void SetHostUsed(Transaction t, DiskVolume volume)
        {
            volume.ExtendedParameters["HostUsedFlag"] = MachinesOfVolume(t, volume.Identifier).Any() ? "1" : "0";
            t.GetDao<Dao.DiskVolume>().Update(volume);
        }

        public string ConnectDiskVolumeToMachine(Guid machineId, MachineProfile machineProfile)
        {
            return ConnectDiskVolumeToMachines(new[] { WithTarget(machineProfile, machineId) });
        }

        public string ConnectDiskVolumeToMachines(MachineProfile[] machineProfiles)
        {
            return AssignJob(machineProfiles, true);
        }

        public string DisconnectDiskVolumeFromMachine(Guid machineId, MachineProfile machineProfile)
        {
            return DisconnectDiskVolumeFromMachines(new[] { WithTarget(machineProfile, machineId) });
        }

        public string DisconnectDiskVolumeFromMachines(MachineProfile[] machineProfiles)
        {
            return AssignJob(machineProfiles, false);
        }

        private static MachineProfile WithTarget(MachineProfile profile, Guid machineId)
        {
            profile.ComputerSystemProfile = profile.ComputerSystemProfile ?? new ComputerSystemProfile();
            profile.ComputerSystemProfile.ExtendedParameters = profile.ComputerSystemProfile.ExtendedParameters ?? new Dictionary<string, string>();
            profile.ComputerSystemProfile.ExtendedParameters["TargetID"] = machineId.ToString();
            return profile;
        }

        private static string AssignJob(MachineProfile[] machineProfiles, bool connect)
        {
            string job = null;
            Change(t =>
            {
                List<Machine> machines = new List<Machine>();
                foreach (MachineProfile profile in machineProfiles ?? new MachineProfile[0])
                {
                    Machine machine = MachineOfProfile(t, Guid.Empty, profile);
                    Assign(t, machine, profile, connect);
                    machines.Add(machine);
                }
                job = RecordJob(t, connect ? "AssignDiskVolume" : "ReleaseDiskVolume", machines.Count == 1 ? machines[0].Identifier : Guid.Empty,
                    string.Join(",", machines.Select(m => m.Name).ToArray()));
            });
            return job;
        }

        /// <summary>Creates the volume in the pool that the profile names (or the first of the array, or of an array whose pool has the tags, with room for it); the number is the next free one unless given on an array that binds at a given number.</summary>
        public string CreateDiskVolume(StorageProfile storageProfile)
        {
            string job = null;
            Change(t =>
            {
                string tag = null;
                if (storageProfile.ExtendedParameters != null)
                {
                    storageProfile.ExtendedParameters.TryGetValue("StoragePoolTag", out tag);
                }
                List<DiskArray> arrays = storageProfile.TargetGuid == Guid.Empty ? t.GetDao<Dao.DiskArray>().Enumerate().Where(a => a.ManagedStatus == ManagedStatus.Managed).ToList()
                    : new List<DiskArray> { ReadDiskArray(t, storageProfile.TargetGuid) };
                var room = arrays.SelectMany(a => PoolsOf(t, a).Select(p => new { Array = a, Pool = p }))
                    .Where(c => string.IsNullOrEmpty(storageProfile.PoolId) || c.Pool.PoolId == storageProfile.PoolId)
                    .Where(c => string.IsNullOrEmpty(tag) || !tag.Split(' ', ',').Where(k => k.Length > 0).Except((c.Pool.Tag ?? string.Empty).Split(',')).Any()).ToList();
                if (room.Count == 0)
                {
                    throw NotFound("Storage pool", storageProfile.PoolId ?? tag);
                }
                var place = room.FirstOrDefault(c => c.Pool.Size - c.Pool.ConsumedSize >= storageProfile.Size);
                if (place == null)
                {
                    throw Refused(string.Format("No storage pool has room for {0} MB.", storageProfile.Size));
                }
                List<DiskVolume> volumes = VolumesOf(t, place.Array);
                // Only iStorage and CLARiX arrays bind a volume at the number given; the others (NetApp, SMI-S) number it themselves.
                bool numbered = new[] { "iStorage", "CaltetixStorage", "CLARiX", "CLARiiON" }.Contains(place.Array.Type, StringComparer.OrdinalIgnoreCase);
                int number = numbered && storageProfile.Number >= 0 ? storageProfile.Number : volumes.Select(v => v.Number).DefaultIfEmpty(-1).Max() + 1;
                string name = string.IsNullOrEmpty(storageProfile.Name) ? string.Format("{0:X4}", number) : storageProfile.Name;
                if (volumes.Any(v => v.Number == number || v.Name == name))
                {
                    throw Refused(string.Format("A disk volume of that number or name exists: {0}", name));
                }
                string shared = null;
                if (storageProfile.ExtendedParameters != null)
                {
                    storageProfile.ExtendedParameters.TryGetValue("DiskVolumeSharedFlag", out shared);
                }
                DiskVolume volume = new DiskVolume
                {
                    Name = name, Number = number, Size = storageProfile.Size, DiskArrayId = place.Array.Identifier, StoragePoolId = place.Pool.Identifier,
                    ManagedStatus = ManagedStatus.Managed, SharedFlag = string.Equals(shared, bool.TrueString, StringComparison.OrdinalIgnoreCase), UniqueId = Guid.NewGuid().ToString("N").ToUpperInvariant(),
                    Limit = storageProfile.Limit, Reservation = storageProfile.Reservation,
                };
                t.GetDao<Dao.DiskVolume>().Create(volume);
                place.Pool.ConsumedSize += volume.Size;
                place.Pool.DiskVolumeCount++;
                place.Pool.AllDiskVolumeCount++;
                t.GetDao<Dao.StoragePool>().Update(place.Pool);
                job = RecordJob(t, "CreateDiskVolume", volume.Identifier, place.Array.Name + ":" + volume.Name);
            });
            return job;
        }

        /// <summary>Renames the volume the profile names by number (a NetApp or SMI-S volume by name) or changes its size within its pool's room.</summary>
        public string UpdateDiskVolume(StorageProfile storageProfile)
        {
            string job = null;
            Change(t =>
            {
                DiskArray array = ReadDiskArray(t, storageProfile.TargetGuid);
                DiskVolume volume = storageProfile.Identifier != Guid.Empty ? ReadDiskVolume(t, storageProfile.Identifier) : VolumeOfProfile(t, array, storageProfile);
                if (!string.IsNullOrEmpty(storageProfile.Name) && storageProfile.Name != volume.Name)
                {
                    if (VolumesOf(t, array).Any(v => v.Name == storageProfile.Name))
                    {
                        throw Refused("A disk volume of that name exists: " + storageProfile.Name);
                    }
                    volume.Name = storageProfile.Name;
                }
                if (storageProfile.Size > 0 && storageProfile.Size != volume.Size)
                {
                    StoragePool pool = t.GetDao<Dao.StoragePool>().Read(volume.StoragePoolId);
                    if (pool != null)
                    {
                        if (pool.Size - pool.ConsumedSize + volume.Size < storageProfile.Size)
                        {
                            throw Refused(string.Format("The storage pool has no room for {0} MB.", storageProfile.Size));
                        }
                        pool.ConsumedSize += storageProfile.Size - volume.Size;
                        t.GetDao<Dao.StoragePool>().Update(pool);
                    }
                    volume.Size = storageProfile.Size;
                }
                t.GetDao<Dao.DiskVolume>().Update(volume);
                job = RecordJob(t, "UpdateDiskVolume", volume.Identifier, array.Name + ":" + volume.Name);
            });
            return job;
        }

        /// <summary>Deletes the volumes (not one still assigned) and gives their room back to their pools.</summary>
        public string DeleteDiskVolume(Guid diskArryId, Guid[] diskVolumeIdList)
        {
            string job = null;
            Change(t =>
            {
                DiskArray array = ReadDiskArray(t, diskArryId);
                foreach (Guid id in diskVolumeIdList ?? new Guid[0])
                {
                    DiskVolume volume = ReadDiskVolume(t, id);
                    if (volume.DiskArrayId != array.Identifier)
                    {
                        throw NotFound("Disk volume of " + array.Name, id);
                    }
                    if (MachinesOfVolume(t, id).Any())
                    {
                        throw Refused(string.Format("The disk volume {0} is assigned to a machine.", volume.Name));
                    }
                    DeleteVolume(t, volume);
                }
                job = RecordJob(t, "DeleteDiskVolume", array.Identifier, array.Name);
            });
            return job;
        }

        private static void DeleteVolume(Transaction t, DiskVolume volume)
        {
            StoragePool pool = t.GetDao<Dao.StoragePool>().Read(volume.StoragePoolId);
            if (pool != null)
            {
                pool.ConsumedSize = Math.Max(0, pool.ConsumedSize - volume.Size);
                pool.DiskVolumeCount = Math.Max(0, pool.DiskVolumeCount - 1);
                pool.AllDiskVolumeCount = Math.Max(0, pool.AllDiskVolumeCount - 1);
                t.GetDao<Dao.StoragePool>().Update(pool);
            }
            Execute(t, "DELETE FROM TBL_DiskVolumeRelation WHERE DiskVolumeId = @Id", volume.Identifier);
            t.GetDao<Dao.Tag>().Delete(volume.Identifier);
            t.GetDao<Dao.DiskVolume>().Delete(volume.Identifier);
        }

        /// <summary>Registers the disk array under its storage manager.</summary>
        public string CreateDiskArray(DiskArray diskArray, Guid managerId)
        {
            string job = null;
            Change(t =>
            {
                Manager manager = t.GetDao<Dao.Manager>().Read(managerId);
                if (manager == null)
                {
                    throw NotFound("Manager", managerId);
                }
                if (string.IsNullOrEmpty(diskArray.Name) && diskArray.IpAddress != null)
                {
                    // Added by its address alone (the console's add): no array is asked for its name, so the address names it.
                    diskArray.Name = diskArray.IpAddress.ToString();
                }
                if (t.GetDao<Dao.DiskArray>().Enumerate().Any(a => a.Name == diskArray.Name && a.SerialNumber == diskArray.SerialNumber))
                {
                    throw Refused("The disk array is already registered: " + diskArray.Name);
                }
                if (diskArray.ManagedStatus == ManagedStatus.Unknown)
                {
                    diskArray.ManagedStatus = ManagedStatus.Managed;
                }
                t.GetDao<Dao.DiskArray>().Create(diskArray);
                SetRelation(t, "Manager", manager.Identifier, diskArray.Identifier, true);
                job = RecordJob(t, "AddDiskArray", diskArray.Identifier, diskArray.Name);
            });
            return job;
        }

        public string UpdateDiskArray(DiskArray diskArray, bool updatePassword)
        {
            string job = null;
            Change(t =>
            {
                ReadDiskArray(t, diskArray.Identifier);
                t.GetDao<Dao.DiskArray>().Update(diskArray, updatePassword);
                job = RecordJob(t, "ModifyDiskArray", diskArray.Identifier, diskArray.Name);
            });
            return job;
        }

        /// <summary>Removes the disk arrays with their pools, volumes, controllers, ports and relations.</summary>
        public string DeleteDiskArray(Guid[] diskArrayIds)
        {
            string job = null;
            Change(t =>
            {
                foreach (Guid id in diskArrayIds ?? new Guid[0])
                {
                    DiskArray array = ReadDiskArray(t, id);
                    VolumesOf(t, array).ForEach(v => DeleteVolume(t, v));
                    PoolsOf(t, array).ForEach(p => { t.GetDao<Dao.Tag>().Delete(p.Identifier); t.GetDao<Dao.StoragePool>().Delete(p.Identifier); });
                    foreach (DiskController controller in ControllersOf(t, id))
                    {
                        Execute(t, "DELETE FROM TBL_DiskControllerRelation WHERE DiskControllerId = @Id", controller.Identifier);
                        t.GetDao<Dao.DiskController>().Delete(controller.Identifier);
                    }
                    t.GetDao<Dao.DevicePort>().Delete(t.GetDao<Dao.DevicePort>().Enumerate(array));
                    Execute(t, "DELETE FROM TBL_ManagerRelation WHERE TargetId = @Id", id);
                    t.GetDao<Dao.DiskArray>().Delete(id);
                    job = RecordJob(t, "RemoveDiskArray", id, array.Name);
                }
            });
            return job;
        }

        public void ChangeDiskArrayManagedStatus(ManagedStatus managedStatus, Guid[] targetIdentifier)
        {
            Change(t =>
            {
                foreach (Guid id in targetIdentifier ?? new Guid[0])
                {
                    DiskArray array = ReadDiskArray(t, id);
                    array.ManagedStatus = managedStatus;
                    t.GetDao<Dao.DiskArray>().Update(array, false);
                }
            });
        }

        public void ChangeDiskVolumeManagedStatus(ManagedStatus managedStatus, Guid[] targetIdentifier)
        {
            Change(t =>
            {
                foreach (Guid id in targetIdentifier ?? new Guid[0])
                {
                    DiskVolume volume = ReadDiskVolume(t, id);
                    volume.ManagedStatus = managedStatus;
                    t.GetDao<Dao.DiskVolume>().Update(volume);
                }
            });
        }

        public void ChangeDiskVolumeSharedFlag(bool sharedFlag, Guid[] targetIdentifier)
        {
            Change(t =>
            {
                foreach (Guid id in targetIdentifier ?? new Guid[0])
                {
                    DiskVolume volume = ReadDiskVolume(t, id);
                    volume.SharedFlag = sharedFlag;
                    t.GetDao<Dao.DiskVolume>().Update(volume);
                }
            });
        }

        /// <summary>Collects the arrays: the stand-in reaches none, so the job finds what pvminf holds.</summary>
        public string CollectStorage()
        {
            string job = null;
            Change(t => job = RecordJob(t, "CollectStorage", Guid.Empty, string.Join(",", t.GetDao<Dao.DiskArray>().Enumerate().Select(a => a.Name).ToArray())));
            return job;
        }

        /// <summary>Updates the pool the profile names (its array and pool id): its name, tags and IOPS limits.</summary>
        public string UpdateStoragePool(StorageProfile storageProfile)
        {
            string job = null;
            Change(t =>
            {
                DiskArray array = ReadDiskArray(t, storageProfile.TargetGuid);
                StoragePool pool = t.GetDao<Dao.StoragePool>().Enumerate(array, storageProfile.PoolId).FirstOrDefault();
                if (pool == null)
                {
                    throw NotFound("Storage pool", storageProfile.PoolId);
                }
                if (!string.IsNullOrEmpty(storageProfile.Name))
                {
                    pool.Name = storageProfile.Name;
                }
                if (storageProfile.Limit > 0)
                {
                    pool.LimitDefault = storageProfile.Limit;
                }
                if (storageProfile.Reservation > 0)
                {
                    pool.ReservationDefault = storageProfile.Reservation;
                }
                pool.Tag = null;
                t.GetDao<Dao.StoragePool>().Update(pool);
                if (storageProfile.Tag != null)
                {
                    SetTags(t, pool.Identifier, storageProfile.Tag);
                }
                job = RecordJob(t, "UpdateStoragePool", pool.Identifier, array.Name + ":" + pool.PoolId);
            });
            return job;
        }

        // ---- reads ----

        public DiskVolume QueryDiskVolume(Guid diskVolumeIdentifier)
        {
            return Read(t => t.GetDao<Dao.DiskVolume>().Read(diskVolumeIdentifier));
        }

        public DiskVolume[] EnumerateDiskVolumeByDiskArray(DiskArray array)
        {
            return Read(t => VolumesOf(t, ReadDiskArray(t, array.Identifier)).ToArray());
        }

        public DiskVolumeCollection EnumerateDiskVolumeByDiskArrayIdAndManaged(Guid diskArrayIdentifier, ManagedStatus managedStatus)
        {
            return EnumerateDiskVolumeByDiskArrayIdsAndManaged(new[] { diskArrayIdentifier }, managedStatus);
        }

        public DiskVolumeCollection EnumerateDiskVolumeByDiskArrayIdsAndManaged(Guid[] diskArrayIdentifiers, ManagedStatus managedStatus)
        {
            DiskVolumeCollection volumes = new DiskVolumeCollection();
            volumes.AddRange(Read(t => (diskArrayIdentifiers ?? new Guid[0]).SelectMany(id => VolumesOf(t, ReadDiskArray(t, id))).Where(v => v.ManagedStatus == managedStatus).ToList()));
            return volumes;
        }

        private static DiskVolumeDetail VolumeDetail(Transaction t, DiskVolume volume)
        {
            DiskVolumeDetail detail = new DiskVolumeDetail();
            detail.Copy(volume);
            detail.Tag = volume.Tag ?? string.Join(",", t.GetDao<Dao.Tag>().Enumerate(volume.Identifier).Select(k => k.Keyword).ToArray());
            DiskArray array = t.GetDao<Dao.DiskArray>().Read(volume.DiskArrayId);
            StoragePool pool = t.GetDao<Dao.StoragePool>().Read(volume.StoragePoolId);
            detail.DiskArrayName = array == null ? null : array.Name;
            detail.StoragePoolName = pool == null ? null : pool.Name;
            return detail;
        }

        public DiskVolumeDetail[] EnumerateDiskVolumeDetailByDiskArrayId(Guid diskArryId, ManagedStatus status)
        {
            return Read(t => VolumesOf(t, ReadDiskArray(t, diskArryId)).Where(v => v.ManagedStatus == status).Select(v => VolumeDetail(t, v)).ToArray());
        }

        public DiskVolumeDetail[] EnumerateDiskVolumeDetailByServerDefinitionId(Guid serverDefinitionIdentifier)
        {
            return Read(t => t.GetDao<Dao.DiskVolumeDetail>().EnumerateAll(ReadHost(t, serverDefinitionIdentifier)).ToArray());
        }

        public DiskVolumeDetail GetDiskVolumeDetail(Guid diskVolumeId)
        {
            return Read(t => VolumeDetail(t, ReadDiskVolume(t, diskVolumeId)));
        }

        private static DiskArrayDetail ArrayDetail(Transaction t, DiskArray array)
        {
            DiskArrayDetail detail = new DiskArrayDetail();
            detail.Copy(array);
            List<DiskVolume> volumes = VolumesOf(t, array);
            detail.StoragePoolCount = PoolsOf(t, array).Count;
            detail.AllDiskVolumeCount = volumes.Count;
            detail.DiskVolumeCount = volumes.Count(v => v.ManagedStatus == ManagedStatus.Managed);
            return detail;
        }

        public DiskArrayDetail[] EnumerateDiskArrayDetail()
        {
            return Read(t => t.GetDao<Dao.DiskArray>().Enumerate().ToList().Select(a => ArrayDetail(t, a)).ToArray());
        }

        public DiskArrayDetail GetDiskArrayDetail(Guid diskArryId)
        {
            return Read(t => ArrayDetail(t, ReadDiskArray(t, diskArryId)));
        }

        public DevicePort[] EnumerateDevicePortByDiskArrayId(Guid diskArrayId)
        {
            return Read(t => t.GetDao<Dao.DevicePort>().Enumerate(ReadDiskArray(t, diskArrayId)).ToArray());
        }

        public DiskController[] EnumerateDiskControllerByDiskArrayId(Guid diskArrayId)
        {
            return Read(t => ControllersOf(t, ReadDiskArray(t, diskArrayId).Identifier).OrderBy(c => c.Number).ToArray());
        }

        public DiskPartitionCollection EnumerateDiskPartitionByMachineId(Guid machineIdentifier)
        {
            DiskPartitionCollection partitions = new DiskPartitionCollection();
            Read(t => PartitionsOf(t, ReadMachine(t, machineIdentifier).Identifier)).ForEach(partitions.Add);
            return partitions;
        }

        /// <summary>The VM's disks (DisksOf); with rdmToLun, a raw device mapping is answered as the partition of the LUN it maps (on the VM server).</summary>
        public DiskPartitionCollection EnumerateDiskPartitionByVirtualMachineId(Guid machineIdentifier, bool rdmToLun)
        {
            DiskPartitionCollection partitions = new DiskPartitionCollection();
            Read(t =>
            {
                Machine vm = ReadVM(t, machineIdentifier);
                Machine vms = VMServerOfVM(t, vm.Identifier);
                return DisksOf(t, vm.Identifier).Select(p => rdmToLun && (p.Type & DiskType.Rdm) == DiskType.Rdm && vms != null
                    ? PartitionsOf(t, vms.Identifier).FirstOrDefault(l => l.DiskVolumeId == p.DiskVolumeId && (l.Type & DiskType.Rdm) != DiskType.Rdm) ?? p : p).ToList();
            }).ForEach(partitions.Add);
            return partitions;
        }

        public Dictionary<Guid, MachineDetail[]> EnumerateVirtualMachineByDiskPartitionId(Guid[] diskpartitionIds)
        {
            return Read(t => (diskpartitionIds ?? new Guid[0]).Distinct().ToDictionary(id => id, id => MachinesOn(t, id)
                .Where(m => (m.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine).Select(m => Detail(t, m)).ToArray()));
        }

        public MachineDetail[] EnumerateMachineDetailByDiskVolumeId(Guid diskvolumeId)
        {
            return Read(t => MachinesOfVolume(t, ReadDiskVolume(t, diskvolumeId).Identifier).Select(m => Detail(t, m)).ToArray());
        }

        /// <summary>The volumes of the array that the host's or group's disk settings already name.</summary>
        public Guid[] EnumerateAlreadySettingDiskVolumeId(Guid diskArrayId, Guid parentId)
        {
            return Read(t => t.GetDao<Dao.LogicalDiskRelation>().Enumerate(new ServerGroup { Identifier = parentId })
                .Select(r => t.GetDao<Dao.DiskPartition>().Read(r.DiskPartitionId)).Where(p => p != null && p.DiskVolumeId != Guid.Empty)
                .Select(p => t.GetDao<Dao.DiskVolume>().Read(p.DiskVolumeId)).Where(v => v != null && v.DiskArrayId == diskArrayId)
                .Select(v => v.Identifier).Distinct().ToArray());
        }

        private static StoragePool PoolForResource(Transaction t, StoragePool pool)
        {
            DiskArray array = t.GetDao<Dao.DiskArray>().Read(pool.DiskArrayId);
            pool.DiskArrayName = pool.DiskArrayName ?? (array == null ? null : array.Name);
            return pool;
        }

        public StoragePool[] EnumerateStoragePoolForResourceByDiskArrayId(Guid? diskArryId)
        {
            return Read(t => (diskArryId.HasValue ? new[] { ReadDiskArray(t, diskArryId.Value) } : t.GetDao<Dao.DiskArray>().Enumerate().ToArray())
                .SelectMany(a => PoolsOf(t, a)).Select(p => PoolForResource(t, p)).ToArray());
        }

        public StoragePool GetStoragePoolForResource(Guid storagePoolId)
        {
            return Read(t =>
            {
                StoragePool pool = t.GetDao<Dao.StoragePool>().AppendTagToModelList(new[] { t.GetDao<Dao.StoragePool>().Read(storagePoolId) }.Where(p => p != null)).FirstOrDefault();
                return pool == null ? null : PoolForResource(t, pool);
            });
        }

        /// <summary>The tags of the array's pools, of every array's for none (the disk volume page's tag menu asks so).</summary>
        public string[] EnumerateStoragePoolTag(DiskArray array)
        {
            return Read(t => (array == null ? t.GetDao<Dao.DiskArray>().Enumerate().ToList() : new List<DiskArray> { ReadDiskArray(t, array.Identifier) })
                .SelectMany(a => PoolsOf(t, a)).SelectMany(p => (p.Tag ?? string.Empty).Split(','))
                .Where(k => k.Length > 0).Distinct().OrderBy(k => k).ToArray());
        }

        /// <summary>Per tag, the pools of the array (or of every array) that carry it, summed.</summary>
        public StoragePoolTagSummary[] EnumerateStoragePoolTagSummary(DiskArray array)
        {
            return Read(t =>
            {
                var pools = (array == null ? t.GetDao<Dao.DiskArray>().Enumerate().ToList() : new List<DiskArray> { ReadDiskArray(t, array.Identifier) })
                    .SelectMany(a => PoolsOf(t, a).Select(p => new { Array = a, Pool = p })).ToList();
                return pools.SelectMany(c => (c.Pool.Tag ?? string.Empty).Split(',').Where(k => k.Length > 0).Select(k => new { Tag = k, c.Array, c.Pool }))
                    .GroupBy(c => c.Tag).Select(g => new StoragePoolTagSummary
                    {
                        TagName = g.Key,
                        Size = g.Sum(c => c.Pool.Size), ConsumedSize = g.Sum(c => c.Pool.ConsumedSize), PhysicalSize = g.Sum(c => c.Pool.PhysicalSize),
                        Usage = g.Sum(c => c.Pool.Usage), MaxVolumeSize = g.Max(c => c.Pool.Size - c.Pool.ConsumedSize),
                        DiskArrayList = g.Select(c => c.Array).GroupBy(a => a.Identifier).Select(a => a.First()).ToArray(),
                    }).ToArray();
            });
        }

        /// <summary>A pool as a storage profile: its array, pool id, type, sizes and tags.</summary>
        private static StorageProfile PoolProfile(DiskArray array, StoragePool pool)
        {
            StorageProfile profile = new StorageProfile
            {
                Name = pool.Name, PoolId = pool.PoolId, PoolType = pool.Type, Size = (int)pool.Size, PhysicalSize = pool.PhysicalSize, ConsumedSize = pool.ConsumedSize,
                RaidType = pool.RaidType, DiskStandardType = pool.DiskStandardType, Tag = pool.Tag, TargetGuid = array.Identifier,
                Limit = (int)pool.LimitDefault, Reservation = (int)pool.ReservationDefault,
            };
            profile.ExtendedParameters["DiskArrayName"] = array.Name;
            return profile;
        }

        public Dictionary<StorageProfile, DiskVolume[]> EnumerateStoragePoolByDiskArrayId(Guid diskArrayId, string poolId, string[] storagePoolTags)
        {
            return EnumerateStoragePoolByDiskArrayIdEx(diskArrayId, poolId, storagePoolTags, null);
        }

        /// <summary>The array's pools (the one of poolId, those with one of the tags) with their volumes.</summary>
        public Dictionary<StorageProfile, DiskVolume[]> EnumerateStoragePoolByDiskArrayIdEx(Guid diskArrayId, string poolId, string[] storagePoolTags, Dictionary<string, object> option)
        {
            return Read(t =>
            {
                DiskArray array = ReadDiskArray(t, diskArrayId);
                List<DiskVolume> volumes = VolumesOf(t, array);
                return PoolsOf(t, array).Where(p => string.IsNullOrEmpty(poolId) || p.PoolId == poolId)
                    .Where(p => storagePoolTags == null || storagePoolTags.Length == 0 || (p.Tag ?? string.Empty).Split(',').Intersect(storagePoolTags).Any())
                    .ToDictionary(p => PoolProfile(array, p), p => volumes.Where(v => v.StoragePoolId == p.Identifier).ToArray());
            });
        }

        /// <summary>A volume as a storage profile: its array, pool, number, size, type, tags and the machines it is assigned to.</summary>
        private static StorageProfile VolumeProfile(Transaction t, DiskArray array, DiskVolume volume)
        {
            StoragePool pool = t.GetDao<Dao.StoragePool>().Read(volume.StoragePoolId);
            StorageProfile profile = new StorageProfile
            {
                Identifier = volume.Identifier, Name = volume.Name, Number = volume.Number, Size = volume.Size, ConsumedSize = volume.ConsumedSize,
                PoolId = pool == null ? null : pool.PoolId, PoolType = pool == null ? StoragePoolType.None : pool.Type, UniqueId = volume.UniqueId,
                Tag = volume.Tag, TargetGuid = array.Identifier, Usage = volume.Usage, Limit = (int)volume.Limit, Reservation = (int)volume.Reservation,
                RemoteHostName = string.Join(",", MachinesOfVolume(t, volume.Identifier).Select(m => m.Name).ToArray()),
            };
            profile.ExtendedParameters["DiskArrayName"] = array.Name;
            return profile;
        }

        public StorageProfile[] GetDiskVolumeProfile(Guid diskArrayId, Guid diskVolumeId)
        {
            return GetDiskVolumeProfileEx(diskArrayId, diskVolumeId, null);
        }

        /// <summary>The profile of the volume, or of every volume of the array when none is named.</summary>
        public StorageProfile[] GetDiskVolumeProfileEx(Guid diskArrayId, Guid diskVolumeId, Dictionary<string, object> option)
        {
            return Read(t =>
            {
                DiskArray array = ReadDiskArray(t, diskArrayId);
                return VolumesOf(t, array).Where(v => diskVolumeId == Guid.Empty || v.Identifier == diskVolumeId).Select(v => VolumeProfile(t, array, v)).ToArray();
            });
        }

        /// <summary>The paths from the array's controllers to the machines' HBAs connected to them.</summary>
        public DiskArrayPath[] GetArrayPath(DiskArray array)
        {
            return Read(t =>
            {
                DiskArray stored = ReadDiskArray(t, array.Identifier);
                return ControllersOf(t, stored.Identifier)
                    .SelectMany(c => t.GetDao<Dao.Parts>().Enumerate(c).Select(p => new { Controller = c, Hba = p }))
                    .SelectMany(c => Ids(t, "SELECT MachineId FROM TBL_MachineRelation WHERE TargetId = @Id", c.Hba.Identifier).Select(m => t.GetDao<Dao.Machine>().Read(m)).Where(m => m != null)
                        .Select(m => new DiskArrayPath
                        {
                            DiskArrayId = stored.Identifier, DiskArrayName = stored.Name, ControllerId = c.Controller.Identifier, ControllerName = c.Controller.Name,
                            PartsId = c.Hba.Identifier, Address = c.Hba.Address, Location = c.Hba.Location, MachineId = m.Identifier, MachineName = m.Name,
                        }))
                    .ToArray();
            });
        }

        // ---- topology ----

        /// <summary>One row per volume and machine it is assigned to (and per VM whose disk lies on it), else one row of the volume alone.</summary>
        private static List<StorageTopology> Topology(Transaction t, DiskArray array, Func<DiskVolume, bool> volumes)
        {
            List<StorageTopology> rows = new List<StorageTopology>();
            Dictionary<Guid, StoragePool> pools = PoolsOf(t, array).ToDictionary(p => p.Identifier);
            foreach (DiskVolume volume in VolumesOf(t, array).Where(volumes))
            {
                StoragePool pool;
                pools.TryGetValue(volume.StoragePoolId, out pool);
                Func<StorageTopology> row = () => new StorageTopology
                {
                    Identifier = Guid.NewGuid(), ArrayIdentifier = array.Identifier, ArrayName = array.Name,
                    PoolIdentifier = pool == null ? Guid.Empty : pool.Identifier, PoolId = pool == null ? null : pool.PoolId, PoolName = pool == null ? null : pool.Name,
                    VolumeIdentifier = volume.Identifier, VolumeName = volume.Name, VolumeNumber = volume.Number,
                    VolumeManagedStatus = volume.ManagedStatus, VolumeManagedSubStatus = volume.ManagedSubStatus,
                };
                List<Machine> machines = MachinesOfVolume(t, volume.Identifier);
                if (machines.Count == 0)
                {
                    rows.Add(row());
                }
                foreach (Machine machine in machines)
                {
                    List<DiskPartition> datastores = PartitionsOf(t, machine.Identifier).Where(p => p.DiskVolumeId == volume.Identifier).ToList();
                    var vms = datastores.SelectMany(d => MachinesOn(t, d.Identifier).Where(m => m.Identifier != machine.Identifier).Select(m => new { Datastore = d, VM = m })).ToList();
                    foreach (var entry in vms.Count == 0 ? new[] { new { Datastore = datastores.FirstOrDefault(), VM = (Machine)null } }.ToList() : vms)
                    {
                        StorageTopology topology = row();
                        topology.MachineIdentifier = machine.Identifier;
                        topology.MachineName = machine.Name;
                        topology.MachineType = machine.Type;
                        topology.MachineSubType = machine.MachineSubType;
                        topology.MachineManagedStatus = machine.ManagedStatus;
                        topology.MachineManagedSubStatus = machine.ManagedSubStatus;
                        if (entry.Datastore != null)
                        {
                            topology.DatastoreIdentifier = entry.Datastore.Identifier;
                            topology.DatastoreName = entry.Datastore.Name;
                            topology.PartitionType = entry.Datastore.Type;
                        }
                        if (entry.VM != null)
                        {
                            topology.VmIdentifier = entry.VM.Identifier;
                            topology.VmName = entry.VM.Name;
                            topology.VmMachineType = entry.VM.Type;
                            topology.VmMachineSubType = entry.VM.MachineSubType;
                            topology.VmManagedStatus = entry.VM.ManagedStatus;
                            topology.VmManagedSubStatus = entry.VM.ManagedSubStatus;
                        }
                        rows.Add(topology);
                    }
                }
            }
            return rows;
        }

        public StorageTopology[] EnumerateStorageTopologyByDiskArray(DiskArray array)
        {
            return Read(t => Topology(t, ReadDiskArray(t, array.Identifier), v => true).ToArray());
        }

        public StorageTopology[] EnumerateStorageTopologyByStoragePool(DiskArray array, string poolId)
        {
            return Read(t =>
            {
                DiskArray stored = ReadDiskArray(t, array.Identifier);
                HashSet<Guid> pools = new HashSet<Guid>(t.GetDao<Dao.StoragePool>().Enumerate(stored, poolId).Select(p => p.Identifier));
                return Topology(t, stored, v => pools.Contains(v.StoragePoolId)).ToArray();
            });
        }

        public StorageTopology[] EnumerateStorageTopologyByDiskVolume(DiskVolume diskVolume)
        {
            return Read(t =>
            {
                DiskVolume volume = ReadDiskVolume(t, diskVolume.Identifier);
                return Topology(t, ReadDiskArray(t, volume.DiskArrayId), v => v.Identifier == volume.Identifier).ToArray();
            });
        }

        private static NodeStatus StatusOf(ManagedStatus managed, SummaryStatus summary)
        {
            NodeStatus status = summary == SummaryStatus.Error ? NodeStatus.Error : summary == SummaryStatus.Warning ? NodeStatus.Warning : NodeStatus.Normal;
            return managed == ManagedStatus.Managed ? status | NodeStatus.Managed : status;
        }

        /// <summary>The array's tree: its pools, their volumes, the machines each is assigned to (a VM server with its VMs on the volume).</summary>
        public StorageTopologyHierarchy EnumerateStorageTopologyHierarchyByDiskArray(DiskArray array)
        {
            return Read(t =>
            {
                DiskArray stored = ReadDiskArray(t, array.Identifier);
                List<StorageTopology> rows = Topology(t, stored, v => true);
                Func<StorageTopology, StorageTopologyNodeType, NodeStatus, StorageTopologyHierarchy[], StorageTopologyHierarchy> node =
                    (data, type, status, children) => new StorageTopologyHierarchy { NodeData = data, NodeType = type, NodeStatus = status, NestedNodeList = children };
                return node(new StorageTopology { ArrayIdentifier = stored.Identifier, ArrayName = stored.Name }, StorageTopologyNodeType.DiskArray,
                    StatusOf(stored.ManagedStatus, stored.SummaryStatus),
                    rows.GroupBy(r => r.PoolIdentifier).Select(pool => node(pool.First(), StorageTopologyNodeType.StoragePool, NodeStatus.Normal | NodeStatus.Managed,
                        pool.GroupBy(r => r.VolumeIdentifier).Select(volume => node(volume.First(), StorageTopologyNodeType.DiskVolume, StatusOf(volume.First().VolumeManagedStatus, SummaryStatus.Normal),
                            volume.Where(r => r.MachineIdentifier != Guid.Empty).GroupBy(r => r.MachineIdentifier).Select(machine => node(machine.First(),
                                (machine.First().MachineType & MachineType.VMServer) == MachineType.VMServer ? StorageTopologyNodeType.VirtualMachineServer : StorageTopologyNodeType.PhysicalMachine,
                                StatusOf(machine.First().MachineManagedStatus, SummaryStatus.Normal),
                                machine.Where(r => r.VmIdentifier != Guid.Empty).Select(vm => node(vm, StorageTopologyNodeType.VirtualMachine, StatusOf(vm.VmManagedStatus, SummaryStatus.Normal), new StorageTopologyHierarchy[0])).ToArray())).ToArray())).ToArray())).ToArray());
            });
        }
    }
}
