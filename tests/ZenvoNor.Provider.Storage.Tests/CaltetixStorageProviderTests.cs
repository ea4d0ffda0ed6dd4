/*
 * Drives the iSM storage provider through its operations against a scripted array held by
 * IsmApiArray and IsmArray, checking both the array state and the rows in the configuration
 * database. Each test gets a fresh array and a freshly added storage manager from the constructor;
 * most then call Collect to load the array into the database before acting on it. Rows the tests
 * create are registered with MadeRows so that cleanup deletes them, and Dispose removes every
 * storage manager. Operations report failures through their Exception property, so failure tests
 * call Invoke directly and inspect it, while successful steps go through the asserting Invoke
 * helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.CaltetixStorage;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>
    /// The iStorage provider as the management server drives it, on the iSM API stand-in: the iSM
    /// manager added, its array collected into the configuration database, logical disks bound,
    /// named, presented to a machine's HBA and unbound.
    /// </summary>
    [Collection("pvminf")]
    public class CaltetixStorageProviderTests : IDisposable
    {
        /// <summary>
        /// One provider instance serves the whole test; manager is the row it registers in the
        /// constructor and is passed to every later call.
        /// </summary>
        private readonly CaltetixStorageProvider provider = new CaltetixStorageProvider();
        private readonly string serial;
        private readonly Manager manager = new Manager { Type = ManagerType.STORAGE };

        public CaltetixStorageProviderTests()
        {
            // Resets the scripted array and keeps its serial number, which the collect and IOPS
            // tests compare against.
            serial = IsmApiArray.Set();
            IsmApiArray.Installed(true);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM\Provider\Storage\CaltetixStorage"))
            {
                // Writes UnbindWaitTime as 0 under the provider's registry key before any provider
                // call runs.
                key.SetValue("UnbindWaitTime", 0);
            }
            // Clears storage managers left by an earlier run, since the provider refuses a second
            // iSM manager with "already registered" and AddManager would then fail.
            RemoveManagers();
            Assert.True(provider.IsResponsible(manager));
            Invoke(provider.AddManager(manager));
        }

        public void Dispose()
        {
            RemoveManagers();
        }

        /// <summary>
        /// Lists every STORAGE manager in a read-only transaction, which is disposed without a
        /// commit, notes each for deletion, then deletes the noted rows; ToList runs the query
        /// before the transaction closes.
        /// </summary>
        private static void RemoveManagers()
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.Manager>().Enumerate(ManagerType.STORAGE).ToList().ForEach(old => MadeRows.Note("Manager", old.Identifier));
            }
            MadeRows.DeleteNoted();
        }

        /// <summary>
        /// Runs the operation and requires it to have finished without a recorded exception.
        /// </summary>
        private static void Invoke(IOperation operation)
        {
            operation.Invoke();
            Assert.Null(operation.Exception);
        }

        /// <summary>
        /// Runs a storage collection and returns the one array stored for the manager; Single fails
        /// the test if collection stored none or more than one. The array row is noted so cleanup
        /// removes it.
        /// </summary>
        private DiskArray Collect()
        {
            Invoke(provider.CollectStorage());
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                DiskArray diskArray = transaction.GetDao<Dao.DiskArray>().Enumerate(manager).Single();
                MadeRows.Note("DiskArray", diskArray.Identifier);
                return diskArray;
            }
        }

        /// <summary>
        /// Orders volumes by logical disk number, so index 0 is LD0 and index 1 is LD1 in the
        /// initial array.
        /// </summary>
        private static List<DiskVolume> Volumes(DiskArray diskArray)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray).OrderBy(v => v.Number).ToList();
            }
        }

        /// <summary>
        /// Builds a machine profile with one storage request for the scripted HBA; a lun of -1 asks
        /// for the next free LUN, any other value asks for that LUN.
        /// </summary>
        private static MachineProfile Profile(DiskArray diskArray, int number, string name, int lun)
        {
            return new MachineProfile { StorageProfiles = new[] { new StorageProfile { Address = IsmApiArray.Hba, Name = name, Number = number, IndexId = lun, TargetGuid = diskArray.Identifier } } };
        }

        [Fact]
        public void AddManagerRegistersTheIsmManagerWithoutAddress()
        {
            // The stored manager carries product name iSM and no IP address.
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Manager stored = transaction.GetDao<Dao.Manager>().Read(manager.Identifier);
                Assert.Equal("iSM", stored.ProductName);
                Assert.Null(stored.IpAddress);
            }
        }

        [Fact]
        public void AddManagerIsRefusedWithoutTheIsmStorageManagerOrWithAnotherIsmManager()
        {
            // Runs while the constructor's manager is still registered, so this second add must
            // fail.
            IAddManager second = provider.AddManager(new Manager { Type = ManagerType.STORAGE });
            second.Invoke();
            IsmApiArray.Installed(false);
            IAddManager uninstalled = provider.AddManager(new Manager { Type = ManagerType.STORAGE });
            uninstalled.Invoke();

            Assert.Contains("already registered", second.Exception.Message);
            Assert.Equal("The iSM storage manager is not installed.", uninstalled.Exception.Message);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // Neither refused add may leave a row behind, so exactly the constructor's manager
                // remains.
                Assert.Single(transaction.GetDao<Dao.Manager>().Enumerate(ManagerType.STORAGE));
            }
        }

        [Fact]
        public void CollectStorageRecordsTheArrayItsPoolLogicalDisksLdSetHbaAndPort()
        {
            DiskArray diskArray = Collect();

            Assert.Equal("ism-7", diskArray.Name);
            Assert.Equal(serial, diskArray.SerialNumber);
            Assert.Equal("iSM", diskArray.Type);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                StoragePool pool = transaction.GetDao<Dao.StoragePool>().Enumerate(diskArray).Single();
                // The pool row keeps its size and usage as long values, 102400 and 30720.
                Assert.Equal(new object[] { "0", "pool0", "RAID5", 102400L, 30720L }, new object[] { pool.PoolId, pool.Name, pool.RaidType, pool.Size, pool.Usage });
                Assert.Equal(new[] { "LD0", "LD1" }, Volumes(diskArray).Select(v => v.Name));
                // The LD set holds the HBA and only LD0; LD1 exists on the array but is not
                // presented to it.
                DiskController ldSet = transaction.GetDao<Dao.DiskController>().Enumerate(diskArray).Single();
                Assert.Equal("LX:host1", ldSet.Name);
                Assert.Equal(IsmApiArray.Hba, transaction.GetDao<Dao.Parts>().Enumerate(ldSet).Single().Address);
                Assert.Equal("LD0", transaction.GetDao<Dao.DiskVolume>().Enumerate(ldSet).Single().Name);
                DevicePort port = transaction.GetDao<Dao.DevicePort>().Enumerate(diskArray).Single();
                Assert.Equal(new[] { "00-01", "5000-00E0-D012-3456" }, new[] { port.Name, port.PermanentAddress });
            }
        }

        [Fact]
        public void BindDiskVolumeBindsTheNextFreeLogicalDiskInThePoolNamesItAndStoresIt()
        {
            DiskArray diskArray = Collect();

            // Number -1 asks for the next free logical disk number; with LD0 and LD1 on the array
            // that is 2.
            Invoke(provider.BindDiskVolume(manager, new StorageProfile { TargetGuid = diskArray.Identifier, PoolId = "0", Number = -1, Name = "data1", Size = 4096 }));

            Assert.Contains(IsmApiArray.Array().Elements("LD"), ld => (string)ld.Attribute("name") == "data1" && (int)ld.Attribute("number") == 2 && (int)ld.Attribute("size") == 4096);
            DiskVolume volume = Volumes(diskArray).Single(v => v.Number == 2);
            Assert.Equal(new object[] { "data1", 4096, ManagedStatus.Volume_InUse }, new object[] { volume.Name, volume.Size, volume.ManagedStatus });
        }

        [Fact]
        public void BindDiskVolumeLargerThanThePoolHasRoomForFailsWithTheIsmErrorAndAddsNothing()
        {
            DiskArray diskArray = Collect();

            // The pool has 102400 with 30720 used, leaving 71680, so a request for 80000 cannot
            // fit.
            IBindDiskVolume bind = provider.BindDiskVolume(manager, new StorageProfile { TargetGuid = diskArray.Identifier, PoolId = "0", Number = 5, Size = 80000 });
            bind.Invoke();

            Assert.IsType<OperationException>(bind.Exception);
            Assert.Contains("iSM error -1 in iSMSM_BindLD", bind.Exception.Message);
            Assert.Equal(2, IsmApiArray.Array().Elements("LD").Count());
            // A missing lock attribute shows the array lock was released after the failed bind.
            Assert.Null(IsmApiArray.Array().Attribute("lock"));
            // Neither the array nor the database gains a logical disk.
            Assert.Equal(2, Volumes(diskArray).Count);
        }

        [Fact]
        public void UnbindDiskVolumeUnbindsTheLogicalDiskAndDeletesItsVolume()
        {
            DiskArray diskArray = Collect();
            // The volume row is noted before the unbind so cleanup still removes it if the unbind
            // leaves it behind.
            MadeRows.Note("DiskVolume", Volumes(diskArray).Single(v => v.Number == 1).Identifier);

            Invoke(provider.UnbindDiskVolume(manager, new StorageProfile { TargetGuid = diskArray.Identifier, Number = 1 }));

            Assert.DoesNotContain(IsmApiArray.Array().Elements("LD"), ld => (int)ld.Attribute("number") == 1);
            // Only LD0 is left among the stored volumes.
            Assert.Equal(new[] { 0 }, Volumes(diskArray).Select(v => v.Number));
        }

        [Fact]
        public void ModifyDiskVolumeRenamesTheLogicalDiskAndItsVolume()
        {
            DiskArray diskArray = Collect();

            Invoke(provider.ModifyDiskVolume(manager, new StorageProfile { TargetGuid = diskArray.Identifier, Number = 1, Name = "logs" }));

            Assert.Equal("logs", (string)IsmApiArray.Array().Elements("LD").Single(ld => (int)ld.Attribute("number") == 1).Attribute("name"));
            // Index 1 is the volume numbered 1, because Volumes sorts by number.
            Assert.Equal("logs", Volumes(diskArray)[1].Name);
        }

        [Fact]
        public void AddStoragePresentsTheVolumeToTheHbasLdSetUnderTheNextFreeLun()
        {
            DiskArray diskArray = Collect();

            // LD0 already holds LUN 0, so the next free LUN given to LD1 is 1.
            Invoke(provider.AddStorage(manager, Profile(diskArray, 1, "LD1", -1)));

            Assert.Equal(1, IsmApiArray.Lun(1));
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                DiskController ldSet = transaction.GetDao<Dao.DiskController>().Enumerate(diskArray).Single();
                Assert.Equal(new[] { "LD0", "LD1" }, transaction.GetDao<Dao.DiskVolume>().Enumerate(ldSet).Select(v => v.Name).OrderBy(n => n));
            }
        }

        [Fact]
        public void AddStorageRefusesALunInUseForAnotherVolume()
        {
            DiskArray diskArray = Collect();

            // Asks for LUN 0, which LD0 already uses in the LD set.
            IAddStorage add = provider.AddStorage(manager, Profile(diskArray, 1, "LD1", 0));
            add.Invoke();

            Assert.IsType<OperationException>(add.Exception);
            // LD1 must not have been presented at any LUN, and the array lock must have been
            // released.
            Assert.Null(IsmApiArray.Lun(1));
            Assert.Null(IsmApiArray.Array().Attribute("lock"));
        }

        [Fact]
        public void RemoveStorageTakesTheVolumeAwayFromTheLdSet()
        {
            DiskArray diskArray = Collect();

            // Takes LD0 away from LUN 0, the only volume the LD set had.
            Invoke(provider.RemoveStorage(manager, Profile(diskArray, 0, "LD0", 0)));

            Assert.Null(IsmApiArray.Lun(0));
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // After removal the LD set has no volumes at all in the database.
                Assert.Empty(transaction.GetDao<Dao.DiskVolume>().Enumerate(transaction.GetDao<Dao.DiskController>().Enumerate(diskArray).Single()));
            }
        }

        [Fact]
        public void ConfigureStoragePresentsTheAddedVolumesAndTakesTheDeletedOnesAway()
        {
            DiskArray diskArray = Collect();
            MachineProfile profile = Profile(diskArray, 1, "LD1", -1);
            // One profile carries both requests: add LD1 at the next free LUN and delete LD0 from
            // LUN 0.
            profile.StorageProfiles[0].Request = ProfileRequest.ADD;
            StorageProfile delete = Profile(diskArray, 0, "LD0", 0).StorageProfiles[0];
            delete.Request = ProfileRequest.DELETE;
            // Concat builds a new array, since StorageProfiles is an array and cannot grow in
            // place.
            profile.StorageProfiles = profile.StorageProfiles.Concat(new[] { delete }).ToArray();

            Invoke(provider.ConfigureStorage(manager, profile));

            // LD1 landed on LUN 1 even though LD0 was taken away from LUN 0 in the same call.
            Assert.Equal(1, IsmApiArray.Lun(1));
            Assert.Null(IsmApiArray.Lun(0));
        }

        [Fact]
        public void GetStoragePoolListsThePoolWithItsSizesAndLogicalDisks()
        {
            DiskArray diskArray = Collect();

            // The cast gives access to StoragePoolInfo, which the IGetStoragePool result does not
            // expose here.
            var get = (GetStoragePool)provider.GetStoragePool(manager, diskArray, new Dictionary<string, object>());
            Invoke(get);

            KeyValuePair<StorageProfile, List<DiskVolume>> pool = get.StoragePoolInfo.Single();
            // Unlike the stored pool row, the returned profile holds size and usage as int values.
            Assert.Equal(new object[] { "0", 102400, 30720 }, new object[] { pool.Key.PoolId, pool.Key.Size, pool.Key.Usage });
            Assert.Equal(new[] { "LD0", "LD1" }, pool.Value.Select(v => v.Name));
        }

        [Fact]
        public void GetDiskVolumeListsTheStoredVolumesAsTheArrayHasThem()
        {
            DiskArray diskArray = Collect();

            var get = (GetDiskVolume)provider.GetDiskVolume(manager, diskArray, new Dictionary<string, object>());
            Invoke(get);

            // Sizes come in disk number order: LD0 has 10240 and LD1 has 20480.
            Assert.Equal(new[] { 10240, 20480 }, get.DiskVolumeInfo.OrderBy(v => v.Number).Select(v => v.Size));
        }

        [Fact]
        public void RefreshHardwareRecordsALogicalDiskNewOnTheArray()
        {
            DiskArray diskArray = Collect();
            // Adds a logical disk numbered 9 of size 512 in pool 0 directly to the array, so only
            // a refresh can bring it into the database.
            IsmApiArray.Change(a => a.Add(new System.Xml.Linq.XElement("LD", new System.Xml.Linq.XAttribute("number", 9), new System.Xml.Linq.XAttribute("name", "LD9"), new System.Xml.Linq.XAttribute("pool", 0), new System.Xml.Linq.XAttribute("size", 512))));

            Invoke(provider.RefreshHardware(diskArray));

            Assert.Equal(512, Volumes(diskArray).Single(v => v.Number == 9).Size);
        }

        [Fact]
        public void CollectAllAndCollectManagerCollectTheArray()
        {
            // The first collection stores the array; the rename on the array then checks that
            // CollectManager updates that same row instead of adding one, as Single requires.
            Invoke(provider.CollectAll());
            IsmApiArray.Change(a => a.SetAttributeValue("name", "ism-7b"));
            Invoke(provider.CollectManager(manager));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Equal("ism-7b", transaction.GetDao<Dao.DiskArray>().Enumerate(manager).Single().Name);
            }
        }

        [Fact]
        public void RefreshAllCollectsOnlyWhenTheManagerIsMarkedForIt()
        {
            // The manager is not yet marked as a RefreshAll target, so no array may be stored.
            Invoke(provider.RefreshAll());
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Empty(transaction.GetDao<Dao.DiskArray>().Enumerate(manager));
                manager.RefreshAllTarget = true;
                transaction.GetDao<Dao.Manager>().Update(manager);
                // The flag is committed so the next RefreshAll, which uses its own transaction,
                // sees it.
                transaction.Commit();
            }

            Invoke(provider.RefreshAll());

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Single(transaction.GetDao<Dao.DiskArray>().Enumerate(manager));
            }
        }

        [Fact]
        public void ACollectionTheIsmCannotServeFailsWithTheIsmErrorAndMarksTheManagerDisconnected()
        {
            // Deleting the inventory file leaves the iSM nothing to serve, so collection fails.
            System.IO.File.Delete(IsmApiArray.InventoryPath);

            ICollectStorage collect = provider.CollectStorage();
            collect.Invoke();

            Assert.IsType<OperationException>(collect.Exception);
            Assert.Contains("iSM error -101", collect.Exception.Message);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // Besides reporting the error, the provider records the manager as disconnected.
                Assert.Equal(ConnectionStatus.Disconnected, transaction.GetDao<Dao.Manager>().Read(manager.Identifier).ConnectionStatus);
            }
        }

        [Fact]
        public void AnArrayTheIsmDoesNotManageIsRefusedWithTheIsmError()
        {
            DiskArray diskArray = Collect();
            // Changing the array id on the array side makes the stored array one the iSM no longer
            // knows.
            IsmApiArray.Change(a => a.SetAttributeValue("id", 8));

            IUnbindDiskVolume unbind = provider.UnbindDiskVolume(manager, new StorageProfile { TargetGuid = diskArray.Identifier, Number = 1 });
            unbind.Invoke();

            Assert.IsType<OperationException>(unbind.Exception);
            Assert.Contains("iSM error -6", unbind.Exception.Message);
            // The failed unbind leaves both volumes stored.
            Assert.Equal(2, Volumes(diskArray).Count);
        }

        [Fact]
        public void ModifyDiskArrayTurnsBlockIopsOnWhenTheArraysIoLoadManagerIsAvailable()
        {
            DiskArray diskArray = Collect();
            // Marks the array's I/O load manager as available for this serial number.
            IsmArray.Set(serial, "available");

            // Only the identifier and the wanted capability are passed; the other array fields
            // come from the stored row.
            Invoke(provider.ModifyDiskArray(new DiskArray { Identifier = diskArray.Identifier, UsesCapability = StorageCapability.BlockIOPS }, false));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Equal(StorageCapability.BlockIOPS, transaction.GetDao<Dao.DiskArray>().Read(diskArray.Identifier).UsesCapability);
            }
        }

        [Fact]
        public void SetIopsToStoragePoolAndToDiskVolumeSetTheIoLoadControlAndStoreIt()
        {
            DiskArray diskArray = Collect();
            IsmArray.SetPool(serial, "pool0", 0, 1);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // The array is stored as using IOPS before the IOPS operations run, and the change
                // is committed so they see it.
                diskArray.UsesCapability = StorageCapability.IOPS;
                transaction.GetDao<Dao.DiskArray>().Update(diskArray);
                transaction.Commit();
            }
            var pool = new StorageProfile { TargetGuid = diskArray.Identifier, PoolId = "0" };
            // Pool limits are passed through ExtendedParameters as strings and stored as typed
            // values: true and 500.
            pool.ExtendedParameters["LimitEnable"] = "true";
            pool.ExtendedParameters["LimitDefault"] = "500";

            Invoke(provider.SetIOPSToStoragePool(manager, pool));
            Invoke(provider.SetIOPSToDiskVolume(manager, new StorageProfile { TargetGuid = diskArray.Identifier, Number = 1, Limit = 300 }));

            // The array inventory now holds an upper limit of 300 for logical disk 1.
            Assert.Contains("\"1\": {\"upperlimit\": \"300\"", IsmArray.Inventory());
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                StoragePool stored = transaction.GetDao<Dao.StoragePool>().Enumerate(diskArray).Single();
                // TotalLimit is 300, the single volume limit set by this test.
                Assert.Equal(new object[] { true, 500L, 300L }, new object[] { stored.LimitEnable, stored.LimitDefault, stored.TotalLimit });
                Assert.Equal(300, Volumes(diskArray)[1].Limit);
            }
        }

        [Fact]
        public void ModifyManagerKeepsTheManagerAnIsmManagerWithoutAddress()
        {
            // Only the description should survive; the host name is not stored for an iSM manager.
            manager.HostName = "ism-host";
            manager.Description = "moved";

            Invoke(provider.ModifyManager(manager, false));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Manager stored = transaction.GetDao<Dao.Manager>().Read(manager.Identifier);
                // The null-coalescing turns a null host name into an empty string, so either null
                // or empty passes.
                Assert.Equal(new[] { "moved", "", "iSM" }, new[] { stored.Description, stored.HostName ?? "", stored.ProductName });
            }
        }

        [Fact]
        public void RemoveManagerDeletesTheManagerAndItsArray()
        {
            // The array is collected first so there is a child row to be deleted with the manager.
            DiskArray diskArray = Collect();

            Invoke(provider.RemoveManager(manager));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Null(transaction.GetDao<Dao.Manager>().Read(manager.Identifier));
                Assert.Null(transaction.GetDao<Dao.DiskArray>().Read(diskArray.Identifier));
            }
        }
    }
}
