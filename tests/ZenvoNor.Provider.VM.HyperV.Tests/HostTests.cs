/*
 * Checks Hyper-V jobs on a manager's hosts and datacenters. xUnit builds a new instance for each
 * test, so the constructor gives every test its own manager, stored with its default datacenter.
 * It also stores one host under that datacenter, with its host manager and a VM. Each job is an
 * operation that Run invokes and returns, and its failure is read from its Exception. Results are
 * read back through a transaction that is never committed.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.VM.HyperV.Tests
{
    /// <summary>
    /// The jobs on a manager's hosts and datacenters once a host is stored under the manager's
    /// default datacenter (as AddVMServer stores it, through the VM CMDB layer).
    /// </summary>
    [Collection("pvminf")]
    public class HostTests : IDisposable
    {
        private readonly Manager manager = new Manager { Type = ManagerType.VMManager, HostName = "hv-" + Guid.NewGuid().ToString("N") };
        private readonly Machine host;
        private readonly Manager hostManager;
        private readonly Manager other = new Manager { Type = ManagerType.VMManager, HostName = "hv-" + Guid.NewGuid().ToString("N") };

        public void Dispose()
        {
            RecordedManager.Delete(manager);
            RecordedManager.Delete(other);
        }

        public HostTests()
        {
            new AddManager(manager).Invoke();
            var structure = new VMServerMachineStructure(new Machine { Name = "host-" + manager.HostName, Type = MachineType.VmServer, Uuid = Guid.NewGuid() });
            structure.VMServerManager = new VMServerManagerStructure(new Manager { Type = ManagerType.VMHostManager, HostName = "host-" + manager.HostName });
            structure.VMServerManager.VMCollection.Add(new VMStructure(new Machine { Name = "vm-" + manager.HostName, Type = MachineType.VM, Uuid = Guid.NewGuid() }));
            // The host is stored through the VM CMDB layer under the datacenter that AddManager
            // created, with a notifier that ignores messages.
            CmdbUtility.CreateVMServer(structure, manager, Datacenter("DefaultDataCenter"), (level, format, args) => { });
            host = structure.Model;
            hostManager = structure.VMServerManager.Model;
        }

        /// <summary>
        /// The transaction is disposed without a commit, as it only reads.
        /// </summary>
        private static T Read<T>(Func<Transaction, T> read)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return read(transaction);
            }
        }

        private PhysicalGroup Datacenter(string name)
        {
            // Datacenters are looked up among the manager's by exact, case-sensitive name;
            // SingleOrDefault gives null when none matches.
            return Read(t => t.GetDao<Dao.PhysicalGroup>().Enumerate(manager).SingleOrDefault(g => g.Name == name));
        }

        private PhysicalGroup NewDatacenter(string name)
        {
            PhysicalGroup datacenter = new PhysicalGroup { Name = name, Type = PhysicalGroupType.Datacenter };
            Assert.Null(Run(new CreateDatacenter(manager, datacenter)).Exception);
            // The datacenter is read back, so the caller gets the stored row rather than the
            // object handed to the operation.
            return Datacenter(name);
        }

        private static T Run<T>(T operation) where T : IOperation
        {
            operation.Invoke();
            return operation;
        }

        [Fact]
        public void MovedHostStandsInTheOtherDatacenter()
        {
            PhysicalGroup target = NewDatacenter("DC-B");
            Assert.Null(Run(new MoveVMServer(manager, hostManager, host, target)).Exception);

            Assert.Single(Read(t => t.GetDao<Dao.Machine>().Enumerate(target).Where(m => m.Identifier == host.Identifier).ToArray()));
            // The default datacenter has no machines left once its only host is moved.
            Assert.Empty(Read(t => t.GetDao<Dao.Machine>().Enumerate(Datacenter("DefaultDataCenter")).ToArray()));
        }

        [Fact]
        public void AHostOfAnotherManagerIsNotMoved()
        {
            new AddManager(other).Invoke();
            // The host manager belongs to the first manager, so moving it under the other manager
            // fails with InvalidVMServerException.
            Assert.IsType<InvalidVMServerException>(Run(new MoveVMServer(other, hostManager, host, Datacenter("DefaultDataCenter"))).Exception);
        }

        [Fact]
        public void RemovedHostIsDeletedWithItsHostManager()
        {
            Assert.Null(Run(new RemoveVMServer(manager, hostManager, host)).Exception);

            Assert.Null(Read(t => t.GetDao<Dao.Machine>().Read(host.Identifier)));
            Assert.Null(Read(t => t.GetDao<Dao.Manager>().Read(hostManager.Identifier)));
        }

        [Fact]
        public void RemovingAManagerDropsItsHostsScopes()
        {
            // Getting the scope first makes HyperVWMI hold one for the host manager, and removing
            // the manager drops it.
            HyperVWMI.Instance.GetScope(hostManager);
            Assert.Null(Run(new RemoveManager(manager)).Exception);
            Assert.Null(HyperVWMI.Instance.TryGetScope(hostManager));
        }

        [Fact]
        public void ADatacenterIsRenamedUnlessTheNameIsTaken()
        {
            PhysicalGroup datacenter = NewDatacenter("DC-C");
            datacenter.Name = "DC-D";
            Assert.Null(Run(new ModifyDatacenter(manager, datacenter)).Exception);
            Assert.NotNull(Datacenter("DC-D"));

            // Names clash regardless of case, so the lowercase default datacenter name is refused.
            // The stored name stays DC-D, though the object in hand carries the new name.
            datacenter.Name = "defaultdatacenter";
            Assert.IsType<DuplicateNameException>(Run(new ModifyDatacenter(manager, datacenter)).Exception);
            Assert.NotNull(Datacenter("DC-D"));
        }
    }
}
