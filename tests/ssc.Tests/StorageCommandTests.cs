using System;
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
            using (new ManagementServer())
            {
                string array = "istorage-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                VirtualCommandTests.Change(t =>
                {
                    var created = new DiskArray { Name = array, Type = "iStorage", ManagedStatus = ManagedStatus.Managed, SerialNumber = array };
                    t.GetDao<Dao.DiskArray>().Create(created);
                    t.GetDao<Dao.StoragePool>().Create(new StoragePool { DiskArrayId = created.Identifier, PoolId = "0000", Name = "pool0", Size = 4096 });
                });
                string output, error;
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "create", "diskvolume", array, "0000", "-capacity", "2", "-name", "data1"));
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "create", "diskvolume", array, "0000", "-capacity", "3", "-name", "data2"));

                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "show", "storagetopology", array));
                Assert.Contains(",pool0,0,data1,", output);
                Assert.DoesNotContain("data2", output);
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "delete", "diskvolume", array, "-name", "data1"));
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "show", "storagetopology", array));
                Assert.Equal(Resource.NoMoreData, error.Trim());
            }
        }

        [Fact]
        public void AddManagerTakesTheTypeWordsOfItsHelp()
        {
            using (new ManagementServer())
            {
                string output, error;
                foreach (string type in new[] { "esxi", "hyper-v", "kvm" })
                {
                    Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "add", "manager", type));
                    Assert.Equal(Resource.NotLicense, error.Trim());
                }
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "add", "manager", "floppy"));
                Assert.NotEqual(Resource.NotLicense, error.Trim());
            }
        }
    }
}
