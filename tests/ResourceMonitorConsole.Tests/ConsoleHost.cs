/*
 * Builds the fixture shared by the "console" collection: an Xvfb display when DISPLAY is unset, a
 * TCP remoting channel on a free loopback port, a TestService published as "Service" and a console
 * client whose manager is connected to it. FreePort and WaitFor serve the tests, and FormDriver
 * calls a form's private handlers while a timer answers each message box it shows. The
 * constructor's order matters: the display must exist before any window code runs, and the channel
 * and service must be registered before Connect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Windows.Forms;
using MireZa.Performance;
using Xunit;

namespace ResourceMonitorConsole.Tests
{
    /// <summary>
    /// xUnit creates one ConsoleHost for every class marked [Collection("console")] and disposes it
    /// after the last of them.
    /// </summary>
    [CollectionDefinition("console")]
    public class ConsoleCollection : ICollectionFixture<ConsoleHost>
    {
    }

    /// <summary>
    /// What the console's tests share: an X display for the windows, the service the console
    /// talks to (TestService, on its own remoting channel) and a console client connected to it.
    /// </summary>
    public class ConsoleHost : IDisposable
    {
        public readonly TestService Service;
        public readonly int ServicePort;
        public readonly ResourceMonitorClient Client;
        public readonly ManagementServerManager Manager;
        private readonly TcpChannel _Channel;

        public ConsoleHost()
        {
            StartDisplay();
            ServicePort = FreePort();
            // Full type filtering lets this channel accept the client's callback objects and
            // delegates, which the default level rejects.
            BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
            // Bound to loopback only; the name keeps this channel apart from the client's own
            // channel.
            IDictionary props = new Hashtable { { "port", ServicePort }, { "name", "service" }, { "bindTo", "127.0.0.1" } };
            _Channel = new TcpChannel(props, null, provider);
            ChannelServices.RegisterChannel(_Channel, false);

            Client = new ResourceMonitorClient();
            // The client listens on a second free port for the service's notices.
            Client.Init("127.0.0.1", FreePort(), "true");
            Service = new TestService();
            // Published before Connect so the manager finds the service at ServicePort.
            RemotingServices.Marshal(Service, "Service");
            Manager = Client.Set("admin", "secret", "127.0.0.1", ServicePort, RmConnect.Connect);
            Manager.Connect();
        }

        /// <summary>
        /// Makes the shared client the one the notices reach again (a window may have made its own).
        /// </summary>
        public void Restore()
        {
            ClientRegistry.Client = Client;
            RmGlobal.Client = Client;
        }

        public static int FreePort()
        {
            // Binding to port 0 lets the system pick an unused port, which is released again
            // before it is returned.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Waits, pumping the window messages, until the condition holds.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // A condition already true returns at once; the time limit is checked only between
            // polls, so a wait can run one 20 ms sleep and one message pump past it.
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        private static void StartDisplay()
        {
            // An existing display is used as it is.
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                return;
            // The first of displays 80 to 88 with neither a socket nor a lock file; First throws
            // if all nine are taken.
            int display = Enumerable.Range(80, 9).First(n => !File.Exists("/tmp/.X11-unix/X" + n) && !File.Exists("/tmp/.X" + n + "-lock"));
            // The display lives as long as this test process.
            string script = string.Format("Xvfb :{0} -nolisten tcp & x=$!; while kill -0 {1} 2>/dev/null; do sleep 1; done; kill $x", display, Process.GetCurrentProcess().Id);
            // The shell starts Xvfb in the background, checks every second with kill -0 whether
            // this process still lives, and kills Xvfb once it is gone.
            Process.Start(new ProcessStartInfo("sh", "-c \"" + script + "\"") { UseShellExecute = false });
            // Waits up to 50 × 100 ms = 5 s for the socket; DISPLAY is set even if it has not
            // appeared.
            for (int i = 0; i < 50 && !File.Exists("/tmp/.X11-unix/X" + display); i++)
                Thread.Sleep(100);
            // Later window code in this process reads the variable, and child processes inherit
            // it.
            Environment.SetEnvironmentVariable("DISPLAY", ":" + display);
        }

        public void Dispose()
        {
            // The client is ended before the service's channel is removed.
            Client.End();
            ChannelServices.UnregisterChannel(_Channel);
        }
    }

    /// <summary>
    /// Drives a window as a user would: raises a handler and answers each message box it shows,
    /// keeping the boxes' texts.
    /// </summary>
    internal static class FormDriver
    {
        public static T Get<T>(object form, string field)
        {
            // Reads a private instance field such as a dialog's control.
            return (T)form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        public static List<string> Click(Form form, string handler, DialogResult answer = DialogResult.OK)
        {
            List<string> texts = new List<string>();
            HashSet<Form> answered = new HashSet<Form>();
            // A Forms timer ticks on the UI thread only while messages are pumped, which the modal
            // message box's own loop does while the handler runs.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        // The set keeps a box that is still open at the next tick from being
                        // recorded and answered twice.
                        if (answered.Add(box))
                        {
                            texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                            // Setting DialogResult closes the modal box and hands answer back to
                            // the handler.
                            box.DialogResult = answer;
                        }
                    }
                };
                timer.Start();
                // Runs the handler with the form as sender; texts lists the boxes in the order
                // they appeared, and the timer is disposed once the handler returns.
                form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
            }
            return texts;
        }
    }
}
