/*
 * A command-line example of the VNC client. It builds a channel factory from the endpoint and
 * password and starts a VncClient. Once setup completes, it sets a 32-bit RGB pixel format, sends
 * the format, the supported encodings and a first update request, and draws updates into a GDI
 * surface. The main thread waits up to 15 seconds for the first drawn update or an error. It then
 * sends a click and a Return key, asks for another update, waits half a second and saves the
 * surface as a PNG. The event handlers and the main thread share the surface, the error and the
 * event.
 */
using System;
using System.Drawing.Imaging;
using System.Threading;
using ZenvoNor.Net.Rfb;
using ZenvoNor.Net.Vnc;
using ZenvoNor.Net.Vnc.Commands;
using ZenvoNor.Net.Vnc.Surfaces;

namespace VncExample
{
    /// <summary>
    /// VncExample host:display|host::port password [out.png]: connects and authenticates, sets
    /// the pixel format and encodings, draws the screen, sends a key and a pointer event and saves
    /// the screen as a PNG.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: VncExample host:display|host::port password [out.png]");
                // Exit codes: 2 for bad usage, 1 when no screen arrives or an error occurs, 0 on
                // success.
                return 2;
            }
            var output = args.Length > 2 ? args[2] : "screen.png";
            var factory = VncChannelFactory.CreateVncChannelFactory(VncEndPoint.Parse(args[0]), args[1]);
            // The surface is null until InitCompleted creates it; the update handler and the save
            // both lock on it.
            GdiBitmapSurface surface = null;
            Exception error = null;
            var drawn = new ManualResetEvent(false);

            using (var vnc = new VncClient(factory) { ConnectTimeout = 5000 })
            {
                vnc.InitCompleted += sender =>
                {
                    var desktop = vnc.ServerDesktop;
                    Console.WriteLine("Connected to \"{0}\", {1}x{2}, {3}", desktop.Name, desktop.Width, desktop.Height, desktop.PixelFormat);
                    // The format is changed before the surface is built and before
                    // VncSetPixelFormat is sent, so the local bitmap and the server use the same
                    // layout.
                    desktop.PixelFormat.Format = RfbPixelFormats.Rgb32;
                    surface = new GdiBitmapSurface(desktop);
                    vnc.PostVncRequest(new VncSetPixelFormat(desktop.PixelFormat));
                    vnc.PostVncRequest(new VncSetEncodings(vnc.SupportedEncodings));
                    vnc.PostVncRequest(new VncFramebufferUpdateRequest(false));
                };
                vnc.FramebufferUpdated += (sender, e) =>
                {
                    // The lock keeps the main thread from saving the bitmap while an update is
                    // being drawn into it.
                    lock (surface)
                        surface.Draw(e.Framebuffers);
                    Console.WriteLine("Drew {0} rectangle(s)", e.Framebuffers.Length);
                    // The event is set on every update, but only the first one ends the wait.
                    drawn.Set();
                };
                // The error is stored before the event is set, so the main thread sees it once
                // WaitOne returns.
                vnc.VncClientExceptionOccured += (sender, e) => { error = e.exception; drawn.Set(); };
                vnc.Start();

                // The example fails on a timeout and also when an error has been recorded, even if
                // a screen was drawn first.
                if (!drawn.WaitOne(15000) || error != null)
                {
                    Console.Error.WriteLine("Failed: {0}", error == null ? "no screen update" : error.ToString());
                    return 1;
                }
                // A click in the middle of the screen and a Return key press.
                var x = vnc.ServerDesktop.Width / 2;
                var y = vnc.ServerDesktop.Height / 2;
                // A press and then a release at the same point make one click.
                vnc.PostVncRequest(new VncPointerEvent(x, y, true));
                vnc.PostVncRequest(new VncPointerEvent(x, y, false));
                vnc.PostVncRequest(new VncKeyEvent(X11KeyCode.XK_Return, true, false));
                vnc.PostVncRequest(new VncKeyEvent(X11KeyCode.XK_Return, false, false));
                vnc.PostVncRequest(new VncFramebufferUpdateRequest(true));
                // A fixed 500 ms pause, with no wait on the event: an update that arrives later is
                // not in the saved image.
                Thread.Sleep(500);

                lock (surface)
                    surface.Screen.Save(output, ImageFormat.Png);
                Console.WriteLine("Saved {0}", output);
            }
            return 0;
        }
    }
}
