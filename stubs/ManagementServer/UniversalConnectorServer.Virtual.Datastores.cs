// Part of the management-server stand-in: datastores (TBL_DiskPartition of the type DataStore,
// related to the VM server that mounts them, and to the VMs whose disks they hold, in
// TBL_DiskPartitionRelation as VIEW_DiskPartitionInMachine reads it) and the datastore settings
// of groups and hosts (TBL_DatastoreSetting by TargetId; a host without its own setting takes its
// group's, a group its parent's).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static int s_DatastoreFileTicket;

        /// <summary>The partitions of the machine (TBL_DiskPartitionRelation).</summary>
        private static List<DiskPartition> PartitionsOf(Transaction t, Guid machineId)
        {
            return t.GetDao<Dao.DiskPartition>().Enumerate(Ids(t, "SELECT DiskPartitionId FROM TBL_DiskPartitionRelation WHERE TargetId = @Id", machineId)).ToList();
        }

        private static List<DiskPartition> DatastoresOf(Transaction t, Guid machineId)
        {
            return PartitionsOf(t, machineId).Where(p => (p.Type & DiskType.DataStore) == DiskType.DataStore).ToList();
        }

        /// <summary>The machines that hold the partition.</summary>
        private static List<Machine> MachinesOn(Transaction t, Guid partitionId)
        {
            return t.GetDao<Dao.Machine>().Enumerate(Ids(t, "SELECT TargetId FROM TBL_DiskPartitionRelation WHERE DiskPartitionId = @Id", partitionId)).ToList();
        }

        private static DatastoreDetail DatastoreDetailOf(Transaction t, DiskPartition datastore, DatastoreSetting setting)
        {
            return new DatastoreDetail
            {
                Datastore = datastore,
                DatastoreSetting = setting,
                Tag = string.Join(",", t.GetDao<Dao.Tag>().Enumerate(datastore.Identifier).Select(k => k.Keyword).ToArray()),
                VMCount = MachinesOn(t, datastore.Identifier).Count(m => (m.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine),
            };
        }

        /// <summary>
        /// The VM servers whose datastores the target places VMs on: a VM server group's hosts'
        /// machines; for a general group (or a host, through its group) the VM server groups
        /// beside and below it.
        /// </summary>
        private static List<Machine> VMServersOfTarget(Transaction t, ElementType type, Guid targetId)
        {
            ServerGroup group = type == ElementType.ServerDefinition ? ReadGroup(t, ReadHost(t, targetId).OwnerGroupId) : ReadGroup(t, targetId);
            List<ServerGroup> groups = new List<ServerGroup> { group };
            groups.AddRange(t.GetDao<Dao.ServerGroup>().Enumerate(group));
            if (group.ParentGroupId != Guid.Empty)
            {
                groups.AddRange(t.GetDao<Dao.ServerGroup>().Enumerate(ReadGroup(t, group.ParentGroupId)));
            }
            return groups.Where(g => g.Type == ServerGroupType.VMServer).GroupBy(g => g.Identifier).Select(g => g.First())
                .SelectMany(g => t.GetDao<Dao.ServerDefinition>().Enumerate(g)).Where(h => h.MachineId != Guid.Empty)
                .Select(h => t.GetDao<Dao.Machine>().Read(h.MachineId)).Where(m => m != null).ToList();
        }

        private static ModelBase ReadTarget(Transaction t, ElementType type, Guid targetId)
        {
            return type == ElementType.ServerDefinition ? (ModelBase)ReadHost(t, targetId) : ReadGroup(t, targetId);
        }

        /// <summary>The setting of the datastore for the target: its own, else its group's or parent's, else an empty one of the target.</summary>
        private static DatastoreSetting EffectiveSetting(Transaction t, ElementType type, Guid targetId, string name)
        {
            ModelBase target = ReadTarget(t, type, targetId);
            while (target != null)
            {
                DatastoreSetting setting = t.GetDao<Dao.DatastoreSetting>().Enumerate(target).FirstOrDefault(s => s.Name == name);
                if (setting != null)
                {
                    return setting;
                }
                ServerDefinition host = target as ServerDefinition;
                Guid parent = host != null ? host.OwnerGroupId : ((ServerGroup)target).ParentGroupId;
                target = parent == Guid.Empty ? null : t.GetDao<Dao.ServerGroup>().Read(parent);
            }
            return new DatastoreSetting { Name = name, TargetId = targetId, Source = ProfileSource.Unknown };
        }

        /// <summary>The datastores the target may use (by name, once each) with their settings.</summary>
        public DatastoreDetail[] EnumerateDatastoreDetail(ElementType type, Guid targetId)
        {
            return Read(t => VMServersOfTarget(t, type, targetId).SelectMany(m => DatastoresOf(t, m.Identifier))
                .GroupBy(d => d.Name).Select(g => DatastoreDetailOf(t, g.First(), EffectiveSetting(t, type, targetId, g.Key))).ToArray());
        }

        public DatastoreDetail[] EnumerateDatastoreDetailByVMServerMachineId(Guid vmsMachineId)
        {
            return Read(t => DatastoresOf(t, ReadMachine(t, vmsMachineId).Identifier).Select(d => DatastoreDetailOf(t, d, null)).ToArray());
        }

        /// <summary>The datastore of the VM server storage pools of the group use: the datastores of its VM servers.</summary>
        public DatastoreDetail[] EnumerateStoragePool(Guid groupId)
        {
            return EnumerateDatastoreDetail(ElementType.ServerGroup, groupId);
        }

        public DatastoreDetail QueryDatastoreDetail(Guid vmsMachineId, Guid datastoreId)
        {
            return Read(t =>
            {
                // The datastore setting page asks with no VM server: the datastore of the identifier wherever it is mounted.
                IEnumerable<DiskPartition> datastores = vmsMachineId == Guid.Empty
                    ? t.GetDao<Dao.DiskPartition>().Enumerate(new[] { datastoreId }).Where(d => (d.Type & DiskType.DataStore) == DiskType.DataStore)
                    : DatastoresOf(t, ReadMachine(t, vmsMachineId).Identifier);
                DiskPartition datastore = datastores.FirstOrDefault(d => d.Identifier == datastoreId);
                return datastore == null ? null : DatastoreDetailOf(t, datastore, null);
            });
        }

        /// <summary>Writes the datastore's record and its tags.</summary>
        public void UpdateDatastoreDetail(DatastoreDetail datastoreDetail)
        {
            Change(t =>
            {
                if (t.GetDao<Dao.DiskPartition>().Read(datastoreDetail.Datastore.Identifier) == null)
                {
                    throw NotFound("Datastore", datastoreDetail.Datastore.Identifier);
                }
                t.GetDao<Dao.DiskPartition>().Update(datastoreDetail.Datastore);
                SetTags(t, datastoreDetail.Datastore.Identifier, datastoreDetail.Tag);
            });
        }

        /// <summary>The stored or inherited setting of a datastore the target may use; null for a name it may not use.</summary>
        public DatastoreSetting QueryDatastoreSetting(ElementType type, Guid targetId, string datatoreName)
        {
            return Read(t => VMServersOfTarget(t, type, targetId).SelectMany(m => DatastoresOf(t, m.Identifier)).Any(d => d.Name == datatoreName)
                ? EffectiveSetting(t, type, targetId, datatoreName) : null);
        }

        /// <summary>Stores the settings as the target's own (one per datastore name).</summary>
        public void UpdateDatastoreSetting(ElementType type, Guid targetId, DatastoreSetting[] datastoreSettingList)
        {
            Change(t =>
            {
                ModelBase target = ReadTarget(t, type, targetId);
                Dao.DatastoreSetting dao = t.GetDao<Dao.DatastoreSetting>();
                foreach (DatastoreSetting setting in datastoreSettingList ?? new DatastoreSetting[0])
                {
                    DatastoreSetting stored = dao.Enumerate(target).FirstOrDefault(s => s.Name == setting.Name);
                    setting.TargetId = targetId;
                    if (stored != null)
                    {
                        setting.Identifier = stored.Identifier;
                        dao.Update(setting);
                    }
                    else
                    {
                        setting.Identifier = Guid.Empty;
                        dao.Create(setting);
                    }
                }
            });
        }

        public void DeleteDatastoreSetting(ElementType type, Guid targetId, string[] datastoreName)
        {
            Change(t =>
            {
                ModelBase target = ReadTarget(t, type, targetId);
                foreach (DatastoreSetting setting in t.GetDao<Dao.DatastoreSetting>().Enumerate(target).Where(s => (datastoreName ?? new string[0]).Contains(s.Name)).ToList())
                {
                    t.GetDao<Dao.DatastoreSetting>().Delete(setting);
                }
            });
        }

        /// <summary>Each machine's datastores as storage profiles.</summary>
        public Dictionary<Guid, StorageProfile[]> EnumerateDatastoreProfile(Guid[] machineIdList)
        {
            return Read(t => (machineIdList ?? new Guid[0]).Distinct().ToDictionary(id => id, id => DatastoresOf(t, ReadMachine(t, id).Identifier)
                .Select(d => new StorageProfile { Name = d.Name, DiskPartitionId = d.Identifier, Size = (int)d.Size, PhysicalSize = d.Capacity, MountPoint = d.MountPoint, TargetGuid = id }).ToArray()));
        }

        /// <summary>Makes the datastore on the VM server's LUN that the profile names (by its volume's unique id or LUN number), sized as the LUN (MB), which is then in use; one on no LUN (NFS, or no LUN of that number) takes the profile's size; a unique id that no LUN has is refused.</summary>
        public string CreateDatastore(Guid vmsMachineId, StorageProfile storageProfile)
        {
            string job = null;
            Change(t =>
            {
                Machine vms = ReadMachine(t, vmsMachineId);
                if (DatastoresOf(t, vms.Identifier).Any(d => string.Equals(d.Name, storageProfile.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    string message = "A datastore of that name already exists: " + storageProfile.Name;
                    throw new System.ServiceModel.FaultException<ArgumentException>(new ArgumentException(message), message);
                }
                // The LUN the datastore is made on: the VM server's partition on the volume of the unique id, else at the LUN number.
                DiskPartition lun = PartitionsOf(t, vms.Identifier).Where(p => p.DiskVolumeId != Guid.Empty && (p.Type & DiskType.DataStore) != DiskType.DataStore)
                    .FirstOrDefault(p => !string.IsNullOrEmpty(storageProfile.UniqueId) ? t.GetDao<Dao.DiskVolume>().Read(p.DiskVolumeId).UniqueId == storageProfile.UniqueId
                        : Ids(t, "SELECT TargetId FROM TBL_DiskVolumeRelation WHERE DiskVolumeId = @Id", p.DiskVolumeId)
                            .Any(c => (t.GetDao<Dao.DiskVolumeRelation>().Read(p.DiskVolumeId, c) ?? new DiskVolumeRelation()).Lun == storageProfile.IndexId));
                if (lun == null && !string.IsNullOrEmpty(storageProfile.UniqueId))
                {
                    throw NotFound("LUN", storageProfile.UniqueId);
                }
                DiskPartition datastore = new DiskPartition
                {
                    Name = storageProfile.Name, Type = DiskType.DataStore, Size = lun == null ? storageProfile.Size : lun.Size, Capacity = lun == null ? storageProfile.Size : lun.Size,
                    FileSystem = storageProfile.FileSystemType, DiskVolumeId = lun == null ? Guid.Empty : lun.DiskVolumeId,
                    MountPoint = storageProfile.MountPoint, DeviceFilePath = storageProfile.RemoteHostName,
                };
                t.GetDao<Dao.DiskPartition>().Create(datastore);
                if (lun != null)
                {
                    lun.LunStatus = LunStatus.InUse;
                    t.GetDao<Dao.DiskPartition>().Update(lun);
                }
                SetRelation(t, "DiskPartition", datastore.Identifier, vms.Identifier, true);
                job = RecordJob(t, "CreateDatastore", vms.Identifier, datastore.Name);
            });
            return job;
        }

        /// <summary>Scans the machines' datastores: the stand-in reaches no VM server, so the job finds what pvminf holds.</summary>
        public string ScanDatastore(Guid[] machineIdList, bool isSync)
        {
            string job = null;
            Change(t =>
            {
                foreach (Guid id in machineIdList ?? new Guid[0])
                {
                    ReadMachine(t, id);
                }
                job = RecordJob(t, "ScanDatastore", machineIdList != null && machineIdList.Length == 1 ? machineIdList[0] : Guid.Empty, null);
            });
            return job;
        }

        /// <summary>A ticket for the next datastore file listing.</summary>
        public int GetTicketForDatastoreFile()
        {
            return Interlocked.Increment(ref s_DatastoreFileTicket);
        }

        /// <summary>The files under the folder of the datastore: the virtual disks (partitions) of the VMs whose disks it holds, by their file path.</summary>
        public DatastoreFile[] EnumerateDatastoreFileByFolderPathWithOption(Guid managerId, Guid datastoreId, string folderPath, FileSearchOption option, int ticket)
        {
            return Read(t =>
            {
                DiskPartition datastore = t.GetDao<Dao.DiskPartition>().Read(datastoreId);
                if (datastore == null)
                {
                    throw NotFound("Datastore", datastoreId);
                }
                string folder = (folderPath ?? string.Empty).Trim('/', '\\');
                bool disks = option == null || option.Types == null || option.Types.Contains(DatastoreFileType.VirtualDisk);
                return MachinesOn(t, datastoreId).Where(m => disks && (m.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine)
                    .SelectMany(m => PartitionsOf(t, m.Identifier).Where(p => (p.Type & DiskType.DataStore) != DiskType.DataStore).Select(p => new { Machine = m, Disk = p }))
                    .Select(f => new { f.Machine, f.Disk, Path = (f.Disk.DeviceFilePath ?? f.Disk.Name ?? string.Empty).Replace('\\', '/') })
                    .Where(f => f.Path.TrimStart('/').StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                    .Select(f => new DatastoreFile { Identifier = f.Disk.Identifier, Name = f.Path, RelatedName = f.Machine.Name, Size = f.Disk.Size, Type = DatastoreFileType.VirtualDisk })
                    .ToArray();
            });
        }

        /// <summary>The ISO images of the datastores a VM of the host may mount: pvminf records no files of a datastore, so there are none.</summary>
        public DatastoreFile[] EnumerateISODatastoreFileWithVmAgent(Guid hostId, Guid vmModelId, Guid resourcePoolId, Guid vmsMachineId)
        {
            return Read(t =>
            {
                ReadMachine(t, vmsMachineId);
                return new DatastoreFile[0];
            });
        }
    }
}
