/*
 * Drives NetAppProvider operations against both the filer state that NetAppFiler holds as XML and
 * the configuration database. The constructor resets the filer, deletes leftover StorageNetApp
 * managers, and adds one manager, which every provider call in the test then uses. Most tests call
 * Collect, which registers the filer and runs CollectStorage so the aggregate, volumes and exports
 * exist as rows. Assertions compare the filer's XML after an operation with rows reread in
 * separate transactions, and Dispose removes the managers again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.NetApp;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>
    /// The NetApp provider as the management server drives it, on the NetApp.Manage stand-in: the
    /// NetApp manager and its filer added, the filer's aggregates, volumes and NFS exports collected
    /// into the configuration database, volumes created, exported to a machine and destroyed.
    /// </summary>
    [Collection("pvminf")]
    public class NetAppProviderTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh provider and
        /// manager object. The same manager object is passed to every call and later read back by
        /// its Identifier.
        /// </summary>
        private readonly NetAppProvider provider = new NetAppProvider();
        private readonly string serial;
        private readonly Manager manager = new Manager { Type = ManagerType.StorageNetApp };

        public NetAppProviderTests()
        {
            // Set returns the filer's serial, which the add test expects as the row's
            // SerialNumber.
            serial = NetAppFiler.Set();
            // Clearing leftovers first matters because a second NetApp manager is refused, as
            // AddManagerRegistersOneNetAppManager shows.
            RemoveManagers();
            Assert.True(provider.IsResponsible(manager));
            Invoke(provider.AddManager(manager));
        }

        public void Dispose()
        {
            RemoveManagers();
        }

        private static void RemoveManagers()
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // ToList finishes the read before noting. Notes here take a table name and
                // identifier, and the rows are deleted by DeleteNoted after the read transaction
                // has closed.
                transaction.GetDao<Dao.Manager>().Enumerate(ManagerType.StorageNetApp).ToList().ForEach(old => MadeRows.Note("Manager", old.Identifier));
            }
            MadeRows.DeleteNoted();
        }

        /// <summary>
        /// For operations expected to succeed: they report failure only through Exception, so it
        /// must be checked after Invoke.
        /// </summary>
        private static void Invoke(IOperation operation)
        {
            operation.Invoke();
            Assert.Null(operation.Exception);
        }

        /// <summary>
        /// The password is encoded with ZenvoNor.Encoding.Encode before it goes into the request.
        /// The result's Exception is left to the caller.
        /// </summary>
        private IAddDiskArray AddDiskArray(string password)
        {
            IAddDiskArray add = provider.AddDiskArray(manager, new DiskArray { IpAddress = IPAddress.Parse(NetAppFiler.Address), UserId = NetAppFiler.User, Password = ZenvoNor.Encoding.Encode(password) });
            add.Invoke();
            return add;
        }

        /// <summary>
        /// Registers the filer, collects, and returns its one array row; Single fails the test if
        /// the manager has no array or several.
        /// </summary>
        private DiskArray Collect()
        {
            Assert.Null(AddDiskArray(NetAppFiler.Password).Exception);
            Invoke(provider.CollectStorage());
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                DiskArray diskArray = transaction.GetDao<Dao.DiskArray>().Enumerate(manager).Single();
                MadeRows.Note("DiskArray", diskArray.Identifier);
                return diskArray;
            }
        }

        private static List<DiskVolume> Volumes(DiskArray diskArray)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray).OrderBy(v => v.Name).ToList();
            }
        }

        /// <summary>
        /// Exports are kept as volume rows under a DiskController named after the host. A host
        /// without a controller has nothing exported and gives an empty list.
        /// </summary>
        private static List<string> Exports(DiskArray diskArray, string host)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                DiskController controller = transaction.GetDao<Dao.DiskController>().Enumerate(diskArray).SingleOrDefault(c => c.Name == host);
                return controller == null ? new List<string>() : transaction.GetDao<Dao.DiskVolume>().Enumerate(controller).Select(v => v.Name).ToList();
            }
        }

        /// <summary>A machine of the configuration database whose volumes the profile exports to host (ADD) or takes away (DELETE).</summary>
        private static MachineProfile Profile(DiskArray diskArray, string host, params string[] volumes)
        {
            // The machine is stored first so that its identifier can go into TargetID as a string.
            // Each named volume becomes one storage profile aimed at the array and host.
            var machine = new Machine { Name = host, Uuid = Guid.NewGuid(), Type = MachineType.Server };
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.Machine>().Create(machine);
                transaction.Commit();
            }
            MadeRows.Note("Machine", machine.Identifier);
            var system = new ComputerSystemProfile();
            system.ExtendedParameters["TargetID"] = machine.Identifier.ToString();
            return new MachineProfile { ComputerSystemProfile = system, StorageProfiles = volumes.Select(v => new StorageProfile { Name = v, TargetGuid = diskArray.Identifier, RemoteHostName = host, Request = ProfileRequest.ADD }).ToArray() };
        }

        [Fact]
        public void AddManagerRegistersOneNetAppManager()
        {
            // The constructor already added a manager, so this second one is refused. The single
            // stored manager still has ProductName NetApp.
            IAddManager second = provider.AddManager(new Manager { Type = ManagerType.StorageNetApp });
            second.Invoke();

            Assert.IsType<OperationException>(second.Exception);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Equal("NetApp", transaction.GetDao<Dao.Manager>().Enumerate(ManagerType.StorageNetApp).Single().ProductName);
            }
        }

        [Fact]
        public void AddDiskArrayRegistersTheFilerBySerialNumberOnceAndRefusesAWrongAccount()
        {
            // A wrong password is refused, the right one is stored, and a repeat add is refused
            // with "already registered", leaving exactly one row.
            IAddDiskArray refused = AddDiskArray("wrong");
            Assert.IsType<OperationException>(refused.Exception);
            Assert.Null(AddDiskArray(NetAppFiler.Password).Exception);
            IAddDiskArray again = AddDiskArray(NetAppFiler.Password);

            Assert.Contains("already registered", again.Exception.Message);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                DiskArray diskArray = transaction.GetDao<Dao.DiskArray>().Enumerate(manager).Single();
                Assert.Equal(new[] { "filer1", serial, "NetApp", ",127.0.0.1," }, new[] { diskArray.Name, diskArray.SerialNumber, diskArray.Type, diskArray.ExtendedParameters["NasServerIpAddress"] });
            }
        }

        [Fact]
        public void CollectStorageRecordsTheAggregateVolumesAndExportedHosts()
        {
            DiskArray diskArray = Collect();

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                StoragePool aggregate = transaction.GetDao<Dao.StoragePool>().Enumerate(diskArray).Single();
                // Pool sizes are longs and volume sizes ints, so the expected literals differ. A
                // boxed 102400L does not equal a boxed 102400 under object.Equals.
                Assert.Equal(new object[] { NetAppFiler.AggregateUuid, "aggr1", 102400L, 30720L }, new object[] { aggregate.PoolId, aggregate.Name, aggregate.Size, aggregate.Usage });
                DiskVolume vol1 = Volumes(diskArray).Single(v => v.Name == "vol1");
                Assert.Equal(new object[] { 20480, 5120, aggregate.Identifier }, new object[] { vol1.Size, vol1.Usage, vol1.StoragePoolId });
                Assert.Equal("/vol/vol1", transaction.GetDao<Dao.DiskPartition>().Enumerate(vol1).Single().MountPoint);
            }
            // vol0 is stored, but only vol1 is exported to host1.
            Assert.Equal(new[] { "vol0", "vol1" }, Volumes(diskArray).Select(v => v.Name));
            Assert.Equal(new[] { "vol1" }, Exports(diskArray, "host1"));
        }

        [Fact]
        public void BindDiskVolumeCreatesTheVolumeInTheAggregateAndStoresIt()
        {
            DiskArray diskArray = Collect();

            Invoke(provider.BindDiskVolume(manager, new StorageProfile { TargetGuid = diskArray.Identifier, PoolId = NetAppFiler.AggregateUuid, Name = "vol2", Size = 4096 }));

            // The filer's XML gains a vol2 element of 4096 mb, and the row records it as a
            // Managing NetApp volume.
            Assert.Contains(NetAppFiler.Filer().Elements("Volume"), v => (string)v.Attribute("name") == "vol2" && (int)v.Attribute("mb") == 4096);
            DiskVolume vol2 = Volumes(diskArray).Single(v => v.Name == "vol2");
            Assert.Equal(new object[] { 4096, DiskVolumeType.NetApp, ManagedStatus.Managing }, new object[] { vol2.Size, vol2.Type, vol2.ManagedStatus });
        }

        [Fact]
        public void BindDiskVolumeLargerThanTheAggregatesRoomFailsWithTheOntapiErrorAndAddsNothing()
        {
            DiskArray diskArray = Collect();

            // The aggregate has 102400 with 30720 used, leaving 71680, which is less than 80000.
            // The filer's error number 13115 arrives as an inner NaApiFailedException, and both
            // the filer and the DB keep their 2 volumes.
            IBindDiskVolume bind = provider.BindDiskVolume(manager, new StorageProfile { TargetGuid = diskArray.Identifier, PoolId = NetAppFiler.AggregateUuid, Name = "huge", Size = 80000 });
            bind.Invoke();

            Assert.IsType<OperationException>(bind.Exception);
            Assert.Equal(13115, ((global::NetApp.Manage.NaApiFailedException)bind.Exception.InnerException).ErrorNo);
            Assert.Equal(2, NetAppFiler.Filer().Elements("Volume").Count());
            Assert.Equal(2, Volumes(diskArray).Count);
        }

        [Fact]
        public void UnbindDiskVolumeDestroysTheVolumeAndDeletesIt()
        {
            DiskArray diskArray = Collect();
            // vol0 is noted so Dispose deletes its row even if the unbind leaves it behind.
            MadeRows.Note("DiskVolume", Volumes(diskArray).Single(v => v.Name == "vol0").Identifier);

            Invoke(provider.UnbindDiskVolume(manager, new StorageProfile { TargetGuid = diskArray.Identifier, Name = "vol0" }));

            Assert.DoesNotContain(NetAppFiler.Filer().Elements("Volume"), v => (string)v.Attribute("name") == "vol0");
            Assert.Equal(new[] { "vol1" }, Volumes(diskArray).Select(v => v.Name));
        }

        [Fact]
        public void AddStorageExportsTheVolumeToTheMachinesHost()
        {
            DiskArray diskArray = Collect();

            Invoke(provider.AddStorage(manager, Profile(diskArray, "host2", "vol1")));

            // ExportHosts is space-separated, so adding host2 to vol1's export, which already
            // names host1, gives "host1 host2".
            Assert.Equal("host1 host2", NetAppFiler.ExportHosts("vol1"));
            Assert.Equal(new[] { "vol1" }, Exports(diskArray, "host2"));
        }

        [Fact]
        public void RemoveStorageTakesTheHostOutOfTheExport()
        {
            DiskArray diskArray = Collect();

            // RemoveStorage takes host1 out even though every profile entry is marked ADD, leaving
            // an empty host list and no export rows.
            Invoke(provider.RemoveStorage(manager, Profile(diskArray, "host1", "vol1")));

            Assert.Equal("", NetAppFiler.ExportHosts("vol1"));
            Assert.Empty(Exports(diskArray, "host1"));
        }

        [Fact]
        public void ConfigureStorageExportsTheAddedVolumesAndTakesTheDeletedOnesAway()
        {
            DiskArray diskArray = Collect();
            // Index 1 is vol1, so vol0 stays ADD and vol1 becomes DELETE: host1 is exported vol0
            // and loses vol1.
            MachineProfile profile = Profile(diskArray, "host1", "vol0", "vol1");
            profile.StorageProfiles[1].Request = ProfileRequest.DELETE;

            Invoke(provider.ConfigureStorage(manager, profile));

            Assert.Equal("host1", NetAppFiler.ExportHosts("vol0"));
            Assert.Equal("", NetAppFiler.ExportHosts("vol1"));
        }

        [Fact]
        public void GetStoragePoolListsTheAggregateWithItsVolumes()
        {
            DiskArray diskArray = Collect();

            // Cast to the concrete GetStoragePool to read StoragePoolInfo. No options are passed.
            var get = (GetStoragePool)provider.GetStoragePool(manager, diskArray, new Dictionary<string, object>());
            Invoke(get);

            KeyValuePair<StorageProfile, List<DiskVolume>> aggregate = get.StoragePoolInfo.Single();
            // Here Size and Usage are ints, unlike the long values on the StoragePool row.
            Assert.Equal(new object[] { "aggr1", 102400, 30720 }, new object[] { aggregate.Key.Name, aggregate.Key.Size, aggregate.Key.Usage });
            Assert.Equal(new[] { "vol0", "vol1" }, aggregate.Value.Select(v => v.Name));
        }

        [Fact]
        public void GetDiskVolumeListsTheStoredVolumesAsTheFilerHasThem()
        {
            DiskArray diskArray = Collect();
            // Only the filer changes: vol1's used size goes to 6144 while the row keeps 5120. The
            // result matching 6144 shows the values come from the filer.
            NetAppFiler.Change(f => f.Elements("Volume").Single(v => (string)v.Attribute("name") == "vol1").SetAttributeValue("usedMb", 6144));

            var get = (GetDiskVolume)provider.GetDiskVolume(manager, diskArray, new Dictionary<string, object>());
            Invoke(get);

            Assert.Equal(6144, get.DiskVolumeInfo.Single(v => v.Name == "vol1").Usage);
        }

        [Fact]
        public void RefreshHardwareRecordsAVolumeNewOnTheFiler()
        {
            DiskArray diskArray = Collect();
            // vol9, of size 512, is added to the filer's XML only, so it can appear as a row only
            // if RefreshHardware collects it.
            NetAppFiler.Change(f => f.Add(NetAppFiler.Volume("vol9", 512, 0)));

            Invoke(provider.RefreshHardware(diskArray));

            Assert.Equal(512, Volumes(diskArray).Single(v => v.Name == "vol9").Size);
        }

        [Fact]
        public void CollectAllAndCollectManagerCollectTheFiler()
        {
            DiskArray diskArray = Collect();
            // vol8 is added before CollectAll and vol7 before CollectManager, so each call must
            // collect for its volume to appear. Volumes returns them sorted by name.
            NetAppFiler.Change(f => f.Add(NetAppFiler.Volume("vol8", 512, 0)));
            Invoke(provider.CollectAll());
            NetAppFiler.Change(f => f.Add(NetAppFiler.Volume("vol7", 512, 0)));
            Invoke(provider.CollectManager(manager));

            Assert.Equal(new[] { "vol0", "vol1", "vol7", "vol8" }, Volumes(diskArray).Select(v => v.Name));
        }

        [Fact]
        public void RefreshAllCollectsOnlyWhenTheManagerIsMarkedForIt()
        {
            Assert.Null(AddDiskArray(NetAppFiler.Password).Exception);
            // The first RefreshAll leaves the unmarked manager uncollected, so no volumes are
            // stored. Committing RefreshAllTarget makes the second RefreshAll store both filer
            // volumes.
            Invoke(provider.RefreshAll());
            DiskArray diskArray;
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                diskArray = transaction.GetDao<Dao.DiskArray>().Enumerate(manager).Single();
                Assert.Empty(transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray));
                manager.RefreshAllTarget = true;
                transaction.GetDao<Dao.Manager>().Update(manager);
                transaction.Commit();
            }

            Invoke(provider.RefreshAll());

            Assert.Equal(2, Volumes(diskArray).Count);
        }

        [Fact]
        public void AFilerThatAnswersWithAnotherSerialNumberIsMarkedInvalidAndNotCollected()
        {
            DiskArray diskArray = Collect();
            // A different serial makes the filer no longer match the row. Collection marks the row
            // INVALID and skips vol9.
            NetAppFiler.Change(f => { f.SetAttributeValue("serial", "000000001"); f.Add(NetAppFiler.Volume("vol9", 512, 0)); });

            Invoke(provider.CollectStorage());

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Equal(HardwareStatus.INVALID, transaction.GetDao<Dao.DiskArray>().Read(diskArray.Identifier).OperationalStatus);
            }
            Assert.DoesNotContain(Volumes(diskArray), v => v.Name == "vol9");
        }

        [Fact]
        public void ModifyDiskArrayStoresTheNewPasswordOnlyWhenTheFilerTakesIt()
        {
            DiskArray diskArray = Collect();
            // The filer now accepts only netapp2: the netapp3 change fails and the netapp2 change
            // succeeds. A later collect that finds the array OK shows the working password was
            // stored.
            NetAppFiler.Change(f => f.SetAttributeValue("password", "netapp2"));

            IModifyDiskArray wrong = provider.ModifyDiskArray(new DiskArray { Identifier = diskArray.Identifier, Password = ZenvoNor.Encoding.Encode("netapp3") }, true);
            wrong.Invoke();
            Invoke(provider.ModifyDiskArray(new DiskArray { Identifier = diskArray.Identifier, Password = ZenvoNor.Encoding.Encode("netapp2") }, true));

            Assert.IsType<OperationException>(wrong.Exception);
            Invoke(provider.CollectStorage());
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Equal(HardwareStatus.OK, transaction.GetDao<Dao.DiskArray>().Read(diskArray.Identifier).OperationalStatus);
            }
        }

        [Fact]
        public void RemoveDiskArrayDeletesTheFiler()
        {
            DiskArray diskArray = Collect();

            Invoke(provider.RemoveDiskArray(diskArray));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Null(transaction.GetDao<Dao.DiskArray>().Read(diskArray.Identifier));
            }
        }

        [Fact]
        public void ModifyManagerKeepsTheManagerANetAppManagerWithoutAddress()
        {
            // Both fields are changed on the object. The stored row keeps the description, but its
            // host name is null or empty and ProductName stays NetApp.
            manager.HostName = "nas-host";
            manager.Description = "moved";

            Invoke(provider.ModifyManager(manager, false));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Manager stored = transaction.GetDao<Dao.Manager>().Read(manager.Identifier);
                Assert.Equal(new[] { "moved", "", "NetApp" }, new[] { stored.Description, stored.HostName ?? "", stored.ProductName });
            }
        }

        [Fact]
        public void RemoveManagerDeletesTheManagerAndItsFiler()
        {
            DiskArray diskArray = Collect();

            // Removing the manager also deletes its filer's row.
            Invoke(provider.RemoveManager(manager));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Null(transaction.GetDao<Dao.Manager>().Read(manager.Identifier));
                Assert.Null(transaction.GetDao<Dao.DiskArray>().Read(diskArray.Identifier));
            }
        }
    }
}
