/*
 * Writes a VMware VM server host, its Esx manager and a virtual switch, vSwitch0, related to that
 * manager into the CMDB in one transaction. It then drives the create, update and delete port
 * group jobs over HTTP. The same JSON body names the port group by host path, switch and name for
 * every job. The second create and the second delete show the duplicate and missing cases.
 */
using System;
using System.Net;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>A port group made on, changed and taken off a VM server's virtual switch through the host over HTTP.</summary>
    [Collection(HostCollection.Name)]
    public class PortGroupJobTests
    {
        private readonly HostFixture host;

        public PortGroupJobTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void APortGroupIsCreatedOnTheVirtualSwitchOnceAndDeleted()
        {
            string category = "cat-" + Guid.NewGuid().ToString("N");
            var group = GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup(category, ServerGroupType.Category, Guid.Empty).Identifier);
            // A VM server of a group with its virtual switch, as collecting its ESX host leaves them.
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // The machine type ORs two flags, so the machine is both a VM server and a VMware
                // machine.
                var vms = new Model.Machine { Name = "esx-" + category, Type = MachineType.VMServer | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
                transaction.GetDao<Dao.Machine>().Create(vms);
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "esx", OwnerGroupId = group.Identifier, MachineId = vms.Identifier, UsedFlag = true });
                var manager = new Model.Manager { Type = ManagerType.Esx, HostName = "esx-" + category, InstalledMachineId = vms.Identifier };
                transaction.GetDao<Dao.Manager>().Create(manager);
                var vswitch = new Model.NetworkDevice { Name = "vSwitch0", Type = NetworkDeviceType.VirtualSwitch, ManagedStatus = ManagedStatus.Managed };
                transaction.GetDao<Dao.NetworkDevice>().Create(vswitch);
                // Relating the switch to the manager is what ties vSwitch0 to this host.
                VirtualMachineTests.Relate(transaction, "Manager", manager.Identifier, vswitch.Identifier);
                transaction.Commit();
            }
            string body = "{\"HostSystem\":\"" + category + "/grp/esx\",\"Switch\":\"vSwitch0\",\"SwitchType\":\"VirtualSwitch\",\"Name\":\"web-pg\",\"VLANID\":\"20\"}";

            var created = host.Send("POST", "jobs/createportgroup", json: body);
            // OK and Accepted both count as success, and the response body is the failure message.
            Assert.True(created.Item1 == HttpStatusCode.OK || created.Item1 == HttpStatusCode.Accepted, created.Item3);
            // Posting the identical create again gives Conflict, because web-pg already exists on
            // the switch.
            Assert.Equal(HttpStatusCode.Conflict, host.Send("POST", "jobs/createportgroup", json: body).Item1);
            // The port group made is one of the virtual switch for VMs, which may be changed.
            host.AssertJobFinished(host.Send("POST", "jobs/updateportgroup", json: body.Replace("\"20\"", "\"30\"")));

            // The update changed only VLANID, so the original body still names the port group for
            // the delete.
            var deleted = host.Send("POST", "jobs/deleteportgroup", json: body);
            Assert.True(deleted.Item1 == HttpStatusCode.OK || deleted.Item1 == HttpStatusCode.Accepted, deleted.Item3);
            // A second delete finds no port group and gives NotFound.
            Assert.Equal(HttpStatusCode.NotFound, host.Send("POST", "jobs/deleteportgroup", json: body).Item1);
        }
    }
}
