using System;
using System.Data.SqlClient;
using System.Linq;
using Xunit;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// Commands that find their target in the management server's views: a VM server by its path
    /// in the virtual view (manager\datacenter\server), a group of VM servers in the group view.
    /// </summary>
    [Collection("console")]
    public class VirtualViewCommandTests
    {
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void UpdateVMServerSetsTheCapacityOfTheServerAtItsVirtualViewPath()
        {
            using (var server = new ManagementServer())
            {
                string vcenter = "vc-" + Guid.NewGuid().ToString("N");
                Guid managerId = Guid.NewGuid();
                server.Client.CreateManager(new Manager { Type = ManagerType.VirtualCenter, HostName = vcenter }, managerId);
                server.Client.CreateDataCenter(new PhysicalGroup { Name = "DC1" }, managerId);
                PhysicalGroup datacenter = server.Client.EnumerateDataCenterByManagerId(managerId).Single();
                var vmServer = new Model.Machine { Identifier = Guid.NewGuid(), Name = "esx1", Type = MachineType.VMServer, Capacity = 10 };
                using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    transaction.GetDao<Dao.Machine>().Create(vmServer);
                    var relate = new SqlCommand("INSERT INTO TBL_PhysicalGroupRelation (Identifier, PhysicalGroupId, TargetId) VALUES (@Id, @Group, @Target)", transaction.Connection, transaction.DbTransaction);
                    relate.Parameters.AddWithValue("@Id", Guid.NewGuid());
                    relate.Parameters.AddWithValue("@Group", datacenter.Identifier);
                    relate.Parameters.AddWithValue("@Target", vmServer.Identifier);
                    relate.ExecuteNonQuery();
                    transaction.Commit();
                }
                string output, error;

                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "update", "vmserver", vcenter + "\\DC1\\esx1", "-capacity", "50"));
                Assert.Equal(50, server.Client.QueryMachine(vmServer.Identifier).Capacity);
                // The datacenter is no VM server.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "update", "vmserver", vcenter + "\\DC1", "-capacity", "50"));
            }
        }

        [Fact]
        public void ResourcePoolCreateRootMakesARootPoolOfAGroupOfVMServers()
        {
            using (var server = new ManagementServer())
            {
                var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "vms-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General };
                server.Client.CreateGroupAndModel(group, new ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VMServer, SubType = ServerGroupSubType.Container });
                string pool = "pool-" + Guid.NewGuid().ToString("N");
                string output, error;

                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "resourcepool", "create", "-root", group.Name, pool, "8"));
                ResourcePoolCompound created = server.Client.GetResourcePoolByName(pool).Keys.Single();
                Assert.Equal(Guid.Empty, created.ParentId);
                // The group keeps the identifier given to it.
                Assert.Equal(group.Name, server.Client.QueryGroup(group.Identifier).Name);
            }
        }
    }
}
