using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>
    /// The virtual and storage pages on the served site, on VM servers, datastores and arrays of
    /// pvminf made through the Dao layer: a category with a general group (host h1) and a VM
    /// server group whose host runs a VM server with the datastore ds1.
    /// </summary>
    public class VirtualSiteTests : IClassFixture<ServedSiteFixture>
    {
        private readonly ServedSiteFixture site;

        public VirtualSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        private string Read(string path, CookieContainer cookies)
        {
            using (StreamReader reader = new StreamReader(site.Get(path, cookies).GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        private CookieContainer LogIn()
        {
            CookieContainer cookies = new CookieContainer();
            Assert.Equal("{\"access\":true}", Read("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies));
            return cookies;
        }

        /// <summary>Runs the change in a unit of work of its own (outside the site's ambient transaction).</summary>
        private static void Change(Action<ZenvoNor.ConfigurationManagement.Transaction> change)
        {
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (var transaction = ZenvoNor.ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                change(transaction);
                transaction.Commit();
            }
        }

        /// <summary>Relates the partition to the machine that holds it (TBL_DiskPartitionRelation).</summary>
        private static void Hold(ZenvoNor.ConfigurationManagement.Transaction transaction, DiskPartition partition, Machine machine)
        {
            using (var command = new SqlCommand("INSERT INTO TBL_DiskPartitionRelation (Identifier, DiskPartitionId, TargetId) VALUES (@Id, @Partition, @Machine)", transaction.Connection, transaction.DbTransaction))
            {
                command.Parameters.AddWithValue("@Id", Guid.NewGuid());
                command.Parameters.AddWithValue("@Partition", partition.Identifier);
                command.Parameters.AddWithValue("@Machine", machine.Identifier);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>The host h1 of a general group beside a VM server group whose VM server holds ds1.</summary>
        private static ServerDefinition CreateHostBesideVMServer()
        {
            ServerDefinition host = null;
            Change(t =>
            {
                var category = new ServerGroup { Name = "category-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.Category };
                t.GetDao<Dao.ServerGroup>().Create(category);
                var vmServers = new ServerGroup { Name = "vms", Type = ServerGroupType.VMServer, ParentGroupId = category.Identifier };
                var group = new ServerGroup { Name = "web", Type = ServerGroupType.General, ParentGroupId = category.Identifier };
                t.GetDao<Dao.ServerGroup>().Create(vmServers);
                t.GetDao<Dao.ServerGroup>().Create(group);
                var vms = new Machine { Name = "esx-" + Guid.NewGuid().ToString("N"), Type = MachineType.VMServer | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
                t.GetDao<Dao.Machine>().Create(vms);
                t.GetDao<Dao.ServerDefinition>().Create(new ServerDefinition { HostName = "esx1", OwnerGroupId = vmServers.Identifier, MachineId = vms.Identifier });
                var datastore = new DiskPartition { Name = "ds1", Type = DiskType.DataStore, Size = 1 << 20 };
                t.GetDao<Dao.DiskPartition>().Create(datastore);
                Hold(t, datastore, vms);
                host = new ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier };
                t.GetDao<Dao.ServerDefinition>().Create(host);
            });
            return host;
        }

        [Fact]
        public void HostDatastoreSetting_StoredByThePage_IsReadBackByIt()
        {
            ServerDefinition host = CreateHostBesideVMServer();
            CookieContainer cookies = LogIn();
            string page = "Operating/Action/GroupTabAction/HostDatastoreSettingAction.aspx?id=" + host.Identifier.ToString("N");

            string listed = Read(page + "&action=submitSetting&datastoreName=ds1&priority=3&destinationvmset=true", cookies);
            string opened = Read(page + "&action=openSettingPage&diskname=ds1", cookies);

            Assert.Contains("ds1", listed);
            Assert.Contains("\"datastorename\":\"ds1\"", opened);
            Assert.Contains("\"destinationvmset\":true", opened);
            Assert.Contains("\"selected\":true,\"id\":\"datastorepriority03\"", opened);
        }
    }
}
