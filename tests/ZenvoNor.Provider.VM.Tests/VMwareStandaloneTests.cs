/*
 * Tests the VMware provider's operations on VMs of standalone hosts built by StandaloneHosts,
 * where each named VM starts powered on on host 0 and most operations aim at host 1. Migrate and
 * move are checked for where the VM ends up, its power state and the host it is recorded on.
 * Failover is driven by marking host 0's manager down in the configuration DB and setting its
 * DownUntil. Reconstruct, modify and network configuration are checked against the host objects'
 * properties and against the structure read back from the configuration DB. Most refusal tests
 * also assert that the VM and its record stay where they were, so a refused operation must leave
 * no half-done change behind.
 */
using System;
using System.Linq;
using VimApi;
using Xunit;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;

namespace ZenvoNor.Provider.VM.Tests
{
    /// <summary>
    /// The VMware provider's jobs on the VMs of standalone ESX hosts, each reached through its own
    /// service: moves between hosts over their shared datastore, failover and rebuild.
    /// </summary>
    [Collection("pvminf")]
    public class VMwareStandaloneTests : IDisposable
    {
        public void Dispose() { VCenter.DeleteMade(); }

        /// <summary>
        /// Failures land in the returned op's Exception property, and the tests assert its type
        /// instead of catching anything.
        /// </summary>
        private static OperationBase Run(IOperation operation)
        {
            var op = (OperationBase)operation;
            op.Invoke();
            return op;
        }

        [Fact]
        public void MigrateVMSuspendsTheVMRegistersItOnTheOtherHostStartsItAndRecordsItThere()
        {
            var hosts = new StandaloneHosts("vm-1");

            // The final true allows the provider to suspend the running VM before moving it to
            // host 1.
            OperationBase op = Run(new VMwareProvider().MigrateVM(hosts.Manager, hosts.Machine("vm-1"), hosts.VMServerManager(1), hosts.VMServer(1), true));

            Assert.Null(op.Exception);
            Assert.Null(hosts.VM(0, "vm-1"));
            VimObject moved = hosts.VM(1, "vm-1");
            Assert.Equal(VirtualMachinePowerState.poweredOn, moved.Properties["runtime.powerState"]);
            // The VM is registered from the same vmx path on the shared datastore, and its
            // extraConfig gains a value equal to host 1's recorded server Uuid.
            Assert.Equal("[shared1] vm-1/vm-1.vmx", moved.Properties["config.files.vmPathName"]);
            Assert.Contains((OptionValue[])moved.Properties["config.extraConfig"], v => (string)v.value == hosts.VMServer(1).Uuid.ToString());
            Assert.True(hosts.RecordedOn(1, "vm-1"));
            Assert.Equal(PowerStatus.On, hosts.Machine("vm-1").PowerStatus);
        }

        [Fact]
        public void MigrateVMRefusesARunningVMWithoutSuspendAndAHostThatDoesNotMountItsDatastore()
        {
            var hosts = new StandaloneHosts("vm-1");
            var provider = new VMwareProvider();

            // Without permission to suspend, the running VM is refused with InvalidVMException.
            OperationBase op = Run(provider.MigrateVM(hosts.Manager, hosts.Machine("vm-1"), hosts.VMServerManager(1), hosts.VMServer(1), false));
            Assert.IsType<InvalidVMException>(op.Exception);

            // Emptying host 1's datastore list means it no longer mounts the VM's datastore, and
            // that is refused with OperationException.
            hosts.Hosts[1].Objects["ha-host"].Properties["datastore"] = new ManagedObjectReference[0];
            op = Run(provider.MigrateVM(hosts.Manager, hosts.Machine("vm-1"), hosts.VMServerManager(1), hosts.VMServer(1), true));
            Assert.IsType<OperationException>(op.Exception);

            // Both refusals leave the VM running on host 0 and recorded there.
            Assert.Equal(VirtualMachinePowerState.poweredOn, hosts.VM(0, "vm-1").Properties["runtime.powerState"]);
            Assert.Null(hosts.VM(1, "vm-1"));
            Assert.True(hosts.RecordedOn(0, "vm-1"));
        }

        [Fact]
        public void MoveVMShutsTheVMDownAndMovesItToTheOtherHost()
        {
            var hosts = new StandaloneHosts("vm-1");

            // No target partition is given, and the first true allows shutting the VM down. After
            // the move it is off on host 1 and recorded as off.
            OperationBase op = Run(new VMwareProvider().MoveVM(hosts.Manager, hosts.Machine("vm-1"), hosts.VMServerManager(1), hosts.VMServer(1), null, true, false));

            Assert.Null(op.Exception);
            Assert.Null(hosts.VM(0, "vm-1"));
            Assert.Equal(VirtualMachinePowerState.poweredOff, hosts.VM(1, "vm-1").Properties["runtime.powerState"]);
            Assert.True(hosts.RecordedOn(1, "vm-1"));
            Assert.Equal(PowerStatus.Off, hosts.Machine("vm-1").PowerStatus);
        }

