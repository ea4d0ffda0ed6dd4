/*
 * Drives the main window from start to close. A settings file is written where the window reads
 * it. The test then types a password, connects, waits for the resource tree, pushes an event back
 * through the console's notice object, and closes. Along the way it checks which calls the test
 * service recorded.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MireZa.Performance;
using Xunit;

namespace ResourceMonitorConsole.Tests
{
    /// <summary>
    /// The main window: it connects to the service named in its settings, shows the resource tree
    /// and the events the service sends, and leaves the service when it closes.
    /// </summary>
    [Collection("console")]
    public class MainWndTests
    {
        private readonly ConsoleHost _Host;

        public MainWndTests(ConsoleHost host)
        {
            _Host = host;
        }

        [Fact]
        public void WindowConnectsAndShowsTreeAndEvents()
        {
            // The settings file goes into the application's startup folder. It names the test
            // service's port and a free port from ConsoleHost.
            string settings = Path.Combine(Application.StartupPath, RmGuiData.FileName);
            new RmGuiData { ServerName = "127.0.0.1", ServerPort = _Host.ServicePort, UserName = "operator", GuiPort = ConsoleHost.FreePort() }.Save(settings);
            try
            {
                using (MainWnd wnd = new MainWnd())
                {
                    wnd.Show();
                    // The port box shows the saved port, which proves the window read the file
                    // that was just written.
                    Assert.Equal(_Host.ServicePort.ToString(), FormDriver.Get<TextBox>(wnd, "tbPort").Text);
                    FormDriver.Get<TextBox>(wnd, "tbPassword").Text = "pw";
                    // Click returns the messages the handler showed, so an empty result means the
                    // connect went through without one.
                    Assert.Empty(FormDriver.Click(wnd, "btnConnect_Click"));
                    TreeView tree = FormDriver.Get<TreeView>(wnd, "tvResources");
                    // The tree fills after the connect returns, so WaitFor polls for it instead of
                    // checking once.
                    Assert.True(ConsoleHost.WaitFor(() => tree.Nodes.Count == 1));
                    Assert.Contains("Logon operator pw 127.0.0.1", _Host.Service.Calls);
                    // The tree's single root holds the group, and the group holds the server, as
                    // built in TestService's constructor.
                    TreeNode group = tree.Nodes[0].Nodes.Cast<TreeNode>().Single();
                    Assert.Equal("web", group.Text);
                    Assert.Equal("web01", group.Nodes[0].Text);
                    Assert.Empty(FormDriver.Click(wnd, "menuReflectPvm_Click"));
                    Assert.Contains("ReflectPvmResources", _Host.Service.Calls);

                    string uri = ClientRegistry.Client.Uri;
                    // The event is sent through remoting to the notice object at the URI the
                    // client registered, the same path the service's own events take.
                    _Host.Service.Notice(uri).NotifyEventOccur("127.0.0.1", new EventMessage(9, true, EventMessage.TypeWarning, "svc", "disk almost full", RmEventDisplayLevel.Level1, RmEventCategory.System));
                    ListView events = FormDriver.Get<ListView>(wnd, "lvEvents");
                    Assert.True(ConsoleHost.WaitFor(() => events.Items.Count == 1));
                    // Sub-item 5 holds the event's message and sub-item 1 the server it came from.
                    Assert.Equal("disk almost full", events.Items[0].SubItems[5].Text);
                    Assert.Equal("127.0.0.1", events.Items[0].SubItems[1].Text);

                    wnd.Close();
                    // Closing logs out and unregisters the notice URI. Both are checked right
                    // after Close returns.
                    Assert.Contains("Logout operator", _Host.Service.Calls);
                    Assert.DoesNotContain(uri, _Host.Service.NoticeUris);
                }
            }
            finally
            {
                // Deleting the file and restoring the host keeps later tests from finding these
                // settings or this connection.
                File.Delete(settings);
                _Host.Restore();
            }
        }
    }
}
