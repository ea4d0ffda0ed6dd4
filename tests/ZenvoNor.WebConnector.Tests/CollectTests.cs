/*
 * Drives the collect job over HTTP for each target kind the host accepts: Machine, Group,
 * VirtualManager, Datacenter, DeploymentManager and VMServer. It also checks the not-found replies
 * for targets that do not exist. Rows are written straight into the CMDB through DAO transactions.
 * Managers, data centers and VM servers are registered through the WCF client at
 * host.ManagementServer.Address, so the host can resolve each target path. Every test names its
 * rows after a fresh GUID token, so tests sharing the host collection do not collide.
 */
using System;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text.RegularExpressions;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The collect job by each kind of target, through the host over HTTP; the management server's stand-in records each
    /// collect as a finished job.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class CollectTests
    {
        private readonly HostFixture host;

        public CollectTests(HostFixture host)
        {
            this.host = host;
        }

        /// <summary>
        /// Posts the job and accepts either 200 or 202, using the reply body as the failure
        /// message. It pulls the job's Id out of the JSON reply with a regex and returns the body
        /// of GET jobs/{id}, which callers search for the completed flag.
        /// </summary>
        private string Collect(string type, string target)
        {
            var response = host.Send("POST", "jobs/collect", json: "{\"Type\":\"" + type + "\",\"Targets\":[\"" + target + "\"],\"CollectTarget\":\"All\",\"Priority\":\"Default\"}");
            Assert.True(response.Item1 == HttpStatusCode.OK || response.Item1 == HttpStatusCode.Accepted, response.Item3);
            string id = Regex.Match(response.Item3, "\"Id\":\"([^\"]+)\"").Groups[1].Value;
            return host.Send("GET", "jobs/" + id).Item3;
        }

        [Fact]
        public void EachKindOfTargetIsCollectedAsAFinishedJob()
        {
            string name = "cat-" + Guid.NewGuid().ToString("N");
            // The category cat-<token> sits at the top with the General group grp beneath it, so
            // host paths read cat-<token>/grp/<host>.
            var group = GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup(name, ServerGroupType.Category, Guid.Empty).Identifier);
            var machine = new Model.Machine { Name = "m-" + name, ManagedStatus = ManagedStatus.Managed };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.Machine>().Create(machine);
                // Host h1 is tied to a managed machine and becomes the Machine target
                // cat-<token>/grp/h1.
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier, MachineId = machine.Identifier });
                transaction.Commit();
            }
            var client = new UniversalConnectorServerClient(new BasicHttpBinding(), new EndpointAddress(host.ManagementServer.Address));
            // Manager host names carry the token, so the Single lookup below finds this test's
            // manager among those left by other tests.
            client.CreateManager(new Model.Manager { HostName = "vc-" + name, Type = ManagerType.VirtualCenter }, Guid.NewGuid());
            client.CreateManager(new Model.Manager { HostName = "dpm-" + name, Type = ManagerType.DpmServer }, Guid.NewGuid());
            var vcenter = client.EnumerateManagerByType(ManagerType.VirtualCenter).Single(m => m.HostName == "vc-" + name);
            client.CreateDataCenter(new Model.PhysicalGroup { Name = "dc-" + name }, vcenter.Identifier);
            // The new data center is the manager's only one, so Single takes it, and the VM server
            // is added under it.
            client.AddVMServer(new Model.Manager { HostName = "esx-" + name }, client.EnumerateDataCenterByManagerId(vcenter.Identifier).Single().Identifier);
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // AddVMServer leaves a machine row named after the server. It is found here and
                // given the host definition esx in grp, which provides the second VMServer path
                // below.
                var vmServer = transaction.GetDao<Dao.Machine>().Enumerate().Single(m => m.Name == "esx-" + name);
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "esx", OwnerGroupId = group.Identifier, MachineId = vmServer.Identifier });
                transaction.Commit();
            }

            Assert.Contains("\"Completed\":true", Collect("Machine", name + "/grp/h1"));
            Assert.Contains("\"Completed\":true", Collect("Group", name + "/grp"));
            Assert.Contains("\"Completed\":true", Collect("VirtualManager", "vc-" + name));
            Assert.Contains("\"Completed\":true", Collect("Datacenter", "vc-" + name + "/dc-" + name));
            Assert.Contains("\"Completed\":true", Collect("DeploymentManager", "dpm-" + name));
            // A VM server by its manager's name and by its host's path, through the manager installed on it.
            Assert.Contains("\"Completed\":true", Collect("VMServer", "esx-" + name));
            Assert.Contains("\"Completed\":true", Collect("VMServer", name + "/grp/esx"));
        }

        [Fact]
        public void AnUnknownTargetIsNotFound()
        {
            string name = "none-" + Guid.NewGuid().ToString("N");
            // A Group target whose path names no group is answered with 404.
            Assert.Equal(HttpStatusCode.NotFound, host.Send("POST", "jobs/collect", json: "{\"Type\":\"Group\",\"Targets\":[\"" + name + "\"],\"CollectTarget\":\"Basic\",\"Priority\":\"Default\"}").Item1);
            // CollectTarget and Priority are left out here. The reply reports the missing virtual
            // manager, which is the first segment of the path.
            var datacenter = host.Send("POST", "jobs/collect", json: "{\"Type\":\"Datacenter\",\"Targets\":[\"" + name + "/dc1\"]}");
            Assert.Equal(HttpStatusCode.NotFound, datacenter.Item1);
            Assert.Contains("Virtual manager not found", datacenter.Item3);
        }
    }
}
