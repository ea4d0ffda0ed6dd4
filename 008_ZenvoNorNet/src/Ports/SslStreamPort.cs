using System.IO;
using System.Net.Security;
using System.Net.Sockets;

namespace ZenvoNor.Net.Ports
{
	/// <summary>
	/// A TCP connection that speaks TLS to the host once connected.
	/// </summary>
	public class SslStreamPort : TcpSocketPort
	{
		public SslStreamPort (NetworkEndPoint endPoint) : base (endPoint)
		{}

		protected override Stream OpenStream (NetworkStream stream)
		{
			var ssl = new SslStream (stream, false);
			ssl.AuthenticateAsClient (EndPoint.HostNameOrAddress);
			return ssl;
		}
	}
}
