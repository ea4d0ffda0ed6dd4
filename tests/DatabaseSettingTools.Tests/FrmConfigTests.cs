/*
 * Tests of frmConfig, which keeps the configuration database's setting under a registry key in
 * HKLM. The static constructor points Mono's registry at a folder for this process before any key
 * is opened. Each instance constructor then writes the installed values again, so every test
 * starts from them. LoadedForm runs the load handler and asserts it shows nothing. The tests then
 * fill fields, run a button handler, compare the shown texts with the program's resources, and
 * read the registry back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using ZenvoNor.Tools;

namespace DatabaseSettingTools.Tests
{
    /// <summary>
    /// 010 frmConfig: the configuration database's setting in HKLM (Mono's registry, here in a
    /// folder of its own). The connection tests need the SQL Server stand-in on 127.0.0.1.
    /// </summary>
    [Collection("forms")]
    public class FrmConfigTests
    {
        private const string Key = @"SOFTWARE\CALTETIX\PVM\Information\SQLServer";
        private static readonly ResourceManager Text = new ResourceManager("ZenvoNor.Tools.Resource", typeof(frmConfig).Assembly);

        static FrmConfigTests()
        {
            // Set in the static constructor so it is in place before the first
            // Registry.LocalMachine access. The process id keeps parallel runs apart.
            string registry = Path.Combine(Path.GetTempPath(), "frmConfigTests-registry-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
        }

        public FrmConfigTests()
        {
            // The installed setting: SQL login sa, password stored encoded.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key))
            {
                key.SetValue("HostName", "127.0.0.1");
                key.SetValue("InstanceName", "PVMINF");
                key.SetValue("Account", "sa");
                key.SetValue("Password", ZenvoNor.Encoding.Encode("secret"));
                // 0 stands for SQL authentication, which the form shows as rdSQLAuth checked.
                key.SetValue("WindowsAuthentication", 0);
            }
        }

        private static frmConfig LoadedForm()
        {
            frmConfig form = new frmConfig();
            // The load handler is run like a button. No box may appear while the stored setting
            // loads.
            Assert.Empty(FormDriver.Click(form, "frmConfig_Load"));
            return form;
        }

        /// <summary>
        /// The checks differ from frmDatabaseCfg. A 120-character host and a 129-character password
        /// pass the input checks here and fail only on connecting, so they get IDM_DBCONNECT_NG. A
        /// host of " " counts as empty.
        /// </summary>
        public static IEnumerable<object[]> RefusedInputs()
        {
            yield return new object[] { " ", "PVMINF", true, "", "", "", string.Format(Text.GetString("IDM_INFMNG_ERROR"), Text.GetString("IDM_HOSTNAME")) };
            yield return new object[] { "db1", "", true, "", "", "", string.Format(Text.GetString("IDM_INFMNG_ERROR"), Text.GetString("IDM_INSTANCE_NAME")) };
            yield return new object[] { new string('h', 120), "PVMINF01", true, "", "", "", Text.GetString("IDM_DBCONNECT_NG") };
            yield return new object[] { "db1", "PVMINF", false, "", "pw", "pw", string.Format(Text.GetString("IDM_INFMNG_ERROR"), Text.GetString("IDM_ACCOUNT_NAME")) };
            yield return new object[] { "db1", "PVMINF", false, "sa", "pw", "pw2", Text.GetString("IDM_INVALID_CONFIRM_PASSWORD") };
            yield return new object[] { "db1", "PVMINF", false, "sa", new string('p', 129), new string('p', 129), Text.GetString("IDM_DBCONNECT_NG") };
        }

        [Theory]
        [MemberData(nameof(RefusedInputs))]
        public void ConfirmRefusesBadInput(string host, string instance, bool windowsAuth, string account, string password, string confirm, string message)
        {
            using (frmConfig form = LoadedForm())
            {
                FormDriver.Fill(form, host, instance, windowsAuth, account, password, confirm);
                Assert.Equal(new[] { message }, FormDriver.Click(form, "btnConfirm_Click"));
            }
        }

        [Fact]
        public void ConfirmConnectsWithTheStoredSetting()
        {
            FormDriver.CreateDatabase("pvminf");
            using (frmConfig form = LoadedForm())
            {
                Assert.Equal(new[] { Text.GetString("IDM_DBCONNECT_OK") }, FormDriver.Click(form, "btnConfirm_Click"));
            }
        }

        [Fact]
        public void ConfirmFailsWhereNothingListens()
        {
            using (frmConfig form = LoadedForm())
            {
                // Only the instance changes, to port 1, where the connection fails.
                FormDriver.Get<TextBox>(form, "txtInstanceName").Text = "PVMINF,1";
                Assert.Equal(new[] { Text.GetString("IDM_DBCONNECT_NG") }, FormDriver.Click(form, "btnConfirm_Click"));
            }
        }

        [Fact]
        public void ApplySavesTheSettingThatLoadShows()
        {
            FormDriver.CreateDatabase("pvminf");
            using (frmConfig form = LoadedForm())
            {
                Assert.Equal("(local)", FormDriver.Get<TextBox>(form, "txtHostName").Text);
                Assert.Equal("secret", FormDriver.Get<TextBox>(form, "txtPassword").Text);
                FormDriver.Fill(form, "localhost", "PVMINF", false, "sa", "new secret");
                Assert.Equal(new[] { Text.GetString("IDM_SAVE") }, FormDriver.Click(form, "btnApply_Click", DialogResult.Yes));
            }
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Key))
            {
                Assert.Equal("(local)", key.GetValue("HostName"));
                // Saving with SQL authentication writes 0 again.
                Assert.Equal(0, key.GetValue("WindowsAuthentication"));
                // Stored encoded, shown decoded.
                Assert.Equal(ZenvoNor.Encoding.Encode("new secret"), key.GetValue("Password"));
                Assert.NotEqual("new secret", key.GetValue("Password"));
            }
            using (frmConfig form = LoadedForm())
            {
                // Re-loading shows the new password, so the encoded value round-trips through the
                // registry.
                Assert.Equal("new secret", FormDriver.Get<TextBox>(form, "txtPassword").Text);
                Assert.True(FormDriver.Get<RadioButton>(form, "rdSQLAuth").Checked);
            }
        }
    }
}
