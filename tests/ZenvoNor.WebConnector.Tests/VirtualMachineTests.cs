using System;
using System.Net;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The virtual machine jobs through the host over HTTP, on VMs of pvminf (made through the Dao
    /// layer) that the management server's stand-in changes.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class VirtualMachineTests
    {
        private readonly HostFixture host;

        public VirtualMachineTests(HostFixture host)
        {
            this.host = host;
        }

        /// <summary>A host named h1 in category/grp that runs a new VMware VM; answers the host's path.</summary>
        internal static string CreateVMHost(out Model.Machine vm)
        {
            string category = "cat-" + Guid.NewGuid().ToString("N");
            var group = GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup(category, ServerGroupType.Category, Guid.Empty).Identifier);
            vm = new Model.Machine { Name = "vm-" + category, Uuid = Guid.NewGuid(), Type = MachineType.VirtualMachine | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.Machine>().Create(vm);
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier, MachineId = vm.Identifier });
                transaction.Commit();
            }
            return category + "/grp/h1";
        }

        [Fact]
        public void ASnapshotTakenIsListedForItsDeletionAndGoneAfterIt()
        {
            Model.Machine vm;
            string path = CreateVMHost(out vm);

            var taken = host.Send("POST", "jobs/createsnapshot", json: "{\"Hosts\":[\"" + path + "\"],\"Snapshot\":\"before-update\"}");
            var deleted = host.Send("POST", "jobs/deletesnapshot", json: "{\"Host\":\"" + path + "\",\"Snapshots\":[\"before-update\"]}");
            var again = host.Send("POST", "jobs/deletesnapshot", json: "{\"Host\":\"" + path + "\",\"Snapshots\":[\"before-update\"]}");

            Assert.True(taken.Item1 == HttpStatusCode.OK || taken.Item1 == HttpStatusCode.Accepted, taken.Item3);
            Assert.Contains("JOB-", taken.Item3);
            Assert.True(deleted.Item1 == HttpStatusCode.OK || deleted.Item1 == HttpStatusCode.Accepted, deleted.Item3);
            Assert.Equal(HttpStatusCode.NoContent, again.Item1);
        }
    }
}
