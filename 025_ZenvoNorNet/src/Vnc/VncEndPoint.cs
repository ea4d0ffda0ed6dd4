/*
 * Parses VNC server strings into endpoints and formats them again. A single colon gives a display
 * number that is added to port 5900, while a double colon gives the port directly.
 */
using System.Net;
using System.Text.RegularExpressions;
using System;

namespace ZenvoNor.Net.Vnc
{
    public class VncEndPoint : NetworkEndPoint
    {
        public static readonly int VncDefaultPort = 5900;

        /// <summary>
        /// The host match is lazy, so "srv:1" splits into host "srv" and display 1, giving port
        /// 5901. "srv::5901" also gives 5901, and a bare "srv" gives 5900. Too many digits make
        /// int.Parse throw instead of returning false.
        /// </summary>
        public static bool TryParse(string vncServer, out VncEndPoint endPoint) {
            var regex = @"\A([a-zA-Z0-9%.:-]+?)(?:(::?)(\d+))?\z";
            var m = Regex.Match(vncServer, regex);
            if(! m.Success) {
                endPoint = null;
                return false;
            }
            var host = m.Groups[1].Value;
            int port;
            if(m.Groups[2].Value == "") {
                port = VncDefaultPort;
            }
            else {
                port = int.Parse(m.Groups[3].Value);
                if(m.Groups[2].Value == ":") {
                    port += VncDefaultPort;
                }
            }
            endPoint = new VncEndPoint(host, port);
            return true;
        }

        public static VncEndPoint Parse(string vncServer) {
            VncEndPoint result;
            if(TryParse(vncServer, out result)) {
                return result;
            }
            throw new ArgumentException("Invalid end point string, expected 'host:display' or 'host::port' format: " + vncServer);
        }

        /// <summary>
        /// This value is negative when the port is below 5900; for example, port 22 gives -5878.
        /// </summary>
        public int DisplayNo { get { return Port - VncDefaultPort; } }

        public VncEndPoint(IPEndPoint endPoint)
            : base(endPoint) { }
        public VncEndPoint(IPAddress address, int port)
			: base(address, port) { }
		public VncEndPoint(string hostname, int port)
			: base(hostname, port) { }
        /// <summary>
        /// This always writes the double-colon form, so the port is shown exactly and is not a
        /// display offset.
        /// </summary>
        public override string ToString() {
            return string.Format("<{0}: {1}::{2}>", GetType().Name, HostNameOrAddress, Port);
        }
    }
}