        [Fact]
        public void MoveVMRefusesARunningVMWithoutShutdownAndAnotherDatastore()
        {
            var hosts = new StandaloneHosts("vm-1");
            var provider = new VMwareProvider();

            // The running VM may not be shut down here, so it is refused with InvalidVMException.
            OperationBase op = Run(provider.MoveVM(hosts.Manager, hosts.Machine("vm-1"), hosts.VMServerManager(1), hosts.VMServer(1), null, false, false));
            Assert.IsType<InvalidVMException>(op.Exception);

            // A partition other than the shared one is refused, because it is another datastore.
            op = Run(provider.MoveVM(hosts.Manager, hosts.Machine("vm-1"), hosts.VMServerManager(1), hosts.VMServer(1), new DiskPartition { Name = "local9" }, true, false));
            Assert.IsType<OperationException>(op.Exception);

            Assert.Equal(VirtualMachinePowerState.poweredOn, hosts.VM(0, "vm-1").Properties["runtime.powerState"]);
            Assert.True(hosts.RecordedOn(0, "vm-1"));
        }

        [Fact]
        public void FailoverVMRegistersTheVMOfAHostThatWentDownOnAnotherAndRecordsItThere()
        {
            var hosts = new StandaloneHosts("vm-1");
            // ConnectionStatus Down is persisted for host 0's manager through UpdateManager, and
            // DownUntil is set ten minutes ahead. The refusal test below shows that recording the
            // host down alone is not enough.
            Manager source = hosts.VMServerManager(0);
            source.ConnectionStatus = ConnectionStatus.Down;
            CmdbUtility.UpdateManager(source, false);
            hosts.Hosts[0].DownUntil = DateTime.Now.AddMinutes(10);

            OperationBase op = Run(new VMwareProvider().FailoverVM(hosts.Manager, hosts.Machine("vm-1"), hosts.VMServerManager(1), hosts.VMServer(1)));

            Assert.Null(op.Exception);
            VimObject registered = hosts.VM(1, "vm-1");
            // The VM is registered on host 1 under the recorded machine's Uuid, and its
            // extraConfig names host 1's server Uuid.
            Assert.Equal(hosts.Machine("vm-1").Uuid.ToString(), registered.Properties["config.uuid"]);
            Assert.Contains((OptionValue[])registered.Properties["config.extraConfig"], v => (string)v.value == hosts.VMServer(1).Uuid.ToString());
            Assert.True(hosts.RecordedOn(1, "vm-1"));
        }

        [Fact]
        public void FailoverVMRefusesWhileTheSourceHostIsNotRecordedDownOrStillAnswers()
        {
            var hosts = new StandaloneHosts("vm-1");
            var provider = new VMwareProvider();

            // Host 0 is not recorded down yet, so the provider refuses with OperationException.
            OperationBase op = Run(provider.FailoverVM(hosts.Manager, hosts.Machine("vm-1"), hosts.VMServerManager(1), hosts.VMServer(1)));
            Assert.IsType<OperationException>(op.Exception);

            Manager source = hosts.VMServerManager(0);
            // Recorded down but without DownUntil, the host still answers, and the provider
            // refuses with InvalidVMServerException instead. In neither case does anything reach
            // host 1.
            source.ConnectionStatus = ConnectionStatus.Down;
            CmdbUtility.UpdateManager(source, false);
            op = Run(provider.FailoverVM(hosts.Manager, hosts.Machine("vm-1"), hosts.VMServerManager(1), hosts.VMServer(1)));
            Assert.IsType<InvalidVMServerException>(op.Exception);

            Assert.Null(hosts.VM(1, "vm-1"));
            Assert.True(hosts.RecordedOn(0, "vm-1"));
        }

