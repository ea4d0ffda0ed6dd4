/*
 * Tests the software deployment, collect and placement-rule jobs over HTTP. Setup mixes direct
 * CMDB writes, such as a machine, its host h1 and an application scenario, with WCF calls that set
 * a group's software or create a VM server group and its model. Each job response goes through
 * Job, which checks the status, pulls the job Id and returns the job's JSON read back from
 * jobs/{id}.
 */
using System;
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
    /// Deploying software, collecting software, switches and load balancers, and applying a VM
    /// server group's placement rules through the host over HTTP; the management server's stand-in
    /// records each as a finished job.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class SoftwareJobTests
    {
        private readonly HostFixture host;

        public SoftwareJobTests(HostFixture host)
        {
            this.host = host;
        }

        /// <summary>
        /// Combining the status check with the read-back lets each test assert only on the job's
        /// content. If the response holds no Id, the helper reads jobs/ with an empty id.
        /// </summary>
        private string Job(Tuple<HttpStatusCode, string, string> response)
        {
            Assert.True(response.Item1 == HttpStatusCode.OK || response.Item1 == HttpStatusCode.Accepted, response.Item3);
            return host.Send("GET", "jobs/" + Regex.Match(response.Item3, "\"Id\":\"([^\"]+)\"").Groups[1].Value).Item3;
        }

        [Fact]
        public void TheSoftwareOfAGroupIsDeployedToItsMachinesAsAFinishedJob()
        {
            string name = "cat-" + Guid.NewGuid().ToString("N");
            var group = GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup(name, ServerGroupType.Category, Guid.Empty).Identifier);
            var machine = new Model.Machine { Name = "m-" + name, ManagedStatus = ManagedStatus.Managed };
            // The scenario's type ORs the DeploymentManager and Application flags.
            var software = new Model.Scenario { Name = "app-" + name, Type = ScenarioType.DeploymentManager | ScenarioType.Application };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.Machine>().Create(machine);
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier, MachineId = machine.Identifier, UsedFlag = true });
                transaction.GetDao<Dao.Scenario>().Create(software);
                transaction.Commit();
            }
            // The group's software, as the web console's group page sets it.
            var client = new UniversalConnectorServerClient(new BasicHttpBinding(), new EndpointAddress(host.ManagementServer.Address));
            var relations = new Model.ScenarioRelationCollection();
            // Priority 1 at the OnlineHost point attaches the scenario to the group;
            // SetSoftwareAll sets the group's whole software collection at once.
            relations.Add(new Model.ScenarioRelation { ScenarioId = software.Identifier, Priority = 1, ScenarioPoint = ScenarioPoint.OnlineHost });
            client.SetSoftwareAll(group.Identifier, relations);

            string job = Job(host.Send("POST", "jobs/deploysoftware", json: "{\"Group\":\"" + name + "/grp\"}"));
            Assert.Contains("\"Completed\":true", job);
            // The machine's name appearing in the job's JSON shows that the deployment reached the
            // group's machine.
            Assert.Contains(machine.Name, job);
        }

        [Fact]
        public void SoftwareSwitchesAndLoadBalancersAreCollectedAsFinishedJobs()
        {
            foreach (string type in new[] { "Software", "Switch", "LoadBalancer" })
            {
                // Each type is posted with an empty target list, CollectTarget All and Default
                // priority, and each must finish as a separate job.
                Assert.Contains("\"Completed\":true", Job(host.Send("POST", "jobs/collect", json: "{\"Type\":\"" + type + "\",\"Targets\":[],\"CollectTarget\":\"All\",\"Priority\":\"Default\"}")));
            }
        }

        [Fact]
        public void TheRulesOfAGroupOfVMServersAreAppliedAsAFinishedJob()
        {
            string name = "cat-" + Guid.NewGuid().ToString("N");
            var category = GroupTests.CreateGroup(name, ServerGroupType.Category, Guid.Empty);
            var client = new UniversalConnectorServerClient(new BasicHttpBinding(), new EndpointAddress(host.ManagementServer.Address));
            // ParentGroupId places vms under the fresh category, so the path name/vms in the
            // request resolves to it.
            client.CreateGroupAndModel(new Model.ServerGroup { Identifier = Guid.NewGuid(), Name = "vms", Type = ServerGroupType.General, ParentGroupId = category.Identifier },
                new Model.ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VMServer, SubType = ServerGroupSubType.Container });

            // The VM server group has no rules set, yet applying them still completes.
            Assert.Contains("\"Completed\":true", Job(host.Send("POST", "jobs/applyplacementrestriction", json: "{\"Group\":\"" + name + "/vms\"}")));
        }
    }
}
