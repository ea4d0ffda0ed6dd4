/*
 * Checks the Hyper-V provider's manager and datacenter jobs. The provider makes each operation,
 * and Run invokes it and returns it so its Exception can be checked. The outcome is read from the
 * configuration DB. Every manager a test makes goes through Made, so Dispose deletes it with what
 * it holds. Cluster managers are checked against a cluster WMI namespace that the test registers
 * in ManagementInventory.
 */
using System;
using System.Collections.Generic;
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
    /// The manager and datacenter jobs as the management server runs them: the module makes the
    /// operation, Invoke runs it, and its outcome is read back from the configuration DB.
    /// </summary>
    [Collection("pvminf")]
    public class ManagerTests : IDisposable
    {
        /// <summary>
        /// Typed as the base class, so the operation factories called below are the base class's.
        /// </summary>
        private readonly HyperVProviderBase provider = new HyperVProvider();

        /// <summary>The managers the test made, deleted with what they hold when it ends.</summary>
        private readonly List<Manager> made = new List<Manager>();

        public void Dispose()
        {
            made.ForEach(RecordedManager.Delete);
        }

        private Manager Made(Manager manager)
        {
            made.Add(manager);
            return manager;
        }

        private static T Run<T>(T operation) where T : IOperation
        {
            operation.Invoke();
            return operation;
        }

        private Manager NewManager()
        {
            return Made(new Manager { Type = ManagerType.VMManager, HostName = "hv-" + Guid.NewGuid().ToString("N") });
        }

        private static T Read<T>(Func<Transaction, T> read)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return read(transaction);
            }
        }

        private static PhysicalGroup[] Datacenters(Manager manager)
        {
            return Read(t => t.GetDao<Dao.PhysicalGroup>().Enumerate(manager).ToArray());
        }

        [Fact]
        public void AddedManagerIsStoredWithItsDefaultDatacenter()
        {
            Manager manager = NewManager();
            Assert.Null(Run(provider.AddManager(manager)).Exception);

            Manager stored = Read(t => t.GetDao<Dao.Manager>().Read(manager.Identifier));
            // Adding a manager stores it with the Hyper-V product name and creates exactly one
            // datacenter, DefaultDataCenter, in System managed status.
            Assert.Equal("Hyper-V", stored.ProductName);
            PhysicalGroup datacenter = Datacenters(stored).Single();
            Assert.Equal("DefaultDataCenter", datacenter.Name);
            Assert.Equal(ManagedStatus.System, datacenter.ManagedStatus);
        }

        [Fact]
        public void ASecondManagerForTheSameHostIsRefused()
        {
            Manager manager = NewManager();
            Run(provider.AddManager(manager));

            // The same host name in upper case is a conflict, so host names are compared
            // regardless of case, and only the first manager is stored.
            Manager again = new Manager { Type = ManagerType.VMManager, HostName = manager.HostName.ToUpperInvariant() };
            Assert.IsType<AddressConflictException>(Run(provider.AddManager(again)).Exception);
            Assert.Single(Read(t => t.GetDao<Dao.Manager>().Enumerate(ManagerType.VMManager)
                .Where(m => string.Equals(m.HostName, manager.HostName, StringComparison.OrdinalIgnoreCase)).ToArray()));
        }

        [Fact]
        public void ModifiedManagerIsStored()
        {
            Manager manager = NewManager();
            Run(provider.AddManager(manager));

            manager.Description = "moved to rack 2";
            Assert.Null(Run(provider.ModifyManager(manager, false)).Exception);
            Assert.Equal("moved to rack 2", Read(t => t.GetDao<Dao.Manager>().Read(manager.Identifier)).Description);
        }

        [Fact]
        public void AClusterThatCannotBeReachedLeavesTheStoredManager()
        {
            // A cluster manager with credentials is added without its cluster being reached; its
            // password is kept encoded.
            Manager cluster = Made(new Manager { Type = ManagerType.VMWebManager, HostName = "cluster-" + Guid.NewGuid().ToString("N"), UserId = "admin", Password = ZenvoNor.Encoding.Encode("pw") });
            Assert.Null(Run(provider.AddManager(cluster)).Exception);

            cluster.Description = "changed";
            Exception error = Run(provider.ModifyManager(cluster, false)).Exception;
            Assert.IsType<OperationException>(error);
            // The failed modify leaves the stored description null.
            Assert.Null(Read(t => t.GetDao<Dao.Manager>().Read(cluster.Identifier)).Description);

            cluster.UserId = null;
            // Without a user id the modify fails as well.
            Assert.IsType<OperationException>(Run(provider.ModifyManager(cluster, false)).Exception);
        }

        [Fact]
        public void AModifiedClusterIsStoredWhileItsNameStandsForTheSameCluster()
        {
            string id = Guid.NewGuid().ToString();
            Manager cluster = Made(new Manager { Type = ManagerType.VMWebManager, HostName = "cluster-" + Guid.NewGuid().ToString("N"), UserId = "admin", Password = ZenvoNor.Encoding.Encode("pw") });
            cluster.ExtendedParameters["ID"] = id;
            Assert.Null(Run(provider.AddManager(cluster)).Exception);
            // The namespace is registered for the cluster host, with the host-qualified user and
            // the plain password, matching the manager's credentials.
            WmiNamespace wmi = ManagementInventory.Add(@"\\" + cluster.HostName + @"\root\MSCluster", cluster.HostName + @"\admin", "pw");
            // The core resource group's Id equals the manager's ID parameter, which is what makes
            // the cluster the one the manager stands for.
            ManagementObject group = wmi.Add("MSCluster_ResourceGroup", new Dictionary<string, object> { { "Name", "Cluster Group" }, { "IsCoreGroup", true }, { "Id", id } });

            cluster.Description = "changed";
            Assert.Null(Run(provider.ModifyManager(cluster, false)).Exception);
            Assert.Equal("changed", Read(t => t.GetDao<Dao.Manager>().Read(cluster.Identifier)).Description);

            // Changing the group's Id makes the name lead to another cluster, so the modify fails
            // and the stored description stays changed.
            group["Id"] = Guid.NewGuid().ToString();
            cluster.Description = "another cluster";
            Assert.IsType<OperationException>(Run(provider.ModifyManager(cluster, false)).Exception);
            Assert.Equal("changed", Read(t => t.GetDao<Dao.Manager>().Read(cluster.Identifier)).Description);
        }

        [Fact]
        public void RemovedManagerIsDeletedWithItsDatacenters()
        {
            Manager manager = NewManager();
            Run(provider.AddManager(manager));
            // The default datacenter's id is kept to check that the datacenter goes with the
            // manager.
            Guid datacenter = Datacenters(manager).Single().Identifier;

            Assert.Null(Run(provider.RemoveManager(manager)).Exception);
            Assert.Null(Read(t => t.GetDao<Dao.Manager>().Read(manager.Identifier)));
            Assert.Null(Read(t => t.GetDao<Dao.PhysicalGroup>().Read(datacenter)));
        }

        [Fact]
        public void DatacentersAreCreatedByUniqueNameAndDeleted()
        {
            Manager manager = NewManager();
            Run(provider.AddManager(manager));

            PhysicalGroup datacenter = new PhysicalGroup { Name = "DC-A", Type = PhysicalGroupType.Datacenter };
            Assert.Null(Run(new CreateDatacenter(manager, datacenter)).Exception);
            // Creating a datacenter gives it a UUID.
            Assert.NotEqual(Guid.Empty, datacenter.Uuid);
            Assert.Contains(Datacenters(manager), g => g.Name == "DC-A");

            PhysicalGroup twice = new PhysicalGroup { Name = "dc-a", Type = PhysicalGroupType.Datacenter };
            // A name differing only in case counts as a duplicate.
            Assert.IsType<DuplicateNameException>(Run(new CreateDatacenter(manager, twice)).Exception);

            Assert.Null(Run(new DeleteDatacenter(manager, datacenter)).Exception);
            Assert.DoesNotContain(Datacenters(manager), g => g.Name == "DC-A");
        }
    }
}
