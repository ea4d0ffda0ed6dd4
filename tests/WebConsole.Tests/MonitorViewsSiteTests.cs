/*
 * Drives the Monitor view's job list, event list and disabled event list through their action
 * pages on the served site, using a logged-in cookie container. Data is set up through the
 * universal connector: a new machine gets power jobs, and events are sent for hosts with unique
 * names. The tests then read the pages' JSON or HTML and check rows, cells and error statuses.
 * Each test removes its machine, jobs, events and disabled entries in a finally block, so a failed
 * assertion leaves nothing behind for later runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Script.Serialization;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

namespace WebConsole.Tests
{
    /// <summary>
    /// The Monitor view's job history, events and disabled events through their actions on the served site.
    /// </summary>
    public class MonitorViewsSiteTests : IClassFixture<ServedSiteFixture>
    {
        /// <summary>
        /// The shared served site, created once for all tests in the class through the xUnit class
        /// fixture.
        /// </summary>
        private readonly ServedSiteFixture site;

        public MonitorViewsSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// Stores a powered-off managed machine whose GUID-suffixed name can be searched for
        /// without matching other tests' machines.
        /// </summary>
        private static Machine CreateMachine(string prefix)
        {
            var machine = new Machine { Identifier = Guid.NewGuid(), Name = prefix + Guid.NewGuid().ToString("N"), ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.Off };
            // The machine is created through the configuration DAO inside VirtualSiteTests.Change
            // rather than through the connector.
            VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine));
            return machine;
        }

        [Fact]
        public void JobHistory_ListsAMachinesPowerJobs_WithTheirSteps_OfTheLastDaysAndOfTheMachine_WithTheirLog()
        {
            CookieContainer cookies = site.LogIn();
            var data = new ManagementServer.UniversalConnectorServer();
            Machine machine = CreateMachine("jh-");
            try
            {
                // The returned strings are the job identifiers, which the test later finds in the
                // page output and uses to select a job's log.
                string startup = data.StartupMachine(new[] { machine.Identifier });
                string shutdown = data.ShutdownMachine(new[] { machine.Identifier });

                string shown = site.Read("Monitor/Action/JobListAction.aspx?action=show", cookies);
                Assert.Contains(startup, shown);
                // Each listed job links to the event detail dialog.
                Assert.Contains("openSettingPageForErrorDialog('Monitor/EventDetail.aspx'", shown);
                // Searching by the machine's name must list both jobs.
                string ofMachine = site.Read("Monitor/Action/JobListAction.aspx?action=search&target=" + machine.Name, cookies);
                Assert.Contains(startup, ofMachine);
                Assert.Contains(shutdown, ofMachine);
                // Each job's step below it, succeeded.
                Assert.Contains("\"text\":\"" + Resources.Messages.Text_ActionStatus_Success + "\"", ofMachine);
                // The log of the one job checked.
                string log = site.Read("Monitor/Action/JobListAction.aspx?action=log&selected=" + shutdown, cookies);
                // The log holds only the selected shutdown job, not the startup job.
                Assert.Contains("ShutdownMachine: Completed", log);
                Assert.DoesNotContain("StartupMachine: Completed", log);
                // Searching for a machine name that does not exist answers with a server error,
                // not an empty list.
                Assert.Equal(HttpStatusCode.InternalServerError, site.Get("Monitor/Action/JobListAction.aspx?action=search&target=" + machine.Name + "-none", cookies).StatusCode);
            }
            finally
            {
                // The jobs are removed by machine before the machine itself.
                AreaSiteTests.DeleteJobs(machine.Identifier, null);
                data.DeleteMachine(new[] { machine.Identifier });
            }
        }

        /// <summary>Sends one event about the host, as the resource monitor's threshold notice does (it is recorded with its entry in the operation log).</summary>
        private static void SendEvent(string hostName, string id, string message)
        {
            // The fixed provider id, an unknown manager type and the host name identify the event;
            // a later disable entry is keyed on this provider id.
            new ManagementServer.UniversalConnectorServer().SendEvent(new[] { new ResourceEventInformation { ProviderId = "SystemMonitorPerformance", ManagerType = ManagerType.Unknown, HostName = hostName,
                Detail = new ResourceEventDetailInformation { Id = id, Time = DateTime.Now, Messages = new[] { message } } } });
        }

        /// <summary>The cells' texts of the table's row of the id, null when the answer's table has none.</summary>
        private static object[] Row(string answer, string table, string rowId)
        {
            // Walks the answer's JSON as table, then tableModel, then rows, casting each level; a
            // missing key throws rather than returning null.
            var rows = (object[])((Dictionary<string, object>)((Dictionary<string, object>)((Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(answer))[table])["tableModel"])["rows"];
            var row = rows.Cast<Dictionary<string, object>>().FirstOrDefault(r => (string)r["rowId"] == rowId);
            // Returns each cell's text in column order, so index 3 is the fourth column, the one
            // the event tests check for the confirmed mark.
            return row == null ? null : ((object[])row["cells"]).Select(c => ((Dictionary<string, object>)c)["text"]).ToArray();
        }

        [Fact]
        public void Events_ListARaisedEvent_WhichIsMarkedConfirmedAndNotAgain()
        {
            CookieContainer cookies = site.LogIn();
            // The GUID makes the host unique, so the single matching event is the one sent here.
            string host = "ev-" + Guid.NewGuid().ToString("N");
            try
            {
                SendEvent(host, "cpu-high", "CPU usage of " + host + " over 90%");
                // Single throws if the event was not recorded or was recorded twice.
                EventHistory raised = new ManagementServer.UniversalConnectorServer().EnumerateEventHistory(DateTime.Now, 0, null, null).Single(e => e.TargetInformation == host);
                string id = raised.Identifier.ToString("N");

                Assert.Equal("", Row(site.Read("Monitor/Action/EventListAction.aspx?action=show", cookies), "eventlist", id)[3]);
                // Confirming with confirmed=true marks the fourth cell, and a later search still
                // shows the mark.
                Assert.Equal("confirmed", Row(site.Read("Monitor/Action/EventListAction.aspx?action=confirm&confirmed=true&selected=" + id, cookies), "eventlist", id)[3]);
                Assert.Equal("confirmed", Row(site.Read("Monitor/Action/EventListAction.aspx?action=search&index=0", cookies), "eventlist", id)[3]);
                // Confirming with confirmed=false clears the mark again.
                Assert.Equal("", Row(site.Read("Monitor/Action/EventListAction.aspx?action=confirm&confirmed=false&selected=" + id, cookies), "eventlist", id)[3]);
                // Filtered by its message's text it is listed, by another not.
                Assert.NotNull(Row(site.Read("Monitor/Action/EventListAction.aspx?action=search&summary=" + host.ToUpperInvariant(), cookies), "eventlist", id));
                // A summary filter the message does not contain hides the row; the previous check
                // used the upper-cased host, so matching ignores case.
                Assert.Null(Row(site.Read("Monitor/Action/EventListAction.aspx?action=search&summary=" + host + "-none", cookies), "eventlist", id));
                // Up to a date before it, the event is not listed; a date that is no number of milliseconds is refused.
                long before = (long)(raised.AcceptDate.ToUniversalTime().AddMinutes(-1) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                Assert.Null(Row(site.Read("Monitor/Action/EventListAction.aspx?action=search&basedate=" + before, cookies), "eventlist", id));
                Assert.Equal(HttpStatusCode.InternalServerError, site.Get("Monitor/Action/EventListAction.aspx?action=search&basedate=yesterday", cookies).StatusCode);
            }
            finally
            {
                // Events and log entries are cleaned up by host name, with no machine given.
                AreaSiteTests.DeleteJobs(Guid.Empty, host);
            }
        }

        [Fact]
        public void DisabledEvents_ListAnEventDisabledFromTheOperatingLog_WhichIsEnabledAgain()
        {
            CookieContainer cookies = site.LogIn();
            // Both the host and the event id are unique, so the disabled entry cannot collide with
            // another test's entry.
            string host = "dis-" + Guid.NewGuid().ToString("N"), eventId = "fan-" + Guid.NewGuid().ToString("N");
            var info = new EventInfo { ProviderId = "SystemMonitorPerformance", EventSource = ManagerType.Unknown.ToString(), EventId = eventId };
            // The disabled list's row id is the escaped provider id, event source and event id
            // joined by "|", e.g. "SystemMonitorPerformance|Unknown|fan-…".
            string rowId = string.Join("|", new[] { info.ProviderId, info.EventSource, info.EventId }.Select(Uri.EscapeDataString));
            try
            {
                SendEvent(host, eventId, "Fan of " + host + " stopped");
                // The operating log's Disable, with the event's log entry checked.
                ManagementLogHistory log = new ManagementServer.UniversalConnectorServer().EnumerateLogHistory(Guid.Empty, DateTime.MaxValue, -1, EventHistoryLevel.Information, null).Single(l => l.TargetInformation == host);
                // Disables the logged event by its log entry's identifier with the None disable
                // type, which creates the entry the disabled list then shows.
                site.Read("Monitor/Action/OperatingLogAction.aspx?action=disable&disableeventtype=None&toBeDisabledLogList=" + log.Identifier.ToString("N"), cookies);

                // The row's cells are the provider id, the source, the event id and the disable
                // type.
                Assert.Equal(new object[] { info.ProviderId, info.EventSource, eventId, "None" }, Row(site.Read("Monitor/Action/DisabledEventManagementAction.aspx?action=show", cookies), "disabledeventlist", rowId));
                // The row id is escaped once more because it is sent as a query value.
                Assert.Equal("None", Row(site.Read("Monitor/Action/DisabledEventManagementAction.aspx?action=update&disableeventtype=None&selected=" + Uri.EscapeDataString(rowId), cookies), "disabledeventlist", rowId)[3]);
                // Deleting the entry re-enables the event, so the row is gone from the answer.
                Assert.Null(Row(site.Read("Monitor/Action/DisabledEventManagementAction.aspx?action=delete&selected=" + Uri.EscapeDataString(rowId), cookies), "disabledeventlist", rowId));
            }
            finally
            {
                // Also deletes the disabled entry directly, in case the test failed before
                // deleting it through the page.
                new ManagementServer.UniversalConnectorServer().DeleteDisableEvent(new[] { info });
                AreaSiteTests.DeleteJobs(Guid.Empty, host);
            }
        }
    }
}
