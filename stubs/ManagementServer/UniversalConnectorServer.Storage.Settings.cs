// Part of the management-server stand-in: the disk settings of hosts and groups (the volumes a
// host's machine is given: TBL_LogicalDiskRelation rows of the host or group, ParentId, on the
// partition that stands for the volume), the LUNs of VM servers (their partitions on disk volumes,
// raw device mappings among them), and the monitoring of disk arrays.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The partition that stands for the volume in disk settings (made when missing).</summary>
        private static DiskPartition VolumePartition(Transaction t, DiskVolume volume)
        {
            DiskPartition partition = t.GetDao<Dao.DiskPartition>().Enumerate(Ids(t, "SELECT Identifier FROM TBL_DiskPartition WHERE DiskVolumeId = @Id", volume.Identifier))
                .FirstOrDefault(p => p.Type == DiskType.PhysicalDisk);
            if (partition == null)
            {
                partition = new DiskPartition { Name = volume.Name, DiskVolumeId = volume.Identifier, Type = DiskType.PhysicalDisk, Size = volume.Size };
                t.GetDao<Dao.DiskPartition>().Create(partition);
            }
            return partition;
        }

        /// <summary>A disk setting with its volume and array, and how the volume is assigned now (to which machines, at which LUN of the host's machine).</summary>
        private static HostDiskInformation DiskSetting(Transaction t, LogicalDiskRelation relation, ProfileSource source, Machine machine)
        {
            DiskPartition partition = t.GetDao<Dao.DiskPartition>().Read(relation.DiskPartitionId);
            DiskVolume volume = partition == null ? null : t.GetDao<Dao.DiskVolume>().Read(partition.DiskVolumeId);
            if (volume == null)
            {
                return null;
            }
            DiskArray array = t.GetDao<Dao.DiskArray>().Read(volume.DiskArrayId);
            DiskController controller = machine == null || array == null ? null : ControllerOf(t, array, machine, false);
            DiskVolumeRelation bound = controller == null ? null : t.GetDao<Dao.DiskVolumeRelation>().Read(volume.Identifier, controller.Identifier);
            HostDiskInformation setting = new HostDiskInformation
            {
                ParentId = relation.ParentId, DiskPartitionId = relation.DiskPartitionId, DiskIndex = relation.DiskIndex, HbaNumber = relation.HbaNumber,
                Lun = relation.Lun, BootDevice = relation.BootDevice, ParentType = source, DiskVolume = volume, DiskArray = array,
                ConnectHost = string.Join(",", MachinesOfVolume(t, volume.Identifier).Select(m => m.Name).ToArray()),
                ConnectLun = bound == null || !bound.Lun.HasValue ? -1 : bound.Lun.Value,
            };
            setting.ErrorCode = bound != null && bound.Lun.HasValue && setting.Lun != -1 && bound.Lun.Value != setting.Lun ? 3 : 0;
            return setting;
        }

        private static IEnumerable<HostDiskInformation> DiskSettings(Transaction t, Guid parentId, ProfileSource source, Machine machine)
        {
            return t.GetDao<Dao.LogicalDiskRelation>().Enumerate(new ServerGroup { Identifier = parentId }).ToList()
                .Select(r => DiskSetting(t, r, source, machine)).Where(s => s != null);
        }

        private static ProfileSource GroupSource(ServerGroup group)
        {
            return group.Type == ServerGroupType.General ? ProfileSource.Group : ProfileSource.Model;
        }

        /// <summary>The host's own disk settings, its group's and the model's.</summary>
        public HostDiskInformation[] EnumerateHostDiskSetting(Guid hostIdentifier, Guid modelIdentifier)
        {
            return Read(t =>
            {
                ServerDefinition host = ReadHost(t, hostIdentifier);
                Machine machine = host.MachineId == Guid.Empty ? null : t.GetDao<Dao.Machine>().Read(host.MachineId);
                List<HostDiskInformation> settings = DiskSettings(t, host.Identifier, ProfileSource.Host, machine).ToList();
                foreach (ServerGroup group in new[] { host.OwnerGroupId, modelIdentifier }.Distinct().Where(id => id != Guid.Empty).Select(id => t.GetDao<Dao.ServerGroup>().Read(id)).Where(g => g != null))
                {
                    settings.AddRange(DiskSettings(t, group.Identifier, GroupSource(group), machine));
                }
                return settings.ToArray();
            });
        }

        public HostDiskInformation[] EnumerateServerGroupDiskSetting(Guid serverGroupId)
        {
            return Read(t =>
            {
                ServerGroup group = ReadGroup(t, serverGroupId);
                return DiskSettings(t, group.Identifier, GroupSource(group), null).ToArray();
            });
        }

        public HostDiskInformation GetHostDiskSettingByDiskVolumeId(Guid diskvolumeId, Guid hostId)
        {
            return EnumerateHostDiskSetting(hostId, Guid.Empty).FirstOrDefault(s => s.DiskVolume.Identifier == diskvolumeId);
        }

        public HostDiskInformation GetServerGroupDiskSettingByDiskVolumeId(Guid diskvolumeId, Guid targetId)
        {
            return EnumerateServerGroupDiskSetting(targetId).FirstOrDefault(s => s.DiskVolume.Identifier == diskvolumeId);
        }

        /// <summary>Replaces the target's own disk settings with those given (each names its volume).</summary>
        private static void SetDiskSettings(Transaction t, Guid parentId, HostDiskInformation[] settings)
        {
            Dao.LogicalDiskRelation dao = t.GetDao<Dao.LogicalDiskRelation>();
            foreach (LogicalDiskRelation relation in dao.Enumerate(new ServerGroup { Identifier = parentId }).ToList())
            {
                dao.Delete(relation);
            }
            foreach (HostDiskInformation setting in settings ?? new HostDiskInformation[0])
            {
                DiskPartition partition = VolumePartition(t, ReadDiskVolume(t, setting.DiskVolume.Identifier));
                dao.Create(new LogicalDiskRelation
                {
                    ParentId = parentId, DiskPartitionId = partition.Identifier, DiskIndex = setting.DiskIndex,
                    HbaNumber = setting.HbaNumber, Lun = setting.Lun, BootDevice = setting.BootDevice,
                });
            }
        }

        public void UpdateHostDiskSetting(Guid hostIdentifier, HostDiskInformation[] hostDiskInformationList)
        {
            Change(t => SetDiskSettings(t, ReadHost(t, hostIdentifier).Identifier, hostDiskInformationList));
        }

        public void UpdateServerGroupDiskSetting(Guid serverGroupId, HostDiskInformation[] hostDiskInformationList)
        {
            Change(t => SetDiskSettings(t, ReadGroup(t, serverGroupId).Identifier, hostDiskInformationList));
        }

        // ---- LUNs of VM servers ----

        /// <summary>The machine's partitions on disk volumes (the datastores made on them aside), as LUN settings with their volume's array and tags.</summary>
        private static List<LunSetting> Luns(Transaction t, Guid machineId)
        {
            List<LunSetting> luns = new List<LunSetting>();
            foreach (DiskPartition partition in PartitionsOf(t, machineId).Where(p => p.DiskVolumeId != Guid.Empty && (p.Type & DiskType.DataStore) != DiskType.DataStore))
            {
                DiskVolume volume = t.GetDao<Dao.DiskVolume>().Read(partition.DiskVolumeId);
                DiskArray array = volume == null ? null : t.GetDao<Dao.DiskArray>().Read(volume.DiskArrayId);
                luns.Add(new LunSetting
                {
                    Identifier = partition.Identifier, DiskPartitionId = partition.Identifier, Name = partition.Name ?? (volume == null ? null : volume.Name),
                    DeviceName = partition.DeviceFilePath, Size = partition.Size, LunStatus = partition.LunStatus,
                    UniqueId = volume == null ? null : volume.UniqueId, DiskArrayName = array == null ? null : array.Name,
                    TagName = string.Join(" ", t.GetDao<Dao.Tag>().Enumerate(partition.Identifier).Select(k => k.Keyword).ToArray()),
                });
            }
            return luns;
        }

        /// <summary>The LUNs of the VM server, or (the web connector asks by a resource pool's owner group) of the group's VM servers.</summary>
        public LunSetting[] EnumerateLunSetting(Guid targetId)
        {
            return Read(t => (t.GetDao<Dao.ServerGroup>().Read(targetId) != null ? VMServersOfTarget(t, ElementType.ServerGroup, targetId).Select(m => m.Identifier)
                : new[] { ReadMachine(t, targetId).Identifier }).SelectMany(id => Luns(t, id)).ToArray());
        }

        /// <summary>The VM server's raw device mapping LUNs that no VM holds yet.</summary>
        public LunSetting[] EnumerateAvailableRdmLunSetting(Guid targetId)
        {
            return Read(t =>
            {
                Machine vms = ReadVMServer(t, targetId);
                return Luns(t, vms.Identifier).Where(l =>
                {
                    DiskPartition partition = t.GetDao<Dao.DiskPartition>().Read(l.DiskPartitionId);
                    return (partition.Type & DiskType.Rdm) == DiskType.Rdm && !MachinesOn(t, partition.Identifier).Any(m => m.Identifier != vms.Identifier);
                }).ToArray();
            });
        }

        /// <summary>Writes the LUN's tags (space separated in TagName).</summary>
        public LunSetting UpdateLunSetting(LunSetting lunSetting)
        {
            Guid machineId = Guid.Empty;
            Change(t =>
            {
                DiskPartition partition = t.GetDao<Dao.DiskPartition>().Read(lunSetting.DiskPartitionId);
                if (partition == null)
                {
                    throw NotFound("LUN", lunSetting.DiskPartitionId);
                }
                SetTags(t, partition.Identifier, (lunSetting.TagName ?? string.Empty).Replace(' ', ','));
                machineId = Ids(t, "SELECT TargetId FROM TBL_DiskPartitionRelation WHERE DiskPartitionId = @Id", partition.Identifier).FirstOrDefault();
            });
            return Read(t => Luns(t, machineId).FirstOrDefault(l => l.DiskPartitionId == lunSetting.DiskPartitionId));
        }

        /// <summary>
        /// Marks the VM server's LUNs that the storage information names (by size in MB, unique id
        /// or name; all of them when none) as raw device mappings or not, with the LUN status, or
        /// sets their tags; answers the LUNs changed.
        /// </summary>
        public DiskPartition[] UpdateRdmStorage(Guid vmsMachineId, DiskType diskType, LunStatus lunStatus, Dictionary<string, string> storageInfo)
        {
            List<DiskPartition> changed = new List<DiskPartition>();
            Change(t =>
            {
                Machine vms = ReadVMServer(t, vmsMachineId);
                storageInfo = storageInfo ?? new Dictionary<string, string>();
                string value;
                List<LunSetting> luns = Luns(t, vms.Identifier)
                    .Where(l => !storageInfo.TryGetValue("size", out value) || l.Size == long.Parse(value, CultureInfo.InvariantCulture))
                    .Where(l => !storageInfo.TryGetValue("id", out value) || string.Equals(l.UniqueId, value, StringComparison.OrdinalIgnoreCase))
                    .Where(l => !storageInfo.TryGetValue("name", out value) || l.Name == value).ToList();
                if (luns.Count == 0)
                {
                    throw NotFound("LUN", string.Join(" ", storageInfo.Values.ToArray()));
                }
                foreach (LunSetting lun in luns)
                {
                    DiskPartition partition = t.GetDao<Dao.DiskPartition>().Read(lun.DiskPartitionId);
                    if (storageInfo.TryGetValue("tag", out value))
                    {
                        IEnumerable<string> tags = value.Split(' ');
                        if (!storageInfo.ContainsKey("overwrite"))
                        {
                            tags = tags.Concat(t.GetDao<Dao.Tag>().Enumerate(partition.Identifier).Select(k => k.Keyword));
                        }
                        SetTags(t, partition.Identifier, string.Join(",", tags.ToArray()));
                    }
                    else
                    {
                        partition.Type = diskType == DiskType.Rdm ? partition.Type | DiskType.Rdm : partition.Type & ~DiskType.Rdm;
                        partition.LunStatus = lunStatus;
                        t.GetDao<Dao.DiskPartition>().Update(partition);
                    }
                    changed.Add(partition);
                }
            });
            return changed.ToArray();
        }

        /// <summary>Per LUN size (GB), the raw device mapping LUNs of the VM servers of the resource pool's group: how many, how many a VM holds.</summary>
        public LunSummary[] EnumerateLunSummary(Guid targetId)
        {
            return Read(t =>
            {
                ResourcePoolCompound pool = ReadPool(t, targetId);
                List<Guid> groups = Ids(t, "SELECT GroupId FROM TBL_ResourcePoolRelation WHERE ResourceId = @Id", pool.Identifier);
                if (pool.OwnerId != Guid.Empty)
                {
                    groups.Add(pool.OwnerId);
                }
                List<DiskPartition> luns = groups.Distinct().Select(id => t.GetDao<Dao.ServerGroup>().Read(id)).Where(g => g != null)
                    .SelectMany(g => t.GetDao<Dao.ServerDefinition>().Enumerate(g)).Where(h => h.MachineId != Guid.Empty)
                    .SelectMany(h => PartitionsOf(t, h.MachineId)).Where(p => (p.Type & DiskType.Rdm) == DiskType.Rdm && p.DiskVolumeId != Guid.Empty)
                    .GroupBy(p => p.Identifier).Select(g => g.First()).ToList();
                return luns.GroupBy(p => p.Size / 1024).Select(g =>
                {
                    int used = g.Count(p => MachinesOn(t, p.Identifier).Any(m => (m.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine));
                    return new LunSummary { LunSize = g.Key, Capacity = g.Count(), Used = used, CurrentlyConsumed = used };
                }).ToArray();
            });
        }

        // ---- monitoring ----

        /// <summary>The monitoring profile that iStorage arrays take: that of the first iStorage array which has one.</summary>
        public MonitoringProfile GetiStorageMonitoringProfile()
        {
            return Read(t => t.GetDao<Dao.DiskArray>().Enumerate().Where(a => a.Type == "iStorage" || a.Type == "CaltetixStorage").ToList()
                .Select(a => t.GetDao<Dao.MonitoringProfile>().ReadByTargetId(a.Identifier)).FirstOrDefault(p => p != null));
        }

        /// <summary>The disk arrays whose enabled monitoring profile names one of the resource monitors, with it.</summary>
        public Dictionary<DiskArray, MonitoringProfile> EnumerateMonitoringDiskArray(string[] managerNameList)
        {
            return Read(t =>
            {
                Dictionary<DiskArray, MonitoringProfile> arrays = new Dictionary<DiskArray, MonitoringProfile>();
                foreach (DiskArray array in t.GetDao<Dao.DiskArray>().Enumerate().ToList())
                {
                    MonitoringProfile profile = MonitorsProfile(t, array.Identifier, managerNameList);
                    if (profile != null)
                    {
                        arrays.Add(array, profile);
                    }
                }
                return arrays;
            });
        }
    }
}
