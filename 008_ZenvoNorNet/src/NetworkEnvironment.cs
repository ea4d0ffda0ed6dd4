/*
 * Provides shared network helpers. These cover the machine byte order, which NetworkBuffer
 * compares against for its fast path, classification of socket error codes, CR and LF constants
 * for line parsing, and resolution of a host and port to an endpoint.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace ZenvoNor.Net
{
	public static class NetworkEnvironment
	{
		static readonly ByteOrder systemEndian = BitConverter.IsLittleEndian ? ByteOrder.LittleEndian : ByteOrder.BigEndian;

		public static ByteOrder SystemEndian {
			get {
				return systemEndian;
			}
		}

		static  SocketError[] retryableSocketError = {
			SocketError.IOPending,
			SocketError.WouldBlock,
			SocketError.NoBufferSpaceAvailable,
		};

		/// <summary>
		/// Returns the same array IsRetryable searches, so changing its elements changes which
		/// errors count as retryable.
		/// </summary>
		public static SocketError[] RetryableSocketError {
			get { return retryableSocketError; }
		}
		/// <summary>
		/// Every code except Success throws, including the retryable ones.
		/// </summary>
		public static void ThrowExceptionIfNeed (SocketError socketError)
		{
			if (!IsSucceded (socketError)) {
				throw new SocketException ((int) socketError);
			}
		}

		public static bool IsSucceded (SocketError socketError)
		{
			return socketError == SocketError.Success;
		}

		public static bool IsRetryable (SocketError error)
		{
			return RetryableSocketError.Contains (error);
		}

		public static byte CrByte {
			get {
				return 0x0D; /* 13  */
			}
		}
		public static byte LfByte {
			get {
				return 0x0A; /* 10 */
			}
		}

		public static string Cr {
			get {
				return "\r";
			}
		}
		public static string Lf {
			get {
				return "\n";
			}
		}
		public static string CrLf {
			get {
				return Cr + Lf;
			}
		}
		public static string CrLfCrLf {
			get {
				return CrLf + CrLf;
			}
		}

		public static EndPoint GetDnsEndPoint (string host, int port)
		{
			return GetDnsEndPoint (host, port, AddressFamily.Unspecified);
		}
		public static EndPoint GetDnsEndPoint (string host, int port, AddressFamily addressFamily)
		{
			System.Net.IPAddress [] addrs;
			System.Net.IPAddress addr;

			// A literal IP address is used directly, without DNS and without checking
			// addressFamily.
			if (IPAddress.TryParse (host, out addr)) {
				return new IPEndPoint (addr, port);
			} else {
				addrs = Dns.GetHostEntry (host).AddressList;
			}

			// Unspecified takes the first resolved address of any family. Otherwise the first
			// address of the requested family is used, and none found raises HostNotFound.
			if (AddressFamily.Unspecified == addressFamily) {
				addr = addrs [0];
			} else {
				addr = addrs.FirstOrDefault (e => e.AddressFamily == addressFamily);
			}

			if (addr == null) {
				throw new SocketException ((int) SocketError.HostNotFound);
			}
			return new IPEndPoint (addr, port);
		}
	}
}