        [Fact]
        public void ReconstructVMPutsTheVMOnTheReplicasDisksThroughItsHostAndRefusesAnOldHost()
        {
            // Both VMs share host 0, and each gets a single disk on ds-shared with no controller.
            var hosts = new StandaloneHosts("vm-1", "replica-1");
            foreach (string name in new[] { "vm-1", "replica-1" })
            {
                hosts.VM(0, name).Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
                hosts.VM(0, name).Properties["config.hardware.device"] = new VirtualDevice[]
                {
                    new VirtualDisk { key = 2000, capacityInKB = 1024, backing = new VirtualDiskFlatVer2BackingInfo { fileName = "[shared1] " + name + "/" + name + ".vmdk", datastore = VCenter.Ref("Datastore", "ds-shared") } },
                };
            }
            var provider = new VMwareProvider();

            // vm-1 is rebuilt from replica-1 through host 0's server manager. Success shows as
            // vm-1's disk becoming a child whose parent is replica-1's disk file.
            OperationBase op = Run(provider.ReconstructVM(hosts.Manager, hosts.VMServerManager(0), hosts.Machine("vm-1"), hosts.Machine("replica-1"), null, null, new Scenario { Name = "tpl" }));

            Assert.Null(op.Exception);
            var backing = (VirtualDiskFlatVer2BackingInfo)((VirtualDevice[])hosts.VM(0, "vm-1").Properties["config.hardware.device"]).OfType<VirtualDisk>().Single().backing;
            Assert.Equal("[shared1] replica-1/replica-1.vmdk", backing.parent.fileName);

            // Setting the host's AboutInfo to version "3.5.0" with apiType HostAgent makes it the
            // old host the test name refers to, and the same call is then refused.
            hosts.Hosts[0].About = new AboutInfo { version = "3.5.0", apiType = "HostAgent" };
            op = Run(provider.ReconstructVM(hosts.Manager, hosts.VMServerManager(0), hosts.Machine("vm-1"), hosts.Machine("replica-1"), null, null, new Scenario { Name = "tpl" }));
            Assert.IsType<OperationException>(op.Exception);
        }

