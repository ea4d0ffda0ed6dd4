/*
 * Tests the power-control and collect jobs over HTTP. CreateRunningHost writes a machine with a
 * given power status, plus a host h1 under a fresh category, into the CMDB. The test posts a job,
 * pulls its Id from the response with JobId and reads the job back. It then checks the machine's
 * PowerStatus through a new transaction with ReadMachine.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The power-control and collect jobs through the host over HTTP: the management server's
    /// stand-in records each as a finished job and leaves the machine in the job's end state.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class PowerControlTests
    {
        private readonly HostFixture host;

        public PowerControlTests(HostFixture host)
        {
            this.host = host;
        }

        private static string JobId(string response)
        {
            // Takes the first "Id":"…" value in the JSON. If there is none, the group is unmatched
            // and an empty string comes back, so the following GET goes to jobs/ with no id.
            return Regex.Match(response, "\"Id\":\"([^\"]+)\"").Groups[1].Value;
        }

        /// <summary>
        /// Despite its name, this helper gives the machine whatever power status the caller passes;
        /// the startup test passes Off.
        /// </summary>
        private Model.Machine CreateRunningHost(string category, PowerStatus power)
        {
            var group = GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup(category, ServerGroupType.Category, Guid.Empty).Identifier);
            var machine = new Model.Machine { Name = "m-" + category, PowerStatus = power, ManagedStatus = ManagedStatus.Managed };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.Machine>().Create(machine);
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier, MachineId = machine.Identifier });
                transaction.Commit();
            }
            return machine;
        }

        private static Model.Machine ReadMachine(Guid id)
        {
            // A new transaction for each read picks up whatever the job has committed since.
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<Dao.Machine>().Read(id);
            }
        }

        [Fact]
        public void StartupAndShutdownFinishWithTheMachineInTheirEndState()
        {
            string category = "cat-" + Guid.NewGuid().ToString("N");
            // The machine starts Off, so the startup job has a change to make.
            var machine = CreateRunningHost(category, PowerStatus.Off);
            string body = "{\"Hosts\":[\"" + category + "/grp/h1\"]}";

            var startup = host.Send("POST", "jobs/startup", json: body);
            Assert.True(startup.Item1 == HttpStatusCode.OK || startup.Item1 == HttpStatusCode.Accepted, startup.Item3);
            var job = host.Send("GET", "jobs/" + JobId(startup.Item3));
            Assert.Contains("\"Completed\":true", job.Item3);
            Assert.Contains("\"Failed\":false", job.Item3);
            Assert.Equal(PowerStatus.On, ReadMachine(machine.Identifier).PowerStatus);

            // A running machine does not start up again; shut down, it is off.
            Assert.NotEqual(HttpStatusCode.OK, host.Send("POST", "jobs/startup", json: body).Item1);
            // The shutdown response is not checked; only the machine's resulting Off status is.
            host.Send("POST", "jobs/shutdown", json: body);
            Assert.Equal(PowerStatus.Off, ReadMachine(machine.Identifier).PowerStatus);
        }

        [Fact]
        public void CollectAllIsReadBackAsAFinishedJob()
        {
            // Type All needs no host set up first, so this test runs on whatever the CMDB already
            // holds.
            var collect = host.Send("POST", "jobs/collect", json: "{\"Type\":\"All\"}");
            Assert.True(collect.Item1 == HttpStatusCode.OK || collect.Item1 == HttpStatusCode.Accepted, collect.Item3);
            Assert.Contains("\"Completed\":true", host.Send("GET", "jobs/" + JobId(collect.Item3)).Item3);
        }
    }
}
