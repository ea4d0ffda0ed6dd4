/*
 * Drives the machine-account command through its create, show and delete steps for one machine
 * row, and after each step checks the result through the server client and the configuration
 * store. The machine row is written straight into the store first, so that the command can find
 * the machine by its name. The steps depend on that order: the duplicate create and the show both
 * need the account from the first create, and the delete clears it before the machine row itself
 * is removed.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>machine-account create, show and delete against the management server's stand-in, on a machine found by its resource-view path.</summary>
    [Collection("console")]
    public class MachineAccountCommandTests
    {
        /// <summary>
        /// A fresh CommandTable per test instance, which every Ssc.Run call in the class is handed.
        /// </summary>
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void AnAccountIsCreatedOncePerTypeShownAndDeleted()
        {
            using (var server = new ManagementServer())
            {
                // A new GUID in the name keeps each run's row from matching rows left by earlier
                // runs. ManagedStatus.Managed marks the row as managed.
                var machine = new Model.Machine { Identifier = Guid.NewGuid(), Uuid = Guid.NewGuid(), Name = "bmc-" + Guid.NewGuid().ToString("N"), Type = MachineType.Server, ManagedStatus = ManagedStatus.Managed };
                ZenvoNor.Tests.MadeRows.Note(machine.Name);
                // Suppressing any ambient transaction makes the insert commit on its own, so the
                // command run afterwards reads the committed row.
                using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
                using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    transaction.GetDao<Dao.Machine>().Create(machine);
                    transaction.Commit();
                }
                string output, error;

                // Assert.True with the error text as its message, so a failed run reports what the
                // command printed.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "machine-account", "create", "-machine", machine.Name, "-type", "oob", "-ip", "10.0.0.9", "-u", "admin", "-p", "secret"), error);
                MachineAccount account = server.Client.EnumerateMachineAccountByParentId(machine.Identifier).Single();
                Assert.Equal("admin", account.UserName);
                Assert.Equal("10.0.0.9", account.Hostname);
                // The "oob" type is checked as an OOB connection whose protocol is IPMI.
                Assert.Equal(AccountProtocolType.IPMI, server.Client.EnumerateTargetProtocolByAccount(machine.Identifier, ConnectType.OOB).Single().Key.AccountProtocol);
                using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
                using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    // The password is kept encoded, as the providers read it.
                    Assert.Equal("secret", ZenvoNor.Encoding.Decode(transaction.GetDao<Dao.MachineAccount>().Enumerate(machine).Single().Password));
                }
                // The same machine and type with another user fails, so one account is kept per
                // machine and type.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "machine-account", "create", "-machine", machine.Name, "-type", "oob", "-ip", "10.0.0.9", "-u", "root"));
                // The machine is no host: its account is shown.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "machine-account", "show", "-machine", machine.Name, "-setting"), error);
                // The show row is comma-separated: machine name, UUID, user name, then host.
                Assert.Contains(machine.Name + "," + machine.Uuid + ",admin,10.0.0.9,", output);

                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "machine-account", "delete", "-machine", machine.Name, "-type", "oob"), error);
                Assert.Empty(server.Client.EnumerateMachineAccountByParentId(machine.Identifier));
                // The machine row is removed only after its account is gone.
                VirtualCommandTests.Change(t => t.GetDao<Dao.Machine>().Delete(machine));
            }
        }
    }
}
