/*
 * Creates a systemldap observer account with the create user command, then runs sync ldapuser
 * twice. A name that does not exist must fail. The account's sync must print a job number whose
 * job detail, updated since just before the run, reads Completed. The account's CertificatedDate
 * must then fall on today's date. The account is deleted in finally through server.Client.
 */
using System;
using System.Linq;
using Xunit;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>sync ldapuser against the management server's stand-in, on an account that signs in through the directory.</summary>
    [Collection("console")]
    public class LdapUserCommandTests
    {
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void SyncLdapUser_ReflectsTheDirectoryAccount_AsAFinishedJob_AndRefusesAnUnknownUser()
        {
            using (var server = new ManagementServer())
            {
                string name = "ldap-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                ZenvoNor.Tests.MadeRows.Note(name);
                string output, error;
                // The user is created through the command, not through server.Client, so the sync
                // works on an account of type systemldap with observer permission.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "create", "user", name, "-type", "systemldap", "-permission", "observer"), error);
                Guid userId = server.Client.QueryUserAccountByName(name).Identifier;
                try
                {
                    Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "sync", "ldapuser", "unknown-" + name, "secret"));

                    // Taken one second early, so a job updated in the same second as the run is
                    // still returned by EnumerateJobDetailLastUpdate.
                    DateTime before = DateTime.Now.AddSeconds(-1);
                    Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "sync", "ldapuser", name, "secret"), error);
                    string job = output.Trim();
                    // Single finds the one job detail whose JobNumber equals the printed output;
                    // it throws if there is none or more than one.
                    Assert.Equal("Completed", server.Client.EnumerateJobDetailLastUpdate(before).Single(j => j.JobNumber == job).Situation);
                    // Only the date part is compared, not the time.
                    Assert.Equal(DateTime.Now.Date, server.Client.QueryUserAccount(userId).CertificatedDate.Date);
                }
                finally
                {
                    server.Client.DeleteUserAccount(userId);
                }
            }
        }
    }
}
