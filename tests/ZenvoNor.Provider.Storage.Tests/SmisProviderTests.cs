/*
 * Drives SmisProvider end to end against the CIM server from SmisArray. It checks both what
 * reached the array, through the inventory file, and what the provider recorded in the
 * configuration database. xUnit builds a new instance per test, so the constructor resets the
 * inventory, deletes leftover SMI-S managers and test HBA rows, and loads the provider; Dispose
 * cleans up again. Most tests begin with AddAndCollect, which registers a manager with the right
 * password and collects storage. Rows a test creates are noted with MadeRows and deleted through
 * DeleteNoted. The "pvminf" collection makes these tests run one after another with the other
 * classes in that collection.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.Smis;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>
    /// The SMI-S provider as the management server drives it, on the CIM server stand-in: the
    /// SMI-S manager added, its array collected into the configuration database, a machine's
    /// volume exposed to and hidden from its HBA.
    /// </summary>
    [Collection("pvminf")]
    public class SmisProviderTests : IDisposable
    {
        /// <summary>
        /// The HBA is written in dashed form. The AddStorage test expects it on the array as the
        /// same digits without dashes, 10000000C9123456.
        /// </summary>
        private const string Hba = "1000-0000-C912-3456";
        private readonly SmisProvider provider = new SmisProvider();

        public SmisProviderTests()
        {
            // Set runs first, so each test starts from vol1 alone, whatever the previous test
            // bound or masked.
            SmisArray.Set();
            // Clears rows left by an earlier test whose cleanup did not finish, before the
            // provider is loaded.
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
                // Rows are only noted inside the transaction and are deleted by DeleteNoted after
                // it closes. ToList takes a snapshot before ForEach runs.
                transaction.GetDao<Dao.Manager>().Enumerate().Where(m => m.Type == ManagerType.SMIS).ToList().ForEach(old => MadeRows.Note("Manager", old.Identifier));
                // The PortWwn parts carrying this address are the rows the AddStorage test leaves
                // in the database.
                transaction.GetDao<Dao.Parts>().Enumerate(PartsType.PortWwn).Where(hba => hba.Address == Hba).ToList().ForEach(hba => MadeRows.Note("Parts", hba.Identifier));
            }
            MadeRows.DeleteNoted();
        }

        private static Manager NewManager(string password)
        {
            // The password is passed through ZenvoNor.Encoding.Encode. Passing a string other than
            // SmisArray.Password lets a test make the server refuse the account.
            return new Manager { Type = ManagerType.SMIS, Url = SmisArray.Url, UserId = SmisArray.User, Password = ZenvoNor.Encoding.Encode(password) };
        }

        /// <summary>
        /// Runs the operation and fails the test on any exception the operation recorded. Tests
        /// that expect a failure call the operation's Invoke themselves and inspect Exception.
        /// </summary>
        private static void Invoke(IOperation operation)
        {
            operation.Invoke();
            Assert.Null(operation.Exception);
        }

        /// <summary>
        /// Single fails unless exactly one array with Serial was collected. The array is noted here
        /// because RemoveManagers notes only managers and HBAs.
        /// </summary>
        private DiskArray AddAndCollect()
        {
            Manager manager = NewManager(SmisArray.Password);
            Invoke(provider.AddManager(manager));
            Invoke(provider.CollectStorage());
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                DiskArray diskArray = transaction.GetDao<Dao.DiskArray>().EnumerateBySerialNumber(SmisArray.Serial).Single();
                MadeRows.Note("DiskArray", diskArray.Identifier);
                return diskArray;
            }
        }

        /// <summary>
        /// Rereads the manager from the database, so the provider is given the stored row with its
        /// identifier rather than the object NewManager built. It fails unless exactly one SMI-S
        /// manager exists.
        /// </summary>
        private static Manager StoredManager()
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<Dao.Manager>().Enumerate().Single(m => m.Type == ManagerType.SMIS);
            }
        }

        [Fact]
        public void BindDiskVolumeCreatesTheVolumeInThePoolAndUnbindReturnsIt()
        {
            DiskArray diskArray = AddAndCollect();
            Manager manager = StoredManager();
            // Size is in MB. 2048 MB is 2048 × 1024 × 1024 / 512 = 4194304 blocks, which is the
            // ConsumableBlocks value checked below.
            var profile = new StorageProfile { TargetGuid = diskArray.Identifier, PoolId = "0", Name = "vol2", Size = 2048 };

            Invoke(provider.BindDiskVolume(manager, profile));

            // The new volume is found by any property whose value is "vol2", which is its
            // ElementName.
            var created = SmisArray.Instances("Clar_StorageVolume").Single(v => v.Elements("Property").Any(p => p.Value == "vol2"));
            Assert.Contains(created.Elements("Property"), p => (string)p.Attribute("name") == "ConsumableBlocks" && p.Value == (2048L * 1024 * 1024 / 512).ToString());
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Contains(transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray), v => v.Name == "vol2" && v.Size == 2048);
                // The volume row is noted so that cleanup removes it even if the unbind below
                // fails.
                MadeRows.Note("DiskVolume", transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray).Single(v => v.Name == "vol2").Identifier);
            }

            // The unbind profile carries only the array and the volume name, with no pool or size.
            Invoke(provider.UnbindDiskVolume(manager, new StorageProfile { TargetGuid = diskArray.Identifier, Name = "vol2" }));

            Assert.DoesNotContain(SmisArray.Instances("Clar_StorageVolume"), v => v.Elements("Property").Any(p => p.Value == "vol2"));
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.DoesNotContain(transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray), v => v.Name == "vol2");
            }
        }

        [Fact]
        public void BindDiskVolumeLargerThanThePoolHasRoomForFailsAndAddsNothing()
        {
            DiskArray diskArray = AddAndCollect();

            // 200 × 1024 MB, or 200 GiB, exceeds both the pool's 90 GiB remaining and its 100 GiB
            // total.
            IBindDiskVolume bind = provider.BindDiskVolume(StoredManager(), new StorageProfile { TargetGuid = diskArray.Identifier, PoolId = "0", Name = "huge", Size = 200 * 1024 });
            bind.Invoke();

            Assert.IsAssignableFrom<OperationException>(bind.Exception);
            // Exactly one volume remains, which is the starting vol1.
            Assert.Single(SmisArray.Instances("Clar_StorageVolume"));
        }

        [Fact]
        public void AddManagerAndCollectStorageRegisterTheArrayWithItsPoolAndVolume()
        {
            DiskArray diskArray = AddAndCollect();

            Assert.Equal("CLARiiON+" + SmisArray.Serial, diskArray.Name);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Manager manager = transaction.GetDao<Dao.Manager>().Enumerate().Single(m => m.Type == ManagerType.SMIS);
                // The expected namespace is "Interop", while the inventory writes "interop". The
                // product name matches the software identity's Name property.
                Assert.Equal("Interop", manager.ExtendedParameters["Namespace"]);
                Assert.Equal("SMI-S Provider", manager.ProductName);
                StoragePool pool = transaction.GetDao<Dao.StoragePool>().Enumerate(diskArray).Single();
                Assert.Equal("0", pool.PoolId);
                // Sizes are in MB: 100L << 30 bytes / 2^20 = 102400 = 100 × 1024. Usage is 10 GiB,
                // which both vol1's SpaceConsumed and total minus remaining give.
                Assert.Equal(100 * 1024, pool.Size);
                Assert.Equal(10 * 1024, pool.Usage);
                DiskVolume volume = transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray).Single();
                Assert.Equal("vol1", volume.Name);
                // Number 1 matches vol1's DeviceID key of "1".
                Assert.Equal(1, volume.Number);
            }
        }

        [Fact]
        public void GetStoragePoolListsThePoolWithItsSizesAndVolume()
        {
            DiskArray diskArray = AddAndCollect();

            // The cast to GetStoragePool gives access to StoragePoolInfo, and it throws if the
            // provider returns another type. The options dictionary is empty.
            var get = (GetStoragePool)provider.GetStoragePool(StoredManager(), diskArray, new System.Collections.Generic.Dictionary<string, object>());
            Invoke(get);

            // Each entry pairs a pool, as the key, with its volumes, as the value.
            var pool = get.StoragePoolInfo.Single();
            Assert.Equal("0", pool.Key.PoolId);
            Assert.Equal(100 * 1024, pool.Key.Size);
            Assert.Equal("vol1", pool.Value.Single().Name);
        }

        [Fact]
        public void RemoveManagerDeletesTheManagerAndItsArray()
        {
            DiskArray diskArray = AddAndCollect();

            Invoke(provider.RemoveManager(StoredManager()));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.DoesNotContain(transaction.GetDao<Dao.Manager>().Enumerate(), m => m.Type == ManagerType.SMIS);
                // Read returns null once the array's row is gone.
                Assert.Null(transaction.GetDao<Dao.DiskArray>().Read(diskArray.Identifier));
            }
        }

        [Fact]
        public void ASecondManagerAtTheSameAddressIsRefusedAsADuplicate()
        {
            // The first manager must succeed. The second one has the same Url, and its error
            // message must contain that URL.
            Invoke(provider.AddManager(NewManager(SmisArray.Password)));

            IAddManager again = provider.AddManager(NewManager(SmisArray.Password));
            again.Invoke();

            Assert.IsAssignableFrom<OperationException>(again.Exception);
            Assert.Contains(SmisArray.Url.ToString(), again.Exception.Message);
        }

        [Fact]
        public void AManagerWhoseAccountTheServerRefusesIsNotAdded()
        {
            // "wrong" differs from the root's password attribute, so the server refuses the login,
            // and the test expects no manager row to remain.
            IAddManager add = provider.AddManager(NewManager("wrong"));
            add.Invoke();

            Assert.IsAssignableFrom<OperationException>(add.Exception);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.DoesNotContain(transaction.GetDao<Dao.Manager>().Enumerate(), m => m.Type == ManagerType.SMIS);
            }
        }

        [Fact]
        public void AddStorageExposesTheVolumeToTheHbaAndRemoveStorageHidesIt()
        {
            DiskArray diskArray = AddAndCollect();
            Manager manager = StoredManager();
            var machine = new MachineProfile { StorageProfiles = new[] { new StorageProfile { TargetGuid = diskArray.Identifier, Name = "vol1", Address = Hba } } };

            Invoke(provider.AddStorage(manager, machine));

            // After exposing vol1, the array must hold one controller, a hardware ID with the
            // HBA's digits and no dashes, and one controller-to-unit link.
            Assert.Single(SmisArray.Instances("CIM_SCSIProtocolController"));
            Assert.Contains(SmisArray.Instances("CIM_StorageHardwareID"), h => h.Elements("Property").Any(p => p.Value == "10000000C9123456"));
            Assert.Single(SmisArray.Instances("CIM_ProtocolControllerForUnit"));

            // The same profile is used to hide the volume again. Only the controller and the link
            // are checked to be gone, not the hardware ID.
            Invoke(provider.RemoveStorage(manager, machine));

            Assert.Empty(SmisArray.Instances("CIM_SCSIProtocolController"));
            Assert.Empty(SmisArray.Instances("CIM_ProtocolControllerForUnit"));
        }
    }
}
