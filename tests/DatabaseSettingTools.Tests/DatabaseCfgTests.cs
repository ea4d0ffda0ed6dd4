/*
 * Tests of frmDatabaseCfg, which keeps the resource monitor's database setting in a file beside
 * the program. The constructor deletes that file, and xUnit runs it again for every test, so each
 * test starts with no setting. FormDriver fills the form and runs a button handler, which returns
 * the texts of the message boxes it showed. The expected texts come from the program's own
 * resources, so they match in whatever language those resources hold.
 */
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using MireZa.Performance;
using Xunit;

namespace DatabaseSettingTools.Tests
{
    /// <summary>
    /// 014 DatabaseCfg: the resource monitor's database setting, in rm_database.xml beside the
    /// program. The connection tests need the SQL Server stand-in on 127.0.0.1 (SQL Browser on UDP 1434).
    /// </summary>
    [Collection("forms")]
    public class DatabaseCfgTests
    {
        /// <summary>
        /// The same resource manager and keys as the form, so each expected message is built the
        /// same way the form builds it.
        /// </summary>
        private static readonly ResourceManager Text = new ResourceManager("MireZa.Performance.Resource", typeof(frmDatabaseCfg).Assembly);
        /// <summary>
        /// A 120-character host and 129-character account or password names are used to cross the
        /// form's length checks.
        /// </summary>
        private static readonly string Long120 = new string('h', 120);
        private static readonly string Long129 = new string('a', 129);

        public DatabaseCfgTests()
        {
            // File.Delete does not throw when the file is missing, so the first test also starts
            // clean.
            File.Delete(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, DataBaseSettingFactory.FileName));
        }

        /// <summary>
        /// Each row holds the host, the instance, whether Windows authentication is used, the
        /// account, the password, the confirmation and the one expected message. The instance " "
        /// counts as empty. The 17-letter instance and the 120-character host with Windows
        /// authentication hit the length messages. The account checks apply only with SQL
        /// authentication.
        /// </summary>
        public static IEnumerable<object[]> RefusedInputs()
        {
            yield return new object[] { "", "RM", true, "", "", "", string.Format(Text.GetString("IDM_INFMNG_ERROR"), Text.GetString("IDM_HOSTNAME")) };
            yield return new object[] { "db1", " ", true, "", "", "", string.Format(Text.GetString("IDM_INFMNG_ERROR"), Text.GetString("IDM_INSTANCE_NAME")) };
            yield return new object[] { "db1", "ABCDEFGHIJKLMNOPQ", true, "", "", "", Text.GetString("IDM_INSTANCELENGTH_NG") };
            yield return new object[] { Long120, "INSTANCE", true, "", "", "", Text.GetString("IDM_WINDOWSlENGTH_NG") };
            yield return new object[] { "db1", "RM", false, "", "pw", "pw", string.Format(Text.GetString("IDM_INFMNG_ERROR"), Text.GetString("IDM_ACCOUNT_NAME")) };
            yield return new object[] { "db1", "RM", false, Long129, "pw", "pw", Text.GetString("IDM_ACCOUNTLENGTH_NG") };
            yield return new object[] { "db1", "RM", false, "sa", Long129, Long129, Text.GetString("IDM_PASSWORDLENGTH_NG") };
            yield return new object[] { "db1", "RM", false, "sa", "pw", "pw2", Text.GetString("IDM_INVALID_CONFIRM_PASSWORD") };
        }

        [Theory]
        [MemberData(nameof(RefusedInputs))]
        public void ConfirmRefusesBadInput(string host, string instance, bool windowsAuth, string account, string password, string confirm, string message)
        {
            using (frmDatabaseCfg form = new frmDatabaseCfg())
            {
                FormDriver.Fill(form, host, instance, windowsAuth, account, password, confirm);
                // Exactly one box is expected, so a second check or a connection attempt after the
                // refusal would fail the test.
                Assert.Equal(new[] { message }, FormDriver.Click(form, "btnConfirm_Click"));
            }
        }

        [Fact]
        public void ConfirmConnectsToTheServer()
        {
            FormDriver.CreateDatabase("rmpfm");
            using (frmDatabaseCfg form = new frmDatabaseCfg())
            {
                FormDriver.Fill(form, "127.0.0.1", "RM", false, "sa", "secret");
                // With the rmpfm database in place, the SQL login sa / secret reaches the server
                // and the form reports success.
                Assert.Equal(new[] { Text.GetString("IDM_DBCONNECT_OK") }, FormDriver.Click(form, "btnConfirm_Click"));
            }
        }

        [Fact]
        public void ConfirmFailsWhereNothingListens()
        {
            // Windows authentication needs no account, so the input passes and the connection is tried.
            using (frmDatabaseCfg form = new frmDatabaseCfg())
            {
                // "RM,1" asks for port 1 on the host, so the connection attempt fails.
                FormDriver.Fill(form, "127.0.0.1", "RM,1", true);
                Assert.Equal(new[] { Text.GetString("IDM_DBCONNECT_NG") }, FormDriver.Click(form, "btnConfirm_Click"));
            }
        }

        [Fact]
        public void ApplySavesTheSettingThatLoadShows()
        {
            FormDriver.CreateDatabase("rmpfm");
            using (frmDatabaseCfg form = new frmDatabaseCfg())
            {
                FormDriver.Fill(form, "localhost", "RM", false, "sa", "secret");
                // The Yes answer confirms the save, and the only text collected is the saved
                // message.
                Assert.Equal(new[] { Text.GetString("IDM_SAVE") }, FormDriver.Click(form, "btnApply_Click", DialogResult.Yes));
            }
            using (frmDatabaseCfg form = new frmDatabaseCfg())
            {
                // "localhost" was entered but "(local)" is shown, so the host is normalised on
                // save or load.
                Assert.Equal("(local)", FormDriver.Get<TextBox>(form, "txtHostName").Text);
                Assert.Equal("RM", FormDriver.Get<TextBox>(form, "txtInstanceName").Text);
                Assert.True(FormDriver.Get<RadioButton>(form, "rdSQLAuth").Checked);
                Assert.Equal("sa", FormDriver.Get<TextBox>(form, "txtAccountName").Text);
                Assert.Equal("secret", FormDriver.Get<TextBox>(form, "txtPassword").Text);
            }
            // The service and the data tool read the same setting.
            DataBaseSetting setting = new DataBaseSettingFactory().Load(null);
            // The resource format takes the server, instance and database in that order.
            // Formatting it this way shows that the saved file names the rmpfm database.
            Assert.Equal(@"server=(local)\RM;database=rmpfm;", string.Format(Text.GetString("IDM_CONNECTIONSTRING_COMMON"), setting.ServerName, setting.InstanceName, setting.DataBaseName));
            Assert.Contains("User ID=sa", setting.ConnectOptionString);
        }
    }
}
