/*
 * Drives VncClient against a server fixture and against FakeRfbServer scripts, so each test can
 * check both what the client sends and how it handles what it receives. Session wires the client's
 * events to wait handles for init, a drawn update or a reported exception, whichever comes first.
 * Protocol tests let the server script write the handshake and then raw messages, and wait for the
 * client. Afterwards they compare captured bytes, pixels of the drawn surface or the type of
 * exception the client reported.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;
using ZenvoNor.Net.Rfb;
using ZenvoNor.Net.Vnc.Commands;
using ZenvoNor.Net.Vnc.Surfaces;
using static ZenvoNor.Net.Vnc.Tests.FakeRfbServer;

namespace ZenvoNor.Net.Vnc.Tests
{
    /// <summary>
    /// Runs a client to its first event of interest and keeps what it reported.
    /// </summary>
    sealed class Session : IDisposable
    {
        public VncClient Vnc { get; private set; }
        public Exception Error { get; private set; }
        public GdiBitmapSurface Surface { get; private set; }
        public bool DesktopSizeChanged { get; private set; }
        readonly ManualResetEvent initDone = new ManualResetEvent(false);
        readonly ManualResetEvent drawn = new ManualResetEvent(false);
        readonly ManualResetEvent failed = new ManualResetEvent(false);

        /// <summary>
        /// Handlers fire from the client, and the test reads Error and Surface only after the
        /// matching wait handle is set.
        /// </summary>
        public Session(VncChannelFactory factory, bool requestScreen)
        {
            Vnc = new VncClient(factory) { ConnectTimeout = 5000 };
            Vnc.InitCompleted += s =>
            {
                var desktop = Vnc.ServerDesktop;
                // The desktop's pixel format is forced to Rgb32 before the surface is built from
                // it. With requestScreen, that format is also sent to the server, followed by the
                // supported encodings and an update request.
                desktop.PixelFormat.Format = RfbPixelFormats.Rgb32;
                Surface = new GdiBitmapSurface(desktop);
                if (requestScreen)
                {
                    Vnc.PostVncRequest(new VncSetPixelFormat(desktop.PixelFormat));
                    Vnc.PostVncRequest(new VncSetEncodings(Vnc.SupportedEncodings));
                    Vnc.PostVncRequest(new VncFramebufferUpdateRequest(false));
                }
                initDone.Set();
            };
            Vnc.FramebufferUpdated += (s, e) => { Surface.Draw(e.Framebuffers); drawn.Set(); };
            Vnc.DesktopSizeChanged += s => DesktopSizeChanged = true;
            Vnc.VncClientExceptionOccured += (s, e) => { Error = e.exception; failed.Set(); };
            Vnc.Start();
        }

        /// <summary>
        /// WaitAny returns the index of the first handle set, so the result is true only when init
        /// comes before a failure; a timeout or a failure gives false.
        /// </summary>
        public bool WaitInit() { return WaitHandle.WaitAny(new WaitHandle[] { initDone, failed }, 15000) == 0; }
        public bool WaitDrawn() { return WaitHandle.WaitAny(new WaitHandle[] { drawn, failed }, 15000) == 0; }
        /// <summary>
        /// Returns null if no exception is reported within 15 seconds.
        /// </summary>
        public Exception WaitError() { failed.WaitOne(15000); return Error; }

        public void Dispose() { Vnc.Dispose(); }
    }

    public class X11VncTests : IClassFixture<X11VncServer>
    {
        readonly X11VncServer server;
        public X11VncTests(X11VncServer server) { this.server = server; }

        [Fact]
        public void ConnectsWithPasswordAndDrawsTheScreen()
        {
            using (var session = new Session(VncChannelFactory.CreateVncChannelFactory("127.0.0.1", server.Port, X11VncServer.Password), true))
            {
                Assert.True(session.WaitDrawn(), "no update: " + session.Error);
                // The fixture's desktop is expected to be 640 by 480.
                Assert.Equal(640, session.Vnc.ServerDesktop.Width);
                Assert.Equal(480, session.Vnc.ServerDesktop.Height);
                Assert.Equal(640, session.Surface.Screen.Width);
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            // Parses host::port to reach the same server, this time with a different password.
            using (var session = new Session(VncChannelFactory.CreateVncChannelFactory(VncEndPoint.Parse("127.0.0.1::" + server.Port), "wrong"), true))
            {
                Assert.IsType<VncCertificationException>(session.WaitError());
            }
        }
    }

    public class VncProtocolTests
    {
        static VncChannelFactory Local(FakeRfbServer server)
        {
            return VncChannelFactory.CreateVncChannelFactory("127.0.0.1", server.Port, "unused");
        }

        [Fact]
        public void KeyPointerAndClipboardMessagesAreSent()
        {
            byte[] key = null, pointer = null, cut = null;
            using (var server = new FakeRfbServer(s =>
            {
                Handshake(s, 8, 8);
                // The sizes are fixed by the messages: KeyEvent is 8 bytes, PointerEvent is 6, and
                // ClientCutText is an 8-byte header plus the 5 bytes of hello.
                key = Read(s, 8);
                pointer = Read(s, 6);
                cut = Read(s, 8 + 5);
            }))
            using (var session = new Session(Local(server), false))
            {
                Assert.True(session.WaitInit(), "init: " + session.Error);
                session.Vnc.PostVncRequest(new VncKeyEvent(X11KeyCode.XK_Return, true, false));
                // x 70000 and y -3 fall outside 16 bits and reach the server as 0xffff and 0, as
                // the assertion below shows. The first and third buttons pressed give mask 1+4=5.
                session.Vnc.PostVncRequest(new VncPointerEvent(70000, -3, true, false, true));
                session.Vnc.PostVncRequest(new VncClientCutText("hello"));
                Assert.True(server.Script.Wait(10000));
            }
            // Type 4, down flag 1 and two padding bytes, then the keysym 0xff0d in big-endian
            // order.
            Assert.Equal(new byte[] { 4, 1, 0, 0, 0, 0, 0xff, 0x0d }, key);
            Assert.Equal(new byte[] { 5, 5, 0xff, 0xff, 0, 0 }, pointer);
            // Type 6 and three padding bytes, then length 5 in big-endian order, then the ASCII
            // text.
            Assert.Equal(new byte[] { 6, 0, 0, 0, 0, 0, 0, 5 }.Concat(Encoding.ASCII.GetBytes("hello")), cut);
            // Nine button flags are refused, since the mask is a single byte.
            Assert.Throws<ArgumentException>(() => new VncPointerEvent(0, 0, new bool[9]));
        }

        /// <summary>
        /// Pixels are 4-byte little-endian values for shifts 16/8/0. Red is 0x00ff0000, so its 255
        /// sits at byte index 2.
        /// </summary>
        static readonly byte[] Red = { 0, 0, 255, 0 }, Green = { 0, 255, 0, 0 }, Blue = { 255, 0, 0, 0 };

        [Fact]
        public void EachEncodingIsDecodedAndDrawn()
        {
            using (var server = new FakeRfbServer(s =>
            {
                Handshake(s, 8, 8);
                // FramebufferUpdate: type 0, one padding byte, then a count of four rectangles.
                Write(s, 0, 0); Write(s, U16(4));
                // Raw: 2x1 at (0,0), red then green.
                Write(s, U16(0)); Write(s, U16(0)); Write(s, U16(2)); Write(s, U16(1)); Write(s, U32(0));
                Write(s, Red.Concat(Green).ToArray());
                // RRE: 4x4 at (4,0), blue background and one red 1x1 sub-rectangle at (1,1).
                Write(s, U16(4)); Write(s, U16(0)); Write(s, U16(4)); Write(s, U16(4)); Write(s, U32(2));
                // A sub-rectangle's position is relative to its rectangle, so (1,1) inside the
                // rectangle at (4,0) lands on screen pixel (5,1).
                Write(s, U32(1)); Write(s, Blue);
                Write(s, Red); Write(s, U16(1)); Write(s, U16(1)); Write(s, U16(1)); Write(s, U16(1));
                // CopyRect: 2x1 from (0,0) to (0,6).
                Write(s, U16(0)); Write(s, U16(6)); Write(s, U16(2)); Write(s, U16(1)); Write(s, U32(1));
                Write(s, U16(0)); Write(s, U16(0));
                // DesktopSize: 16x8.
                Write(s, U16(0)); Write(s, U16(0)); Write(s, U16(16)); Write(s, U16(8)); Write(s, U32(-223));
                // Blocks until the client sends a byte or closes, keeping the connection open
                // while the test inspects the screen.
                Read(s, 1);
            }))
            using (var session = new Session(Local(server), false))
            {
                Assert.True(session.WaitDrawn(), "draw: " + session.Error);
                // Gives the client time to handle all four rectangles before the pixels and the
                // size are checked.
                Thread.Sleep(200);
                var screen = session.Surface.Screen;
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), screen.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), screen.GetPixel(1, 0).ToArgb());
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), screen.GetPixel(4, 0).ToArgb());
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), screen.GetPixel(5, 1).ToArgb());
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), screen.GetPixel(0, 6).ToArgb());
                Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), screen.GetPixel(1, 6).ToArgb());
                Assert.True(session.DesktopSizeChanged);
                Assert.Equal(16, session.Vnc.ServerDesktop.Width);
            }
        }

        [Fact]
        public void ColorMapAndCutTextAreReceived()
        {
            RfbColorMap colorMap = null;
            string text = null;
            // Counts down once for each of the two message events.
            var done = new CountdownEvent(2);
            using (var server = new FakeRfbServer(s =>
            {
                Handshake(s, 8, 8);
                // SetColourMapEntries: type 1 and padding, first colour 2, one colour, then 16-bit
                // red, green and blue.
                Write(s, 1, 0); Write(s, U16(2)); Write(s, U16(1));
                Write(s, U16(0xff00)); Write(s, U16(0x8000)); Write(s, U16(0x00ff));
                // ServerCutText: type 3 and three padding bytes, length 2, then hi.
                Write(s, 3, 0, 0, 0); Write(s, U32(2)); WriteText(s, "hi");
                Read(s, 1);
            }))
            using (var vnc = new VncClient(Local(server), 0))
            {
                vnc.ColorMapEntriesReceived += (s, e) => { colorMap = e.ColorMap; done.Signal(); };
                vnc.ServerCutTextReceived += (s, e) => { text = e.Text; done.Signal(); };
                vnc.Start();
                Assert.True(done.Wait(10000));
            }
            // Each 16-bit component keeps its high byte, so 0xff00, 0x8000 and 0x00ff give (255,
            // 128, 0). Entries the server never set, such as entry 1, stay black.
            var palette = colorMap.ToGdiColorPalette();
            Assert.Equal(256, palette.Length);
            Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), palette[2].ToArgb());
            Assert.Equal(Color.Black.ToArgb(), palette[1].ToArgb());
            Assert.Equal("hi", text);
        }

        [Fact]
        public void UnknownEncodingIsReportedAsUnsupported()
        {
            using (var server = new FakeRfbServer(s =>
            {
                Handshake(s, 8, 8);
                Write(s, 0, 0); Write(s, U16(1));
                Write(s, U16(0)); Write(s, U16(0)); Write(s, U16(1)); Write(s, U16(1)); Write(s, U32(5)); // Hextile, disabled
                Read(s, 1);
            }))
            using (var session = new Session(Local(server), false))
            {
                // The client reports a rectangle in an encoding it does not decode as an
                // unsupported message.
                Assert.IsType<VncMessageNotSupportedException>(session.WaitError());
            }
        }

        [Theory]
        [InlineData("RFB 003.003\n", "RFB 003.003\n")]
        [InlineData("RFB 004.001\n", "RFB 003.008\n")]
        public void ProtocolVersionIsNegotiated(string offered, string expected)
        {
            // The client answers with the offered version when it supports it, and with 3.8 when
            // the server offers something newer.
            string answer = null;
            using (var server = new FakeRfbServer(s =>
            {
                WriteText(s, offered);
                answer = ReadText(s, 12);
                // In 3.3 the server chooses the security type and sends it as one 4-byte value. In
                // 3.8 the server sends a list, reads the client's choice and answers
                // SecurityResult 0.
                if (offered == "RFB 003.003\n")
                    Write(s, U32(1)); // RFB 3.3: the server picks None
                else
                {
                    Write(s, 1, 1); Read(s, 1); Write(s, U32(0));
                }
                // Reads the ClientInit byte, then sends the server's desktop description.
                Read(s, 1);
                ServerInit(s, 8, 8);
                Read(s, 1);
            }))
            using (var session = new Session(Local(server), false))
            {
                Assert.True(session.WaitInit(), "init: " + session.Error);
            }
            Assert.Equal(expected, answer);
        }

        [Fact]
        public void ServerWithoutCommonSecurityTypeIsRefused()
        {
            using (var server = new FakeRfbServer(s =>
            {
                WriteText(s, "RFB 003.008\n"); ReadText(s, 12);
                Write(s, 1, 16); // Tight only
                Read(s, 1);
            }))
            using (var session = new Session(Local(server), false))
            {
                // The client supports none of the offered types, so it reports an exception
                // instead of choosing one.
                Assert.IsType<VncAuthenticationNotSupportedException>(session.WaitError());
            }
            using (var server = new FakeRfbServer(s =>
            {
                WriteText(s, "RFB 003.008\n"); ReadText(s, 12);
                // A count of zero means failure. A length-prefixed reason follows, which the
                // client exposes as ReasonString.
                Write(s, 0); Write(s, U32(4)); WriteText(s, "busy");
                Read(s, 1);
            }))
            using (var session = new Session(Local(server), false))
            {
                var e = Assert.IsType<VncSecurityTypeInvalidException>(session.WaitError());
                Assert.Equal("busy", e.ReasonString);
            }
        }

        [Fact]
        public void XenConsoleTunnelsThroughHttpConnect()
        {
            string request = null, auth = null;
            using (var server = new FakeRfbServer(s =>
            {
                // The client must first send an HTTP CONNECT for the console path and query, and
                // the headers end at a blank line.
                request = ReadLine(s);
                string line;
                while ((line = ReadLine(s)) != "")
                    if (line.StartsWith("Authorization:")) auth = line;
                WriteText(s, "HTTP/1.1 200 OK\r\n\r\n");
                WriteText(s, "RFB 003.008\n"); ReadText(s, 12);
                Write(s, 1, 2); // VNC authentication only: the Xen factory has no authenticator
                Read(s, 1);
            }))
            using (var session = new Session(VncChannelFactory.CreateXenVirtualConsoleChannelFactory("http://127.0.0.1:" + server.Port + "/console?uuid=abc", "root", "pw"), false))
            {
                Assert.IsType<VncAuthenticationNotSupportedException>(session.WaitError());
            }
            Assert.Equal("CONNECT /console?uuid=abc HTTP/1.0", request);
            // The Basic authorization value is the base64 of user:password encoded in UTF-8.
            Assert.Equal("Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("root:pw")), auth);

            using (var server = new FakeRfbServer(s =>
            {
                while (ReadLine(s) != "") { }
                // A 401 reply to CONNECT is reported as a certificate failure, the same type as a
                // wrong VNC password.
                WriteText(s, "HTTP/1.1 401 Unauthorized\r\n\r\n");
                Read(s, 1);
            }))
            using (var session = new Session(VncChannelFactory.CreateXenVirtualConsoleChannelFactory("http://127.0.0.1:" + server.Port + "/console?uuid=abc", "root", "bad"), false))
            {
                Assert.IsType<VncCertificationException>(session.WaitError());
            }
        }

        [Fact]
        public void EndPointsAreParsed()
        {
            // A bare host means port 5900, host:n is display n on port 5900+n, and host::port
            // gives the port directly.
            Assert.Equal(5900, VncEndPoint.Parse("host").Port);
            Assert.Equal(5901, VncEndPoint.Parse("host:1").Port);
            var e = VncEndPoint.Parse("10.0.0.1::6000");
            Assert.Equal("10.0.0.1", e.HostNameOrAddress);
            Assert.Equal(6000, e.Port);
            Assert.Equal("10.0.0.1:6000", e.ToConnectString());
            VncEndPoint none;
            // A space in the host makes TryParse return false rather than throw, while an empty
            // string makes Parse throw.
            Assert.False(VncEndPoint.TryParse("bad host", out none));
            Assert.Throws<ArgumentException>(() => VncEndPoint.Parse(""));
        }

        [Fact]
        public void UnknownHostIsReportedAsHostNotFound()
        {
            // The .invalid top-level domain is reserved and never resolves, so the name lookup
            // fails.
            using (var session = new Session(VncChannelFactory.CreateVncChannelFactory("no-such-host.invalid", 5900, "x"), false))
            {
                Assert.IsType<VncConnectionHostNotFoundException>(session.WaitError());
            }
        }
    }
}
