/*
 * Drives the Clarix provider through its operations against a scripted array whose state lives in
 * the JSON inventory file of ClarixArray, checking the inventory text and the rows in the
 * configuration database. The constructor resets the array, clears old Clarix managers, creates
 * the CLI registry key and adds a manager; tests then add the array with AddDiskArray, or with
 * CollectWithData when they need an unpresented LUN and a machine to present it to. Tests change
 * the array by rewriting the inventory text and check the outcome by searching that text. Created
 * rows are noted with MadeRows so cleanup deletes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.Clarix;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>
    /// The Clarix provider as the management server drives it, on the Navisphere CLI stand-in: the
    /// array added under the Clarix manager, disk volumes bound on its RAID group.
    /// </summary>
    [Collection("pvminf")]
    public class ClarixProviderTests : IDisposable
    {
        /// <summary>
        /// One provider instance and one manager row serve the whole test.
        /// </summary>
        private readonly ClarixProvider provider = new ClarixProvider();
        private readonly string uid;
        private readonly Manager manager = new Manager { Type = ManagerType.Clarix };

        public ClarixProviderTests()
        {
            // Resets the scripted array and keeps its UID, which AddDiskArray must store as the
            // serial number.
            uid = ClarixArray.Set();
            RemoveManagers();
            // The Navisphere CLI is installed (its stand-in is on PATH).
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\EMC\Navisphere CLI").Close();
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
                // All managers are read and filtered by type in memory; ToList runs the query
                // before the read-only transaction is disposed.
                transaction.GetDao<Dao.Manager>().Enumerate().Where(m => m.Type == ManagerType.Clarix).ToList().ForEach(old => MadeRows.Note("Manager", old.Identifier));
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

        private DiskArray AddDiskArray()
        {
            // The array is found only by its IP address; name and serial number come from the
            // array.
            Invoke(provider.AddDiskArray(manager, new DiskArray { IpAddress = System.Net.IPAddress.Parse(ClarixArray.IpAddress) }));
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                DiskArray diskArray = transaction.GetDao<Dao.DiskArray>().Enumerate(manager).Single();
                // Writes RAID group 0 as a pool row directly, because the bind tests ask for pool
                // 0 and the pool tests read its usage.
                transaction.GetDao<Dao.StoragePool>().Create(new StoragePool { DiskArrayId = diskArray.Identifier, PoolId = "0", Name = "RAID Group 0", Type = StoragePoolType.RaidGroup });
                transaction.Commit();
                // The array row is noted so cleanup deletes it and, with it, the pool row written
                // here.
                MadeRows.Note("DiskArray", diskArray.Identifier);
                return diskArray;
            }
        }

        private static List<DiskVolume> Volumes(DiskArray diskArray)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray).OrderBy(v => v.Number).ToList();
            }
        }

        [Fact]
        public void AnArrayAccountWithAUserButNoPasswordIsRefusedBeforeTheCliRuns()
        {
            // A user id with no password is an incomplete account, so the add must fail.
            IAddDiskArray add = provider.AddDiskArray(manager, new DiskArray { IpAddress = System.Net.IPAddress.Parse(ClarixArray.IpAddress), UserId = "admin" });
            add.Invoke();

            Assert.IsAssignableFrom<OperationException>(add.Exception);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // The failed add must not leave an array row behind.
                Assert.Empty(transaction.GetDao<Dao.DiskArray>().Enumerate(manager));
            }
        }

        [Fact]
        public void AddDiskArrayRegistersTheArrayByItsNameAndUidUnderTheManager()
        {
            DiskArray diskArray = AddDiskArray();

            Assert.Equal("CX4", diskArray.Name);
            Assert.Equal(uid, diskArray.SerialNumber);
            Assert.Equal("Clarix", diskArray.Type);
        }

        [Fact]
        public void ModifyDiskArrayStoresTheNameTheArrayNowGives()
        {
            DiskArray diskArray = AddDiskArray();
            // Renames the array in the inventory from CX4 to CX4-B, so the modify has a new name
            // to fetch.
            System.IO.File.WriteAllText(ClarixArray.InventoryPath, ClarixArray.Inventory().Replace("\"name\": \"CX4\"", "\"name\": \"CX4-B\""));

            Invoke(provider.ModifyDiskArray(diskArray, false));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Equal("CX4-B", transaction.GetDao<Dao.DiskArray>().Read(diskArray.Identifier).Name);
                // Reaching the array also records the manager as connected.
                Assert.Equal(ConnectionStatus.CONNECT, transaction.GetDao<Dao.Manager>().Read(manager.Identifier).ConnectionStatus);
            }
        }

        [Fact]
        public void GetStoragePoolListsTheRaidGroupWithItsLunsAndUsage()
        {
            DiskArray diskArray = AddDiskArray();

            var get = (GetStoragePool)provider.GetStoragePool(manager, diskArray, new Dictionary<string, object>());
            Invoke(get);

            KeyValuePair<StorageProfile, List<DiskVolume>> group = get.StoragePoolInfo.Single();
            Assert.Equal("0", group.Key.PoolId);
            // Usage 2048 is the size of the single LUN boot in RAID group 0.
            Assert.Equal(2048, group.Key.Usage);
            Assert.Equal("boot", group.Value.Single().Name);
        }

        [Fact]
        public void GetDiskVolumeListsTheArraysLuns()
        {
            DiskArray diskArray = AddDiskArray();

            var get = (GetDiskVolume)provider.GetDiskVolume(manager, diskArray, new Dictionary<string, object>());
            Invoke(get);

            StorageProfile boot = get.DiskVolumeInfo.Single();
            Assert.Equal("boot", boot.Name);
            Assert.Equal(2048, boot.Size);
        }

        [Fact]
        public void ModifyManagerStoresTheClarixProductName()
        {
            // The provider must overwrite a foreign product name with Clarix.
            manager.ProductName = "other";

            Invoke(provider.ModifyManager(manager, false));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Equal("Clarix", transaction.GetDao<Dao.Manager>().Read(manager.Identifier).ProductName);
            }
        }

        [Fact]
        public void CollectManagerCollectsTheManagersArrays()
        {
            DiskArray diskArray = AddDiskArray();

            // The array was only added, so its LUNs reach the database through this collection.
            Invoke(provider.CollectManager(manager));

            Assert.Equal("boot", Volumes(diskArray).Single().Name);
        }

        [Fact]
        public void RemoveDiskArrayDeletesTheArray()
        {
            DiskArray diskArray = AddDiskArray();

            Invoke(provider.RemoveDiskArray(diskArray));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Null(transaction.GetDao<Dao.DiskArray>().Read(diskArray.Identifier));
            }
        }

        [Fact]
        public void RemoveManagerDeletesTheManagerWithItsArrays()
        {
            DiskArray diskArray = AddDiskArray();

            Invoke(provider.RemoveManager(manager));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Null(transaction.GetDao<Dao.Manager>().Read(manager.Identifier));
                Assert.Null(transaction.GetDao<Dao.DiskArray>().Read(diskArray.Identifier));
            }
        }

        [Fact]
        public void CollectStorageRecordsTheStorageGroupItsHbaAndLunAndTheSpPort()
        {
            DiskArray diskArray = AddDiskArray();

            ICollectStorage collect = provider.CollectStorage();
            collect.Invoke();

            Assert.Null(collect.Exception);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                DiskController controller = transaction.GetDao<Dao.DiskController>().Enumerate(diskArray).Single();
                Assert.Equal("sg1(CX4/SP A/0)", controller.Name);
                // HBA addresses are compared ignoring case, because case may differ between the
                // inventory and the database.
                Assert.Equal(ClarixArray.Hba, transaction.GetDao<Dao.Parts>().Enumerate(controller, PartsType.Hba).Single().Address, StringComparer.OrdinalIgnoreCase);
                DiskVolume boot = transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray).Single();
                Assert.Equal("boot", boot.Name);
                // boot is presented to the storage group at host LUN 0.
                Assert.Equal(0, transaction.GetDao<Dao.DiskVolumeRelation>().Read(boot.Identifier, controller.Identifier).Lun);
                Assert.Equal("5006-0160-3B20-1234", transaction.GetDao<Dao.DevicePort>().Enumerate(diskArray).Single().PermanentAddress);
                // Collection also updates the pool usage to the 2048 held by boot.
                Assert.Equal(2048, transaction.GetDao<Dao.StoragePool>().Enumerate(diskArray).Single().Usage);
            }
        }

        /// <summary>The array collected with LUN 7 ("data", in no storage group), and host1's machine.</summary>
        private DiskArray CollectWithData(out MachineProfile profile)
        {
            // Replace puts a LUN numbered 7 named data, of 1024 MB in RAID group 0, in front of
            // the existing LUNs; no storage group lists it, so it starts unpresented.
            System.IO.File.WriteAllText(ClarixArray.InventoryPath, ClarixArray.Inventory().Replace("\"luns\": [{", "\"luns\": [{\"number\": 7, \"name\": \"data\", \"rg\": \"0\", \"mb\": 1024, \"uid\": \"60:06:01:60:BB:20:12:34:50:06:01:60:BB:20:00:07\"}, {"));
            DiskArray diskArray = AddDiskArray();
            Invoke(provider.CollectStorage());
            Machine machine = new Machine { Name = "host1" };
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // The server definition ties host name host1 to the machine row, the host the
                // array lists for storage group sg1.
                transaction.GetDao<Dao.Machine>().Create(machine);
                transaction.GetDao<Dao.ServerDefinition>().Create(new ServerDefinition { HostName = "host1", MachineId = machine.Identifier });
                transaction.Commit();
            }
            MadeRows.Note("Machine", machine.Identifier);
            // IndexId -1 asks for the next free host LUN; TargetID in the computer system
            // parameters carries the machine identifier.
            profile = new MachineProfile { ComputerSystemProfile = new ComputerSystemProfile(), StorageProfiles = new[] { new StorageProfile { Address = ClarixArray.Hba, Name = "data", Number = 7, IndexId = -1, TargetGuid = diskArray.Identifier } } };
            profile.ComputerSystemProfile.ExtendedParameters["TargetID"] = machine.Identifier.ToString();
            return diskArray;
        }

        /// <summary>
        /// Returns the host LUN of the volume with this number in the array's only storage group,
        /// or null when no relation row links them.
        /// </summary>
        private static int? Lun(DiskArray diskArray, int number)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                DiskController controller = transaction.GetDao<Dao.DiskController>().Enumerate(diskArray).Single();
                DiskVolume volume = transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray).Single(v => v.Number == number);
                Dao.DiskVolumeRelation relation = transaction.GetDao<Dao.DiskVolumeRelation>();
                return relation.Read(volume.Identifier, controller.Identifier) == null ? null : relation.Read(volume.Identifier, controller.Identifier).Lun;
            }
        }

        [Fact]
        public void AddStorageAddsTheVolumeToTheStorageGroupOfTheMachinesHbaWithTheNextFreeHlu()
        {
            MachineProfile profile;
            DiskArray diskArray = CollectWithData(out profile);

            Invoke(provider.AddStorage(manager, profile));

            // In each pair of sg1's luns the first value is the host LUN and the second the array
            // LUN: boot keeps 0 and LUN 7 takes the next free host LUN, 1.
            Assert.Contains("{\"name\": \"sg1\", \"luns\": [[0, 0], [1, 7]]}", ClarixArray.Inventory());
            Assert.Equal(1, Lun(diskArray, 7));
        }

        [Fact]
        public void RemoveStorageTakesTheVolumeOutOfTheStorageGroupAndLeavesTheHostConnected()
        {
            MachineProfile profile;
            DiskArray diskArray = CollectWithData(out profile);
            Invoke(provider.AddStorage(manager, profile));

            Invoke(provider.RemoveStorage(manager, profile));

            // sg1 is back to boot alone, and host1 is still connected to it.
            Assert.Contains("{\"name\": \"sg1\", \"luns\": [[0, 0]]}", ClarixArray.Inventory());
            Assert.Contains("\"host\": \"host1\", \"sg\": \"sg1\"", ClarixArray.Inventory());
            Assert.Null(Lun(diskArray, 7));
            // Removing LUN 7 leaves boot's relation at host LUN 0.
            Assert.Equal(0, Lun(diskArray, 0));
        }

        [Fact]
        public void ConfigureStorageAddsTheVolumesToAdd()
        {
            MachineProfile profile;
            DiskArray diskArray = CollectWithData(out profile);
            // ADD_OR_MODIFY is the request ConfigureStorage must handle as an add here.
            profile.StorageProfiles[0].Request = ProfileRequest.ADD_OR_MODIFY;

            Invoke(provider.ConfigureStorage(manager, profile));

            Assert.Equal(1, Lun(diskArray, 7));
        }

        [Fact]
        public void AddStorageWithAnHluTheStorageGroupUsesFailsAndChangesNothing()
        {
            MachineProfile profile;
            DiskArray diskArray = CollectWithData(out profile);
            // Host LUN 0 is already used by boot in sg1, so this request must be refused.
            profile.StorageProfiles[0].IndexId = 0;

            IAddStorage add = provider.AddStorage(manager, profile);
            add.Invoke();

            Assert.IsAssignableFrom<OperationException>(add.Exception);
            // The inventory and the database must be unchanged after the refusal.
            Assert.Contains("{\"name\": \"sg1\", \"luns\": [[0, 0]]}", ClarixArray.Inventory());
            Assert.Null(Lun(diskArray, 7));
        }

        [Fact]
        public void RefreshHardwareRecordsALunNewOnTheArray()
        {
            MachineProfile profile;
            DiskArray diskArray = CollectWithData(out profile);
            // Puts a LUN numbered 9 named new, of 512 MB, on the array after collection, so only
            // the refresh can store it.
            System.IO.File.WriteAllText(ClarixArray.InventoryPath, ClarixArray.Inventory().Replace("\"luns\": [{", "\"luns\": [{\"number\": 9, \"name\": \"new\", \"rg\": \"0\", \"mb\": 512, \"uid\": \"60:06:01:60:BB:20:12:34:50:06:01:60:BB:20:00:09\"}, {"));

            Invoke(provider.RefreshHardware(diskArray));

            Assert.Equal("new", Volumes(diskArray).Single(v => v.Number == 9).Name);
        }

        [Fact]
        public void ModifyDiskVolumeRenamesTheLunOnTheArrayAndInTheDatabase()
        {
            MachineProfile profile;
            DiskArray diskArray = CollectWithData(out profile);
            StorageProfile rename = profile.StorageProfiles[0];
            rename.Name = "data-renamed";
            // The current name goes in OldVolumeName while Name carries the new one.
            rename.ExtendedParameters["OldVolumeName"] = "data";

            Invoke(provider.ModifyDiskVolume(manager, rename));

            Assert.Contains("\"number\": 7, \"name\": \"data-renamed\"", ClarixArray.Inventory());
            Assert.Equal("data-renamed", Volumes(diskArray).Single(v => v.Number == 7).Name);
        }

        [Fact]
        public void UnbindDiskVolumeUnbindsTheLunAndDeletesTheVolume()
        {
            MachineProfile profile;
            DiskArray diskArray = CollectWithData(out profile);
            // The row is noted first so cleanup still removes it if the unbind leaves it behind.
            MadeRows.Note("DiskVolume", Volumes(diskArray).Single(v => v.Number == 7).Identifier);

            Invoke(provider.UnbindDiskVolume(manager, profile.StorageProfiles[0]));

            Assert.DoesNotContain("\"number\": 7", ClarixArray.Inventory());
            Assert.Empty(Volumes(diskArray).Where(v => v.Number == 7));
        }

        [Fact]
        public void BindDiskVolumeBindsTheNextFreeLunOnTheRaidGroupNamesItAndStoresIt()
        {
            DiskArray diskArray = AddDiskArray();
            // Number -1 asks for the next free LUN number; boot holds 0, so the new LUN gets 1.
            var profile = new StorageProfile { TargetGuid = diskArray.Identifier, Number = -1, Name = "data1", PoolId = "0", PoolType = StoragePoolType.RaidGroup, RaidType = "r5", Size = 4096 };

            Invoke(provider.BindDiskVolume(manager, profile));

            Assert.Contains("{\"number\": 1, \"name\": \"data1\", \"rg\": \"0\", \"mb\": 4096", ClarixArray.Inventory());
            DiskVolume stored = Volumes(diskArray).Single(v => v.Number == 1);
            Assert.Equal("data1", stored.Name);
            Assert.Equal(4096, (long)stored.Size);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // Pool usage grows from boot's 2048 by the new 4096, to 6144.
                Assert.Equal(4096 + 2048, transaction.GetDao<Dao.StoragePool>().Enumerate(diskArray).Single().Usage);
            }
        }

        [Fact]
        public void BindDiskVolumeBeyondTheRaidGroupsRoomFailsAndStoresNothing()
        {
            DiskArray diskArray = AddDiskArray();
            // A 9000 MB LUN does not fit in RAID group 0 of the scripted array.
            var profile = new StorageProfile { TargetGuid = diskArray.Identifier, Number = 5, Name = "big", PoolId = "0", PoolType = StoragePoolType.RaidGroup, RaidType = "r5", Size = 9000 };

            IBindDiskVolume bind = provider.BindDiskVolume(manager, profile);
            bind.Invoke();

            Assert.IsAssignableFrom<OperationException>(bind.Exception);
            Assert.DoesNotContain("\"number\": 5", ClarixArray.Inventory());
            // Neither the inventory nor the database gains LUN 5.
            Assert.Empty(Volumes(diskArray).Where(v => v.Number == 5));
        }
    }
}
