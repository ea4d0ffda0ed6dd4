using System;
using System.IO;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>
    /// The Monitor view's job history, events and disabled events through their actions on the served site.
    /// </summary>
    public class MonitorViewsSiteTests : IClassFixture<ServedSiteFixture>
    {
        private readonly ServedSiteFixture site;

        public MonitorViewsSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        private CookieContainer LogIn()
        {
            CookieContainer cookies = new CookieContainer();
            Assert.Equal("{\"access\":true}", Read("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies));
            return cookies;
        }

        private string Read(string path, CookieContainer cookies)
        {
            using (StreamReader reader = new StreamReader(site.Get(path, cookies).GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        private static Machine CreateMachine(string prefix)
        {
            var machine = new Machine { Identifier = Guid.NewGuid(), Name = prefix + Guid.NewGuid().ToString("N"), ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.Off };
            VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine));
            return machine;
        }

        [Fact]
        public void JobHistory_ListsAMachinesPowerJobs_OfTheLastDaysAndOfTheMachine_WithTheirLog()
        {
            CookieContainer cookies = LogIn();
            var data = new ManagementServer.UniversalConnectorServer();
            Machine machine = CreateMachine("jh-");
            try
            {
                string startup = data.StartupMachine(new[] { machine.Identifier });
                string shutdown = data.ShutdownMachine(new[] { machine.Identifier });

                string shown = Read("Monitor/Action/JobListAction.aspx?action=show", cookies);
                Assert.Contains(startup, shown);
                Assert.Contains("openSettingPageForErrorDialog('Monitor/EventDetail.aspx'", shown);
                string ofMachine = Read("Monitor/Action/JobListAction.aspx?action=search&target=" + machine.Name, cookies);
                Assert.Contains(startup, ofMachine);
                Assert.Contains(shutdown, ofMachine);
                // The log of the one job checked.
                string log = Read("Monitor/Action/JobListAction.aspx?action=log&selected=" + shutdown, cookies);
                Assert.Contains("ShutdownMachine: Completed", log);
                Assert.DoesNotContain("StartupMachine: Completed", log);
                Assert.Equal(HttpStatusCode.InternalServerError, site.Get("Monitor/Action/JobListAction.aspx?action=search&target=" + machine.Name + "-none", cookies).StatusCode);
            }
            finally
            {
                AreaSiteTests.DeleteJobs(machine.Identifier, null);
                data.DeleteMachine(new[] { machine.Identifier });
            }
        }
    }
}
