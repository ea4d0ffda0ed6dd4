/*
 * Drives the console's dialogs without showing them. Each test builds a dialog on the shared
 * ConsoleHost, fills controls fetched by field name through FormDriver.Get, and runs a button
 * handler through FormDriver.Click, which returns the message-box texts raised, so an empty result
 * means the step passed. What a dialog hands to the service is read back from _Host.Service.Sent,
 * whose last entry is the newest.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MireZa.Performance;
using Xunit;

namespace ResourceMonitorConsole.Tests
{
    /// <summary>
    /// The console's dialogs as a user drives them: the group dialog, the indicator and script
    /// dialogs, the collect dialogs and the export dialog.
    /// </summary>
    [Collection("console")]
    public class WindowTests
    {
        private readonly ConsoleHost _Host;

        public WindowTests(ConsoleHost host)
        {
            _Host = host;
            // Runs before every test, because xUnit builds the class anew per test while the
            // ConsoleHost fixture is shared, so one test's changes must not reach the next.
            host.Restore();
        }

        [Fact]
        public void GroupDialogAddsTheGroup()
        {
            using (ServerGroupSetDlg dlg = new ServerGroupSetDlg(_Host.Manager))
            {
                // The padded name checks that the dialog trims spaces: the group goes out as
                // "batch".
                FormDriver.Get<TextBox>(dlg, "tbSvgName").Text = "  batch  ";
                FormDriver.Get<TextBox>(dlg, "tbMemo").Text = "nightly jobs";
                Assert.Empty(FormDriver.Click(dlg, "btnOK_Click"));
            }
            ServerGroupNode sent = (ServerGroupNode)_Host.Service.Sent.Last();
            Assert.Equal("batch", sent.Name);
            Assert.Equal("nightly jobs", sent.Memo);
            // The service's own accounts are used: the group carries none.
            Assert.Equal(AcquireConnectionSettingRule.None, sent.GetConnectionRule);
        }

        /// <summary>
        /// Two refusals: a name holding a backslash (the literal "a\\b" is three characters), and
        /// "x" repeated 257 times. Each expects exactly one message, the format string with that
        /// number filled with the group-name label.
        /// </summary>
        [Theory]
        [InlineData("a\\b", 1, 14)]
        [InlineData("x", 257, 23)]
        public void GroupDialogRefusesBadNames(string name, int repeat, int message)
        {
            // Counted before the dialog so the last assertion proves that a refused name sends
            // nothing to the service.
            int sent = _Host.Service.Sent.Count;
            using (ServerGroupSetDlg dlg = new ServerGroupSetDlg(_Host.Manager))
            {
                FormDriver.Get<TextBox>(dlg, "tbSvgName").Text = string.Concat(Enumerable.Repeat(name, repeat));
                string expected = string.Format(RmConsole.Str(message), RmConsole.ServerGroupName);
                Assert.Equal(new[] { expected }, FormDriver.Click(dlg, "btnOK_Click"));
                // DialogResult stays None, so the dialog would stay open for the user to correct
                // the name.
                Assert.Equal(DialogResult.None, dlg.DialogResult);
            }
            Assert.Equal(sent, _Host.Service.Sent.Count);
        }

        [Fact]
        public void ScriptIndicatorIsAddedAndSent()
        {
            using (PfmInfoSetDlg parent = new PfmInfoSetDlg(_Host.Manager))
            {
                // The child dialog works on the parent's private _PfmSetting object, so what it
                // adds shows in the parent's list and goes out only with the parent's OK.
                using (ScriptPfmSettingDlg dlg = new ScriptPfmSettingDlg(_Host.Manager, parent, FormDriver.Get<ClientPerformanceSetting>(parent, "_PfmSetting")))
                {
                    FormDriver.Get<TextBox>(dlg, "tbTitle").Text = "queue length";
                    // The first Add has a title but no command line and is refused with the
                    // empty-command message.
                    Assert.Equal(new[] { RmConsole.MsgNullExecutingStr }, FormDriver.Click(dlg, "btnAdd_Click"));
                    FormDriver.Get<TextBox>(dlg, "tbExecutingStr").Text = "/usr/local/bin/qlen";
                    Assert.Empty(FormDriver.Click(dlg, "btnAdd_Click"));
                    // The same title again is refused by the setting.
                    Assert.Equal(new[] { RmClient.ErrExistSamePfmTitle }, FormDriver.Click(dlg, "btnAdd_Click"));
                }
                ListView list = FormDriver.Get<ListView>(parent, "lvPfmInfo");
                Assert.Contains("queue length", list.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Empty(FormDriver.Click(parent, "btnOK_Click"));
            }
            ClientPerformanceSetting sent = (ClientPerformanceSetting)_Host.Service.Sent.Last();
            PerformanceInformation added = sent.Find("queue length");
            Assert.Equal("/usr/local/bin/qlen", ((CustomPerformanceInformation)added.Entities.Single()).CounterName);
            // Nothing changes on the console until the service's notice brings the setting back.
            Assert.Throws<ClientPerformanceSettingException>(() => _Host.Manager.PerformanceSetting.Find("queue length"));
        }

        [Fact]
        public void CollectTargetIsAddedAndSent()
        {
            Node server = _Host.Manager.Resources.Find(@"127.0.0.1\web\web01");
            using (CollectDataSetDlg parent = new CollectDataSetDlg(_Host.Manager, server))
            {
                using (CollectPfmDefinitionDlg dlg = new CollectPfmDefinitionDlg(_Host.Manager, server, parent, FormDriver.Get<ClientPerformanceCollectSetting>(parent, "_Setting")))
                {
                    // Clicking Add before any resource is chosen yields only the missing-resource
                    // message.
                    Assert.Equal(new[] { RmConsole.MsgNullResourceName }, FormDriver.Click(dlg, "btAddOk_Click"));
                    ComboBox resource = FormDriver.Get<ComboBox>(dlg, "coboxResource");
                    resource.SelectedItem = "Memory";
                    CheckedListBox indicators = FormDriver.Get<CheckedListBox>(dlg, "clbPfmInfo");
                    indicators.SetItemChecked(indicators.Items.IndexOf("Physical Memory Space Ratio (%)"), true);
                    // Span index 2 is the entry the later assertion reads back as five minutes.
                    FormDriver.Get<ComboBox>(dlg, "coboxGatherSpan").SelectedIndex = 2;
                    Assert.Empty(FormDriver.Click(dlg, "btAddOk_Click"));
                }
                ListView list = FormDriver.Get<ListView>(parent, "lvTargets");
                Assert.Equal("Physical Memory Space Ratio (%)", list.Items.Cast<ListViewItem>().Single().Text);
                Assert.Empty(FormDriver.Click(parent, "btnOK_Click"));
            }
            ClientPerformanceCollectSetting sent = (ClientPerformanceCollectSetting)_Host.Service.Sent.Last();
            PerformanceCollectTarget target = sent.CollectTargets.Single();
            Assert.Equal(11, target.NodeID);
            Assert.Equal(RmTargetNodeLevel.Server, target.NodeType);
            Assert.Equal(TimeSpan.FromMinutes(5), target.GatheringTimeSpan);
        }

        [Fact]
        public void ExportCreatesTheFileOfTheChosenType()
        {
            // A unique folder under the temp path keeps runs apart; finally deletes it with
            // everything in it.
            string folder = Path.Combine(Path.GetTempPath(), "rmconsole-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (FileExportDialog dlg = new FileExportDialog("events"))
                {
                    // Encoding index 2 is expected to become FileType.UTF8_TXT and to be
                    // remembered as 2 in the saved output setting.
                    FormDriver.Get<ComboBox>(dlg, "_cmbBoxEncoding").SelectedIndex = 2;
                    // The name has no extension, yet events.txt is checked below, so the extension
                    // comes from the chosen type.
                    FormDriver.Get<TextBox>(dlg, "_txtBoxFileName").Text = Path.Combine(folder, "events");
                    Assert.Empty(FormDriver.Click(dlg, "btn_OK_Click"));
                    Assert.Equal(FileType.UTF8_TXT, dlg.FileType);
                    // The dialog leaves its stream open; closing it releases the file before the
                    // check and the folder's deletion.
                    dlg.FileStream.Close();
                }
                Assert.True(File.Exists(Path.Combine(folder, "events.txt")));
                Assert.Equal(2, RmGlobal.RmGuiData.OutputSetting.FileType);

                // An existing file is overwritten only when the user says so.
                using (FileExportDialog dlg = new FileExportDialog("events"))
                {
                    FormDriver.Get<ComboBox>(dlg, "_cmbBoxEncoding").SelectedIndex = 1;
                    FormDriver.Get<TextBox>(dlg, "_txtBoxFileName").Text = Path.Combine(folder, "events.txt");
                    string question = string.Format(RmConsole.MsgFileNameExist, Path.Combine(folder, "events.txt"));
                    // The path now names the file made above, so the overwrite question appears;
                    // DialogResult.No is passed as the answer, and afterwards the dialog stays
                    // open with no stream.
                    Assert.Equal(new[] { question }, FormDriver.Click(dlg, "btn_OK_Click", DialogResult.No));
                    Assert.Equal(DialogResult.None, dlg.DialogResult);
                    Assert.Null(dlg.FileStream);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
