/*
 * Tests disk volume, storage topology and add-manager commands through Ssc.Run against a
 * ManagementServer. The rows for a disk array and its pool ("pool0", PoolId "0000") are written
 * through VirtualCommandTests.Change. The first test creates a volume, sees a second one refused,
 * shows the topology and deletes the volume. The second adds a machine with an Hba port, a
 * category, a group and a host. It shows that assigning fails until the host's profile names an
 * OS, then assigns and releases the volume. The third checks which type words add manager accepts.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// The disk volume and storage topology commands against the management server's stand-in,
    /// on an iStorage array with a pool that pvminf holds (made through the Dao layer).
    /// </summary>
    [Collection("console")]
    public class StorageCommandTests
    {
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void ADiskVolumeCreatedOnAnIStorageArrayIsInItsTopologyUntilDeleted()
        {
            // The server lives only for this block; no variable is needed because the test never
            // calls its Client.
            using (new ManagementServer())
            {
                // The array's name doubles as its serial number, which keeps both unique per run.
                string array = "istorage-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                ZenvoNor.Tests.MadeRows.Note(array);
                VirtualCommandTests.Change(t =>
                {
                    var created = new DiskArray { Name = array, Type = "iStorage", ManagedStatus = ManagedStatus.Managed, SerialNumber = array };
                    t.GetDao<Dao.DiskArray>().Create(created);
                    t.GetDao<Dao.StoragePool>().Create(new StoragePool { DiskArrayId = created.Identifier, PoolId = "0000", Name = "pool0", Size = 4096 });
                });
                string output, error;
                // A volume of capacity 2 is created in the pool.
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "create", "diskvolume", array, "0000", "-capacity", "2", "-name", "data1"));
                // A further volume of capacity 3 on the same pool is refused, and the topology
                // check below confirms it was never made.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "create", "diskvolume", array, "0000", "-capacity", "3", "-name", "data2"));

                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "show", "storagetopology", array));
                // The topology row lists the pool name, 0 and the volume name in that order.
                Assert.Contains(",pool0,0,data1,", output);
                Assert.DoesNotContain("data2", output);
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "delete", "diskvolume", array, "-name", "data1"));
                // With its only volume gone, the array's topology without -all has nothing to
                // show, and the command reports NoMoreData as an error.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "show", "storagetopology", array));
                Assert.Equal(Resource.NoMoreData, error.Trim());
            }
        }

        [Fact]
        public void ADiskVolumeAssignedToAHostsMachineIsInItsTopologyUntilReleased()
        {
            using (var server = new ManagementServer())
            {
                string name = Guid.NewGuid().ToString("N").Substring(0, 8);
                ZenvoNor.Tests.MadeRows.Note(name);
                string array = "istorage-" + name;
                // Filled inside the Change callback, so the host's identifier is available for
                // SetHostProfile afterwards.
                Guid hostId = Guid.Empty;
                // Six characters of the run's name make the port address unique per run.
                string hba = "2100000000" + name.Substring(0, 6);
                VirtualCommandTests.Change(t =>
                {
                    var created = new DiskArray { Name = array, Type = "iStorage", ManagedStatus = ManagedStatus.Managed, SerialNumber = array };
                    t.GetDao<Dao.DiskArray>().Create(created);
                    t.GetDao<Dao.StoragePool>().Create(new StoragePool { DiskArrayId = created.Identifier, PoolId = "0000", Name = "pool0", Size = 4096 });
                    var machine = new Model.Machine { Name = "srv-" + name, Type = MachineType.Server, ManagedStatus = ManagedStatus.Managed };
                    t.GetDao<Dao.Machine>().Create(machine);
                    var port = new Parts { Type = PartsType.Hba, Address = hba, Location = "1" };
                    t.GetDao<Dao.Parts>().Create(port);
                    // Links the Hba port to the machine.
                    VirtualCommandTests.Relate(t, "Machine", machine.Identifier, port.Identifier);
                    var category = new ServerGroup { Name = "cat-" + name, Type = ServerGroupType.Category };
                    t.GetDao<Dao.ServerGroup>().Create(category);
                    var group = new ServerGroup { Name = "grp", Type = ServerGroupType.General, ParentGroupId = category.Identifier };
                    t.GetDao<Dao.ServerGroup>().Create(group);
                    var host = new ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier, MachineId = machine.Identifier };
                    t.GetDao<Dao.ServerDefinition>().Create(host);
                    hostId = host.Identifier;
                });
                string output, error;
                // The host is addressed as category\group\host, matching the rows made above.
                string target = "cat-" + name + "\\grp\\h1";
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "create", "diskvolume", array, "0000", "-capacity", "1", "-name", "data1"));
                // The disk type comes from the OS that the host's profile names: none yet.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "assign", "diskvolume", target, array, "-name", "data1"));
                // The error names the machine whose host has no OS yet.
                Assert.Contains(string.Format(Resource.NotFound4, "srv-" + name), error);
                // Giving the host's profile an OS type is what lets the same assign succeed next.
                server.Client.SetHostProfile(ElementType.ServerDefinition, hostId,
                    new CustomProfile { OsCustomSetting = new OsCustomSetting { OperatingSystemType = OperatingSystemType.Linux } }, new Dictionary<string, bool>());
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "assign", "diskvolume", target, array, "-name", "data1"));

                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "show", "storagetopology", array));
                // The assigned volume's row names the machine.
                Assert.Contains(",data1,srv-" + name + ",", output);
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "release", "diskvolume", target, array, "-name", "data1"));
                // -all still lists the released volume, now with an empty machine field.
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "show", "storagetopology", array, "-all"));
                Assert.Contains(",data1,,", output);
            }
        }

        [Fact]
        public void AddManagerTakesTheTypeWordsOfItsHelp()
        {
            using (new ManagementServer())
            {
                string output, error;
                // Each of these words passes argument parsing and is then refused for lack of a
                // license.
                foreach (string type in new[] { "esxi", "hyper-v", "kvm" })
                {
                    Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "add", "manager", type));
                    Assert.Equal(Resource.NotLicense, error.Trim());
                }
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "add", "manager", "floppy"));
                // An unknown word fails with some other error, which shows that the license check
                // is reached only for known types.
                Assert.NotEqual(Resource.NotLicense, error.Trim());
            }
        }
    }
}
