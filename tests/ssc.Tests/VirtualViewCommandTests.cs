/*
 * Seeds virtual-view and group-view targets partly through the server client and partly through
 * the Dao layer. It then runs commands that locate them by path and checks the effect through the
 * client. CreateVMServer makes the manager and its datacenter with client calls. It adds the VM
 * server with a Dao call plus a relation row, in a unit of work kept out of any ambient
 * transaction so it is committed before the commands run. The resource pool tests build a group
 * whose model is of VM server type and delete the pools they make.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// Commands that find their target in the management server's views: a VM server or VM by its
    /// path in the virtual view (manager\datacenter\server\vm), a group of VM servers in the group view.
    /// </summary>
    [Collection("console")]
    public class VirtualViewCommandTests
    {
        private readonly CommandTable ssc = new CommandTable();

        /// <summary>A vCenter with its datacenter DC1 holding the VM server esx1 (capacity 10).</summary>
        private static Model.Machine CreateVMServer(ManagementServer server, out string vcenter)
        {
            vcenter = "vc-" + Guid.NewGuid().ToString("N");
            ZenvoNor.Tests.MadeRows.Note(vcenter);
            Guid managerId = Guid.NewGuid();
            // The manager's identifier is chosen here and passed in, so the datacenter can be
            // created under it and found again by the same identifier.
            server.Client.CreateManager(new Manager { Type = ManagerType.VirtualCenter, HostName = vcenter }, managerId);
            server.Client.CreateDataCenter(new PhysicalGroup { Name = "DC1" }, managerId);
            // Single fails unless exactly one datacenter is under the new manager.
            PhysicalGroup datacenter = server.Client.EnumerateDataCenterByManagerId(managerId).Single();
            var vmServer = new Model.Machine { Identifier = Guid.NewGuid(), Name = "esx1", Type = MachineType.VMServer, Capacity = 10 };
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.Machine>().Create(vmServer);
                // The relation row from DC1 to the server places esx1 under DC1, giving the path
                // <vcenter>\DC1\esx1.
                VirtualCommandTests.Relate(transaction, "PhysicalGroup", datacenter.Identifier, vmServer.Identifier);
                transaction.Commit();
            }
            return vmServer;
        }

        [Fact]
        public void UpdateVMServerSetsTheCapacityOfTheServerAtItsVirtualViewPath()
        {
            using (var server = new ManagementServer())
            {
                string vcenter;
                Model.Machine vmServer = CreateVMServer(server, out vcenter);
                string output, error;

                // Capacity is seeded as 10, and the update at the full server path must store 50.
                // The path ending at DC1 names the datacenter, so the same update fails there.
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "update", "vmserver", vcenter + "\\DC1\\esx1", "-capacity", "50"));
                Assert.Equal(50, server.Client.QueryMachine(vmServer.Identifier).Capacity);
                // The datacenter is no VM server.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "update", "vmserver", vcenter + "\\DC1", "-capacity", "50"));
            }
        }

        [Fact]
        public void ResourcePoolCreateRootMakesARootPoolOfAGroupOfVMServersThatACategoryMayTake()
        {
            using (var server = new ManagementServer())
            {
                var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "vms-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General };
                ZenvoNor.Tests.MadeRows.Note(group.Name);
                server.Client.CreateGroupAndModel(group, new ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VMServer, SubType = ServerGroupSubType.Container });
                string pool = "pool-" + Guid.NewGuid().ToString("N");
                string output, error;

                // Creates a root pool for the group, with the given pool name and the argument 8.
                // Its ParentId must be Guid.Empty.
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "resourcepool", "create", "-root", group.Name, pool, "8"));
                ResourcePoolCompound created = server.Client.GetResourcePoolByName(pool).Keys.Single();
                Assert.Equal(Guid.Empty, created.ParentId);
                // The group keeps the identifier given to it.
                Assert.Equal(group.Name, server.Client.QueryGroup(group.Identifier).Name);

                // The pool, assigned to no group, is available to a category.
                var category = new ServerGroup { Identifier = Guid.NewGuid(), Name = "cat-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.Category };
                ZenvoNor.Tests.MadeRows.Note(category.Name);
                server.Client.CreateGroup(category);
                // The category takes the pool through -resource, and its ResourceGroupId must then
                // be the pool's identifier. The pool is deleted by identifier at the end.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "update", "group", category.Name, "-resource", pool), error);
                Assert.Equal(created.Identifier, server.Client.QueryGroup(category.Identifier).ResourceGroupId);
                server.Client.DeleteResourcePool(new[] { created.Identifier });
            }
        }

        [Fact]
        public void ResourcePoolDeleteFindsASubPoolBelowTheRootPoolOfItsGroup()
        {
            using (var server = new ManagementServer())
            {
                // This group is not passed to MadeRows.Note. Instead, it and its model are deleted
                // by identifier at the end of the test.
                var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "vms-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General };
                var model = new ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VMServer, SubType = ServerGroupSubType.Container };
                server.Client.CreateGroupAndModel(group, model);
                string pool = "pool-" + Guid.NewGuid().ToString("N");
                string output, error;
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "resourcepool", "create", "-root", group.Name, pool, "8"));
                // sub is created under the root pool by naming the pool but deleted by naming the
                // group. The delete therefore has to find the group's root pool and look below it.
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "resourcepool", "create", pool, "sub"));

                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "resourcepool", "delete", group.Name, "sub"), error);
                // The root pool must have no sub-pools left. A second delete of sub fails because
                // nothing by that name remains.
                Assert.Empty(server.Client.EnumerateSubResourcePool(server.Client.GetResourcePoolByName(pool).Keys.Single().Identifier));
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "resourcepool", "delete", group.Name, "sub"));

                // Naming the root pool itself with the group deletes it too, before the model and
                // then the group are removed.
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "resourcepool", "delete", group.Name, pool));
                server.Client.DeleteGroup(model.Identifier);
                server.Client.DeleteGroup(group.Identifier);
            }
        }

        [Fact]
        public void OsServiceShowAndUpdateTheServicesOfAVMAtItsVirtualViewPath()
        {
            using (var server = new ManagementServer())
            {
                string vcenter;
                Model.Machine vmServer = CreateVMServer(server, out vcenter);
                // vm1 is related to esx1 by a Machine relation row and given one OS service with
                // display name World Wide Web, so its path is <vcenter>\DC1\esx1\vm1.
                var vm = new Model.Machine { Identifier = Guid.NewGuid(), Name = "vm1", Type = MachineType.VirtualMachine };
                using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
                using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    transaction.GetDao<Dao.Machine>().Create(vm);
                    VirtualCommandTests.Relate(transaction, "Machine", vmServer.Identifier, vm.Identifier);
                    transaction.GetDao<Dao.OsServiceSetting>().Create(new OsServiceSetting { MachineId = vm.Identifier, Name = "W3SVC", DisplayName = "World Wide Web", StartupType = ServiceStartupType.Auto });
                    transaction.Commit();
                }
                string path = vcenter + "\\DC1\\esx1\\vm1", output, error;

                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "osservice", "show", "-name", path), error);
                Assert.Contains("W3SVC", output);
                // The service is found by its display name. After the update, the client must
                // report WaitForStartup true for the VM's only service setting.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "osservice", "update", "World Wide Web", "-name", path, "-waitforstartup", "true"), error);
                Assert.True(server.Client.EnumerateOsServiceSettingByMachineId(vm.Identifier).Single().WaitForStartup);

                // Moved as the VMware provider records it (to the new VM server's manager and the vCenter; its TBL_MachineRelation row stays): under the new one only.
                Guid datacenterId = server.Client.EnumerateTreeNodeItemAll(DataAccess.ViewType.VirtualView).Single(i => i.Guid == vmServer.Identifier).ParentId;
                string esx2 = "esx2-" + Guid.NewGuid().ToString("N");
                server.Client.AddVMServer(new Manager { HostName = esx2 }, datacenterId);
                // Adds Manager relation rows from the new server's manager and from the
                // VirtualCenter manager to vm1, each in its own unit of work. The Machine relation
                // row to esx1 stays.
                foreach (Manager manager in server.Client.EnumerateManager().Where(m => m.HostName == esx2 || m.HostName == vcenter))
                {
                    VirtualCommandTests.Change(t => VirtualCommandTests.Relate(t, "Manager", manager.Identifier, vm.Identifier));
                }
                // The VM must now resolve under the new server's path and appear only once in the
                // virtual view, even though three relation rows point at it.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "osservice", "show", "-name", vcenter + "\\DC1\\" + esx2 + "\\vm1"), error);
                Assert.Single(server.Client.EnumerateTreeNodeItemAll(DataAccess.ViewType.VirtualView), i => i.Guid == vm.Identifier);
            }
        }
    }
}
