/*
 * Checks the host's job status route against a job seeded straight into pvminf's event history. A
 * row with Situation "Error" reads back as completed and failed, together with its message. An id
 * with a suffix matches no row and answers 404. The seeded row is deleted at the end through the
 * same DAO.
 */
using System;
using System.Net;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// A job's status through the host over HTTP, from the job history that the management
    /// server's stand-in reads from pvminf's event history.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class JobTests
    {
        private readonly HostFixture host;

        public JobTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void FinishedJobAnswersItsErrorAndAnUnknownOneIsNotFound()
        {
            // Event and job numbers share one unique value, so GET jobs/{job} addresses this row.
            string job = "job-" + Guid.NewGuid().ToString("N");
            var history = new Model.EventHistory
            {
                EventNumber = job, JobNumber = job, Situation = "Error", Message = "disk full",
                AcceptDate = DateTime.Now.AddMinutes(-1), JobUpdateDate = DateTime.Now,
            };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.EventHistory>().Create(history);
                transaction.Commit();
            }

            var response = host.Send("GET", "jobs/" + job);

            Assert.Equal(HttpStatusCode.OK, response.Item1);
            Assert.Contains("\"Completed\":true", response.Item3);
            Assert.Contains("\"Failed\":true", response.Item3);
            Assert.Contains("disk full", response.Item3);
            // Appending "-none" gives an id that no row carries.
            Assert.Equal(HttpStatusCode.NotFound, host.Send("GET", "jobs/" + job + "-none").Item1);
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.EventHistory>().Delete(history);
                transaction.Commit();
            }
        }
    }
}
