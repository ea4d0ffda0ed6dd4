using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.Symmetrix;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>
    /// The Symmetrix provider as the management server drives it, on the SYMCLI stand-in: a
    /// manager registered, the array collected into the configuration DB.
    /// </summary>
    [Collection("pvminf")]
    public class SymmetrixProviderTests : IDisposable
    {
        private readonly SymmetrixProvider provider = new SymmetrixProvider();
        /// <summary>
        /// This field holds the value Set returned for this test. The expected serial number and
        /// controller name are built from it.
        /// </summary>
        private readonly string symid;

        public SymmetrixProviderTests()
        {
            symid = SymmetrixArray.Set();
            RemoveManagers();
            Assert.True(provider.Load());
        }

        public void Dispose()
        {
            RemoveManagers();
        }

        private static void RemoveManagers()
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // Only Symmetrix managers are noted here. Arrays are noted by Collect.
                transaction.GetDao<Dao.Manager>().Enumerate(ManagerType.EMC_SYMMETRIX).ToList().ForEach(old => MadeRows.Note("Manager", old.Identifier));
            }
            MadeRows.DeleteNoted();
        }

        private Manager AddManager()
        {
            // The manager carries nothing but its type, and the provider must accept it as its own
            // before it is added.
            var manager = new Manager { Type = ManagerType.EMC_SYMMETRIX };
            Assert.True(provider.IsResponsible(manager));
            IAddManager add = provider.AddManager(manager);
            add.Invoke();
            // Later tests read the manager back by manager.Identifier, so a successful add is
            // expected to fill that identifier in.
            Assert.Null(add.Exception);
            return manager;
        }

        [Fact]
        public void AddManagerRegistersTheSymmetrixManager()
        {
            Manager manager = AddManager();

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Manager stored = transaction.GetDao<Dao.Manager>().Read(manager.Identifier);
                Assert.Equal(ManagerType.EMC_SYMMETRIX, stored.Type);
                Assert.Equal("Symmetrix", stored.ProductName);
            }
        }

        [Fact]
        public void CollectStorageRecordsTheArrayItsDirectorPortsVolumesAndLoggedInHbas()
        {
            Manager manager = AddManager();

            ICollectStorage collect = provider.CollectStorage();
            collect.Invoke();

            Assert.Null(collect.Exception);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                DiskArray diskArray = transaction.GetDao<Dao.DiskArray>().Enumerate(manager).Single();
                // Leading zeros are dropped for the serial number; for example, "000123" would
                // become "123".
                Assert.Equal(symid.TrimStart('0'), diskArray.SerialNumber);
                DiskController controller = transaction.GetDao<Dao.DiskController>().Enumerate(diskArray).Single();
                // The controller name joins symid, director 07E and port 0 with slashes.
                Assert.Equal(symid + "/07E/0", controller.Name);
                // The volumes are sorted by name, so the sizes line up with 0A1 and 0A2 in that
                // order.
                List<DiskVolume> volumes = transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray).OrderBy(v => v.Name).ToList();
                Assert.Equal(new[] { "0A1", "0A2" }, volumes.Select(v => v.Name));
                Assert.Equal(new long[] { 10240, 20480 }, volumes.Select(v => (long)v.Size));
                // The HBA that logs in is recorded under the controller in dashed form.
                Assert.Equal(HbaAddress, transaction.GetDao<Dao.Parts>().Enumerate(controller, PartsType.Hba).Single().Address);
                Assert.Equal("5000-0972-0812-3456", transaction.GetDao<Dao.DevicePort>().Enumerate(diskArray).Single().PermanentAddress);
            }
        }

        private static string HbaAddress
        {
            // The pattern splits a value of exactly 16 characters into four groups of four joined
            // by dashes; for example, "1000000012345678" becomes "1000-0000-1234-5678". A value of
            // any other length is returned unchanged.
            get { return System.Text.RegularExpressions.Regex.Replace(SymmetrixArray.Hba, "^(....)(....)(....)(....)$", "$1-$2-$3-$4"); }
        }

        private DiskArray Collect(Manager manager)
        {
            // The operation's Exception is not checked here. Single fails the test when no array
            // was collected for the manager.
            provider.CollectStorage().Invoke();
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                DiskArray diskArray = transaction.GetDao<Dao.DiskArray>().Enumerate(manager).Single();
                MadeRows.Note("DiskArray", diskArray.Identifier);
                return diskArray;
            }
        }

        private static MachineProfile Profile(DiskArray diskArray, string volume)
        {
            // Builds one storage profile with the Request left unset, pairing the dashed HBA
            // address with the named volume on the array.
            return new MachineProfile { StorageProfiles = new[] { new StorageProfile { Address = HbaAddress, Name = volume, TargetGuid = diskArray.Identifier } } };
        }

        [Fact]
        public void AddStorageMasksTheVolumeToTheHbaOnTheDirectorPortItLogsInTo()
        {
            Manager manager = AddManager();
            DiskArray diskArray = Collect(manager);

            IAddStorage add = provider.AddStorage(manager, Profile(diskArray, "0A2"));
            add.Invoke();

            Assert.Null(add.Exception);
            // The expected entry pairs the HBA's undashed form with the device, director and port
            // from the collection.
            Assert.Contains("{\"wwn\": \"" + SymmetrixArray.Hba + "\", \"dev\": \"0A2\", \"dir\": \"07E\", \"port\": \"0\"}", SymmetrixArray.Inventory());
        }

        [Fact]
        public void RemoveStorageTakesTheVolumesMaskingAway()
        {
            Manager manager = AddManager();
            DiskArray diskArray = Collect(manager);
            // This setup step is not checked. The assertion below only requires that 0A1 is gone
            // afterwards.
            provider.AddStorage(manager, Profile(diskArray, "0A1")).Invoke();

            IRemoveStorage remove = provider.RemoveStorage(manager, Profile(diskArray, "0A1"));
            remove.Invoke();

            Assert.Null(remove.Exception);
            Assert.DoesNotContain("\"dev\": \"0A1\"", SymmetrixArray.Inventory());
        }

        [Fact]
        public void ConfigureStorageMasksTheAddedVolumesAndUnmasksTheDeletedOnes()
        {
            Manager manager = AddManager();
            DiskArray diskArray = Collect(manager);
            provider.AddStorage(manager, Profile(diskArray, "0A1")).Invoke();
            MachineProfile profile = Profile(diskArray, "0A2");
            // The first profile (0A2) is marked ADD before the second profile is appended. The
            // second profile (0A1) comes from a fresh Profile call, so it is a separate object
            // marked DELETE.
            profile.StorageProfiles[0].Request = ProfileRequest.ADD;
            profile.StorageProfiles = profile.StorageProfiles.Concat(Profile(diskArray, "0A1").StorageProfiles).ToArray();
            profile.StorageProfiles[1].Request = ProfileRequest.DELETE;

            IConfigureStorage configure = provider.ConfigureStorage(manager, profile);
            configure.Invoke();

            Assert.Null(configure.Exception);
            Assert.Contains("\"dev\": \"0A2\"", SymmetrixArray.Inventory());
            Assert.DoesNotContain("\"dev\": \"0A1\"", SymmetrixArray.Inventory());
        }

        [Fact]
        public void RefreshHardwareRecordsAVolumeNewOnTheArray()
        {
            Manager manager = AddManager();
            DiskArray diskArray = Collect(manager);
            // The device appears on the array after the collection, so only the refresh can record
            // it, and it must carry the size 5120.
            SymmetrixArray.AddDevice("0A3", 5120);

            IRefreshHardware refresh = provider.RefreshHardware(diskArray);
            refresh.Invoke();

            Assert.Null(refresh.Exception);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Equal(5120, transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray).Single(v => v.Name == "0A3").Size);
            }
        }

        [Fact]
        public void RefreshAllCollectsOnlyTheManagersMarkedForIt()
        {
            Manager manager = AddManager();

            // The first run happens while RefreshAllTarget is at its default, and it must leave
            // this manager with no array.
            provider.RefreshAll().Invoke();
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Empty(transaction.GetDao<Dao.DiskArray>().Enumerate(manager));
                // The flag is set on the in-memory manager, written with Update, and committed
                // before the second run.
                manager.RefreshAllTarget = true;
                transaction.GetDao<Dao.Manager>().Update(manager);
                transaction.Commit();
            }
            IRefreshAll refresh = provider.RefreshAll();
            refresh.Invoke();

            Assert.Null(refresh.Exception);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Single(transaction.GetDao<Dao.DiskArray>().Enumerate(manager));
            }
        }

        [Fact]
        public void ACollectionThatSymcliCannotServeFailsTheManagersCollectionAndMarksTheManager()
        {
            Manager manager = AddManager();
            // After Detach, the collection must fail with exactly OperationException, and the
            // manager's ConnectionStatus must be UnexpectedError.
            SymmetrixArray.Detach();

            ICollectManager collect = provider.CollectManager(manager);
            collect.Invoke();

            Assert.IsType<OperationException>(collect.Exception);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Equal(ConnectionStatus.UnexpectedError, transaction.GetDao<Dao.Manager>().Read(manager.Identifier).ConnectionStatus);
            }
        }

        [Fact]
        public void ModifyManagerKeepsTheManagerASymmetrixWithoutAddress()
        {
            Manager manager = AddManager();
            // A HostName is given, but the stored manager must keep no host name, with null and
            // empty treated alike, while the new Description is saved.
            manager.HostName = "symapi-1";
            manager.Description = "moved";

            IModifyManager modify = provider.ModifyManager(manager, false);
            modify.Invoke();

            Assert.Null(modify.Exception);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Manager stored = transaction.GetDao<Dao.Manager>().Read(manager.Identifier);
                Assert.Equal("moved", stored.Description);
                Assert.Equal("", stored.HostName ?? "");
            }
        }

        [Fact]
        public void RemoveManagerDeletesTheManagerAndItsArrays()
        {
            Manager manager = AddManager();
            DiskArray diskArray = Collect(manager);

            IRemoveManager remove = provider.RemoveManager(manager);
            remove.Invoke();

            Assert.Null(remove.Exception);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Null(transaction.GetDao<Dao.Manager>().Read(manager.Identifier));
                Assert.Null(transaction.GetDao<Dao.DiskArray>().Read(diskArray.Identifier));
            }
        }

        [Fact]
        public void AddManagerIsRefusedWhileAStorageManagerIsRegistered()
        {
            // The "N" format gives 32 hex digits with no dashes, so the host name does not clash
            // with rows from other runs. The finally block deletes this manager even when an
            // assertion fails.
            var storage = new Manager { Type = ManagerType.Storage, HostName = "ism-" + Guid.NewGuid().ToString("N") };
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.Manager>().Create(storage);
                transaction.Commit();
            }
            try
            {
                var manager = new Manager { Type = ManagerType.EMC_SYMMETRIX };
                IAddManager add = provider.AddManager(manager);
                add.Invoke();

                Assert.IsType<OperationException>(add.Exception);
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    // Read returns null because the refused manager was never stored.
                    Assert.Null(transaction.GetDao<Dao.Manager>().Read(manager.Identifier));
                }
            }
            finally
            {
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    transaction.GetDao<Dao.Manager>().Delete(storage);
                    transaction.Commit();
                }
            }
        }

        [Fact]
        public void ABusySymmetrixIsAskedAgainUpToTheRetryCount()
        {
            Manager manager = AddManager();
            // Three busy answers must make the collection fail, while one busy answer must be
            // retried past, so the collection then succeeds and records one array.
            SymmetrixArray.Busy(3);

            ICollectManager failed = provider.CollectManager(manager);
            failed.Invoke();

            Assert.IsType<OperationException>(failed.Exception);
            SymmetrixArray.Busy(1);
            ICollectManager collect = provider.CollectManager(manager);
            collect.Invoke();

            Assert.Null(collect.Exception);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Single(transaction.GetDao<Dao.DiskArray>().Enumerate(manager));
            }
        }
    }
}
