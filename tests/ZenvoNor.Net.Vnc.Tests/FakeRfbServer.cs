/*
 * Serves one RFB client on a loopback port picked by the system, running the test's script against
 * the accepted stream on a pool thread. Tests read Port to connect, wait on Script to learn that
 * the script finished or to see its exception, and dispose to stop listening. The static helpers
 * read exact byte counts and lines and write big-endian values, RFB's byte order, so scripts can
 * spell out messages field by field.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ZenvoNor.Net.Vnc.Tests
{
    /// <summary>
    /// A one-connection RFB server on loopback that runs a test's script, to check the bytes the
    /// client sends and to send it bytes the test builds.
    /// </summary>
    sealed class FakeRfbServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, read back through Port after Start.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public Task Script { get; private set; }
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public FakeRfbServer(Action<Stream> script)
        {
            listener.Start();
            Script = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var s = client.GetStream();
                    // A script waiting for bytes the client never sends fails after ten seconds
                    // instead of hanging the test.
                    s.ReadTimeout = 10000;
                    script(s);
                }
            });
        }

        public void Dispose() { listener.Stop(); }

        public static byte[] Read(Stream s, int n)
        {
            var b = new byte[n];
            // Stream.Read may return fewer bytes than asked, so this loops until n have arrived; a
            // return of 0 means the client closed early.
            for (int done = 0; done < n;)
            {
                int r = s.Read(b, done, n - done);
                if (r == 0) throw new EndOfStreamException();
                done += r;
            }
            return b;
        }

        public static string ReadText(Stream s, int n) { return Encoding.ASCII.GetString(Read(s, n)); }

        public static string ReadLine(Stream s)
        {
            var sb = new StringBuilder();
            int c;
            while ((c = s.ReadByte()) != '\n') sb.Append((char)c);
            // Lines end at \n, and a trailing \r is dropped so HTTP lines compare without it.
            return sb.ToString().TrimEnd('\r');
        }

        public static void Write(Stream s, params byte[] b) { s.Write(b, 0, b.Length); }
        public static void WriteText(Stream s, string text) { Write(s, Encoding.ASCII.GetBytes(text)); }
        public static byte[] U16(int v) { return new[] { (byte)(v >> 8), (byte)v }; }
        public static byte[] U32(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

        /// <summary>
        /// RFB 3.8 with security type None, then ServerInit of a w x h desktop, 32 bpp
        /// little-endian with shifts 16/8/0, named "fake" unless given.
        /// </summary>
        public static void Handshake(Stream s, int w, int h, string name = "fake")
        {
            WriteText(s, "RFB 003.008\n");
            if (ReadText(s, 12) != "RFB 003.008\n") throw new InvalidDataException("version");
            // A single security type is offered, type 1 (None), and the client must pick it;
            // SecurityResult 0 then reports success.
            Write(s, 1, 1);
            if (Read(s, 1)[0] != 1) throw new InvalidDataException("security type");
            Write(s, U32(0));
            Read(s, 1); // ClientInit
            ServerInit(s, w, h, name);
        }

        public static void ServerInit(Stream s, int w, int h, string name = "fake")
        {
            Write(s, U16(w)); Write(s, U16(h));
            // The 16-byte pixel format holds 32 bpp, depth 24, big-endian flag 0, true colour 1,
            // red, green and blue maxima of 255, shifts 16/8/0 and three padding bytes.
            Write(s, 32, 24, 0, 1, 0, 255, 0, 255, 0, 255, 16, 8, 0, 0, 0, 0);
            Write(s, U32(name.Length)); WriteText(s, name);
        }
    }
}
