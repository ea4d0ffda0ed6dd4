using System;
using System.Net;
using System.Text;

namespace ZenvoNor.Net.Http
{
	/// <summary>
	/// Opens a tunnel through an HTTP server with CONNECT on a stream that is already connected;
	/// after <see cref="Upgrade"/> the stream carries the tunnelled protocol.
	/// </summary>
	public class HttpTunnelClient
	{
		public NamedDataStream Stream { get; private set; }

		/// <summary>User and password sent as Basic authorization, or null.</summary>
		public NetworkCredential BasicAuth { get; set; }

		/// <summary>The server's status line, e.g. "HTTP/1.1 200 OK".</summary>
		public string Status { get; private set; }

		public HttpTunnelClient (NamedDataStream stream)
		{
			Stream = stream;
		}

		/// <summary>
		/// Sends "CONNECT connectTo HTTP/1.0" and reads the status line and headers.
		/// </summary>
		public void Upgrade (string connectTo)
		{
			var request = new StringBuilder ();
			request.AppendFormat ("CONNECT {0} HTTP/1.0", connectTo).Append (NetworkEnvironment.CrLf);
			if (BasicAuth != null) {
				var token = Convert.ToBase64String (Encoding.UTF8.GetBytes (BasicAuth.UserName + ":" + BasicAuth.Password));
				request.Append ("Authorization: Basic ").Append (token).Append (NetworkEnvironment.CrLf);
				request.Append ("Proxy-Authorization: Basic ").Append (token).Append (NetworkEnvironment.CrLf);
			}
			request.Append (NetworkEnvironment.CrLf);
			Stream.WriteStringUtf8 (request.ToString (), "http-request");
			Stream.Flush ();

			Status = Stream.ReadLine ("http-status");
			while (Stream.ReadLine ("http-header") != "") {
			}
		}
	}
}
