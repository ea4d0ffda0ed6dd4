/*
 * Runs the real console classes against the service started by the shared ServiceDatabase fixture,
 * as a user would. Dialog fields are set by reflection, button handlers are invoked through Click,
 * and WaitFor pumps the message loop while polling until a change comes back from the service.
 * Each test builds its own client and ManagementServerManager on a free local port and tears them
 * down in finally, so the fixture's service stays up for the next test. Group names differ per
 * test because the whole collection shares one database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using MireZa.Performance;
using Xunit;

namespace ResourceMonitorService.Tests
{
    /// <summary>
    /// The console's dialogs against the service itself, as a user fills them: a group and its
    /// server with its own account, a collect target and a threshold on it, the gathered values
    /// in a graph and the threshold's event on the console, and the service's management server.
    /// </summary>
    [Collection("service")]
    public class ConsoleJobTests
    {
        private readonly ServiceDatabase Db;

        public ConsoleJobTests(ServiceDatabase db)
        {
            Db = db;
        }

        /// <summary>
        /// Invokes the private handler with the form as sender, as a click would, and returns the
        /// text of every message box shown meanwhile, in order. A message box is modal, so the
        /// handler does not return while one is open. The Windows Forms timer still ticks inside
        /// the box's own message loop every 50 ms, reads the private msgbox_text of each open
        /// MessageBoxForm and closes it with OK. An empty list therefore means the step raised no
        /// message.
        /// </summary>
        private static List<string> Click(Form form, string handler)
        {
            List<string> texts = new List<string>();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList copies the open forms first, because setting DialogResult closes a
                    // box and changes Application.OpenForms during the loop.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                        box.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
            }
            return texts;
        }

        /// <summary>
        /// Reads a private instance field by name; a wrong name leaves GetField null and fails with
        /// NullReferenceException.
        /// </summary>
        private static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>
        /// Calls find until it gives a non-null result or the seconds run out, then returns null.
        /// DoEvents runs first on each pass so queued UI work is processed on this thread. An
        /// exception from find counts as not found yet and is tried again. With 20 seconds and a
        /// 200 ms sleep that is about a hundred tries.
        /// </summary>
        private static T WaitFor<T>(Func<T> find, int seconds) where T : class
        {
            DateTime until = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                Application.DoEvents();
                try
                {
                    T found = find();
                    if (found != null)
                        return found;
                }
                catch (Exception)
                {
                }
                if (DateTime.UtcNow > until)
                    return null;
                System.Threading.Thread.Sleep(200);
            }
        }

        [Fact]
        public void ALogoutFromTheMainWindowReleasesTheOpenGraphsSessions()
        {
            // The group is added straight through remoting so the main window finds it once
            // connected.
            Db.Remote().GetResources().AddServerGroup(new ServerGroupNode { Name = "graphed" }, false);
            // Port 0 lets the system pick a free port; it is read and released so the console can
            // take it as its GUI port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int guiPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The settings file is written where the application starts from before MainWnd is
            // built, and deleted in finally so later runs start without it.
            string settings = System.IO.Path.Combine(Application.StartupPath, RmGuiData.FileName);
            new RmGuiData { ServerName = "127.0.0.1", ServerPort = Db.Port, UserName = "admin", GuiPort = guiPort }.Save(settings);
            try
            {
                using (MainWnd main = new MainWnd())
                {
                    main.Show();
                    Get<TextBox>(main, "tbPassword").Text = "secret";
                    Assert.Empty(Click(main, "btnConnect_Click"));
                    Assert.NotNull(WaitFor(() => RmGlobal.Client.Find("127.0.0.1").Resources.Find(@"127.0.0.1\graphed"), 20));
                    GraphWnd graph = new GraphWnd(@"127.0.0.1\graphed");
                    graph.Show(main);
                    using (GraphSetupDlg2 dlg = new GraphSetupDlg2(graph.Setting, @"127.0.0.1\graphed"))
                    {
                        dlg.Show();
                        CheckedListBox indicators = Get<CheckedListBox>(dlg, "chkListBox_pfmInfo");
                        indicators.SetItemChecked(indicators.Items.IndexOf("Physical Memory Space Ratio (%)"), true);
                        Assert.Empty(Click(dlg, "btOK_Click"));
                        // Applying the chosen indicator gives the graph its session with the
                        // service, the one asserted non-null below.
                        graph.ApplySetting(dlg.GraphData);
                    }
                    ClientPerformanceStateManager session = (ClientPerformanceStateManager)graph.GraphManager.ClientPerformanceStateManagers[0];
                    Assert.NotNull(session.PerformanceStateManager);

                    // Disconnecting from the main window must end that session too:
                    // PerformanceStateManager is then null even though the graph window is still
                    // open.
                    Assert.Empty(Click(main, "btnDisconnect_Click"));

                    Assert.Null(session.PerformanceStateManager);
                    main.Close();
                }
            }
            finally
            {
                System.IO.File.Delete(settings);
            }
        }

        [Fact]
        public void FromTheConsoleAUserWatchesAServerItAdds()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int guiPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ResourceMonitorClient console = new ResourceMonitorClient();
            console.Init("127.0.0.1", guiPort, "true");
            RmGlobal.Client = console;
            List<EventMessage> events = new List<EventMessage>();
            // Events arrive on another thread, so the list is locked both here and where the test
            // reads it.
            console.EventOccurred += e => { lock (events) events.Add(e); };
            ManagementServerManager manager = console.Set("admin", "secret", "127.0.0.1", Db.Port, RmConnect.Connect);
            manager.Connect();
            try
            {
                using (ServerGroupSetDlg dlg = new ServerGroupSetDlg(manager))
                {
                    Get<TextBox>(dlg, "tbSvgName").Text = "watched";
                    Assert.Empty(Click(dlg, "btnOK_Click"));
                }
                // A dialog's OK only sends the change; the group is used once it comes back in the
                // manager's resources, within 20 seconds.
                ServerGroupNode group = WaitFor(() => (ServerGroupNode)manager.Resources.Find(@"127.0.0.1\watched"), 20);
                using (ServerSetDlg dlg = new ServerSetDlg(manager, group))
                {
                    Get<TextBox>(dlg, "tbName").Text = "self";
                    Get<TextBox>(dlg, "tbIPAddress").Text = "127.0.0.1";
                    // With chkOwnAccount checked, the server carries its own account rather than
                    // relying on the group's or the service's.
                    Get<CheckBox>(dlg, "chkOwnAccount").Checked = true;
                    Get<TextBox>(dlg, "tbSshUser").Text = "rmlinux";
                    Get<TextBox>(dlg, "tbSshPassword").Text = "rmlinux";
                    Assert.Empty(Click(dlg, "btnOK_Click"));
                }
                Node server = WaitFor(() => manager.Resources.Find(@"127.0.0.1\watched\self"), 20);

                // Its own collect target, every minute, and a threshold it is always over.
                using (CollectDataSetDlg parent = new CollectDataSetDlg(manager, server))
                {
                    using (CollectPfmDefinitionDlg dlg = new CollectPfmDefinitionDlg(manager, server, parent, Get<ClientPerformanceCollectSetting>(parent, "_Setting")))
                    {
                        Get<ComboBox>(dlg, "coboxResource").SelectedItem = "Memory";
                        CheckedListBox indicators = Get<CheckedListBox>(dlg, "clbPfmInfo");
                        indicators.SetItemChecked(indicators.Items.IndexOf("Physical Memory Space Ratio (%)"), true);
                        Assert.Empty(Click(dlg, "btAddOk_Click"));
                    }
                    // chkSucceed is left unchecked, the dialog's side of the SucceedFlag that
                    // groupSettings sets in the service job tests, so the server's own target
                    // applies.
                    Get<CheckBox>(parent, "chkSucceed").Checked = false;
                    Assert.Empty(Click(parent, "btnOK_Click"));
                }
                using (ThresholdSetDlg dlg = new ThresholdSetDlg(manager, server))
                {
                    dlg.Show();
                    Get<TextBox>(dlg, "tbMethodName").Text = "memory used";
                    Get<ComboBox>(dlg, "cbIndicator").SelectedItem = "Physical Memory Space Ratio (%)";
                    // Only the first threshold row is enabled, and 0.001 lies below any ratio the
                    // assertions here accept as a reading.
                    Get<CheckBox[]>(dlg, "chkThresholds")[0].Checked = true;
                    Get<TextBox[]>(dlg, "tbThresholds")[0].Text = "0.001";
                    Assert.Empty(Click(dlg, "btnAddMethod_Click"));
                    // btnWatch_Click acts on the selected row, so the new method's row is selected
                    // first.
                    Get<ListView>(dlg, "lvMethods").Items.Cast<ListViewItem>().Single(i => i.Text == "memory used").Selected = true;
                    Assert.Empty(Click(dlg, "btnWatch_Click"));
                    Assert.Empty(Click(dlg, "btnOK_Click"));
                }

                // The threshold's event reaches the console once the value is gathered.
                EventMessage over = WaitFor(() => { lock (events) return events.FirstOrDefault(e => e.Category == RmEventCategory.Threshold); }, 240);
                // 240 seconds leaves room for several one-minute gathering rounds before the first
                // value is checked.
                Assert.NotNull(over);

                string path = manager.Resources.GetPath(server);
                using (GraphWnd wnd = new GraphWnd(path))
                {
                    using (GraphSetupDlg2 dlg = new GraphSetupDlg2(wnd.Setting, path))
                    {
                        dlg.Show();
                        CheckedListBox indicators = Get<CheckedListBox>(dlg, "chkListBox_pfmInfo");
                        indicators.SetItemChecked(indicators.Items.IndexOf("Physical Memory Space Ratio (%)"), true);
                        // History mode with no start time asks for the stored values, so the graph
                        // holds what was gathered above.
                        Get<RadioButton>(dlg, "radioHistory").Checked = true;
                        Get<CheckBox>(dlg, "chkDontUseStartTime").Checked = true;
                        Assert.Empty(Click(dlg, "btOK_Click"));
                        wnd.ApplySetting(dlg.GraphData);
                    }
                    ClientGraphData data = (ClientGraphData)wnd.GraphManager.GraphDatas[0];
                    Assert.NotEmpty(data.DataArray);
                    // The ratio is a percentage, so once anything was gathered its maximum lies
                    // between 0.01 and 100.
                    Assert.InRange(data.Maximum, 0.01f, 100f);
                }

                using (ServiceConfigDlg dlg = new ServiceConfigDlg(manager))
                {
                    // tbPvmServer is the field read back below as SystemProvisioningServerName.
                    Get<TextBox>(dlg, "tbPvmServer").Text = "127.0.0.1";
                    Assert.Empty(Click(dlg, "btnOK_Click"));
                }
                Assert.Equal("127.0.0.1", Db.Remote().ServiceConfiguration.SystemProvisioningServerName);
            }
            finally
            {
                // Cleared in finally because the database outlives this test; the manager
                // disconnects before the client ends.
                ServiceConfiguration config = Db.Remote().ServiceConfiguration;
                config.SystemProvisioningServerName = "";
                Db.Remote().SetServiceConfiguration(config);
                manager.Disconnect();
                console.End();
            }
        }
    }
}
