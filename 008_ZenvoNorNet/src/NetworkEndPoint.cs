using System.Net;

namespace ZenvoNor.Net
{
	/// <summary>
	/// A host name or address and a port, resolved only when a port connects.
	/// </summary>
	public class NetworkEndPoint
	{
		public string HostNameOrAddress { get; private set; }
		public int Port { get; private set; }

		public NetworkEndPoint (IPEndPoint endPoint) : this (endPoint.Address, endPoint.Port)
		{}

		public NetworkEndPoint (IPAddress address, int port) : this (address.ToString (), port)
		{}

		public NetworkEndPoint (string hostNameOrAddress, int port)
		{
			HostNameOrAddress = hostNameOrAddress;
			Port = port;
		}

		/// <summary>
		/// "host:port", with an IPv6 address in brackets.
		/// </summary>
		public string ToConnectString ()
		{
			IPAddress addr;
			if (IPAddress.TryParse (HostNameOrAddress, out addr) && addr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6) {
				return string.Format ("[{0}]:{1}", HostNameOrAddress, Port);
			}
			return string.Format ("{0}:{1}", HostNameOrAddress, Port);
		}

		public override string ToString ()
		{
			return string.Format ("<{0}: {1}>", GetType ().Name, ToConnectString ());
		}
	}
}
