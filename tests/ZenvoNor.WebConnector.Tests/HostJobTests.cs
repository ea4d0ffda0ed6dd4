using System;
using System.Net;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The host jobs through the host over HTTP, on the hosts of pvminf that the management
    /// server's stand-in changes.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class HostJobTests
    {
        private readonly HostFixture host;

        public HostJobTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void DeleteHostWithNoMachineDeletesItsDefinitionAndSkipsAnUnknownOne()
        {
            string category = "cat-" + Guid.NewGuid().ToString("N");
            var group = GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup(category, ServerGroupType.Category, Guid.Empty).Identifier);
            var definition = new Model.ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.ServerDefinition>().Create(definition);
                transaction.Commit();
            }

            var response = host.Send("POST", "jobs/deletehost", json: "{\"Hosts\":[\"" + category + "/grp/h1\",\"" + category + "/grp/none\"]}");

            Assert.Equal(HttpStatusCode.NoContent, response.Item1);
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Null(transaction.GetDao<Dao.ServerDefinition>().Read(definition.Identifier));
            }
        }

        [Fact]
        public void EvacuateHostRefusesAVMServerNamedByNoHostOrManager()
        {
            string category = "cat-" + Guid.NewGuid().ToString("N");
            GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup(category, ServerGroupType.Category, Guid.Empty).Identifier);

            var byPath = host.Send("POST", "jobs/evacuatehost", json: "{\"SourceHostSystem\":\"" + category + "/grp/none\"}");
            var byManager = host.Send("POST", "jobs/evacuatehost", json: "{\"SourceHostSystem\":\"esx-" + category + "\"}");

            Assert.Equal(HttpStatusCode.NotFound, byPath.Item1);
            Assert.Contains("Host not found", byPath.Item3);
            Assert.Equal(HttpStatusCode.NotFound, byManager.Item1);
            Assert.Contains("esx-" + category, byManager.Item3);
        }
    }
}
