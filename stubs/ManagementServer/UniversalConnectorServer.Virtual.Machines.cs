// Part of the management-server stand-in: the jobs on VMs and VM servers. The stand-in commands no
// hypervisor: each job checks its targets, leaves in pvminf what its end leaves there (a VM made,
// moved to another VM server, deleted; a VM server added, moved, connected) and is recorded as
// finished in the job history.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The VM server's machine, refused when it is none.</summary>
        private static Machine ReadVMServer(Transaction t, Guid id)
        {
            Machine vms = ReadMachine(t, id);
            if ((vms.Type & MachineType.VMServer) != MachineType.VMServer)
            {
                throw NotFound("VM server", id);
            }
            return vms;
        }

        /// <summary>Relates the VM to its VM server (TBL_MachineRelation, as the virtual view reads it) and the VM server's manager (and to no other), and to the datastore that holds it.</summary>
        private static void PlaceVM(Transaction t, Machine vm, Machine vms, Guid datastoreId)
        {
            Manager vmsManager = VMServerManager(t, vms.Identifier);
            foreach (Manager manager in RelatedManagers(t, vm.Identifier).Where(m => VMServerManagerTypes.Contains(m.Type)))
            {
                SetRelation(t, "Manager", manager.Identifier, vm.Identifier, false);
            }
            Execute(t, "DELETE FROM TBL_MachineRelation WHERE TargetId = @Id", vm.Identifier);
            SetRelation(t, "Machine", vms.Identifier, vm.Identifier, true);
            if (vmsManager != null)
            {
                SetRelation(t, "Manager", vmsManager.Identifier, vm.Identifier, true);
            }
            if (datastoreId != Guid.Empty)
            {
                foreach (DiskPartition datastore in PartitionsOf(t, vm.Identifier).Where(p => (p.Type & DiskType.DataStore) == DiskType.DataStore))
                {
                    SetRelation(t, "DiskPartition", datastore.Identifier, vm.Identifier, false);
                }
                SetRelation(t, "DiskPartition", datastoreId, vm.Identifier, true);
            }
        }

        /// <summary>Makes the VM on the VM server (the hypervisor's kind taken from it), named uniquely among its VMs.</summary>
        private static Machine CreateVM(Transaction t, Machine vm, Machine vms, Guid datastoreId)
        {
            if (string.IsNullOrEmpty(vm.Name) || VMsOf(t, vms.Identifier).Any(m => string.Equals(m.Name, vm.Name, StringComparison.OrdinalIgnoreCase)))
            {
                string message = "A VM of that name cannot be made on the VM server: " + vm.Name;
                throw new FaultException<ArgumentException>(new ArgumentException(message), message);
            }
            if (datastoreId != Guid.Empty && !DatastoresOf(t, vms.Identifier).Any(d => d.Identifier == datastoreId))
            {
                throw NotFound("Datastore", datastoreId);
            }
            vm.Identifier = vm.Identifier == Guid.Empty ? Guid.NewGuid() : vm.Identifier;
            vm.Uuid = vm.Uuid == Guid.Empty ? Guid.NewGuid() : vm.Uuid;
            vm.Type = MachineType.VirtualMachine | (vms.Type & (MachineType.VMware | MachineType.HyperV | MachineType.Xen | MachineType.Kvm));
            vm.ManagedStatus = ManagedStatus.Managed;
            t.GetDao<Dao.Machine>().Create(vm);
            PlaceVM(t, vm, vms, datastoreId);
            return vm;
        }

        /// <summary>The VM runs as each host: the host is assigned the VM and belongs to the group (or to the group whose VM model it is).</summary>
        private static void AssignHosts(Transaction t, Machine vm, Guid groupId, Guid[] hostIds)
        {
            foreach (Guid hostId in hostIds ?? new Guid[0])
            {
                ServerDefinition host = ReadHost(t, hostId);
                if (groupId != Guid.Empty && host.OwnerGroupId != groupId && host.OwnerGroupId != ReadGroup(t, groupId).ParentGroupId)
                {
                    throw NotFound("Host of the group", hostId);
                }
                if (host.MachineId != Guid.Empty)
                {
                    string message = "The host already runs a machine: " + host.HostName;
                    throw new FaultException<ArgumentException>(new ArgumentException(message), message);
                }
                host.MachineId = vm.Identifier;
                t.GetDao<Dao.ServerDefinition>().Update(host);
            }
        }

        /// <summary>Deletes the VM with what hangs on it: its hosts are released, its relations and snapshots removed.</summary>
        private static void DeleteVM(Transaction t, Machine vm)
        {
            ServerDefinition host = t.GetDao<Dao.ServerDefinition>().Read(vm);
            if (host != null)
            {
                host.MachineId = Guid.Empty;
                t.GetDao<Dao.ServerDefinition>().Update(host);
            }
            Execute(t, "DELETE FROM TBL_ManagerRelation WHERE TargetId = @Id", vm.Identifier);
            Execute(t, "DELETE FROM TBL_MachineRelation WHERE TargetId = @Id", vm.Identifier);
            DeleteVMOwn(t, vm);
            Execute(t, "DELETE FROM TBL_ScenarioImageRelation WHERE MachineId = @Id", vm.Identifier);
            t.GetDao<Dao.ExtendedParameter>().Delete(vm.Identifier);
            t.GetDao<Dao.Machine>().Delete(vm);
        }

        /// <summary>Deletes what only the VM holds: its own disks (not its datastores or LUNs), machine profile, OS services, parts (its processor and memory) and parts groups with their parts.</summary>
        private static void DeleteVMOwn(Transaction t, Machine vm)
        {
            t.GetDao<Dao.Parts>().Delete(t.GetDao<Dao.Parts>().Enumerate(vm));
            Execute(t, "DELETE FROM TBL_MachineRelation WHERE MachineId = @Id", vm.Identifier);
            PartitionsOf(t, vm.Identifier).Where(p => p.DiskVolumeId == Guid.Empty && (p.Type & DiskType.DataStore) != DiskType.DataStore).ToList().ForEach(p => t.GetDao<Dao.DiskPartition>().Delete(p.Identifier));
            MachineProfile profile = t.GetDao<Dao.MachineProfile>().ReadByTargetId(vm.Identifier);
            if (profile != null)
            {
                t.GetDao<Dao.MachineProfile>().Delete(profile.Identifier);
            }
            Execute(t, "DELETE FROM TBL_DiskPartitionRelation WHERE TargetId = @Id", vm.Identifier);
            t.GetDao<Dao.OsServiceSetting>().Delete(t.GetDao<Dao.OsServiceSetting>().Enumerate(vm));
            foreach (PartsGroup group in PartsGroupsOf(t, vm.Identifier))
            {
                t.GetDao<Dao.Parts>().Enumerate(Ids(t, "SELECT TargetId FROM TBL_PartsGroupRelation WHERE PartsGroupId = @Id", group.Identifier)).ToList().ForEach(p => t.GetDao<Dao.Parts>().Delete(p.Identifier));
                t.GetDao<Dao.PartsGroup>().Delete(group.Identifier);
            }
        }

        /// <summary>
        /// Makes the disk one of the VM's own: a disk partition related to it (of its size and type, its name, else the first number
        /// among the VM's disks that none of them goes by; no usage measured), which the disk then names.
        /// </summary>
        private static void OwnDisk(Transaction t, Guid vmId, StorageProfile disk)
        {
            List<DiskPartition> own = PartitionsOf(t, vmId);
            string name = string.IsNullOrEmpty(disk.Name) ? "Hard disk " + Enumerable.Range(1, own.Count + 1).First(n => !own.Any(p => p.Name == "Hard disk " + n)) : disk.Name;
            DiskPartition partition = new DiskPartition { Name = name, Type = PartitionType(disk), Size = disk.Size, Usage = -1 };
            t.GetDao<Dao.DiskPartition>().Create(partition);
            SetRelation(t, "DiskPartition", partition.Identifier, vmId, true);
            disk.DiskPartitionId = partition.Identifier;
        }

        /// <summary>The partition's type of the disk: its own, a system or extended disk as the disk is one.</summary>
        private static DiskType PartitionType(StorageProfile disk)
        {
            return disk.DiskType | (disk.Type == StorageType.SystemDisk ? DiskType.SystemDisk : disk.Type == StorageType.ExtendedDisk ? DiskType.ExtendedDisk : DiskType.None);
        }

        /// <summary>The VM's disks (not the datastore that holds it), in the order of its profile (that of their slots) where it holds them.</summary>
        private static List<DiskPartition> DisksOf(Transaction t, Guid vmId)
        {
            MachineProfile profile = WithParts(t.GetDao<Dao.MachineProfile>().ReadByTargetId(vmId));
            List<Guid> order = (profile == null || profile.StorageProfiles == null ? new StorageProfile[0] : profile.StorageProfiles).Select(d => d.DiskPartitionId).ToList();
            return PartitionsOf(t, vmId).Where(p => (p.Type & DiskType.DataStore) != DiskType.DataStore).OrderBy(p => order.IndexOf(p.Identifier)).ToList();
        }

        /// <summary>Makes the profile's disks (not its drives) the VM's own.</summary>
        private static void OwnDisks(Transaction t, Guid vmId, MachineProfile profile)
        {
            foreach (StorageProfile disk in (profile.StorageProfiles ?? new StorageProfile[0]).Where(d => d.Type != StorageType.OpticalDrive))
            {
                OwnDisk(t, vmId, disk);
            }
        }

        public string CreateVirtualMachine(Machine machineVM, Guid serverGroupIdentifier, Guid machineVmsIdentifier, Guid vmfsIdentifier, Guid[] hostIds, Guid resourcePoolId)
        {
            string job = null;
            Change(t =>
            {
                Machine vm = CreateVM(t, machineVM, PickVMServer(t, machineVmsIdentifier, serverGroupIdentifier, resourcePoolId), vmfsIdentifier);
                AssignHosts(t, vm, serverGroupIdentifier, hostIds);
                job = RecordJob(t, "CreateVirtualMachine", vm.Identifier, vm.Name);
            });
            return job;
        }

        /// <summary>
        /// Makes a VM with the machine profile given (its configuration recorded as the VM's machine profile, its disks its own in their slots, and its
        /// processor and memory parts), on the datastore of the VM server that its system disk names (the form's datastore, the disk's Location).
        /// </summary>
        public string CreateEmptyVirtualMachine(Machine vm, Guid vmsId, MachineProfile profile, int osCode)
        {
            string job = null;
            if (profile != null && profile.ComputerSystemProfile != null)
            {
                vm.Capacity = profile.ComputerSystemProfile.Cost;
            }
            Change(t =>
            {
                Machine vms = ReadVMServer(t, vmsId);
                StorageProfile systemDisk = profile == null ? null : (profile.StorageProfiles ?? new StorageProfile[0]).FirstOrDefault(d => d.Type == StorageType.SystemDisk);
                Guid datastoreId = systemDisk == null ? Guid.Empty : DatastoresOf(t, vms.Identifier).Where(d => d.Name == systemDisk.Location).Select(d => d.Identifier).FirstOrDefault();
                Machine created = CreateVM(t, vm, vms, datastoreId);
                if (profile != null)
                {
                    OwnDisks(t, created.Identifier, profile);
                    SetDeviceSlots(created, profile);
                    SetProfile<MachineProfile, Dao.MachineProfile>(t, created.Identifier, KeepParts(profile));
                    SetConfigurationParts(t, created, profile);
                }
                job = RecordJob(t, "CreateEmptyVirtualMachine", created.Identifier, created.Name);
            });
            return job;
        }

        /// <summary>Makes a VM from the template's default image on the VM server and datastore.</summary>
        public string CloneVirtualMachine(string machineName, Guid templateIdentifier, Guid vmsMachineIdentifier, Guid vmfsIdentifier)
        {
            string job = null;
            Change(t =>
            {
                Scenario template = ReadSoftware(t, templateIdentifier);
                // The VM is a copy of the template's VM: its cost and machine profile (CPUs, memory, disks, NICs).
                Machine source = template.MachineId == Guid.Empty ? null : t.GetDao<Dao.Machine>().Read(template.MachineId);
                Machine vm = CreateVM(t, new Machine { Name = machineName, Capacity = source == null ? 0 : source.Capacity }, ReadVMServer(t, vmsMachineIdentifier), vmfsIdentifier);
                CopyProfile(t, source, vm, vmfsIdentifier);
                if (template.ScenarioImageId != Guid.Empty)
                {
                    using (var command = new System.Data.SqlClient.SqlCommand("INSERT INTO TBL_ScenarioImageRelation (Identifier, MachineId, ScenarioImageId, LastUpdateDate) VALUES (@Identifier, @MachineId, @ImageId, @Now)", t.Connection, t.DbTransaction))
                    {
                        command.Parameters.AddWithValue("@Identifier", Guid.NewGuid());
                        command.Parameters.AddWithValue("@MachineId", vm.Identifier);
                        command.Parameters.AddWithValue("@ImageId", template.ScenarioImageId);
                        command.Parameters.AddWithValue("@Now", DateTime.Now);
                        command.ExecuteNonQuery();
                    }
                }
                job = RecordJob(t, "CloneVirtualMachine", vm.Identifier, vm.Name);
            });
            return job;
        }

        /// <summary>The VM is a copy of the source VM's machine profile (CPUs, memory, disks, NICs), its disks its own, on the datastore given (when one is; a raw disk stays on its LUN).</summary>
        private static void CopyProfile(Transaction t, Machine source, Machine vm, Guid datastoreId)
        {
            MachineProfile profile = source == null ? null : WithParts(t.GetDao<Dao.MachineProfile>().ReadByTargetId(source.Identifier));
            if (profile != null)
            {
                profile.Identifier = Guid.Empty;
                PutDisksOn(t, profile, datastoreId, false);
                OwnDisks(t, vm.Identifier, profile);
                SetProfile<MachineProfile, Dao.MachineProfile>(t, vm.Identifier, KeepParts(profile));
                SetConfigurationParts(t, vm, profile);
            }
        }

        /// <summary>Puts the profile's disks (its system disk alone when asked; not a raw disk, which stays on its LUN, nor a drive) on the datastore, when one is given.</summary>
        private static void PutDisksOn(Transaction t, MachineProfile profile, Guid datastoreId, bool systemDiskOnly)
        {
            DiskPartition datastore = datastoreId == Guid.Empty ? null : t.GetDao<Dao.DiskPartition>().Read(datastoreId);
            foreach (StorageProfile disk in (profile.StorageProfiles ?? new StorageProfile[0]).Where(d => datastore != null && d.Type != StorageType.OpticalDrive
                && (d.DiskType & DiskType.Raw) != DiskType.Raw && (!systemDiskOnly || d.Type == StorageType.SystemDisk)))
            {
                disk.Location = datastore.Name;
            }
        }

        /// <summary>Copies the source VM (its description, kind, cost and machine profile) as a new VM on the VM server and datastore.</summary>
        public string CopyVirtualMachine(Machine copyMahine, Guid sourceMachineId, Guid vmsMachineId, Guid datastoreId)
        {
            string job = null;
            Change(t =>
            {
                Machine source = ReadVM(t, sourceMachineId);
                copyMahine.Description = copyMahine.Description ?? source.Description;
                copyMahine.Capacity = source.Capacity;
                Machine vm = CreateVM(t, copyMahine, ReadVMServer(t, vmsMachineId), datastoreId);
                CopyProfile(t, source, vm, datastoreId);
                job = RecordJob(t, "CopyVirtualMachine", vm.Identifier, vm.Name);
            });
            return job;
        }

        public string DeleteVirtualMachine(Guid[] machineIdentifierList, bool deleteDisk)
        {
            string job = null;
            Change(t =>
            {
                List<Machine> vms = (machineIdentifierList ?? new Guid[0]).Select(id => ReadVM(t, id)).ToList();
                vms.ForEach(vm => DeleteVM(t, vm));
                job = RecordJob(t, "DeleteVirtualMachine", vms.Count == 1 ? vms[0].Identifier : Guid.Empty, string.Join(",", vms.Select(v => v.Name).ToArray()));
            });
            return job;
        }

        /// <summary>Deletes the VMs that the hosts run, with those hosts (as 027's deletehost and the portal's delete leave the hosts that run none to DeleteServerDefinition): those named (of the group, when one is given), else every host of the group.</summary>
        public string DeleteRunningVirtualMachines(Guid groupId, Guid[] hostIdList, bool deleteDisk)
        {
            string job = null;
            Change(t =>
            {
                ServerGroup group = groupId == Guid.Empty ? null : ReadGroup(t, groupId);
                List<ServerDefinition> hosts = hostIdList != null && hostIdList.Length > 0 ? hostIdList.Select(id => ReadHost(t, id)).ToList()
                    : group == null ? new List<ServerDefinition>() : t.GetDao<Dao.ServerDefinition>().Enumerate(group).ToList();
                if (group != null && hosts.Any(h => h.OwnerGroupId != group.Identifier))
                {
                    throw NotFound("Host of the group", string.Join(",", hosts.Where(h => h.OwnerGroupId != group.Identifier).Select(h => h.HostName).ToArray()));
                }
                foreach (ServerDefinition host in hosts.Where(h => h.MachineId != Guid.Empty))
                {
                    Machine vm = t.GetDao<Dao.Machine>().Read(host.MachineId);
                    if (vm != null && (vm.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine)
                    {
                        DeleteVM(t, vm);
                        DeleteHostDefinition(t, host);
                    }
                }
                job = RecordJob(t, "DeleteRunningVirtualMachines", group == null ? Guid.Empty : group.Identifier, string.Join(",", hosts.Select(h => h.HostName).ToArray()));
            });
            return job;
        }

        /// <summary>Moves (migrates, fails over) the VMs from the source VM server to the destination, onto the datastore given with their disks.</summary>
        public string MoveVirtualMachine(Guid sourceVMServerIdentifier, Guid destinationVMServerIdentifier, Guid[] machineIdentifierList, Guid vmfsIdentifier,
            bool isMigrate, bool isMove, bool isFailover, bool autoPowerOn, bool isMigrateWithSuspend, bool isMoveWithShutdown, bool isMoveOnlySystemDisk, bool ignorePlacementRule)
        {
            string job = null;
            Change(t =>
            {
                Machine destination = ReadVMServer(t, destinationVMServerIdentifier);
                if (vmfsIdentifier != Guid.Empty && !DatastoresOf(t, destination.Identifier).Any(d => d.Identifier == vmfsIdentifier))
                {
                    throw NotFound("Datastore", vmfsIdentifier);
                }
                foreach (Guid id in machineIdentifierList ?? new Guid[0])
                {
                    Machine vm = ReadVM(t, id);
                    Machine source = VMServerOfVM(t, vm.Identifier);
                    if (sourceVMServerIdentifier != Guid.Empty && (source == null || source.Identifier != sourceVMServerIdentifier))
                    {
                        throw NotFound("VM of the source VM server", id);
                    }
                    PlaceVM(t, vm, destination, vmfsIdentifier);
                    MachineProfile profile = vmfsIdentifier == Guid.Empty ? null : WithParts(t.GetDao<Dao.MachineProfile>().ReadByTargetId(vm.Identifier));
                    if (profile != null)
                    {
                        PutDisksOn(t, profile, vmfsIdentifier, isMoveOnlySystemDisk);
                        SetProfile<MachineProfile, Dao.MachineProfile>(t, vm.Identifier, KeepParts(profile));
                    }
                    if (autoPowerOn)
                    {
                        vm.PowerStatus = PowerStatus.On;
                        t.GetDao<Dao.Machine>().Update(vm);
                    }
                }
                job = RecordJob(t, isFailover ? "Failover" : isMigrate ? "Migrate" : "Move", destination.Identifier, destination.Name);
            });
            return job;
        }

        /// <summary>
        /// Moves every VM of the source VM server (the running ones unless moveAll) to the
        /// destination, or, when none is named, to another VM server of its datacenter.
        /// </summary>
        public string FailoverVMServer(Guid sourceVMServerIdentifier, Guid destinationVMServerIdentifier, bool doMigration, bool doMove, bool doFailover,
            bool moveAll, bool isMigrateWithSuspend, bool isMoveWithShutdown, bool rebootRequest)
        {
            Guid destination = destinationVMServerIdentifier;
            Guid[] vms = Read(t =>
            {
                ReadVMServer(t, sourceVMServerIdentifier);
                if (destination == Guid.Empty)
                {
                    destination = RelatedIds(t, "PhysicalGroup", sourceVMServerIdentifier)
                        .SelectMany(dc => Ids(t, "SELECT TargetId FROM TBL_PhysicalGroupRelation WHERE PhysicalGroupId = @Id", dc))
                        .Where(id => id != sourceVMServerIdentifier).Select(id => t.GetDao<Dao.Machine>().Read(id))
                        .Where(m => m != null && (m.Type & MachineType.VMServer) == MachineType.VMServer).Select(m => m.Identifier).FirstOrDefault();
                }
                return VMsOf(t, sourceVMServerIdentifier).Where(vm => moveAll || vm.PowerStatus == PowerStatus.On).Select(vm => vm.Identifier).ToArray();
            });
            if (destination == Guid.Empty)
            {
                string message = "No VM server to move the VMs to.";
                throw new FaultException<ArgumentException>(new ArgumentException(message), message);
            }
            return MoveVirtualMachine(sourceVMServerIdentifier, destination, vms, Guid.Empty, doMigration, doMove, doFailover, false, isMigrateWithSuspend, isMoveWithShutdown, false, true);
        }

        /// <summary>
        /// Exports the VM: the stand-in reaches no VM server and copies no disk, so into the folder of this machine (ssc's and
        /// the web connector's, which hand no transfer ticket) it writes the VM's description as ConvertToMachineProfileFromFile
        /// reads it back, an OVF descriptor, alone or in an OVA archive; the job records the export.
        /// </summary>
        public string ExportVirtualMachine(Guid machineId, FileExtensionType type, string folderFullPath, string fileDownloadTicket)
        {
            string job = null;
            Change(t =>
            {
                Machine vm = ReadVM(t, machineId);
                if (fileDownloadTicket == null && (type == FileExtensionType.Ovf || type == FileExtensionType.Ova))
                {
                    byte[] ovf = OvfOf(t, vm);
                    System.IO.File.WriteAllBytes(System.IO.Path.Combine(folderFullPath, vm.Name + (type == FileExtensionType.Ovf ? ".ovf" : ".ova")),
                        type == FileExtensionType.Ovf ? ovf : Tar(vm.Name + ".ovf", ovf));
                }
                job = RecordJob(t, "ExportVirtualMachine", vm.Identifier, folderFullPath);
            });
            return job;
        }

        /// <summary>The VM's OVF descriptor: its name, and its processor, memory (MB) and disk (MB) parts as the virtual hardware's items.</summary>
        private static byte[] OvfOf(Transaction t, Machine vm)
        {
            XNamespace ovf = "http://schemas.dmtf.org/ovf/envelope/1", rasd = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ResourceAllocationSettingData";
            int cpus = t.GetDao<Dao.Parts>().Enumerate(vm, PartsType.Processor).Sum(p => p.Quantity), memory = t.GetDao<Dao.Parts>().Enumerate(vm, PartsType.Memory).Sum(p => p.Spec);
            List<DiskPartition> disks = DisksOf(t, vm.Identifier);
            Func<string, string, object, XElement> item = (type, name, more) => new XElement(ovf + "Item", new XElement(rasd + "ElementName", name), more, new XElement(rasd + "ResourceType", type));
            XElement hardware = new XElement(ovf + "VirtualHardwareSection",
                cpus > 0 ? item("3", "CPU", new XElement(rasd + "VirtualQuantity", cpus)) : null,
                memory > 0 ? item("4", "Memory", new XElement(rasd + "VirtualQuantity", memory)) : null,
                disks.Select((d, i) => item("17", d.Name ?? "Hard disk " + (i + 1), new XElement(rasd + "HostResource", "ovf:/disk/disk" + i))));
            XDocument document = new XDocument(new XElement(ovf + "Envelope", new XAttribute(XNamespace.Xmlns + "ovf", ovf), new XAttribute(XNamespace.Xmlns + "rasd", rasd),
                new XElement(ovf + "DiskSection", disks.Select((d, i) => new XElement(ovf + "Disk", new XAttribute(ovf + "diskId", "disk" + i), new XAttribute(ovf + "capacity", d.Size),
                    new XAttribute(ovf + "capacityAllocationUnits", "byte * 2^20")))),
                new XElement(ovf + "VirtualSystem", new XAttribute(ovf + "id", vm.Name), new XElement(ovf + "Name", vm.Name), hardware)));
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                document.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>A tar archive (an OVA) of the one file.</summary>
        private static byte[] Tar(string name, byte[] contents)
        {
            byte[] archive = new byte[512 + (contents.Length + 511) / 512 * 512 + 1024];
            System.Text.Encoding ascii = System.Text.Encoding.ASCII;
            ascii.GetBytes(name, 0, Math.Min(name.Length, 99), archive, 0);
            string fields = "0000644\0" + "0000000\0" + "0000000\0" + Convert.ToString(contents.Length, 8).PadLeft(11, '0') + "\0"
                + Convert.ToString(DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 8).PadLeft(11, '0') + "\0" + "        " + "0";
            ascii.GetBytes(fields, 0, fields.Length, archive, 100);
            ascii.GetBytes("ustar\0" + "00", 0, 8, archive, 257);
            ascii.GetBytes(Convert.ToString(archive.Take(512).Sum(b => b), 8).PadLeft(6, '0') + "\0 ", 0, 8, archive, 148);
            contents.CopyTo(archive, 512);
            return archive;
        }

        public string ImportVirtualMachine(Machine vm, Guid vmServerMachineId, DirectoryContents dirContents, FileContents[] fileContents,
            FileExtensionType type, MachineProfile machineProfile, string fileUploadTicket)
        {
            // Its cost (the profile's) is its machine's capacity, where the readers of a VM's cost find it.
            if (machineProfile != null && machineProfile.ComputerSystemProfile != null)
            {
                vm.Capacity = machineProfile.ComputerSystemProfile.Cost;
            }
            return Import(vm, Guid.Empty, vmServerMachineId, Guid.Empty, null, Guid.Empty, dirContents, fileContents, type, machineProfile);
        }

        public string ImportVirtualMachineToGroup(Machine vm, Guid serverGroupId, Guid vmServerMachineId, Guid datastoreId, Guid[] serverDefinitionIds,
            Guid resourcePoolId, DirectoryContents dirContents, FileContents[] fileContents, FileExtensionType type, string fileUploadTicket)
        {
            return Import(vm, serverGroupId, vmServerMachineId, datastoreId, serverDefinitionIds, resourcePoolId, dirContents, fileContents, type, null);
        }

        /// <summary>Imports the VM with the machine profile given (its descriptor's as the console's user set it: CPUs, memory, disks added), else its descriptor's.</summary>
        private string Import(Machine vm, Guid serverGroupId, Guid vmServerMachineId, Guid datastoreId, Guid[] serverDefinitionIds,
            Guid resourcePoolId, DirectoryContents dirContents, FileContents[] fileContents, FileExtensionType type, MachineProfile given)
        {
            string job = null;
            Change(t =>
            {
                Machine created = CreateVM(t, vm, PickVMServer(t, vmServerMachineId, serverGroupId, resourcePoolId), datastoreId);
                if (type == FileExtensionType.Ovf || type == FileExtensionType.Ova)
                {
                    // The VM has the hardware its descriptor defines (the files handed, or those of the folder named).
                    IEnumerable<FileContents> files = (fileContents ?? new FileContents[0]).Concat(dirContents == null || dirContents.RelativeFilePathList == null ? new FileContents[0]
                        : dirContents.RelativeFilePathList.Select(f => new FileContents { FileName = f, Contents = System.IO.File.ReadAllBytes(System.IO.Path.Combine(dirContents.BaseFullPath, f)) }));
                    MachineProfile profile = given ?? ConvertToMachineProfileFromFile(files.ToArray(), type);
                    // The VM goes by the name it is imported under, with a disk partition of its own for each disk.
                    profile.ComputerSystemProfile.Name = created.Name;
                    profile.ComputerSystemProfile.Cost = created.Capacity;
                    foreach (StorageProfile disk in profile.StorageProfiles ?? new StorageProfile[0])
                    {
                        OwnDisk(t, created.Identifier, disk);
                    }
                    SetDeviceSlots(created, profile);
                    SetProfile<MachineProfile, Dao.MachineProfile>(t, created.Identifier, KeepParts(profile));
                    SetConfigurationParts(t, created, profile);
                }
                AssignHosts(t, created, serverGroupId, serverDefinitionIds);
                job = RecordJob(t, "ImportVirtualMachine", created.Identifier, created.Name);
            });
            return job;
        }

        /// <summary>Restores the machines from their images: the job, recorded per machine that exists.</summary>
        public string RestoreMachineWithImage(Guid[] machineIds, Dictionary<string, int> info, Dictionary<string, string> restoreInfo)
        {
            string job = null;
            Change(t =>
            {
                List<Machine> machines = (machineIds ?? new Guid[0]).Select(id => ReadMachine(t, id)).ToList();
                job = RecordJob(t, "RestoreMachine", machines.Count == 1 ? machines[0].Identifier : Guid.Empty, string.Join(",", machines.Select(m => m.Name).ToArray()));
            });
            return job;
        }

        /// <summary>Adds the VM server (its manager, of the given type) to the datacenter: its machine is made, related to the datacenter, and the manager installed on it.</summary>
        public string AddVMServer(Manager vmsManager, Guid dataCenterIdentifier)
        {
            string job = null;
            Change(t =>
            {
                PhysicalGroup datacenter = t.GetDao<Dao.PhysicalGroup>().Read(dataCenterIdentifier);
                if (datacenter == null)
                {
                    throw NotFound("Datacenter", dataCenterIdentifier);
                }
                string name = string.IsNullOrEmpty(vmsManager.HostName) ? Convert.ToString(vmsManager.IpAddress) : vmsManager.HostName;
                if (t.GetDao<Dao.Manager>().Enumerate().Any(m => VMServerManagerTypes.Contains(m.Type) && string.Equals(m.HostName, vmsManager.HostName, StringComparison.OrdinalIgnoreCase)))
                {
                    string message = "The VM server is already added: " + name;
                    throw new FaultException<ArgumentException>(new ArgumentException(message), message);
                }
                Manager virtualManager = VirtualManagerOf(t, datacenter.Identifier);
                MachineType kind = virtualManager == null ? MachineType.None
                    : virtualManager.Type == ManagerType.HyperVManager || virtualManager.Type == ManagerType.HyperVCluster ? MachineType.HyperV
                    : virtualManager.Type == ManagerType.XenManager ? MachineType.Xen : virtualManager.Type == ManagerType.KvmManager ? MachineType.Kvm : MachineType.VMware;
                Machine vms = new Machine { Name = name, Type = MachineType.VMServer | kind, ManagedStatus = ManagedStatus.Managed, Uuid = Guid.NewGuid() };
                t.GetDao<Dao.Machine>().Create(vms);
                SetRelation(t, "PhysicalGroup", datacenter.Identifier, vms.Identifier, true);
                if (vmsManager.Type == ManagerType.Unknown)
                {
                    vmsManager.Type = kind == MachineType.HyperV ? ManagerType.HyperVHost : kind == MachineType.Xen ? ManagerType.XenHost : kind == MachineType.Kvm ? ManagerType.KvmHost : ManagerType.Esx;
                }
                vmsManager.InstalledMachineId = vms.Identifier;
                vmsManager.Identifier = Guid.Empty;
                t.GetDao<Dao.Manager>().Create(vmsManager);
                job = RecordJob(t, "AddVMServer", vms.Identifier, name);
            });
            return job;
        }

        /// <summary>Removes the VM servers: their managers, datacenter relations and the VMs' relations to them, and their machines when no host runs them.</summary>
        public string DeleteVMServers(Guid[] vmsMachineIdentifierList)
        {
            string job = null;
            Change(t =>
            {
                foreach (Guid id in vmsMachineIdentifierList ?? new Guid[0])
                {
                    Machine vms = ReadVMServer(t, id);
                    Manager manager = VMServerManager(t, vms.Identifier);
                    if (manager != null)
                    {
                        Execute(t, "DELETE FROM TBL_ManagerRelation WHERE ManagerId = @Id", manager.Identifier);
                        t.GetDao<Dao.Manager>().Delete(manager.Identifier);
                    }
                    Execute(t, "DELETE FROM TBL_PhysicalGroupRelation WHERE TargetId = @Id", vms.Identifier);
                    if (t.GetDao<Dao.ServerDefinition>().Read(vms) == null)
                    {
                        Execute(t, "DELETE FROM TBL_DiskPartitionRelation WHERE TargetId = @Id", vms.Identifier);
                        t.GetDao<Dao.Machine>().Delete(vms);
                    }
                    job = RecordJob(t, "DeleteVMServer", vms.Identifier, vms.Name);
                }
            });
            return job;
        }

        /// <summary>Moves the VM servers from the source datacenter to the destination.</summary>
        public string MoveVMServers(Guid[] vmsMachineIdentifierList, Guid sourceDataCenterIdentifier, Guid destinationDataCenterIdentifier)
        {
            string job = null;
            Change(t =>
            {
                if (t.GetDao<Dao.PhysicalGroup>().Read(destinationDataCenterIdentifier) == null)
                {
                    throw NotFound("Datacenter", destinationDataCenterIdentifier);
                }
                foreach (Guid id in vmsMachineIdentifierList ?? new Guid[0])
                {
                    Machine vms = ReadVMServer(t, id);
                    if (!RelatedIds(t, "PhysicalGroup", vms.Identifier).Contains(sourceDataCenterIdentifier))
                    {
                        throw NotFound("VM server of the datacenter", id);
                    }
                    SetRelation(t, "PhysicalGroup", sourceDataCenterIdentifier, vms.Identifier, false);
                    SetRelation(t, "PhysicalGroup", destinationDataCenterIdentifier, vms.Identifier, true);
                }
                job = RecordJob(t, "MoveVMServer", destinationDataCenterIdentifier, null);
            });
            return job;
        }

        /// <summary>Connects the VM servers again: their managers are recorded connected.</summary>
        public string ConnectVirtualMachineServer(Guid[] vmsMachineIds)
        {
            string job = null;
            Change(t =>
            {
                foreach (Guid id in vmsMachineIds ?? new Guid[0])
                {
                    Machine vms = ReadVMServer(t, id);
                    Manager manager = VMServerManager(t, vms.Identifier);
                    if (manager == null)
                    {
                        throw NotFound("Manager of the VM server", id);
                    }
                    manager.ConnectionStatus = ConnectionStatus.Connected;
                    t.GetDao<Dao.Manager>().Update(manager, false);
                    job = RecordJob(t, "ConnectVMServer", vms.Identifier, vms.Name);
                }
            });
            return job;
        }
    }
}
