/*
 * Fills the console's settings dialogs as a user would. Each dialog gets the shared client
 * manager, and some also get a node found by its path. Fields are set through FormDriver and the
 * OK or action handlers are clicked. Invalid input must produce exactly one message. The last
 * object the test service recorded in Sent is then read back to check what the dialog sent.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MireZa.Performance;
using Xunit;

namespace ResourceMonitorConsole.Tests
{
    /// <summary>
    /// The server, threshold and service settings dialogs the main window's menus open, as a user
    /// fills them.
    /// </summary>
    [Collection("console")]
    public class ScreenTests
    {
        private readonly ConsoleHost _Host;

        public ScreenTests(ConsoleHost host)
        {
            _Host = host;
            host.Restore();
        }

        [Fact]
        public void ServerDialogAddsAServerWithItsOwnAccount()
        {
            // The group is found by its path: management server address, then group name.
            ServerGroupNode group = (ServerGroupNode)_Host.Manager.Resources.Find(@"127.0.0.1\web");
            using (ServerSetDlg dlg = new ServerSetDlg(_Host.Manager, group))
            {
                FormDriver.Get<TextBox>(dlg, "tbName").Text = "db01";
                FormDriver.Get<TextBox>(dlg, "tbIPAddress").Text = "127.0.0.1";
                FormDriver.Get<ComboBox>(dlg, "cbOS").SelectedItem = "Linux";
                FormDriver.Get<TextBox>(dlg, "tbWeight").Text = "heavy";
                // A non-numeric weight gives exactly one message, naming the weight field.
                Assert.Equal(new[] { string.Format(RmConsole.MsgIllegalNumber, RmConsole.Weight) }, FormDriver.Click(dlg, "btnOK_Click"));
                FormDriver.Get<TextBox>(dlg, "tbWeight").Text = "2";
                // With its own account ticked, the server is sent with the rule
                // AvailableExSetting. Its SSH user and password arrive encoded in the Linux
                // account.
                FormDriver.Get<CheckBox>(dlg, "chkOwnAccount").Checked = true;
                FormDriver.Get<TextBox>(dlg, "tbSshUser").Text = "rmlinux";
                FormDriver.Get<TextBox>(dlg, "tbSshPassword").Text = "secret";
                Assert.Empty(FormDriver.Click(dlg, "btnOK_Click"));
            }
            ServerNode sent = (ServerNode)_Host.Service.Sent.Last();
            Assert.Equal("db01", sent.Name);
            Assert.Equal(OSType.Linux, sent.OSType);
            Assert.Equal(2f, sent.Weight);
            // SucceedFlag comes out true, though the dialog never set it.
            Assert.True(sent.SucceedFlag);
            Assert.Equal(AcquireConnectionSettingRule.AvailableExSetting, sent.GetConnectionRule);
            Assert.Equal("rmlinux", Cryptography.DecodeCryptoString(sent.ConnectionSettingInformation.LinuxAccount.CryptUserName));
            Assert.Equal("secret", Cryptography.DecodeCryptoString(sent.ConnectionSettingInformation.LinuxAccount.CryptPassword));
        }

        [Fact]
        public void ThresholdDialogWatchesTheNodeWithANewMethod()
        {
            Node server = _Host.Manager.Resources.Find(@"127.0.0.1\web\web01");
            using (ThresholdSetDlg dlg = new ThresholdSetDlg(_Host.Manager, server))
            {
                FormDriver.Get<TextBox>(dlg, "tbMethodName").Text = "memory high";
                // A method with no threshold ticked is refused with MsgNoThreshold.
                Assert.Equal(new[] { RmConsole.MsgNoThreshold }, FormDriver.Click(dlg, "btnAddMethod_Click"));
                // Only the first threshold row is ticked and given 80. The other values checked
                // below come from that row as the dialog sets it.
                FormDriver.Get<CheckBox[]>(dlg, "chkThresholds")[0].Checked = true;
                FormDriver.Get<TextBox[]>(dlg, "tbThresholds")[0].Text = "80";
                Assert.Empty(FormDriver.Click(dlg, "btnAddMethod_Click"));
                // The dialog is shown before a method is selected and watched.
                dlg.Show();
                FormDriver.Get<ListView>(dlg, "lvMethods").Items[0].Selected = true;
                Assert.Empty(FormDriver.Click(dlg, "btnWatch_Click"));
                // Watching puts the selected method into the target list under its name.
                Assert.Equal("memory high", FormDriver.Get<ListView>(dlg, "lvTargets").Items.Cast<ListViewItem>().Single().Text);
                Assert.Empty(FormDriver.Click(dlg, "btnOK_Click"));
            }
            ClientThresholdSetting sent = (ClientThresholdSetting)_Host.Service.Sent.Last();
            ThresholdMethod method = sent.GetMethod("memory high");
            // The method gets the only indicator the test service's setting holds.
            Assert.Equal("Physical Memory Space Ratio (%)", method.PerformanceInformation.Title);
            Threshold threshold = method.Thresholds.Single();
            Assert.Equal(CheckDirection.Upper, threshold.CheckDir);
            Assert.Equal(ErrorLevel.Error, threshold.ErrorLevel);
            Assert.Equal(80f, threshold.Value);
            Assert.True(threshold.MessageShowFlag);
            ThresholdTarget target = sent.ClientThresholdTargets.Cast<ThresholdTarget>().Single();
            // 11 is the ID of the server web01 in the test service's tree, so the target is the
            // node the dialog was opened on.
            Assert.Equal(11, target.NodeID);
            Assert.Equal(TargetNodeType.Server, target.NodeType);
        }

        [Fact]
        public void ServiceSettingsDialogSendsTheManagementServerAndKeepsAnUntypedPassword()
        {
            using (ServiceConfigDlg dlg = new ServiceConfigDlg(_Host.Manager))
            {
                // The SSH user is decoded from the encrypted Linux user name the service's
                // configuration holds.
                Assert.Equal("root", FormDriver.Get<TextBox>(dlg, "tbSshUser").Text);
                FormDriver.Get<TextBox>(dlg, "tbPvmServer").Text = "127.0.0.1";
                FormDriver.Get<TextBox>(dlg, "tbPort").Text = "70000";
                // 70000 is past 65535, the last TCP port, so it is refused with one message naming
                // the port field.
                Assert.Equal(new[] { string.Format(RmConsole.MsgIllegalNumber, RmConsole.Port) }, FormDriver.Click(dlg, "btnOK_Click"));
                FormDriver.Get<TextBox>(dlg, "tbPort").Text = "26200";
                Assert.Empty(FormDriver.Click(dlg, "btnOK_Click"));
            }
            ServiceConfiguration sent = (ServiceConfiguration)_Host.Service.Sent.Last();
            Assert.Equal("127.0.0.1", sent.SystemProvisioningServerName);
            Assert.Equal("root", Cryptography.DecodeCryptoString(sent.ConnectionSettingInformation.LinuxAccount.CryptUserName));
            // No password was typed, so the password is sent as null rather than encoded.
            Assert.Null(sent.ConnectionSettingInformation.LinuxAccount.CryptPassword);
        }

        [Fact]
        public void CollectDialogSendsAServerThatKeepsItsOwnTargetsAsChanged()
        {
            Node server = _Host.Manager.Resources.Find(@"127.0.0.1\web\web01");
            using (CollectDataSetDlg dlg = new CollectDataSetDlg(_Host.Manager, server))
            {
                CheckBox succeed = FormDriver.Get<CheckBox>(dlg, "chkSucceed");
                // The box starts ticked from the server's SucceedFlag.
                Assert.True(succeed.Checked);
                succeed.Checked = false;
                Assert.Empty(FormDriver.Click(dlg, "btnOK_Click"));
            }
            ClientPerformanceCollectSetting sent = (ClientPerformanceCollectSetting)_Host.Service.Sent.Last();
            // Only the server the dialog was opened on is listed as changed, and it carries the
            // cleared flag.
            ServerNode changed = (ServerNode)sent.ChangedNodes.Single();
            Assert.Equal(11, changed.ID);
            Assert.False(changed.SucceedFlag);
        }
    }
}
