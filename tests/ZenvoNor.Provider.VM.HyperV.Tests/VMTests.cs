/*
 * Runs the Hyper-V module's host and VM jobs end to end against a WMI host. xUnit builds a new
 * instance for each fact, so every test starts with a fresh VM manager and a fresh host holding
 * one running VM and one VM that is off, added through AddVMServer. Each job runs synchronously
 * through Run, which returns the operation itself, so tests assert on its Exception and result
 * properties directly. Outcomes are checked in two places: in the configuration DB through
 * short-lived transactions (Read, VM, Datacenter), and on the host through WMI queries (State).
 * Dispose deletes the recorded manager after each fact.
 */
using System;
using System.Linq;
using System.Management;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.VM.HyperV.Tests
{
    /// <summary>
    /// The host and VM jobs as the management server runs them through the module (HyperVProvider):
    /// a Hyper-V host stood up in the WMI stand-in with a running VM and a VM that is off, added
    /// under a VM manager; each job's outcome read back from the host and the configuration DB.
    /// </summary>
    [Collection("pvminf")]
    public class VMTests : IDisposable
    {
        /// <summary>The module as the host finds it, by its ModuleAttribute (the tests begin behind its licence check).</summary>
        private readonly HyperVProvider provider = (HyperVProvider)Activator.CreateInstance(typeof(HyperVProvider).Assembly.GetTypes()
            .Single(t => Attribute.IsDefined(t, typeof(ModuleAttribute))));
        /// <summary>
        /// The random suffix gives each test instance its own manager host name in the
        /// configuration DB.
        /// </summary>
        private readonly Manager manager = new Manager { Type = ManagerType.VMManager, HostName = "hv-" + Guid.NewGuid().ToString("N") };
        private readonly HyperVHost host;
        private readonly Guid runningUuid = Guid.NewGuid();
        private readonly Guid offUuid = Guid.NewGuid();
        private readonly string offName;
        /// <summary>
        /// The constructor's add-host operation. Its VMServerManager is the scope that VM searches
        /// by uuid, and its VMServerMachine is the host that the host-level jobs act on.
        /// </summary>
        private readonly IAddVMServer added;

        public VMTests()
        {
            // The manager must be recorded first: Datacenter, called below, looks up the
            // DefaultDataCenter group under this manager. A failure here fails every fact in the
            // class.
            Assert.Null(Run(provider.AddManager(manager)).Exception);
            string hostName = "node-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The host is registered with a domain-qualified admin account. State, the VM delete
            // and the in-band protocol check log in with that same name and plain password.
            host = HyperVHost.Add(hostName, hostName + @"\admin", "pw");
            host.AddVirtualMachine("web", runningUuid, true, "Windows Server 2008 R2", "192.0.2.10", 2, 2048, "00155D000A01");
            // The returned name is how WMI queries and deletes address the VM that is off. The
            // configuration DB identifies it by offUuid instead.
            offName = host.AddVirtualMachine("db", offUuid, false, "Windows Server 2008 R2", "192.0.2.11", 4, 4096, "00155D000A02");
            // The host manager carries the bare user id and an encoded password, unlike the
            // qualified name and plain password used for WMI in this class.
            Manager hostManager = new Manager { HostName = hostName, UserId = "admin", Password = ZenvoNor.Encoding.Encode("pw") };
            // The result is not asserted here. AddedHostIsStoredWithItsVMs checks its Exception,
            // and the other facts only use its recorded manager and machine.
            added = Run(provider.AddVMServer(manager, hostManager, null, Datacenter()));
        }

        public void Dispose()
        {
            // Runs after every fact.
            RecordedManager.Delete(manager);
        }

        /// <summary>
        /// Invokes the job in place and hands back the same instance, so a test can build, run and
        /// inspect an operation in one expression. The facts expect job failures on the operation's
        /// Exception, not thrown from Invoke.
        /// </summary>
        private static T Run<T>(T operation) where T : IOperation
        {
            operation.Invoke();
            return operation;
        }

        private static T Read<T>(Func<Transaction, T> read)
        {
            // Each read opens and disposes its own transaction, so its result reflects the DB at
            // that moment. Tests re-read after a job instead of reusing a Machine they already
            // hold.
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return read(transaction);
            }
        }

        private PhysicalGroup Datacenter()
        {
            // Single throws unless exactly one group named DefaultDataCenter is recorded under the
            // manager.
            return Read(t => t.GetDao<Dao.PhysicalGroup>().Enumerate(manager).Single(g => g.Name == "DefaultDataCenter"));
        }

        private Machine VM(Guid uuid)
        {
            // Returns null when no VM with the uuid is recorded under the added host's manager.
            // Callers that go straight to PowerStatus would then throw NullReferenceException.
            return Read(t => t.GetDao<Dao.Machine>().Enumerate(added.VMServerManager).SingleOrDefault(m => m.Uuid == uuid));
        }

        /// <summary>The VM's EnabledState on the host.</summary>
        private ushort State(string name)
        {
            // Connects to the host's virtualization namespace as the account the host was added
            // with.
            ManagementScope scope = new ManagementScope(@"\\" + host.Name + @"\root\virtualization", new ConnectionOptions { Username = host.Name + @"\admin", Password = "pw" });
            // Msvm_ComputerSystem instances are matched on their Name, the value AddVirtualMachine
            // returned, not the display name.
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new SelectQuery("Msvm_ComputerSystem", "Name = '" + name + "'")))
            {
                foreach (ManagementObject vm in searcher.Get())
                {
                    // The first match decides. The cast unboxes the WMI value, so it must be a
                    // ushort.
                    return (ushort)vm["EnabledState"];
                }
            }
            // When no VM matches, the exception carries the name as its message.
            throw new InvalidOperationException(name);
        }

        [Fact]
        public void AddedHostIsStoredWithItsVMs()
        {
            Assert.Null(added.Exception);
            // The added host is recorded as a VMHostManager, a different type from the VMManager
            // it sits under.
            Assert.Equal(ManagerType.VMHostManager, added.VMServerManager.Type);
            // The host machine is found among the machines of the datacenter group that was passed
            // to AddVMServer.
            Assert.NotNull(Read(t => t.GetDao<Dao.Machine>().Enumerate(Datacenter()).SingleOrDefault(m => m.Identifier == added.VMServerMachine.Identifier)));
            Assert.Equal(PowerStatus.On, VM(runningUuid).PowerStatus);
            Assert.Equal(OperatingSystemStatus.Up, VM(runningUuid).OperatingSystemStatus);
            // For the VM that is off, only its power state is checked, not its OS status.
            Assert.Equal(PowerStatus.Off, VM(offUuid).PowerStatus);

            // Adding a host with the same name under the same manager a second time must fail with
            // AddressConflictException.
            IAddVMServer again = Run(provider.AddVMServer(manager, new Manager { HostName = host.Name, UserId = "admin", Password = ZenvoNor.Encoding.Encode("pw") }, null, Datacenter()));
            Assert.IsType<AddressConflictException>(again.Exception);
        }

        [Fact]
        public void StartupStartsTheVMAndWaitsForItsOS()
        {
            Machine vm = VM(offUuid);
            // Startup acts on the Machine read before the job. The result is then checked on the
            // host through WMI and in the DB through a fresh read.
            Assert.Null(Run(provider.Startup(manager, vm)).Exception);
            Assert.Equal(2, State(offName));
            Assert.Equal(PowerStatus.On, VM(offUuid).PowerStatus);

            // The status jobs get the stale vm, whose recorded state was Off, so the On and Up
            // they report come from the job, not from the Machine passed in.
            IGetPowerStatus power = Run(provider.GetPowerStatus(manager, vm));
            Assert.Equal(PowerStatus.On, power.PowerStatus);
            IGetOperatingSystemStatus os = Run(provider.GetOperatingSystemStatus(manager, vm));
            Assert.Equal(OperatingSystemStatus.Up, os.OperatingSystemStatus);
        }

        [Fact]
        public void PowerOffSuspendAndResetChangeTheVMsState()
        {
            Machine vm = VM(runningUuid);
            Assert.Null(Run(provider.Suspend(manager, vm)).Exception);
            Assert.Equal(PowerStatus.Suspend, VM(runningUuid).PowerStatus);
            // Reset of a suspended VM is refused. Startup brings the VM back, after which Reset
            // succeeds and the VM is recorded On.
            Assert.IsType<InvalidStateException>(Run(provider.Reset(manager, vm)).Exception);

            Assert.Null(Run(provider.Startup(manager, vm)).Exception);
            Assert.Null(Run(provider.Reset(manager, vm)).Exception);
            Assert.Equal(PowerStatus.On, VM(runningUuid).PowerStatus);

            Assert.Null(Run(provider.PowerOff(manager, vm)).Exception);
            Assert.Equal(PowerStatus.Off, VM(runningUuid).PowerStatus);
            // Once the VM is powered off, the OS status job reports Off as well.
            Assert.Equal(OperatingSystemStatus.Off, Run(provider.GetOperatingSystemStatus(manager, vm)).OperatingSystemStatus);
        }

        [Fact]
        public void ShutdownAndRebootGoThroughTheGuest()
        {
            Machine vm = VM(runningUuid);
            Assert.Null(Run(provider.Reboot(manager, vm)).Exception);
            Assert.Equal(PowerStatus.On, VM(runningUuid).PowerStatus);

            // The third argument is false, as in AShutDownHostIsRecordedOff. With true, the host
            // shutdown in the next fact is refused.
            Assert.Null(Run(provider.Shutdown(manager, vm, false)).Exception);
            Assert.Equal(PowerStatus.Off, VM(runningUuid).PowerStatus);
            Assert.Equal(PowerStatus.Off, Run(provider.GetPowerStatus(manager, vm)).PowerStatus);
        }

        [Fact]
        public void ASafeShutdownOfTheHostIsRefusedWhileAVMRuns()
        {
            // With true, shutting down the host fails with InvalidStateException while its running
            // VM is up, and the host's OS status stays Up.
            IShutdown shutdown = Run(provider.Shutdown(manager, added.VMServerMachine, true));
            Assert.IsType<InvalidStateException>(shutdown.Exception);
            Assert.Equal(OperatingSystemStatus.Up, Run(provider.GetOperatingSystemStatus(manager, added.VMServerMachine)).OperatingSystemStatus);
        }

        [Fact]
        public void AShutDownHostIsRecordedOff()
        {
            Assert.Null(Run(provider.Shutdown(manager, added.VMServerMachine, false)).Exception);
            Assert.Equal(PowerStatus.Off, Read(t => t.GetDao<Dao.Machine>().Read(added.VMServerMachine.Identifier)).PowerStatus);
        }

        [Fact]
        public void ARebootedHostIsWaitedForUntilItAnswersAgain()
        {
            // Reboot returns only once the host is recorded On and its manager's connection is
            // Normal again.
            Assert.Null(Run(provider.Reboot(manager, added.VMServerMachine)).Exception);
            Assert.Equal(PowerStatus.On, Read(t => t.GetDao<Dao.Machine>().Read(added.VMServerMachine.Identifier)).PowerStatus);
            Assert.Equal(ConnectionStatus.Normal, Read(t => t.GetDao<Dao.Manager>().Read(added.VMServerManager.Identifier)).ConnectionStatus);
            // After the host reboot, the VM that was off reads 3, not the 2 that
            // StartupStartsTheVMAndWaitsForItsOS expects after a start.
            Assert.Equal(3, State(offName));
        }

        [Fact]
        public void CollectRecordsWhatChangedOnTheHost()
        {
            Guid uuid = Guid.NewGuid();
            // The VM is added on the host only. CollectGroup over the datacenter must record it
            // with its name and power state for VM to find it.
            host.AddVirtualMachine("new", uuid, true, "Windows Server 2008 R2", "192.0.2.12", 1, 1024, "00155D000A03");
            Assert.Null(Run(provider.CollectGroup(manager, Datacenter())).Exception);
            Assert.Equal(PowerStatus.On, VM(uuid).PowerStatus);
            Assert.Equal("new", VM(uuid).Name);
        }

        [Fact]
        public void AVMTheHostNoLongerHasIsNotFound()
        {
            ManagementScope scope = new ManagementScope(@"\\" + host.Name + @"\root\virtualization", new ConnectionOptions { Username = host.Name + @"\admin", Password = "pw" });
            // Deletes the VM that is off directly on the host while the DB still records it. The
            // path quotes the Name key.
            new ManagementObject(scope, new ManagementPath(@"\\" + host.Name + @"\root\virtualization:Msvm_ComputerSystem.Name=""" + offName + @""""), null).Delete();
            // Startup of a recorded VM that the host no longer has fails with InvalidVMException.
            Assert.IsType<InvalidVMException>(Run(provider.Startup(manager, VM(offUuid))).Exception);
        }

        [Fact]
        public void AStartTheHostRefusesEndsWithItsJobsError()
        {
            Guid uuid = Guid.NewGuid();
            host.AddVirtualMachine("big", uuid, false, "Windows Server 2008 R2", "192.0.2.13", 8, 40960, null);
            // The new VM is collected into the DB first, because VM only reads the DB.
            Assert.Null(Run(provider.CollectGroup(manager, Datacenter())).Exception);

            Exception e = Run(provider.Startup(manager, VM(uuid))).Exception;
            // The host job's failure comes back as an OperationException carrying the host's error
            // text, and the VM stays recorded Off.
            Assert.IsType<OperationException>(e);
            Assert.Contains("Not enough memory", e.Message);
            Assert.Equal(PowerStatus.Off, VM(uuid).PowerStatus);
        }

        [Fact]
        public void AProtocolTheProviderDoesNotReachTheMachineWithIsRefused()
        {
            Machine vm = VM(runningUuid);
            // An out-of-band account with the bare user name. GetProtocols offers no OOB protocol
            // for this VM, and checking IPMI fails with OperationException.
            MachineAccount account = new MachineAccount { Type = ConnectType.OOB, UserName = "admin", Password = ZenvoNor.Encoding.Encode("pw"), Hostname = host.Name };
            Assert.Empty(Run(provider.GetProtocols(vm, ConnectType.OOB)).Protocols);
            ICheckProtocol check = Run(provider.CheckProtocol(manager, vm, account, new Protocol { AccountProtocol = AccountProtocolType.IPMI }));
            Assert.IsType<OperationException>(check.Exception);

            // The same account is switched to in-band with the qualified name. The single IB
            // protocol that GetProtocols offers then checks out and is marked Normal.
            account.Type = ConnectType.IB;
            account.UserName = host.Name + @"\admin";
            check = Run(provider.CheckProtocol(manager, vm, account, Run(provider.GetProtocols(vm, ConnectType.IB)).Protocols.Single()));
            Assert.Null(check.Exception);
            Assert.Equal(ConnectionStatus.Normal, check.Protocol.ConnectStatus);
        }
    }
}
