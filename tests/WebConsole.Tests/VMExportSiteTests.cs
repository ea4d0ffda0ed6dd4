/*
 * Exports a freshly made VM through its page on the served site, after logging in by hand with the
 * fixture's credentials. It checks that the answer is a JSON object holding only a 32-hex ticket.
 * It then checks that exactly one event targets the VM and that it records a completed export. The
 * VM is deleted in a finally block even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>A VM's export from its page on the served site: the transfer's ticket and the export's job.</summary>
    public class VMExportSiteTests : IClassFixture<ServedSiteFixture>
    {
        private readonly ServedSiteFixture site;

        public VMExportSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void VMExported_AnswersTheTicketOfItsTransfer_AndIsAFinishedJobOfTheVM()
        {
            Machine vm = VirtualSiteTests.CreateVM(Guid.NewGuid().ToString("N").Substring(0, 8));
            try
            {
                CookieContainer cookies = new CookieContainer();
                // The login response is closed at once; only the session cookie left in the
                // container is needed by the export request.
                site.Get("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies).Close();

                string answer = new StreamReader(site.Get("Virtual/Action/VMExportAction.aspx?action=exportvm&exportfile=Ovf&exportfolder=/exports&id=" + vm.Identifier.ToString("N"), cookies).GetResponseStream()).ReadToEnd();

                // The pattern is anchored at both ends, so the whole body must be exactly this
                // one-key object.
                Assert.Matches("^\\{\"ticket\":\"[0-9a-f]{32}\"\\}$", answer);
                EventHistory job = null;
                // The DAO read runs inside Change and assigns the captured variable. Single throws
                // unless exactly one event has the VM as its target.
                VirtualSiteTests.Change(t => job = t.GetDao<Dao.EventHistory>().Enumerate().Single(e => e.TargetId == vm.Identifier));
                Assert.Equal("ExportVirtualMachine", job.Message);
                Assert.Equal("Completed", job.Situation);
            }
            finally
            {
                VirtualSiteTests.DeleteVM(vm);
            }
        }
    }
}
