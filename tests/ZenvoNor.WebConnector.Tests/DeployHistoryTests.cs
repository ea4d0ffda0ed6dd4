/*
 * Tests GET deployhistory for one host and one piece of software after a deployment through the
 * management server's WCF client. A category, a group, a machine with host definition h1 and an
 * application scenario are written straight into the CMDB. The scenario is then distributed to the
 * machine, and the history is read by host path and software name.
 */
using System;
using System.Net;
using System.ServiceModel;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// A host's deployed history through the host over HTTP, after a deployment that the
    /// management server's stand-in records.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class DeployHistoryTests
    {
        private readonly HostFixture host;

        public DeployHistoryTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void ASoftwareDeployedToAHostIsInItsHistory()
        {
            string name = "cat-" + Guid.NewGuid().ToString("N");
            var group = GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup(name, ServerGroupType.Category, Guid.Empty).Identifier);
            var machine = new Model.Machine { Name = "m-" + name, ManagedStatus = ManagedStatus.Managed };
            var software = new Model.Scenario { Name = "app-" + name, Type = ScenarioType.Application };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.Machine>().Create(machine);
                // The history is asked for by the path cat-<token>/grp/h1. This definition links
                // that path to the machine the software is sent to, and it is the only one in
                // these tests created with UsedFlag set.
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier, MachineId = machine.Identifier, UsedFlag = true });
                transaction.GetDao<Dao.Scenario>().Create(software);
                transaction.Commit();
            }
            var client = new UniversalConnectorServerClient(new BasicHttpBinding(), new EndpointAddress(host.ManagementServer.Address));
            var softwares = new Model.ScenarioCollection();
            softwares.Add(software);
            // Software is sent by machine id, not by host path.
            client.DistributeSoftwareToMachines(new[] { machine.Identifier }, softwares, false, null);

            var history = host.Send("GET", "deployhistory?host=" + name + "/grp/h1&software=app-" + name);

            // The reply body is the failure message if the status is not 200.
            Assert.True(history.Item1 == HttpStatusCode.OK, history.Item3);
            Assert.Contains("\"Name\":\"app-" + name + "\"", history.Item3);
            // Generation reads 1 after this single deployment.
            Assert.Contains("\"Generation\":1", history.Item3);
        }
    }
}
