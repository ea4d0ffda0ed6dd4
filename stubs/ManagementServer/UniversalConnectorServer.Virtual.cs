// Part of the management-server stand-in: virtual machines, their VM servers and managers, and the
// VM jobs. A VM is related (TBL_ManagerRelation) to the manager of its VM server (a manager of a
// VM server type whose InstalledMachineId is the VM server's machine) and to its virtual manager
// (vCenter, Hyper-V, Xen, KVM manager); a VM server to its datacenter (TBL_PhysicalGroupRelation),
// which its virtual manager manages. The jobs command no machine: each is recorded as finished and
// leaves in pvminf what its end leaves there. A VM's snapshots are kept as its extended parameters
// (pvminf has no table of them; the real server reads them from the hypervisor).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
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
        private static readonly ManagerType[] VMServerManagerTypes =
        {
            ManagerType.Esx, ManagerType.Gsx, ManagerType.AloneVMServer, ManagerType.HyperVHost, ManagerType.XenHost,
            ManagerType.KvmHost, ManagerType.VMHostManager, ManagerType.VmServer, ManagerType.Vms,
        };

        private const string SnapshotKey = "Snapshot:";
        private const string CurrentSnapshotKey = "CurrentSnapshot";

        private static bool IsVirtualManager(Manager manager)
        {
            return VirtualManagerTypes.Contains(manager.Type) || manager.Type == ManagerType.VMManager || manager.Type == ManagerType.VMWebManager;
        }

        /// <summary>The ids that TBL_&lt;relation&gt;Relation relates to the target (the upper ends).</summary>
        private static List<Guid> RelatedIds(Transaction t, string relation, Guid targetId)
        {
            return Ids(t, string.Format("SELECT {0}Id FROM TBL_{0}Relation WHERE TargetId = @Id", relation), targetId);
        }

        /// <summary>The ids the query (with the parameter @Id) answers in its first column.</summary>
        private static List<Guid> Ids(Transaction t, string text, Guid id)
        {
            List<Guid> ids = new List<Guid>();
            using (SqlCommand command = new SqlCommand(text, t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Id", id);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            ids.Add(reader.GetGuid(0));
                        }
                    }
                }
            }
            return ids;
        }

        /// <summary>Runs the statement with the parameter @Id.</summary>
        private static void Execute(Transaction t, string text, Guid id)
        {
            using (SqlCommand command = new SqlCommand(text, t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Id", id);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Relates the target to the upper element in TBL_&lt;relation&gt;Relation, or takes the relation away.</summary>
        private static void SetRelation(Transaction t, string relation, Guid upperId, Guid targetId, bool related)
        {
            string text = related
                ? "INSERT INTO TBL_{0}Relation (Identifier, {0}Id, TargetId, LastUpdateDate) VALUES (@Identifier, @UpperId, @TargetId, @Now)"
                : "DELETE FROM TBL_{0}Relation WHERE {0}Id = @UpperId AND TargetId = @TargetId";
            using (SqlCommand command = new SqlCommand(string.Format(text, relation), t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Identifier", Guid.NewGuid());
                command.Parameters.AddWithValue("@UpperId", upperId);
                command.Parameters.AddWithValue("@TargetId", targetId);
                command.Parameters.AddWithValue("@Now", DateTime.Now);
                command.ExecuteNonQuery();
            }
        }

        private static List<Manager> RelatedManagers(Transaction t, Guid targetId)
        {
            return t.GetDao<Dao.Manager>().Enumerate(RelatedIds(t, "Manager", targetId)).ToList();
        }

        private static Machine ReadVM(Transaction t, Guid id)
        {
            Machine vm = ReadMachine(t, id);
            if ((vm.Type & MachineType.VirtualMachine) != MachineType.VirtualMachine)
            {
                throw NotFound("Virtual machine", id);
            }
            return vm;
        }

        /// <summary>The manager of the VM server that runs on the machine, or null.</summary>
        private static Manager VMServerManager(Transaction t, Guid vmsMachineId)
        {
            return t.GetDao<Dao.Manager>().Enumerate(Ids(t, "SELECT Identifier FROM TBL_Manager WHERE InstalledMachineId = @Id", vmsMachineId))
                .FirstOrDefault(m => VMServerManagerTypes.Contains(m.Type));
        }

        /// <summary>The manager of the VM's VM server (related to the VM, else installed on the VM server it is related to), or null.</summary>
        private static Manager VMServerManagerOfVM(Transaction t, Guid vmId)
        {
            return RelatedManagers(t, vmId).FirstOrDefault(m => VMServerManagerTypes.Contains(m.Type))
                ?? t.GetDao<Dao.Machine>().Enumerate(Ids(t, "SELECT MachineId FROM TBL_MachineRelation WHERE TargetId = @Id", vmId))
                    .Where(m => (m.Type & MachineType.VMServer) == MachineType.VMServer).Select(m => VMServerManager(t, m.Identifier)).FirstOrDefault(m => m != null);
        }

        /// <summary>The VM server of the VM: the machine of its VM server's manager, else the VM server it is related to in TBL_MachineRelation.</summary>
        private static Machine VMServerOfVM(Transaction t, Guid vmId)
        {
            Manager manager = RelatedManagers(t, vmId).FirstOrDefault(m => VMServerManagerTypes.Contains(m.Type));
            return manager != null ? t.GetDao<Dao.Machine>().Read(manager.InstalledMachineId)
                : t.GetDao<Dao.Machine>().Enumerate(Ids(t, "SELECT MachineId FROM TBL_MachineRelation WHERE TargetId = @Id", vmId))
                    .FirstOrDefault(m => (m.Type & MachineType.VMServer) == MachineType.VMServer);
        }

        /// <summary>The VMs on the VM server: those of its manager and those related to it in TBL_MachineRelation that no VM server's manager holds (as the virtual view shows them).</summary>
        private static List<Machine> VMsOf(Transaction t, Guid vmsMachineId)
        {
            Manager manager = VMServerManager(t, vmsMachineId);
            List<Machine> vms = manager == null ? new List<Machine>() : t.GetDao<Dao.Machine>().Enumerate(manager).ToList();
            vms.AddRange(t.GetDao<Dao.Machine>().Enumerate(Ids(t, "SELECT TargetId FROM TBL_MachineRelation WHERE MachineId = @Id", vmsMachineId)).Where(m => !vms.Any(v => v.Identifier == m.Identifier) && !RelatedManagers(t, m.Identifier).Any(r => VMServerManagerTypes.Contains(r.Type))));
            return vms.Where(m => (m.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine).ToList();
        }

        /// <summary>The virtual manager of the target (a VM, a VM server's manager or machine, a datacenter), or null.</summary>
        private static Manager VirtualManagerOf(Transaction t, Guid targetId)
        {
            Manager manager = RelatedManagers(t, targetId).FirstOrDefault(IsVirtualManager);
            if (manager != null)
            {
                return manager;
            }
            foreach (Guid datacenterId in RelatedIds(t, "PhysicalGroup", targetId))
            {
                manager = RelatedManagers(t, datacenterId).FirstOrDefault(IsVirtualManager);
                if (manager != null)
                {
                    return manager;
                }
            }
            return null;
        }

        public MachineDetail GetVMServerMachineByVMMachineId(Guid machineIdentifier)
        {
            return Read(t =>
            {
                Machine machine = ReadMachine(t, machineIdentifier);
                Machine vms = (machine.Type & MachineType.VirtualMachine) != MachineType.VirtualMachine ? null : VMServerOfVM(t, machine.Identifier);
                return vms == null ? null : Detail(t, vms);
            });
        }

        public Manager GetVMServerManagerByVmsMachineId(Guid vmServerMachineIdentifier)
        {
            return Read(t => VMServerManager(t, ReadMachine(t, vmServerMachineIdentifier).Identifier));
        }

        /// <summary>The VM's virtual manager; an empty one (no identifier) for a machine that has none, as ssc's release diskvolume reads it.</summary>
        public Manager GetVirtualManagerByVMMachineId(Guid vmMachineIdentifier)
        {
            return Read(t =>
            {
                Machine vms = VMServerOfVM(t, ReadMachine(t, vmMachineIdentifier).Identifier);
                return VirtualManagerOf(t, vmMachineIdentifier) ?? (vms == null ? null : VirtualManagerOf(t, vms.Identifier)) ?? new Manager();
            });
        }

        public Manager GetVirtualManagerByVMServerMachineId(Guid vmServerMachineIdentifier)
        {
            return Read(t =>
            {
                Machine vms = ReadMachine(t, vmServerMachineIdentifier);
                Manager manager = VMServerManager(t, vms.Identifier);
                return VirtualManagerOf(t, vms.Identifier) ?? (manager == null ? null : VirtualManagerOf(t, manager.Identifier));
            });
        }

        public Manager GetVirtualManagerByDataCenterId(Guid dataCenterIdentifier)
        {
            return Read(t => VirtualManagerOf(t, dataCenterIdentifier));
        }

        public MachineCollection EnumerateMachineByVMServerMachineId(Guid machineIdentifier)
        {
            MachineCollection machines = new MachineCollection();
            machines.AddRange(Read(t => VMsOf(t, ReadMachine(t, machineIdentifier).Identifier)));
            return machines;
        }

        public MachineDetailCollection EnumerateMachineDetailByVMServerMachineId(Guid machineIdentifier)
        {
            return Details(t => VMsOf(t, ReadMachine(t, machineIdentifier).Identifier));
        }

        public MachineCollection EnumerateVMServerByDataCenterId(Guid dataCenterIdentifier)
        {
            MachineCollection machines = new MachineCollection();
            machines.AddRange(Read(t =>
            {
                PhysicalGroup datacenter = t.GetDao<Dao.PhysicalGroup>().Read(dataCenterIdentifier);
                if (datacenter == null)
                {
                    throw NotFound("Datacenter", dataCenterIdentifier);
                }
                return t.GetDao<Dao.Machine>().Enumerate(datacenter).Where(m => (m.Type & MachineType.VMServer) == MachineType.VMServer).ToList();
            }));
            return machines;
        }

        /// <summary>The VMs that a group's hosts (with its subgroups'), a host or every host (a view's root) runs, the VMs of a VM server, or a VM itself.</summary>
        private static List<KeyValuePair<ServerDefinition, Machine>> VMsOfTarget(Transaction t, ElementType type, Guid targetId, bool withFreeHosts = false)
        {
            List<ServerDefinition> hosts = new List<ServerDefinition>();
            if (type == ElementType.ServerDefinition)
            {
                hosts.Add(ReadHost(t, targetId));
            }
            else if (type == ElementType.ServerGroup)
            {
                ServerGroup group = ReadGroup(t, targetId);
                hosts.AddRange(t.GetDao<Dao.ServerDefinition>().Enumerate(group));
                foreach (ServerGroup sub in t.GetDao<Dao.ServerGroup>().EnumerateAll(group).Where(g => g.Identifier != group.Identifier))
                {
                    hosts.AddRange(t.GetDao<Dao.ServerDefinition>().Enumerate(sub));
                }
            }
            else if (type == ElementType.Unknown)
            {
                // A view's root, which no record stands for: every host's.
                hosts.AddRange(t.GetDao<Dao.ServerDefinition>().Enumerate());
            }
            else
            {
                Machine machine = ReadMachine(t, targetId);
                return ((machine.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine ? new List<Machine> { machine } : VMsOf(t, machine.Identifier)).Select(vm => new KeyValuePair<ServerDefinition, Machine>(t.GetDao<Dao.ServerDefinition>().Read(vm), vm)).ToList();
            }
            // withFreeHosts: a host that runs no machine yet too, with none.
            return hosts.Where(h => h.MachineId != Guid.Empty || withFreeHosts).Select(h => new KeyValuePair<ServerDefinition, Machine>(h, h.MachineId == Guid.Empty ? null : t.GetDao<Dao.Machine>().Read(h.MachineId)))
                .Where(p => p.Value == null ? p.Key.MachineId == Guid.Empty : (p.Value.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine).ToList();
        }

        public VMSummary[] EnumerateVMSummary(ElementType type, Guid targetId)
        {
            return Read(t => VMsOfTarget(t, type, targetId, true).Select(p => new VMSummary
            {
                Host = p.Key,
                ServiceProfile = p.Key == null ? null : t.GetDao<Dao.ServiceProfile>().Read(p.Key),
                VMDetail = p.Value == null ? null : Detail(t, p.Value),
            }).ToArray());
        }

        /// <summary>Each VM of the target with its machine profile (its configuration as recorded).</summary>
        public Dictionary<MachineDetail, MachineProfile> EnumerateVMResourceInfo(ElementType type, Guid targetId)
        {
            return Read(t => VMsOfTarget(t, type, targetId).ToDictionary(p => Detail(t, p.Value), p => t.GetDao<Dao.MachineProfile>().Read(p.Value)));
        }

        /// <summary>Each VM of the target with its summary: the stand-in measures nothing, so the summary holds only what pvminf records (its monitored address).</summary>
        public Dictionary<MachineDetail, MachineSummary> EnumerateVMPerformanceInfo(ElementType type, Guid targetId)
        {
            return Read(t => VMsOfTarget(t, type, targetId).Select(p => Detail(t, p.Value))
                .ToDictionary(d => d, d => new MachineSummary { IPAddresses = d.IpAddress == null ? new System.Net.IPAddress[0] : new[] { d.IpAddress } }));
        }

        /// <summary>The files a VM of the machine's VM server kind is imported from and exported to: OVF and OVA (whose descriptor gives its configuration) on VMware, VHD on Hyper-V.</summary>
        private static VirtualMachineFormat[] Formats(MachineType type)
        {
            List<VirtualMachineFormat> formats = new List<VirtualMachineFormat>();
            if ((type & MachineType.VMware) != 0)
            {
                formats.Add(new VirtualMachineFormat { Type = FileExtensionType.Ovf, IsConfigurable = true });
                formats.Add(new VirtualMachineFormat { Type = FileExtensionType.Ova, IsConfigurable = true });
            }
            if ((type & MachineType.HyperV) != 0)
            {
                formats.Add(new VirtualMachineFormat { Type = FileExtensionType.Vhd });
            }
            return formats.ToArray();
        }

        public VirtualMachineFormat[] GetVirtualMachineFormatByMachineId(Guid machineId)
        {
            return Read(t => Formats(ReadMachine(t, machineId).Type));
        }

        /// <summary>The formats of the VM servers of the group's hosts (the first found), none when it has none or there is no group.</summary>
        public VirtualMachineFormat[] GetVirtualMachineFormatByGroup(ServerGroup serverGroup, Guid resourcePoolId)
        {
            return Read(t =>
            {
                Machine machine = serverGroup == null ? null : t.GetDao<Dao.ServerDefinition>().Enumerate(ReadGroup(t, serverGroup.Identifier))
                    .Where(h => h.MachineId != Guid.Empty).Select(h => t.GetDao<Dao.Machine>().Read(h.MachineId)).FirstOrDefault(m => m != null);
                return machine == null ? new VirtualMachineFormat[0] : Formats(machine.Type);
            });
        }

        /// <summary>
        /// How to reach the VM's console: through its VM server's manager, by the hypervisor's kind; a physical
        /// machine's is its management controller's serial console (SOL) through its out-of-band account, none without one.
        /// </summary>
        public Dictionary<string, string> GetConsoleInfo(Guid machineIdentifier)
        {
            return Read(t =>
            {
                Machine machine = ReadMachine(t, machineIdentifier);
                if ((machine.Type & MachineType.VirtualMachine) != MachineType.VirtualMachine)
                {
                    MachineAccount oob = t.GetDao<Dao.MachineAccount>().Enumerate(machine).FirstOrDefault(a => a.Type == ConnectType.OOB);
                    return oob == null ? null : new Dictionary<string, string>
                    {
                        { "Type", "SOL" }, { "HostName", oob.Hostname }, { "Account", oob.UserName }, { "Password", oob.Password },
                    };
                }
                Machine vm = ReadVM(t, machineIdentifier);
                Manager vms = VMServerManagerOfVM(t, vm.Identifier);
                if (vms == null)
                {
                    return null;
                }
                string type = (vm.Type & MachineType.VMware) != 0 ? "VMwareMks" : (vm.Type & MachineType.HyperV) != 0 ? "HyperVRdp"
                    : (vm.Type & MachineType.Xen) != 0 ? "XenRfbHttp" : (vm.Type & MachineType.Kvm) != 0 ? "KvmRfb" : "Unknown";
                return new Dictionary<string, string>
                {
                    { "Type", type }, { "HostName", string.IsNullOrEmpty(vms.HostName) ? Convert.ToString(vms.IpAddress) : vms.HostName },
                    { "PortNo", vms.PortNo.ToString(CultureInfo.InvariantCulture) }, { "AccessPath", vm.Path ?? vm.Name },
                    { "Account", vms.UserId }, { "Password", vms.Password }, { "Version", vms.Version ?? string.Empty },
                    { "TargetId", vm.Uuid.ToString() },
                };
            });
        }

        /// <summary>The stand-in reaches no VM's screen: a VM that exists gets a blank PNG of the size asked.</summary>
        public System.IO.Stream GetConsoleThumbnailImage(Guid machineIdentifier, int width, int height, bool refresh)
        {
            Read(t => ReadVM(t, machineIdentifier));
            var stream = new System.IO.MemoryStream();
            using (var image = new System.Drawing.Bitmap(width, height))
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            }
            stream.Position = 0;
            return stream;
        }

        /// <summary>The VM's custom properties (TBL_CustomProperty by TargetId).</summary>
        public CustomProperty[] EnumerateCustomPropertyOfVirtualMachine(Guid vmId)
        {
            return Read(t => t.GetDao<Dao.CustomProperty>().Enumerate(ReadVM(t, vmId).Identifier).ToArray());
        }

        // ---- snapshots ----

        private static char SnapshotSeparator(Machine vm)
        {
            return (vm.Type & MachineType.VMware) != 0 ? '/' : '\\';
        }

        /// <summary>The VM's snapshots, read from its extended parameters (Snapshot:&lt;name&gt; = id, creation time, path, description).</summary>
        private static List<Snapshot> Snapshots(Transaction t, Machine vm)
        {
            t.GetDao<Dao.ExtendedParameter>().Load(vm);
            string current;
            vm.ExtendedParameters.TryGetValue(CurrentSnapshotKey, out current);
            List<Snapshot> snapshots = new List<Snapshot>();
            foreach (KeyValuePair<string, string> parameter in vm.ExtendedParameters.Where(p => p.Key.StartsWith(SnapshotKey, StringComparison.Ordinal)))
            {
                string[] values = parameter.Value.Split(new[] { '\t' }, 4);
                string name = parameter.Key.Substring(SnapshotKey.Length);
                snapshots.Add(new Snapshot
                {
                    Identifier = new Guid(values[0]), Name = name, CreateTime = new DateTime(long.Parse(values[1], CultureInfo.InvariantCulture)),
                    Path = values[2], Description = values[3], Current = name == current,
                });
            }
            return snapshots.OrderBy(s => s.CreateTime).ToList();
        }

        private static void SaveSnapshots(Transaction t, Machine vm, IEnumerable<Snapshot> snapshots)
        {
            foreach (string key in vm.ExtendedParameters.Keys.Where(k => k.StartsWith(SnapshotKey, StringComparison.Ordinal) || k == CurrentSnapshotKey).ToList())
            {
                vm.ExtendedParameters.Remove(key);
            }
            foreach (Snapshot snapshot in snapshots)
            {
                vm.ExtendedParameters[SnapshotKey + snapshot.Name] = string.Join("\t", snapshot.Identifier.ToString(),
                    snapshot.CreateTime.Ticks.ToString(CultureInfo.InvariantCulture), snapshot.Path, snapshot.Description ?? string.Empty);
                if (snapshot.Current)
                {
                    vm.ExtendedParameters[CurrentSnapshotKey] = snapshot.Name;
                }
            }
            t.GetDao<Dao.ExtendedParameter>().Save(vm);
        }

        private static Snapshot FindSnapshot(List<Snapshot> snapshots, string name)
        {
            Snapshot snapshot = snapshots.FirstOrDefault(s => s.Name == name);
            if (snapshot == null)
            {
                throw NotFound("Snapshot", name);
            }
            return snapshot;
        }

        private static void CheckSnapshotName(Machine vm, List<Snapshot> snapshots, string name)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOf(SnapshotSeparator(vm)) >= 0 || name.IndexOf('\t') >= 0 || snapshots.Any(s => s.Name == name))
            {
                string message = string.Format("The snapshot name cannot be used on {0}: {1}", vm.Name, name);
                throw new FaultException<ArgumentException>(new ArgumentException(message), message);
            }
        }

        /// <summary>Takes a snapshot of each VM under its current one, which it becomes.</summary>
        public string CreateSnapshotWithInfo(Guid[] machineIds, Snapshot snapshot, Dictionary<string, int> info)
        {
            string job = null;
            Change(t =>
            {
                foreach (Guid id in machineIds ?? new Guid[0])
                {
                    Machine vm = ReadVM(t, id);
                    List<Snapshot> snapshots = Snapshots(t, vm);
                    CheckSnapshotName(vm, snapshots, snapshot.Name);
                    Snapshot current = snapshots.FirstOrDefault(s => s.Current);
                    snapshots.ForEach(s => s.Current = false);
                    snapshots.Add(new Snapshot
                    {
                        Identifier = Guid.NewGuid(), Name = snapshot.Name, Description = snapshot.Description, CreateTime = DateTime.Now, Current = true,
                        Path = current == null ? snapshot.Name : current.Path + SnapshotSeparator(vm) + snapshot.Name,
                    });
                    SaveSnapshots(t, vm, snapshots);
                }
                job = RecordJob(t, "CreateSnapshot", machineIds.Length == 1 ? machineIds[0] : Guid.Empty, snapshot.Name);
            });
            return job;
        }

        public string CreateSnapshot(Guid[] machineIds, Snapshot snapshot)
        {
            return CreateSnapshotWithInfo(machineIds, snapshot, null);
        }

        public Snapshot[] EnumerateSnapshotByMachineId(Guid machineId)
        {
            return Read(t => Snapshots(t, ReadVM(t, machineId)).ToArray());
        }

        public Snapshot QuerySnapshot(Guid machineId, string snapshotName)
        {
            return Read(t => Snapshots(t, ReadVM(t, machineId)).FirstOrDefault(s => s.Name == snapshotName));
        }

        /// <summary>Deletes the snapshots (all of them when no list is given); the children of one move up under its parent, and a deleted current one leaves its parent current.</summary>
        public string DeleteSnapshot(Guid machineId, string[] snapshotNameList)
        {
            string job = null;
            Change(t =>
            {
                Machine vm = ReadVM(t, machineId);
                char separator = SnapshotSeparator(vm);
                List<Snapshot> snapshots = Snapshots(t, vm);
                foreach (string name in snapshotNameList ?? snapshots.Select(s => s.Name).ToArray())
                {
                    Snapshot deleted = FindSnapshot(snapshots, name);
                    snapshots.Remove(deleted);
                    int cut = deleted.Path.LastIndexOf(separator);
                    string parentPath = cut < 0 ? string.Empty : deleted.Path.Substring(0, cut);
                    foreach (Snapshot child in snapshots.Where(s => s.Path.StartsWith(deleted.Path + separator, StringComparison.Ordinal)))
                    {
                        child.Path = (parentPath.Length == 0 ? string.Empty : parentPath + separator) + child.Path.Substring(deleted.Path.Length + 1);
                    }
                    if (deleted.Current && parentPath.Length > 0)
                    {
                        snapshots.First(s => s.Path == parentPath).Current = true;
                    }
                }
                SaveSnapshots(t, vm, snapshots);
                job = RecordJob(t, "DeleteSnapshot", vm.Identifier, vm.Name);
            });
            return job;
        }

        /// <summary>Renames a snapshot and sets its description (its children's paths follow).</summary>
        public string UpdateSnapshot(Guid machineId, string oldSnapshotName, Snapshot newSnapshot)
        {
            string job = null;
            Change(t =>
            {
                Machine vm = ReadVM(t, machineId);
                char separator = SnapshotSeparator(vm);
                List<Snapshot> snapshots = Snapshots(t, vm);
                Snapshot snapshot = FindSnapshot(snapshots, oldSnapshotName);
                if (newSnapshot.Name != oldSnapshotName)
                {
                    CheckSnapshotName(vm, snapshots, newSnapshot.Name);
                    string oldPath = snapshot.Path;
                    snapshot.Path = oldPath.Substring(0, oldPath.Length - oldSnapshotName.Length) + newSnapshot.Name;
                    foreach (Snapshot child in snapshots.Where(s => s.Path.StartsWith(oldPath + separator, StringComparison.Ordinal)))
                    {
                        child.Path = snapshot.Path + child.Path.Substring(oldPath.Length);
                    }
                    snapshot.Name = newSnapshot.Name;
                }
                snapshot.Description = newSnapshot.Description;
                SaveSnapshots(t, vm, snapshots);
                job = RecordJob(t, "ModifySnapshot", vm.Identifier, snapshot.Name);
            });
            return job;
        }

        /// <summary>Reverts the VM to the snapshot, which becomes its current one.</summary>
        public string RevertToSnapshotWithInfo(Guid machineId, string snapshotName, Dictionary<string, int> info)
        {
            string job = null;
            Change(t =>
            {
                Machine vm = ReadVM(t, machineId);
                List<Snapshot> snapshots = Snapshots(t, vm);
                Snapshot snapshot = FindSnapshot(snapshots, snapshotName);
                snapshots.ForEach(s => s.Current = s == snapshot);
                SaveSnapshots(t, vm, snapshots);
                job = RecordJob(t, "RevertSnapshot", vm.Identifier, snapshotName);
            });
            return job;
        }

        public string RevertToSnapshot(Guid machineId, string snapshotName)
        {
            return RevertToSnapshotWithInfo(machineId, snapshotName, null);
        }
    }
}
