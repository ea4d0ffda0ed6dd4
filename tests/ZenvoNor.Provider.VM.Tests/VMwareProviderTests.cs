/*
 * Drives the VMware provider's jobs end to end. Each test builds a VCenter with named VMs, asks a
 * VMwareProvider for an operation and runs it through Run. It then checks two things: the VimApi
 * objects held in vc.Host.Objects, and what the job wrote to the configuration DB through
 * Cmdb.Default. Failures are checked through the operation's Exception property, because Run hands
 * the operation back instead of letting an error escape. Tests set up the state a rule depends on
 * by writing VimApi properties directly, and Dispose runs VCenter.DeleteMade after each test.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;
using VimApi;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.VM.Tests
{
    /// <summary>
    /// The VMware provider's jobs as the management server runs them: it asks the module for the
    /// operation and invokes it against a vCenter (the VimApi stand-in) and the configuration DB.
    /// </summary>
    [Collection("pvminf")]
    public class VMwareProviderTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and disposes it afterwards, so this runs once
        /// per test. The shared "pvminf" collection keeps these tests and VMwareRebuildTests from
        /// running in parallel over the static VimInventory.Hosts and Cmdb.Default.
        /// </summary>
        public void Dispose() { VCenter.DeleteMade(); }

        /// <summary>
        /// Runs an operation synchronously and returns it so its outcome and result properties can
        /// be inspected. The cast throws InvalidCastException if the provider returns an IOperation
        /// that does not derive from OperationBase.
        /// </summary>
        private static OperationBase Run(IOperation operation)
        {
            var op = (OperationBase)operation;
            // The tests read failures from op.Exception after this call, so a job that fails keeps
            // its exception there instead of throwing out of Invoke.
            op.Invoke();
            return op;
        }

        /// <summary>
        /// Reads the machine record back from the DB rather than trusting the in-memory Machine
        /// passed to the provider; a null result means the record is gone.
        /// </summary>
        private static Machine Read(Guid machineId)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<ConfigurationManagement.Dao.Machine>().Read(machineId);
            }
        }

        [Fact]
        public void SuspendSuspendsTheVMAndRecordsItsStatus()
        {
            // One VM on a powered-on host; the provider must claim vc.Manager as its own before it
            // is asked for any job.
            var vc = new VCenter("vm-1");
            var provider = new VMwareProvider();
            Assert.True(provider.IsResponsible(vc.Manager));

            OperationBase op = Run(provider.Suspend(vc.Manager, vc.Machine("vm-1")));

            Assert.Null(op.Exception);
            // The VM's power state in the VimApi inventory changed, so a real suspend was issued
            // and not only a DB update.
            Assert.Equal(VirtualMachinePowerState.suspended, vc.VM("vm-1").Properties["runtime.powerState"]);
            // The record shows Suspended power with the guest OS Off, and the successful contact
            // leaves the manager recorded as Connected.
            Machine recorded = Read(vc.Machine("vm-1").Identifier);
            Assert.Equal(PowerStatus.Suspended, recorded.PowerStatus);
            Assert.Equal(OperatingSystemStatus.Off, recorded.OperatingSystemStatus);
            Assert.Equal(ConnectionStatus.Connected, ReadManager(vc.Manager.Identifier).ConnectionStatus);
        }

        [Fact]
        public void RemoveManagerDeletesTheManagerAndItsVMs()
        {
            var vc = new VCenter("vm-1", "vm-2");
            // The id is captured before the call so the VM can still be looked up after the
            // manager and its VMs are deleted.
            Guid vmId = vc.Machine("vm-2").Identifier;

            OperationBase op = Run(new VMwareProvider().RemoveManager(vc.Manager));

            Assert.Null(op.Exception);
            // Both the manager and a VM it held must be gone; the DAO Read returns null for a
            // missing record.
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Null(transaction.GetDao<ConfigurationManagement.Dao.Manager>().Read(vc.Manager.Identifier));
                Assert.Null(transaction.GetDao<ConfigurationManagement.Dao.Machine>().Read(vmId));
            }
        }

        [Fact]
        public void SuspendOfASuspendedVMOnlyRecordsItsStatus()
        {
            var vc = new VCenter("vm-1");
            // The VM is already suspended, so the job must not call vCenter and must only write
            // the status.
            vc.VM("vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.suspended;

            OperationBase op = Run(new VMwareProvider().Suspend(vc.Manager, vc.Machine("vm-1")));

            Assert.Null(op.Exception);
            // No object of type Task in the inventory means no suspend task was started.
            Assert.DoesNotContain(vc.Host.Objects.Values, o => o.Type == "Task");
            Assert.Equal(PowerStatus.Suspended, Read(vc.Machine("vm-1").Identifier).PowerStatus);
        }

        [Fact]
        public void SuspendFailsAndRecordsNothingWhenTheVMCannotBeSuspended()
        {
            var vc = new VCenter("vm-1", "vm-2");
            // Three failure cases in turn, each with its own exception type: a powered-off VM
            // cannot be suspended, a VM missing from the inventory, and a VM whose host is
            // disconnected.
            vc.VM("vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
            Machine gone = vc.Machine("vm-2");
            // Removing vm-2 from the inventory while its Machine and record stay behind makes it a
            // VM the manager no longer holds.
            vc.Host.Objects.Remove("vm-2");
            var provider = new VMwareProvider();

            Assert.IsType<VmwareSdkException>(Run(provider.Suspend(vc.Manager, vc.Machine("vm-1"))).Exception);
            // The failed suspend leaves the recorded power status at On.
            Assert.Equal(PowerStatus.On, Read(vc.Machine("vm-1").Identifier).PowerStatus);
            Assert.IsType<InvalidVMException>(Run(provider.Suspend(vc.Manager, gone)).Exception);

            // vm-1 is turned back on so the next failure can only come from the host's state.
            vc.VM("vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOn;
            // Disconnecting host-1 makes the provider refuse the VM's server before it touches the
            // VM.
            vc.Host.Objects["host-1"].Properties["runtime.connectionState"] = HostSystemConnectionState.disconnected;
            Assert.IsType<InvalidVMServerException>(Run(provider.Suspend(vc.Manager, vc.Machine("vm-1"))).Exception);

            // In none of the three cases was the VM suspended.
            Assert.Equal(VirtualMachinePowerState.poweredOn, vc.VM("vm-1").Properties["runtime.powerState"]);
        }

        [Fact]
        public void AManagerThatDoesNotAnswerIsRecordedAndNotOperatedOn()
        {
            var vc = new VCenter("vm-1");
            // Changing the host's password makes login with the manager's stored account fail.
            vc.Host.Password = "changed";

            Assert.IsType<ConnectionException>(Run(new VMwareProvider().Suspend(vc.Manager, vc.Machine("vm-1"))).Exception);
            // The failed login is itself recorded: the manager becomes Disconnected, while the VM
            // keeps running.
            Assert.Equal(ConnectionStatus.Disconnected, ReadManager(vc.Manager.Identifier).ConnectionStatus);
            Assert.Equal(VirtualMachinePowerState.poweredOn, vc.VM("vm-1").Properties["runtime.powerState"]);
        }

        /// <summary>
        /// Reads the manager record in its own short transaction, as Read does for machines.
        /// </summary>
        private static Manager ReadManager(Guid managerId)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<ConfigurationManagement.Dao.Manager>().Read(managerId);
            }
        }

        [Fact]
        public void ModifyManagerChecksTheNewAccountAndStoresIt()
        {
            var vc = new VCenter("vm-1");
            // The host and the manager get the same new password; the manager holds it encoded
            // with ZenvoNor.Encoding, so the stored value is decoded before the comparison.
            vc.Host.Password = "renewed";
            vc.Manager.Password = ZenvoNor.Encoding.Encode("renewed");

            OperationBase op = Run(new VMwareProvider().ModifyManager(vc.Manager, true));

            Assert.Null(op.Exception);
            Assert.Equal("renewed", ZenvoNor.Encoding.Decode(ReadManager(vc.Manager.Identifier).Password));
        }

        [Fact]
        public void ModifyManagerKeepsTheStoredManagerWhenTheNewSettingsFail()
        {
            var vc = new VCenter("vm-1");
            // The host does not accept this password, so the connection check fails and the stored
            // record must keep the password the VCenter was created with.
            vc.Manager.Password = ZenvoNor.Encoding.Encode("wrong");
            Assert.IsType<ConnectionException>(Run(new VMwareProvider().ModifyManager(vc.Manager, true)).Exception);
            Assert.Equal("secret", ZenvoNor.Encoding.Decode(ReadManager(vc.Manager.Identifier).Password));

            // Second case: another manager pointed at the first one's Url is refused with
            // OperationException, and its stored HostName stays as it was created.
            var other = new VCenter("vm-2");
            other.Manager.Url = vc.Manager.Url;
            Assert.IsType<OperationException>(Run(new VMwareProvider().ModifyManager(other.Manager, false)).Exception);
            Assert.Equal(other.Name, ReadManager(other.Manager.Identifier).HostName);
        }

        /// <summary>
        /// Runs GetOperatingSystemStatus and fails the test on any exception, so every status case
        /// below must come back as a value and not as an error.
        /// </summary>
        private static OperatingSystemStatus OsStatus(VCenter vc, Machine machine)
        {
            var op = (IGetOperatingSystemStatus)Run(new VMwareProvider().GetOperatingSystemStatus(vc.Manager, machine));
            Assert.Null(((OperationBase)op).Exception);
            return op.OperatingSystemStatus;
        }

        [Fact]
        public void GetOperatingSystemStatusReadsTheGuestState()
        {
            var vc = new VCenter("vm-1");
            // A running guest whose tools report OK is read as On.
            vc.VM("vm-1").Properties["guest.guestState"] = "running";
            vc.VM("vm-1").Properties["guest.toolsStatus"] = VirtualMachineToolsStatus.toolsOk;

            Assert.Equal(OperatingSystemStatus.On, OsStatus(vc, vc.Machine("vm-1")));
        }

        [Fact]
        public void GetOperatingSystemStatusRules()
        {
            var vc = new VCenter("vm-1");
            Machine vm = vc.Machine("vm-1");
            vc.VM("vm-1").Properties["guest.guestState"] = "running";
            // Case 1: the guest says it runs but the tools are not running, which gives Unknown.
            vc.VM("vm-1").Properties["guest.toolsStatus"] = VirtualMachineToolsStatus.toolsNotRunning;
            Assert.Equal(OperatingSystemStatus.Unknown, OsStatus(vc, vm));

            // Case 2: a suspended power state gives Off even though guest.guestState still says
            // running.
            vc.VM("vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.suspended;
            Assert.Equal(OperatingSystemStatus.Off, OsStatus(vc, vm));

            // Case 3: a VM missing from the inventory gives Unknown, not an exception.
            vc.Host.Objects.Remove("vm-1");
            Assert.Equal(OperatingSystemStatus.Unknown, OsStatus(vc, vm));

            // Case 4: a VmServer machine is matched by the host's name, since it has no
            // Identifier. It reads On while the host is connected and LOST once the host stops
            // responding.
            var host = new Machine { Name = "esx-" + vc.Name, Type = MachineType.VmServer };
            Assert.Equal(OperatingSystemStatus.On, OsStatus(vc, host));
            vc.Host.Objects["host-1"].Properties["runtime.connectionState"] = HostSystemConnectionState.notResponding;
            Assert.Equal(OperatingSystemStatus.LOST, OsStatus(vc, host));
        }

        /// <summary>
        /// Templates are kept as Scenario records; null means the record was deleted.
        /// </summary>
        private static Scenario ReadTemplate(Guid id)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<ConfigurationManagement.Dao.Scenario>().Read(id);
            }
        }

        [Fact]
        public void DeleteTemplateDestroysItsVMAndItsRecord()
        {
            var vc = new VCenter("vm-1");
            // tpl-1 is both a template VM in the inventory and a Scenario record, and deleting the
            // template must remove both.
            Scenario template = vc.Template("tpl-1");

            OperationBase op = Run(new VMwareProvider().DeleteTemplate(vc.Manager, template));

            Assert.Null(op.Exception);
            Assert.False(vc.Host.Objects.ContainsKey("tpl-1"));
            Assert.Null(ReadTemplate(template.Identifier));
        }

        [Fact]
        public void ModifyTemplateRenamesItsVMAndItsRecord()
        {
            var vc = new VCenter("vm-1");
            Scenario template = vc.Template("tpl-1");

            // Only Identifier, Name and ManagedName are given. ManagedName becomes the VM's name
            // in vCenter and Name the record's name, and the VM must stay a template.
            var op = (IModifyTemplate)Run(new VMwareProvider().ModifyTemplate(vc.Manager, new Scenario { Identifier = template.Identifier, Name = "Web server", ManagedName = "tpl-web" }));

            Assert.Null(((OperationBase)op).Exception);
            Assert.Equal("tpl-web", vc.VM("tpl-1").Properties["name"]);
            Assert.Equal(true, vc.VM("tpl-1").Properties["config.template"]);
            Assert.Equal("Web server", ReadTemplate(template.Identifier).Name);
        }

        [Fact]
        public void ATemplateThatIsNoLongerOneIsNeitherDeletedNorRenamed()
        {
            var vc = new VCenter("vm-1");
            Scenario template = vc.Template("tpl-1");
            // Clearing config.template leaves a VM named tpl-1 that is no longer a template; both
            // jobs must then refuse it and change neither the VM nor the record.
            vc.VM("tpl-1").Properties["config.template"] = false;
            var provider = new VMwareProvider();

            Assert.IsType<OperationException>(Run(provider.DeleteTemplate(vc.Manager, template)).Exception);
            Assert.IsType<OperationException>(Run(provider.ModifyTemplate(vc.Manager, new Scenario { Identifier = template.Identifier, Name = "x", ManagedName = "x" })).Exception);
            Assert.Equal("tpl-1", vc.VM("tpl-1").Properties["name"]);
            Assert.Equal("tpl-1", ReadTemplate(template.Identifier).Name);

            // With the VM gone altogether the error becomes InvalidTemplateException, and the
            // record is kept.
            vc.Host.Objects.Remove("tpl-1");
            Assert.IsType<InvalidTemplateException>(Run(provider.DeleteTemplate(vc.Manager, template)).Exception);
            Assert.NotNull(ReadTemplate(template.Identifier));
        }

        /// <summary>
        /// Sets the load figures GetMachineStatus reads. vm-1 has 2 vCPUs and 4096 MB and uses 1000
        /// MHz and 1024 MB. host-1 has 4 cores at 2000 MHz and 16 GiB (16L &lt;&lt; 30 bytes) and
        /// uses 4000 MHz and 8192 MB. vm-2 gets no figures.
        /// </summary>
        private static VCenter Measured()
        {
            var vc = new VCenter("vm-1", "vm-2");
            var vm = vc.VM("vm-1").Properties;
            vm["guest.guestState"] = "running";
            vm["guest.toolsStatus"] = VirtualMachineToolsStatus.toolsOk;
            vm["summary.config"] = new VirtualMachineConfigSummary { numCpu = 2, memorySizeMB = 4096 };
            vm["summary.quickStats"] = new VirtualMachineQuickStats { overallCpuUsage = 1000, hostMemoryUsage = 1024 };
            var host = vc.Host.Objects["host-1"].Properties;
            host["summary.hardware"] = new HostHardwareSummary { cpuMhz = 2000, numCpuCores = 4, memorySize = 16L << 30 };
            host["summary.quickStats"] = new HostListSummaryQuickStats { overallCpuUsage = 4000, overallMemoryUsage = 8192 };
            return vc;
        }

        [Fact]
        public void GetMachineStatusReadsTheStatusAndLoadOfVMsAndHosts()
        {
            VCenter vc = Measured();
            Machine vm = vc.Machine("vm-1");
            // The host is passed as a VmServer machine named after the host, with its own fresh
            // Identifier to key its result.
            var host = new Machine { Identifier = Guid.NewGuid(), Name = "esx-" + vc.Name, Type = MachineType.VmServer };

            var op = (IGetMachineStatus)Run(new VMwareProvider().GetMachineStatus(vc.Manager, MachineStatusScope.All, new[] { vm, host }));

            Assert.Null(((OperationBase)op).Exception);
            MachineStatus vmStatus = op.MachineStatus[vm.Identifier];
            // VM: memory 1024 of 4096 MB gives 25, and CPU 1000 MHz out of 2 vCPUs × 2000 MHz =
            // 4000 MHz gives 25 as well.
            Assert.Equal(new object[] { PowerStatus.On, OperatingSystemStatus.On, 2, 25, 25 },
                new object[] { vmStatus.PowerStatus, vmStatus.OperatingSystemStatus, vmStatus.CpuCount, vmStatus.CpuUsage, vmStatus.MemoryUsage });
            MachineStatus hostStatus = op.MachineStatus[host.Identifier];
            // Host: CPU 4000 of 4 cores × 2000 MHz = 8000 MHz gives 50, and memory 8192 of 16384
            // MB gives 50.
            Assert.Equal(new object[] { PowerStatus.On, OperatingSystemStatus.On, 4, 50, 50 },
                new object[] { hostStatus.PowerStatus, hostStatus.OperatingSystemStatus, hostStatus.CpuCount, hostStatus.CpuUsage, hostStatus.MemoryUsage });
        }

        [Fact]
        public void GetMachineStatusReadsLoadOnlyInItsScopeAndLeavesOutWhatTheManagerDoesNotHold()
        {
            VCenter vc = Measured();
            Machine vm = vc.Machine("vm-1");
            Machine gone = vc.Machine("vm-2");
            // vm-2 is dropped from the inventory but still passed in, ahead of vm-1. This shows
            // that a missing VM neither fails the job nor stops the VMs after it from being read.
            vc.Host.Objects.Remove("vm-2");

            var op = (IGetMachineStatus)Run(new VMwareProvider().GetMachineStatus(vc.Manager, MachineStatusScope.Power, new[] { gone, vm }));

            Assert.Null(((OperationBase)op).Exception);
            Assert.False(op.MachineStatus.ContainsKey(gone.Identifier));
            MachineStatus status = op.MachineStatus[vm.Identifier];
            // With MachineStatusScope.Power only power is read, so CpuCount stays 0 and
            // MemoryUsage stays -1.
            Assert.Equal(new object[] { PowerStatus.On, 0, -1 }, new object[] { status.PowerStatus, status.CpuCount, status.MemoryUsage });
        }

        [Fact]
        public void MoveTemplateRegistersItOnTheOtherHostAndRelatesItToThatHost()
        {
            var vc = new VCenter("vm-1");
            Scenario template = vc.Template("tpl-1");
            // The target is the manager of a second host; the move must land on host-2.
            Manager esx2 = vc.VMServerManager("esx2-" + vc.Name);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // Before the move the template is listed under the vCenter manager.
                Assert.Contains(transaction.GetDao<ConfigurationManagement.Dao.Scenario>().Enumerate(vc.Manager), s => s.Identifier == template.Identifier);
            }

            OperationBase op = Run(new VMwareProvider().MoveTemplate(vc.Manager, template, esx2, null, null));

            Assert.Null(op.Exception);
            // Single both finds the registered VM by name and proves no second tpl-1 VM remains.
            VimObject moved = vc.Host.Objects.Values.Single(o => o.Type == "VirtualMachine" && (string)o.Properties["name"] == "tpl-1");
            Assert.Equal("host-2", ((ManagedObjectReference)moved.Properties["runtime.host"]).Value);
            Assert.Equal(true, moved.Properties["config.template"]);
            // The registered VM keeps the template flag and the template's Uuid.
            Assert.Equal(template.Uuid.ToString(), moved.Properties["config.uuid"]);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                var scenarios = transaction.GetDao<ConfigurationManagement.Dao.Scenario>();
                // In the DB the template moves from the vCenter manager to esx2's manager.
                Assert.Contains(scenarios.Enumerate(esx2), s => s.Identifier == template.Identifier);
                Assert.DoesNotContain(scenarios.Enumerate(vc.Manager), s => s.Identifier == template.Identifier);
            }
        }

        /// <summary>
        /// Changes the host manager's account only on the returned object. Nothing is stored until
        /// ModifyVMServer succeeds, which the failure test checks by reading the record back.
        /// </summary>
        private static Manager EsxWithNewAccount(VCenter vc, string password)
        {
            Manager esx = vc.VMServerManager("esx-" + vc.Name);
            esx.UserId = "root";
            esx.Password = ZenvoNor.Encoding.Encode(password);
            return esx;
        }

        [Fact]
        public void ModifyVMServerChecksTheHostsNewAccountAndStoresIt()
        {
            var vc = new VCenter("vm-1");
            // A VimInventory.Hosts entry keyed by the host's name answers logins for this account,
            // and ModifyVMServer checks the new account against it before storing.
            VimInventory.Hosts["esx-" + vc.Name] = new VimHost { UserName = "root", Password = "esx-secret", About = new AboutInfo { version = "6.0.0", apiType = "HostAgent" } };
            Manager esx = EsxWithNewAccount(vc, "esx-secret");

            OperationBase op = Run(new VMwareProvider().ModifyVMServer(vc.Manager, esx, new Machine { Name = "esx-" + vc.Name }));

            Assert.Null(op.Exception);
            Manager stored = ReadManager(esx.Identifier);
            Assert.Equal("root", stored.UserId);
            Assert.Equal("esx-secret", ZenvoNor.Encoding.Decode(stored.Password));
        }

        [Fact]
        public void ModifyVMServerStoresNothingWhenTheHostDoesNotAnswerOrRefusesTheAccount()
        {
            var vc = new VCenter("vm-1");
            var provider = new VMwareProvider();

            // With no entry for the host in VimInventory.Hosts, the host cannot be reached and the
            // job fails with OperationException.
            OperationBase op = Run(provider.ModifyVMServer(vc.Manager, EsxWithNewAccount(vc, "esx-secret"), new Machine { Name = "esx-" + vc.Name }));
            Assert.IsType<OperationException>(op.Exception);

            // With an entry whose password differs, the login is refused with ConnectionException
            // instead.
            VimInventory.Hosts["esx-" + vc.Name] = new VimHost { UserName = "root", Password = "other", About = new AboutInfo { version = "6.0.0", apiType = "HostAgent" } };
            Assert.IsType<ConnectionException>(Run(provider.ModifyVMServer(vc.Manager, EsxWithNewAccount(vc, "esx-secret"), new Machine { Name = "esx-" + vc.Name })).Exception);
            // In neither case was the root user id stored.
            Assert.NotEqual("root", ReadManager(vc.VMServerManager("esx-" + vc.Name).Identifier).UserId);
        }
            /// <summary>
            /// Finds a VM in the DB structure under the vCenter manager. Exactly one datacenter is
            /// expected, VMs are gathered across all its hosts, and Single throws unless exactly
            /// one VM has the name.
            /// </summary>
            private static VMStructure Recorded(VCenter vc, string name)
        {
            return CmdbUtility.ReadStructure(vc.Manager).DatacenterCollection.Single().VMServerMachineCollection
                .SelectMany(host => host.VMServerManager.VMCollection).Single(vm => vm.Model.Name == name);
        }

        [Fact]
        public void DeleteAllSnapshotsRemovesThemAndRecordsTheVMsHardware()
        {
            var vc = new VCenter("vm-1");
            VimObject vm = vc.VM("vm-1");
            // One snapshot, plus the configuration and devices the provider records as hardware
            // parts once the snapshots are deleted.
            vm.Properties["snapshot"] = new VirtualMachineSnapshotInfo { rootSnapshotList = new[] { new VirtualMachineSnapshotTree { name = "s1" } } };
            vm.Properties["summary.config"] = new VirtualMachineConfigSummary { numCpu = 2, memorySizeMB = 4096 };
            // Single on the NIC type shows the IDE controller is not recorded as a second NIC.
            vm.Properties["config.hardware.device"] = new VirtualDevice[] { new VirtualIDEController { key = 200 }, new VirtualEthernetCard { key = 4000, macAddress = "00:50:56:aa:bb:01" } };

            OperationBase op = Run(new VMwareProvider().DeleteAllSnapshots(vc.Manager, vc.Machine("vm-1")));

            Assert.Null(op.Exception);
            // The snapshot property is null once all snapshots are removed.
            Assert.Null(vm.Properties["snapshot"]);
            var parts = Recorded(vc, "vm-1").PartsGroup.PartsCollection.Select(p => p.Model).ToList();
            // The processor quantity comes from numCpu, the memory quantity from memorySizeMB, and
            // the NIC part carries the card's MAC address.
            Assert.Equal(2, parts.Single(p => p.Type == PartsType.Processor).Quantity);
            Assert.Equal(4096, parts.Single(p => p.Type == PartsType.Memory).Quantity);
            Assert.Equal("00:50:56:aa:bb:01", parts.Single(p => p.Type == PartsType.NIC).Address);
        }

        [Fact]
        public void DeleteAllSnapshotsOfAVMWithoutSnapshotsRecordsNothing()
        {
            var vc = new VCenter("vm-1");
            // With no snapshot there is nothing to delete, and the hardware is not recorded
            // either, so PartsGroup stays null.
            vc.VM("vm-1").Properties["summary.config"] = new VirtualMachineConfigSummary { numCpu = 2, memorySizeMB = 4096 };

            OperationBase op = Run(new VMwareProvider().DeleteAllSnapshots(vc.Manager, vc.Machine("vm-1")));

            Assert.Null(op.Exception);
            Assert.Null(Recorded(vc, "vm-1").PartsGroup);
        }

        [Fact]
        public void ResetResetsTheVMAndRecordsItsStatusOnceTheGuestRuns()
        {
            var vc = new VCenter("vm-1");
            VimObject vm = vc.VM("vm-1");
            // The guest reports running with tools OK and an IP address, and the recorded status
            // must end as On after the reset.
            vm.Properties["guest.guestState"] = "running";
            vm.Properties["guest.toolsStatus"] = VirtualMachineToolsStatus.toolsOk;
            vm.Properties["guest.ipAddress"] = "192.0.2.10";

            OperationBase op = Run(new VMwareProvider().Reset(vc.Manager, vc.Machine("vm-1")));

            Assert.Null(op.Exception);
            // A Task whose descriptionId is VirtualMachine.reset shows that the reset went to
            // vCenter.
            Assert.Contains(vc.Host.Objects.Values, o => o.Type == "Task" && ((TaskInfo)o.Properties["info"]).descriptionId == "VirtualMachine.reset");
            Machine recorded = Read(vc.Machine("vm-1").Identifier);
            Assert.Equal(new object[] { PowerStatus.On, OperatingSystemStatus.On }, new object[] { recorded.PowerStatus, recorded.OperatingSystemStatus });
        }

        [Fact]
        public void AVCenterApplianceIsResetThroughItsHostAndThenFoundThroughTheVCenter()
        {
            var vc = new VCenter("vm-1");
            VimObject vm = vc.VM("vm-1");
            vm.Properties["guest.guestState"] = "running";
            vm.Properties["guest.toolsStatus"] = VirtualMachineToolsStatus.toolsOk;
            vm.Properties["guest.ipAddress"] = "192.0.2.10";
            // An ESX host entry that holds the very same VimObject instances as the vCenter, so a
            // change made through either one is seen by both.
            var esx = new VimHost { UserName = null, Password = "" };
            foreach (VimObject o in vc.Host.Objects.Values.ToList())
                esx.Objects[o.Value] = o;
            // VimInventory.Hosts is a static dictionary shared by all tests, so it is written
            // under a lock.
            lock (VimInventory.Hosts)
                VimInventory.Hosts["esx-" + vc.Name] = esx;
            Machine appliance = vc.Machine("vm-1");
            // The |= adds the VCENTER_APP flag without clearing the machine's other subtype flags.
            appliance.MachineSubType |= MachineSubType.VCENTER_APP;

            OperationBase op = Run(new VMwareProvider().Reset(vc.Manager, appliance));

            Assert.Null(op.Exception);
            Func<VimHost, bool> reset = host => host.Objects.Values.Any(o => o.Type == "Task" && ((TaskInfo)o.Properties["info"]).descriptionId == "VirtualMachine.reset");
            // The reset task exists only on the ESX host and not on the vCenter, yet the OS status
            // is still recorded.
            Assert.True(reset(esx));
            Assert.False(reset(vc.Host));
            Assert.Equal(OperatingSystemStatus.On, Read(appliance.Identifier).OperatingSystemStatus);
        }

        [Fact]
        public void ResetOfAPoweredOffVMFailsAndRecordsNothing()
        {
            var vc = new VCenter("vm-1");
            // A powered-off VM cannot be reset, and the record's OS status is left at Unknown.
            vc.VM("vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;

            OperationBase op = Run(new VMwareProvider().Reset(vc.Manager, vc.Machine("vm-1")));

            Assert.NotNull(op.Exception);
            Assert.Equal(OperatingSystemStatus.Unknown, Read(vc.Machine("vm-1").Identifier).OperatingSystemStatus);
        }

        /// <summary>
        /// Takes a snapshot of vm-1 whose description is "before " plus its name. The cast to the
        /// concrete CreateSnapshot type is needed to reach the Snapshot the job reports.
        /// </summary>
        private static Snapshot TakeSnapshot(VCenter vc, string name)
        {
            var op = (CreateSnapshot)Run(new VMwareProvider().CreateSnapshot(vc.Manager, vc.Machine("vm-1"), new Snapshot { Name = name, Description = "before " + name }));
            Assert.Null(op.Exception);
            return op.Snapshot;
        }

        /// <summary>
        /// Lists snapshot names depth first, parent before children; for s1 with child s2 it
        /// returns s1, s2. add is declared as null first so the lambda can call itself.
        /// </summary>
        private static string[] SnapshotNames(VimObject vm)
        {
            var names = new System.Collections.Generic.List<string>();
            Action<VirtualMachineSnapshotTree[]> add = null;
            add = nodes => { foreach (var node in nodes) { names.Add(node.name); add(node.childSnapshotList); } };
            // Expects the VM to hold a snapshot tree, so callers use it only after at least one
            // snapshot was taken.
            add(((VirtualMachineSnapshotInfo)vm.Properties["snapshot"]).rootSnapshotList);
            return names.ToArray();
        }

        [Fact]
        public void CreateSnapshotTakesItAndRecordsTheVM()
        {
            var vc = new VCenter("vm-1");
            vc.VM("vm-1").Properties["summary.config"] = new VirtualMachineConfigSummary { numCpu = 2, memorySizeMB = 4096 };

            Snapshot snapshot = TakeSnapshot(vc, "s1");

            // A new snapshot becomes the current one.
            Assert.Equal(new object[] { "s1", "before s1", true }, new object[] { snapshot.Name, snapshot.Description, snapshot.Current });
            Assert.Equal(new[] { "s1" }, SnapshotNames(vc.VM("vm-1")));
            // Taking the snapshot also records the VM's hardware, here 2 processors from numCpu.
            Assert.Equal(2, Recorded(vc, "vm-1").PartsGroup.PartsCollection.Single(p => p.Model.Type == PartsType.Processor).Model.Quantity);
        }

        [Fact]
        public void CreateSnapshotRefusesANameInUseOrHoldingASeparator()
        {
            var vc = new VCenter("vm-1");
            TakeSnapshot(vc, "s1");

            // A name already in use, a name holding '/', and an empty name are each refused.
            // IsAssignableFrom accepts OperationException or any type derived from it.
            foreach (string name in new[] { "s1", "a/b", "" })
            {
                OperationBase op = Run(new VMwareProvider().CreateSnapshot(vc.Manager, vc.Machine("vm-1"), new Snapshot { Name = name }));
                Assert.IsAssignableFrom<OperationException>(op.Exception);
            }
            // None of the refused names reached the VM.
            Assert.Equal(new[] { "s1" }, SnapshotNames(vc.VM("vm-1")));
        }

        [Fact]
        public void GetSnapshotsListsThemWithTheirPathAndTheCurrentOne()
        {
            var vc = new VCenter("vm-1");
            TakeSnapshot(vc, "s1");
            TakeSnapshot(vc, "s2");

            var op = (IGetSnapshots)Run(new VMwareProvider().GetSnapshots(vc.Manager, vc.Machine("vm-1")));

            Assert.Null(((OperationBase)op).Exception);
            // s2, taken after s1, is its child, so its path is s1/s2 and it is the current one.
            // Paths join names with '/', the separator CreateSnapshot refuses in a name.
            Assert.Equal(new[] { "s1:False", "s1/s2:True" }, op.Snapshots.Select(s => s.Path + ":" + s.Current).ToArray());
        }

        [Fact]
        public void DeleteSnapshotRemovesItAndKeepsTheSnapshotsTakenAfterIt()
        {
            var vc = new VCenter("vm-1");
            Snapshot first = TakeSnapshot(vc, "s1");
            TakeSnapshot(vc, "s2");

            // Deleting the parent s1 keeps s2, which is then the only name listed.
            OperationBase op = Run(new VMwareProvider().DeleteSnapshot(vc.Manager, vc.Machine("vm-1"), first));

            Assert.Null(op.Exception);
            Assert.Equal(new[] { "s2" }, SnapshotNames(vc.VM("vm-1")));
        }

        [Fact]
        public void RevertVMTakesTheVMBackToTheSnapshotAndRecordsItsPowerState()
        {
            var vc = new VCenter("vm-1");
            Snapshot snapshot = TakeSnapshot(vc, "s1");
            // The snapshot was taken while the VM was on. The VM is then turned off in both the
            // inventory and the DB, so the revert has something to change.
            vc.VM("vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
            Machine vm = vc.Machine("vm-1");
            vm.PowerStatus = PowerStatus.Off;
            CmdbUtility.UpdateMachine(vm);

            OperationBase op = Run(new VMwareProvider().RevertVM(vc.Manager, vm, snapshot));

            Assert.Null(op.Exception);
            // Reverting restores the power state the snapshot held, and the record follows it.
            Assert.Equal(VirtualMachinePowerState.poweredOn, vc.VM("vm-1").Properties["runtime.powerState"]);
            Assert.Equal(PowerStatus.On, Read(vm.Identifier).PowerStatus);
        }

        [Fact]
        public void ModifySnapshotRenamesItAndChangesItsDescription()
        {
            var vc = new VCenter("vm-1");
            Snapshot snapshot = TakeSnapshot(vc, "s1");

            // The cast to ModifySnapshot gives access to NewSnapshot, the snapshot as it stands
            // after the change.
            var op = (ModifySnapshot)Run(new VMwareProvider().ModifySnapshot(vc.Manager, vc.Machine("vm-1"), snapshot, new Snapshot { Name = "s2", Description = "kept" }));

            Assert.Null(op.Exception);
            Assert.Equal(new[] { "s2" }, SnapshotNames(vc.VM("vm-1")));
            // s1 was the only snapshot and the current one, so the renamed snapshot is still
            // current.
            Assert.Equal(new object[] { "s2", "kept", true }, new object[] { op.NewSnapshot.Name, op.NewSnapshot.Description, op.NewSnapshot.Current });
        }

        [Fact]
        public void ModifySnapshotRefusesANameAnotherSnapshotHas()
        {
            var vc = new VCenter("vm-1");
            Snapshot snapshot = TakeSnapshot(vc, "s1");
            TakeSnapshot(vc, "s2");

            OperationBase op = Run(new VMwareProvider().ModifySnapshot(vc.Manager, vc.Machine("vm-1"), snapshot, new Snapshot { Name = "s2" }));

            // s2 already belongs to the other snapshot, so the rename is refused and both names
            // stay.
            Assert.IsType<DuplicateNameException>(op.Exception);
            Assert.Equal(new[] { "s1", "s2" }, SnapshotNames(vc.VM("vm-1")));
        }

        [Fact]
        public void SnapshotJobsOnASnapshotTheVMDoesNotHaveFail()
        {
            var vc = new VCenter("vm-1");
            var provider = new VMwareProvider();

            // vm-1 has no snapshots here, so a snapshot named none cannot be found for delete or
            // revert.
            Assert.IsAssignableFrom<OperationException>(Run(provider.DeleteSnapshot(vc.Manager, vc.Machine("vm-1"), new Snapshot { Name = "none" })).Exception);
            Assert.IsAssignableFrom<OperationException>(Run(provider.RevertVM(vc.Manager, vc.Machine("vm-1"), new Snapshot { Name = "none" })).Exception);
        }
        [Fact]
        public void ConnectVMServerReconnectsTheHostAndRecordsItConnected()
        {
            var vc = new VCenter("vm-1");
            // host-1 is disconnected in the inventory and its manager record is stored as
            // Disconnected, so a success has to change both.
            vc.Host.Objects["host-1"].Properties["runtime.connectionState"] = HostSystemConnectionState.disconnected;
            Manager esx = vc.VMServerManager("esx-" + vc.Name);
            esx.ConnectionStatus = ConnectionStatus.Disconnected;
            CmdbUtility.UpdateManager(esx, false);

            OperationBase op = Run(new VMwareProvider().ConnectVMServer(vc.Manager, esx, new Machine { Name = "esx-" + vc.Name }));

            Assert.Null(op.Exception);
            Assert.Equal(HostSystemConnectionState.connected, vc.Host.Objects["host-1"].Properties["runtime.connectionState"]);
            Assert.Equal(ConnectionStatus.Connected, ReadManager(esx.Identifier).ConnectionStatus);
        }

        [Fact]
        public void ConnectVMServerOfAHostThatDoesNotRespondFailsAndRecordsNothing()
        {
            var vc = new VCenter("vm-1");
            // A host that does not respond cannot be reconnected, and its record must stay
            // Disconnected.
            vc.Host.Objects["host-1"].Properties["runtime.connectionState"] = HostSystemConnectionState.notResponding;
            Manager esx = vc.VMServerManager("esx-" + vc.Name);
            esx.ConnectionStatus = ConnectionStatus.Disconnected;
            CmdbUtility.UpdateManager(esx, false);

            OperationBase op = Run(new VMwareProvider().ConnectVMServer(vc.Manager, esx, new Machine { Name = "esx-" + vc.Name }));

            Assert.NotNull(op.Exception);
            Assert.Equal(ConnectionStatus.Disconnected, ReadManager(esx.Identifier).ConnectionStatus);
        }
        [Fact]
        public void MoveVMServerMovesTheHostIntoTheOtherDatacenterAndRecordsIt()
        {
            var vc = new VCenter("vm-1");
            Manager esx = vc.VMServerManager("esx-" + vc.Name);
            // Adds a second datacenter, DC2, with its own host folder group-h2, and links it under
            // the root folder. The childEntity array is rebuilt with Concat because arrays cannot
            // grow.
            vc.Host.Add("Datacenter", "datacenter-2", "name", "DC2", "hostFolder", VCenter.Ref("Folder", "group-h2"));
            vc.Host.Add("Folder", "group-h2", "childEntity", new ManagedObjectReference[0], "parent", VCenter.Ref("Datacenter", "datacenter-2"));
            VimObject root = vc.Host.Objects[VimHost.RootFolder];
            root.Properties["childEntity"] = ((ManagedObjectReference[])root.Properties["childEntity"]).Concat(new[] { VCenter.Ref("Datacenter", "datacenter-2") }).ToArray();
            // The matching DC2 record is created in the DB; the lambda discards the log output.
            var dc2 = new DatacenterStructure(new PhysicalGroup { Name = "DC2" });
            CmdbUtility.CreateDatacenter(dc2, vc.Manager, (level, format, args) => { });
            // The host's Machine record is taken from DC1 as it stands before the move.
            Machine host = CmdbUtility.ReadStructure(vc.Manager).DatacenterCollection.Single(d => d.Model.Name == "DC1")
                .VMServerMachineCollection.Single(h => h.Model.Name == "esx-" + vc.Name).Model;

            OperationBase op = Run(new VMwareProvider().MoveVMServer(vc.Manager, esx, host, dc2.Model));

            Assert.Null(op.Exception);
            // After the move DC2's host folder holds domain-s1 and group-h1 keeps only domain-s2,
            // so exactly one entry moved; the DB then lists the host under DC2.
            Assert.Equal(new[] { "domain-s1" }, ((ManagedObjectReference[])vc.Host.Objects["group-h2"].Properties["childEntity"]).Select(r => r.Value).ToArray());
            Assert.Equal(new[] { "domain-s2" }, ((ManagedObjectReference[])vc.Host.Objects["group-h1"].Properties["childEntity"]).Select(r => r.Value).ToArray());
            Assert.Contains(CmdbUtility.ReadStructure(vc.Manager).DatacenterCollection.Single(d => d.Model.Name == "DC2").VMServerMachineCollection, h => h.Model.Identifier == host.Identifier);
        }
    }
}
