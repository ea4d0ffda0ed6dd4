/*
 * Starts a private X display and a VNC server on it for tests that need a real VNC endpoint, and
 * stops both on dispose. The constructor picks a free loopback port, launches Xvfb, waits, starts
 * x11vnc on that port, then polls until a TCP connection succeeds, so Port can be used once
 * construction returns.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ZenvoNor.Net.Vnc.Tests
{
    /// <summary>
    /// Xvfb and x11vnc (Debian packages) on loopback, with password "secret", for the tests that
    /// need a real VNC server.
    /// </summary>
    public sealed class X11VncServer : IDisposable
    {
        public const string Password = "secret";
        public int Port { get; private set; }
        readonly Process xvfb;
        readonly Process x11vnc;

        public X11VncServer()
        {
            // The display number is 40 plus the process id modulo 50, so it lies in :40 to :89;
            // for process id 1234 it is :74.
            var display = ":" + (40 + Process.GetCurrentProcess().Id % 50);
            // Binding to port 0 lets the OS pick a free port, which is read and released so x11vnc
            // can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            xvfb = Start("Xvfb", display + " -screen 0 640x480x24 -nolisten tcp");
            Thread.Sleep(1000);
            x11vnc = Start("x11vnc", "-display " + display + " -rfbport " + Port + " -localhost -passwd " + Password + " -forever -shared -quiet");
            // Tries up to 100 times at 100 ms intervals, about ten seconds in all; each probe
            // connection is closed at once.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("x11vnc did not start on port " + Port);
        }

        static Process Start(string file, string args)
        {
            return Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
        }

        public void Dispose()
        {
            // Stops x11vnc before the display it serves; a process that cannot be queried or
            // killed is skipped.
            foreach (var p in new[] { x11vnc, xvfb })
            {
                try { if (!p.HasExited) p.Kill(); } catch (InvalidOperationException) { }
            }
        }
    }
}
