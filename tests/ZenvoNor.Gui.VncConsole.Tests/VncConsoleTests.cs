/*
 * Checks how the VNC console turns keys into X11 key codes and how it turns client exceptions into
 * user messages. Keymaps are loaded from named resources and may include and override another
 * keymap. They are chosen by console type, by culture and, once a client has connected, by the
 * desktop name the server reports. The exception analyzer is built from parsed console arguments,
 * an exception and a connection state, and Analyze sets whether the error is critical and which
 * resource message to show.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using ZenvoNor.Gui.Models;
using ZenvoNor.Gui.VncConsole.Helper;
using ZenvoNor.Gui.VncConsole.Keymaps;
using ZenvoNor.Gui.VncConsole.Models;
using ZenvoNor.Net.Rfb;
using ZenvoNor.Net.Vnc;
using ZenvoNor.Net.Vnc.Commands;
using ZenvoNor.Net.Vnc.Tests;
using Key = System.Windows.Input.Key;

namespace ZenvoNor.Gui.VncConsole.Tests
{
    public class KeymapTests
    {
        [Fact]
        public void JapaneseKeymapIncludesTheUsKeymapAndOverridesIt()
        {
            // The ja-JP keymap answers letters from the keymap it includes but gives its own
            // shifted digits: Shift+2 is a double quote here and an at sign in the US keymap
            // tested at the end.
            var keymap = new Keymap("keymap-ja.txt", new CultureInfo("ja-JP"));
            Assert.Equal(X11KeyCode.XK_a, keymap.X11KeyFromKey(Key.A, false));
            Assert.Equal(X11KeyCode.XK_A, keymap.X11KeyFromKey(Key.A, true));
            Assert.Equal(X11KeyCode.XK_quotedbl, keymap.X11KeyFromKey(Key.D2, true));
            Assert.Equal(X11KeyCode.XK_Henkan, keymap.X11KeyFromKey(Key.ImeConvert, false));
            Assert.False(keymap.IsXenKeyEvent(Key.A));
            Assert.Equal(X11KeyCode.XK_at, new Keymap("keymap-us.txt", new CultureInfo("en-US")).X11KeyFromKey(Key.D2, true));
        }

        [Fact]
        public void KeymapLinesAreParsedOrRefused()
        {
            // A line holds the key, the unshifted code, the shifted code and an optional message
            // type, split on bars with spaces allowed. A code may be a number or an XK_ name, and
            // NvramConsoleKeyEvent selects the Xen key message.
            var entry = KeymapEntry.Parse("F1 | 0x3b | XK_F1 | NvramConsoleKeyEvent");
            Assert.Equal(Key.F1, entry.Key);
            Assert.Equal((X11KeyCode)0x3b, entry.Bare);
            Assert.Equal(X11KeyCode.XK_F1, entry.Shift);
            Assert.Equal(RfbClientMessageType.XenKeyEvent, entry.ClientMessageType);
            // Without the fourth field the entry sends an ordinary key event.
            Assert.Equal(RfbClientMessageType.KeyEvent, KeymapEntry.Parse("A|XK_a|XK_A").ClientMessageType);
            // Fewer than three fields, an unknown code name and a missing resource are each
            // refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => KeymapEntry.Parse("A | XK_a"));
            Assert.Throws<ArgumentException>(() => KeymapEntry.Parse("A | XK_nosuch | XK_A"));
            Assert.Throws<ArgumentException>(() => new Keymap("keymap-none.txt", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void DynamicKeymapFallsBackToUsEnglish()
        {
            // The keymap is picked on each call from the culture passed. A culture with no keymap
            // of its own, here fr-FR, uses the US one, so Shift+7 gives an ampersand instead of
            // the apostrophe the Japanese keymap gives.
            var keymap = new X11Keymap();
            Assert.Equal(X11KeyCode.XK_apostrophe, keymap.X11KeyFromKey(Key.D7, true, new CultureInfo("ja-JP")));
            Assert.Equal("keymap-ja.txt", keymap.CurrentKeymap.ResoruceName);
            Assert.Equal(X11KeyCode.XK_ampersand, keymap.X11KeyFromKey(Key.D7, true, new CultureInfo("fr-FR")));
            Assert.Equal("keymap-us.txt", keymap.CurrentKeymap.ResoruceName);
        }

        /// <summary>
        /// Builds parsed arguments from key=value words, the form the console receives them in.
        /// </summary>
        static VncConsoleArguments Args(params string[] words)
        {
            var args = new VncConsoleArguments();
            args.Parse(words);
            return args;
        }

        [Fact]
        public void KeymapIsSelectedByConsoleTypeAndDesktopName()
        {
            // With no client yet, only the type argument decides the keymap.
            Assert.IsType<X11Keymap>(KeymapSelector.Select(Args("type=vnc", "address=h:1"), null));
            Assert.IsType<XenServerKeymap>(KeymapSelector.Select(Args("type=xen", "address=http://h/console"), null));

            // The fake server reports a desktop name that selects a different keymap, then blocks
            // reading one byte so the connection stays open while the selector inspects the
            // client.
            using (var server = new FakeRfbServer(s => { FakeRfbServer.Handshake(s, 8, 8, "XenServer Virtual Terminal"); s.ReadByte(); }))
            using (var vnc = new VncClient(VncChannelFactory.CreateVncChannelFactory("127.0.0.1", server.Port, "x")))
            {
                var init = new ManualResetEvent(false);
                vnc.InitCompleted += s => init.Set();
                vnc.Start();
                // Selection must wait for InitCompleted, because the desktop name is only known
                // after ServerInit.
                Assert.True(init.WaitOne(10000));
                Assert.IsType<XenServerVirtualTerminalKeymap>(KeymapSelector.Select(Args("type=xen", "address=http://h/console"), vnc));
                // The desktop name only matters for the xen type; a vnc console keeps the X11
                // keymap even with the same client.
                Assert.IsType<X11Keymap>(KeymapSelector.Select(Args("type=vnc", "address=h:1"), vnc));
            }
        }
    }

    public class ExceptionAnalyzerTests
    {
        /// <summary>
        /// Every case uses address h::5901 and machine vm1, which is why those strings appear in
        /// the expected messages.
        /// </summary>
        static VncClientExceptionAnalyzer Analyze(string type, Exception e, ConnectionState state)
        {
            var args = new VncConsoleArguments();
            args.Parse(new[] { "type=" + type, "address=h::5901", "machine=vm1" });
            var analyzer = new VncClientExceptionAnalyzer(args, e, state);
            analyzer.Analyze();
            return analyzer;
        }

        [Fact]
        public void ErrorsBeforeTheSessionStartsAreCritical()
        {
            // Certificate, authentication, version and security-type failures are all critical,
            // while a plain connection error is not.
            Assert.True(Analyze("vnc", new VncCertificationException("bad"), ConnectionState.Connected).CriticalError);
            Assert.True(Analyze("vnc", new VncAuthenticationNotSupportedException(new[] { (RfbSecurityType)16 }, new RfbSecurityType[0], "x"), ConnectionState.Connected).CriticalError);
            Assert.True(Analyze("vnc", new VncVersionInvalidException(new RfbProtocolVersion(3, 1), RfbProtocolVersion.SupportedVersions, "x"), ConnectionState.Connected).CriticalError);
            var security = Analyze("vnc", new VncSecurityTypeInvalidException("x", "too many"), ConnectionState.Connected);
            Assert.True(security.CriticalError);
            // The reason the server gave is carried into the message.
            Assert.Contains("too many", security.Message);
            Assert.False(Analyze("vnc", new VncConnectionException("x"), ConnectionState.Connected).CriticalError);
        }

        [Fact]
        public void MessagesFollowTheConsoleTypeAndTheCause()
        {
            // Certificate failures get a different message for the xen console type than for plain
            // vnc.
            Assert.Equal(string.Format(Properties.Resources.Msg_Error_CertificationError_XenServer, "h::5901"),
                Analyze("xen", new VncCertificationException("bad"), ConnectionState.Connected).Message);
            Assert.Equal(string.Format(Properties.Resources.Msg_Error_CertificationError, "h::5901"),
                Analyze("vnc", new VncCertificationException("bad"), ConnectionState.Connected).Message);

            // A refused connection while the state is still None names the machine for a kvm
            // console but only the address for vnc.
            var refused = new VncConnectionException("x", new SocketException((int)SocketError.ConnectionRefused));
            Assert.Equal(string.Format(Properties.Resources.Msg_Error_VMConsoleError, "vm1", "h::5901"), Analyze("kvm", refused, ConnectionState.None).Message);
            Assert.Equal(string.Format(Properties.Resources.Msg_Error_ConnectionError, "h::5901"), Analyze("vnc", refused, ConnectionState.None).Message);

            // The inner exception picks the message. End of stream reads as a reset connection,
            // and an IOException as a network error showing its own text. A host-not-found error
            // becomes a resolve error taken from the shared Gui resources.
            Assert.Equal(string.Format(Properties.Resources.Msg_Error_ResetByPeer, "h::5901"),
                Analyze("vnc", new VncConnectionException("x", new EndOfStreamException()), ConnectionState.Connected).Message);
            Assert.Equal(string.Format(Properties.Resources.Msg_Error_NetworkError, "down"),
                Analyze("vnc", new VncSystemException("x", new IOException("down")), ConnectionState.Connected).Message);
            Assert.Equal(string.Format(ZenvoNor.Gui.Properties.Resources.Msg_Error_ResolveError, "h::5901", "gone"),
                Analyze("vnc", new VncConnectionHostNotFoundException("x", new Exception("gone")), ConnectionState.Connecting).Message);
            // Anything unrecognized shows its message and its type name.
            Assert.Equal(string.Format(Properties.Resources.Msg_Error_UnexpectedException, "odd", "InvalidOperationException"),
                Analyze("vnc", new InvalidOperationException("odd"), ConnectionState.Connected).Message);
        }
    }
}
