/*
 * Runs the DPM provider's RemoveManager against the configuration DB and the DPM library's web
 * server list. Each test commits a Manager row through a CMDB transaction and notes its host name
 * so Dispose deletes it. It then runs the operation and checks three things: the operation's
 * Exception, whether the row can still be read, and WinlinuxDpmApi.WebServers. The static
 * constructor first sets DPM_LIBRARY_INVENTORY to a path unique to the process.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.DpmProvider.DpmLibWrapper;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>
    /// The DPM provider as the management server drives it: a DPM server removed from the DPM
    /// library and the configuration DB, and a manager of another kind refused.
    /// </summary>
    [Collection("pvminf")]
    public class DpmProviderTests : IDisposable
    {
        static DpmProviderTests()
        {
            // Built from the process id, so pid 4242 gives dpm-webservers-4242.txt in the temp
            // folder. A static constructor runs once, before the class is first used.
            Environment.SetEnvironmentVariable("DPM_LIBRARY_INVENTORY", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dpm-webservers-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".txt"));
        }

        /// <summary>
        /// Commits in its own transaction so later transactions, Read among them, see the row. The
        /// GUID host name keeps rows from different tests apart.
        /// </summary>
        private static Manager CreateManager(ManagerType type, string address)
        {
            var manager = new Manager { HostName = "dpm-" + Guid.NewGuid().ToString("N"), Type = type, IpAddress = IPAddress.Parse(address), PortNo = 80, UserId = "admin", Password = "pw" };
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.Manager>().Create(manager);
                transaction.Commit();
            }
            MadeRows.Note(manager.HostName);
            return manager;
        }

        /// <summary>
        /// xUnit calls Dispose after every test, even a failed one, so every row noted during that
        /// test is deleted.
        /// </summary>
        public void Dispose()
        {
            MadeRows.DeleteNoted();
        }

        /// <summary>
        /// Gives null once the row is deleted, which is how the tests tell a removed manager from a
        /// kept one. Nothing is committed.
        /// </summary>
        private static Manager Read(Manager manager)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<ConfigurationManagement.Dao.Manager>().Read(manager.Identifier);
            }
        }

        [Fact]
        public void RemoveManagerUnregistersTheServerFromTheLibraryAndDeletesIt()
        {
            Manager manager = CreateManager(ManagerType.DpmServer, "127.0.0.21");
            uint code = 0;
            string message = null;
            // Registers the web server with the library first, so the removal has an entry to
            // unregister. The code and message results are not checked.
            new WinlinuxDpmApi().SetWebServer(WebServer("127.0.0.21"), true, false, ref code, ref message);
            var provider = new WinlinuxDpmProvider.WinlinuxDpmProvider();
            Assert.True(provider.Load());
            Assert.True(provider.IsResponsible(manager));

            // RemoveManager only builds the operation and Invoke runs it. Failures land in
            // Exception rather than being thrown, as the refusal tests below rely on.
            IRemoveManager operation = provider.RemoveManager(manager);
            operation.Invoke();

            Assert.Null(operation.Exception);
            Assert.Null(Read(manager));
            Assert.DoesNotContain(WinlinuxDpmApi.WebServers, each => each.Address == "127.0.0.21");
        }

        [Fact]
        public void RemoveManagerRefusesAnotherKindOfManagerAndKeepsIt()
        {
            // An SMIS manager is not the DPM kind, so it is refused with an error naming its
            // address.
            Manager manager = CreateManager(ManagerType.SMIS, "127.0.0.22");

            IRemoveManager operation = new WinlinuxDpmProvider.WinlinuxDpmProvider().RemoveManager(manager);
            operation.Invoke();

            Assert.IsType<CmdbOperationException>(operation.Exception);
            Assert.Contains("127.0.0.22", operation.Exception.Message);
            Assert.NotNull(Read(manager));
        }

        [Fact]
        public void RemoveManagerFailsWhenTheLibraryDoesNotHoldTheServerAndKeepsTheRow()
        {
            // SetWebServer is not called here, so the library holds nothing for 127.0.0.23. The
            // failed unregister must leave the DB row in place.
            Manager manager = CreateManager(ManagerType.DpmServer, "127.0.0.23");

            IRemoveManager operation = new WinlinuxDpmProvider.WinlinuxDpmProvider().RemoveManager(manager);
            operation.Invoke();

            Assert.IsType<CmdbOperationException>(operation.Exception);
            Assert.NotNull(Read(manager));
        }

        /// <summary>
        /// Uses the same address, port and account as CreateManager, so the library entry matches
        /// the row.
        /// </summary>
        private static DpmWebSvCon WebServer(string address)
        {
            return new DpmWebSvCon { Address = address, Port = 80, UserName = "admin", Password = "pw" };
        }
    }
}