        [Fact]
        public void ModifyVMChangesItsCpusAndMemoryThroughItsHostAndRecordsThemAndRefusesANicAddedToAPoweredOffVM()
        {
            var hosts = new StandaloneHosts("vm-1");
            // Created before the try so that the finally block can delete it by Identifier. It is
            // a NIC at index 1 that the recorded profile asks to add.
            var recorded = new MachineProfile { NetworkProfiles = new[] { new NetworkProfile { IndexId = 1, Name = "VM Network", Request = ProfileRequest.Add } } };
            try
            {
                // One NIC, with CPU and memory hot add enabled on the running VM, so the CPU and
                // memory change can be applied without powering it off.
                hosts.VM(0, "vm-1").Properties["config.hardware.device"] = new VirtualDevice[] { new VirtualE1000 { key = 4000, macAddress = "00:50:56:00:00:01" } };
                hosts.VM(0, "vm-1").Properties["config.cpuHotAddEnabled"] = hosts.VM(0, "vm-1").Properties["config.memoryHotAddEnabled"] = true;
                var provider = new VMwareProvider();
                var profile = new MachineProfile
                {
                    CpuProfile = new ResourceAllocationBase { VirtualQuantity = 2 }, MemoryProfile = new ResourceAllocationBase { VirtualQuantity = 4096 }, NetworkProfiles = new NetworkProfile[0],
                };

                // Asks for two CPUs and 4096 MB with an empty NIC list. The result is checked both
                // on the VM's summary and in the recorded parts.
                OperationBase op = Run(provider.ModifyVM(hosts.Manager, hosts.Machine("vm-1"), profile));

                Assert.Null(op.Exception);
                var config = (VirtualMachineConfigSummary)hosts.VM(0, "vm-1").Properties["summary.config"];
                Assert.Equal(new[] { 2, 4096 }, new[] { config.numCpu, config.memorySizeMB });
                // Walks the configuration DB's structure down to vm-1's recorded parts. The
                // processor part holds the count in Quantity, and the memory part holds the size
                // in Spec.
                var parts = CmdbUtility.ReadStructure(hosts.Manager).DatacenterCollection.Single().VMServerMachineCollection.SelectMany(h => h.VMServerManager.VMCollection)
                    .Single(vm => vm.Model.Name == "vm-1").PartsGroup.PartsCollection.Select(p => p.Model).ToList();
                Assert.Equal(2, parts.Single(p => p.Type == PartsType.Processor).Quantity);
                Assert.Equal(4096, parts.Single(p => p.Type == PartsType.Memory).Spec);

                // A NIC asked for with Request NEW on a powered-off VM is refused, and the VM
                // keeps its single NIC.
                hosts.VM(0, "vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
                op = Run(provider.ModifyVM(hosts.Manager, hosts.Machine("vm-1"), new MachineProfile { NetworkProfiles = new[] { new NetworkProfile { Name = "VM Network", Request = ProfileRequest.NEW } } }));
                Assert.IsType<OperationException>(op.Exception);
                Assert.Single(((VirtualDevice[])hosts.VM(0, "vm-1").Properties["config.hardware.device"]).OfType<VirtualEthernetCard>());

                // A NIC that the VM's recorded profile adds, handed as the configuration DB holds it (as the example's modifyvm does), is added.
                hosts.VM(0, "vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOn;
                // The profile is created, then its TargetId is set to vm-1's Identifier by SQL
                // inside the same transaction, so both land in one commit. It is then read back in
                // a new transaction, so ModifyVM gets the network profiles exactly as they are
                // stored.
                using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    transaction.GetDao<ConfigurationManagement.Dao.MachineProfile>().Create(recorded);
                    using (var command = new System.Data.SqlClient.SqlCommand("UPDATE TBL_MachineProfile SET TargetId = @Target WHERE Identifier = @Id", transaction.Connection, transaction.DbTransaction))
                    {
                        command.Parameters.AddWithValue("@Target", hosts.Machine("vm-1").Identifier);
                        command.Parameters.AddWithValue("@Id", recorded.Identifier);
                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
                using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    profile = new MachineProfile { NetworkProfiles = transaction.GetDao<ConfigurationManagement.Dao.MachineProfile>().GetMachineProfile(hosts.Machine("vm-1")).NetworkProfiles };
                }
                // Handed over while the VM is powered on, the recorded Add request succeeds and
                // the VM ends with two NICs.
                Assert.Null(Run(provider.ModifyVM(hosts.Manager, hosts.Machine("vm-1"), profile)).Exception);
                Assert.Equal(2, ((VirtualDevice[])hosts.VM(0, "vm-1").Properties["config.hardware.device"]).OfType<VirtualEthernetCard>().Count());
            }
            finally
            {
                // Deletes the recorded profile whether the asserts passed or not, so that it does
                // not outlive the test in the configuration DB.
                using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    transaction.GetDao<ConfigurationManagement.Dao.MachineProfile>().Delete(recorded.Identifier);
                    transaction.Commit();
                }
            }
        }

        [Fact]
        public void ConfigureNetworkMakesTheSwitchOnAFreeNicWithAPortGroupOfEachProfileAndRecordsIt()
        {
            // No VMs are needed, because only host 1's network is changed.
            var hosts = new StandaloneHosts();
            var profiles = new[] { new NetworkProfile { Name = "VM Network" }, new NetworkProfile { Name = "Backup" } };

            // Host 1 should get a new vSwitch1 under the DC1 group, with a port group for each
            // profile.
            OperationBase op = Run(new VMwareProvider().ConfigureNetwork(hosts.Manager, hosts.VMServerManager(1), hosts.VMServer(1), new NetworkDevice { Name = "vSwitch1" }, new PhysicalGroup { Name = "DC1" }, profiles));

            Assert.Null(op.Exception);
            var network = (HostNetworkInfo)hosts.Hosts[1].Objects["ha-host"].Properties["config.network"];
            HostVirtualSwitch added = network.vswitch.Single(s => s.name == "vSwitch1");
            // The new switch takes vmnic1, the physical NIC that host 1 has free. The port group
            // asserts compare in order: the "VM Network" group stays first on vSwitch0, and only
            // "Backup" is appended on vSwitch1.
            Assert.Equal(new[] { "key-vim.host.PhysicalNic-vmnic1" }, added.pnic);
            Assert.Equal(new[] { "vSwitch0", "vSwitch1" }, network.portgroup.Select(p => p.spec.vswitchName));
            Assert.Equal(new[] { "VM Network", "Backup" }, network.portgroup.Select(p => p.spec.name));
            // The new switch is also recorded under host 1's manager in the configuration DB.
            Assert.Contains(CmdbUtility.ReadStructure(hosts.Manager).DatacenterCollection.Single().VMServerMachineCollection
                .Single(h => h.Model.Name == hosts.HostName(1)).VMServerManager.VirtualSwitchCollection, s => s.Model.Name == "vSwitch1");
        }

        [Fact]
        public void ConfigureNetworkKeepsASwitchTheHostHasAndRefusesAHostThatIsNotConnected()
        {
            var hosts = new StandaloneHosts();
            var provider = new VMwareProvider();

            // vSwitch0 already exists, so no switch is added and the "Backup" group goes onto
            // vSwitch0.
            OperationBase op = Run(provider.ConfigureNetwork(hosts.Manager, hosts.VMServerManager(1), hosts.VMServer(1), new NetworkDevice { Name = "vSwitch0" }, null, new[] { new NetworkProfile { Name = "Backup" } }));
            Assert.Null(op.Exception);
            var network = (HostNetworkInfo)hosts.Hosts[1].Objects["ha-host"].Properties["config.network"];
            Assert.Single(network.vswitch);
            Assert.Equal("vSwitch0", network.portgroup.Single(p => p.spec.name == "Backup").spec.vswitchName);

            // With host 1 marked notResponding, even a request without profiles is refused with
            // InvalidVMServerException, and no switch is added.
            hosts.Hosts[1].Objects["ha-host"].Properties["runtime.connectionState"] = HostSystemConnectionState.notResponding;
            op = Run(provider.ConfigureNetwork(hosts.Manager, hosts.VMServerManager(1), hosts.VMServer(1), new NetworkDevice { Name = "vSwitch2" }, null, null));
            Assert.IsType<InvalidVMServerException>(op.Exception);
            Assert.Single(network.vswitch);
        }
    }
}
