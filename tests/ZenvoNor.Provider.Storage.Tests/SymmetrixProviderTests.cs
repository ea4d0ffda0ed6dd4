using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.Symmetrix;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>
    /// The Symmetrix provider as the management server drives it, on the SYMCLI stand-in: a
    /// manager registered, the array collected into the configuration DB.
    /// </summary>
    [Collection("pvminf")]
    public class SymmetrixProviderTests
    {
        private readonly SymmetrixProvider provider = new SymmetrixProvider();

        public SymmetrixProviderTests()
        {
            SymmetrixArray.Set();
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                var managers = transaction.GetDao<Dao.Manager>();
                foreach (Manager old in managers.Enumerate(ManagerType.EMC_SYMMETRIX).ToList())
                {
                    managers.Delete(old);
                }
                transaction.Commit();
            }
            Assert.True(provider.Load());
        }

        private Manager AddManager()
        {
            var manager = new Manager { Type = ManagerType.EMC_SYMMETRIX };
            Assert.True(provider.IsResponsible(manager));
            IAddManager add = provider.AddManager(manager);
            add.Invoke();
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
                Assert.Equal("190100123", diskArray.SerialNumber);
                DiskController controller = transaction.GetDao<Dao.DiskController>().Enumerate(diskArray).Single();
                Assert.Equal("000190100123/07E/0", controller.Name);
                List<DiskVolume> volumes = transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray).OrderBy(v => v.Name).ToList();
                Assert.Equal(new[] { "0A1", "0A2" }, volumes.Select(v => v.Name));
                Assert.Equal(new long[] { 10240, 20480 }, volumes.Select(v => (long)v.Size));
                Assert.Equal("1000-0000-c9aa-bbcc", transaction.GetDao<Dao.Parts>().Enumerate(controller, PartsType.Hba).Single().Address);
                Assert.Equal("5000-0972-0812-3456", transaction.GetDao<Dao.DevicePort>().Enumerate(diskArray).Single().PermanentAddress);
            }
        }
    }
}
