/*
 * Points the data-access layer at a local database through registry values, creates the
 * configuration schema by running pvminf.sql, then checks that a user account and its roles
 * survive a write and a read. The constructor runs before every test, so the registry write and
 * the script run each time. Tests therefore rely on unique account names rather than on an empty
 * database.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace ZenvoNor.DataAccess.Tests
{
    /// <summary>
    /// The user-account facade over the configuration database (pvminf on the SQL Server
    /// stand-in, which .ci/run starts).
    /// </summary>
    public class UserAccountTests
    {
        /// <summary>
        /// Runs before each test in two steps: first it writes the connection values, then it
        /// applies the schema script over its own direct connection.
        /// </summary>
        public UserAccountTests()
        {
            // The configuration-DB setting that frmConfig writes, pointing at this machine.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM\Information\SQLServer"))
            {
                key.SetValue("HostName", "127.0.0.1");
                key.SetValue("InstanceName", "SQLEXPRESS");
                key.SetValue("Account", "sa");
                key.SetValue("Password", ZenvoNor.Encoding.Encode("sa"));
                key.SetValue("WindowsAuthentication", 0);
            }
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pvminf.sql"));
            // Other test projects create pvminf at the same time; the script's guards make a
            // second run succeed once theirs has finished.
            for (int attempt = 1; ; attempt++)
            {
                // Makes up to five attempts one second apart. The exception filter is false on the
                // fifth attempt, so that failure escapes and fails the test.
                try
                {
                    using (var connection = new SqlConnection(@"Data Source=127.0.0.1\SQLEXPRESS;User ID=sa;Password=sa"))
                    {
                        connection.Open();
                        using (var command = new SqlCommand(script, connection))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                    // Leaves the constructor after the first successful run; without it the
                    // endless for loop would run the script again.
                    return;
                }
                catch (SqlException) when (attempt < 5)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        [Fact]
        public void CreatedAccountIsReadBackWithItsRolesFromTheFirstColumn()
        {
            // A fresh name on every run keeps this account apart from accounts left by earlier
            // runs or by other tests sharing the database.
            string name = "user-" + Guid.NewGuid().ToString("N");
            var account = new Model.UserAccount { Name = name, Description = "operator" };
            // Set before creation to check that a role slot not filled by the roles passed in does
            // not keep this value through the read.
            account.ExtendedParameters["UsersRole30"] = "stale";
            var roles = new Dictionary<string, Dictionary<Guid, UserAccountType>>
            {
                { "role-a", new Dictionary<Guid, UserAccountType>() },
                { "role-b", new Dictionary<Guid, UserAccountType>() },
            };

            UserAccount.CreateUserAccount(account, roles);
            Model.UserAccount read = UserAccount.Read(name);

            Assert.Equal("operator", read.Description);
            // Roles come back numbered from 01 in the order the dictionary yields them, and no
            // slot 00 is written.
            Assert.Equal("role-a", read.ExtendedParameters["UsersRole01"]);
            Assert.Equal("role-b", read.ExtendedParameters["UsersRole02"]);
            Assert.False(read.ExtendedParameters.ContainsKey("UsersRole00"));
            Assert.Equal(string.Empty, read.ExtendedParameters["UsersRole30"] ?? string.Empty);
            // An unknown name yields null rather than an exception.
            Assert.Null(UserAccount.Read("no-such-" + name));
        }

        [Fact]
        public void ReadWithoutNameIsRefused()
        {
            Assert.Throws<ArgumentNullException>(() => UserAccount.Read(string.Empty));
        }
    }
}
