/*
 * Moves bytes between two big-endian NetworkBuffers and one TCP connection. The calls go in order:
 * Open makes the socket from settings set before it, Connect connects and builds the stream, and
 * only then may Send and Receive run, each raising its event for every block it moves. Close frees
 * the stream, then the socket.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace ZenvoNor.Net.Ports
{
	/// <summary>
	/// A TCP connection as an <see cref="INetworkPort"/>. The host is resolved when the port is
	/// created, so an unknown host throws a SocketException (HostNotFound) there.
	/// </summary>
	public class TcpSocketPort : INetworkPort
	{
		public NetworkBuffer SendBuffer { get; private set; }
		public NetworkBuffer ReceiveBuffer { get; private set; }

		public int ConnectTimeout { get; set; }
		public int SendTimeout { get; set; }
		public int ReceiveTimeout { get; set; }
		public bool NoDelay { get; set; }

		public event EventHandler<TransferDataEventArgs> ReceiveCompleted;
		public event EventHandler<TransferDataEventArgs> SendCompleted;

		public NetworkEndPoint EndPoint { get; private set; }
		protected IPEndPoint RemoteEndPoint { get; private set; }
		protected Socket Socket { get; private set; }
		protected Stream Stream { get; private set; }

		public TcpSocketPort (NetworkEndPoint endPoint)
		{
			EndPoint = endPoint;
			RemoteEndPoint = (IPEndPoint) NetworkEnvironment.GetDnsEndPoint (endPoint.HostNameOrAddress, endPoint.Port);
			SendBuffer = new NetworkBuffer ("send", NetworkBuffer.DefaultSendBufferSize, ByteOrder.BigEndian);
			ReceiveBuffer = new NetworkBuffer ("receive", NetworkBuffer.DefaultRecieveBufferSize, ByteOrder.BigEndian);
		}

		public void Open ()
		{
			Socket = new Socket (RemoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			// The settings are copied only here, so changing NoDelay or the timeouts after Open
			// has no effect.
			Socket.NoDelay = NoDelay;
			Socket.SendTimeout = SendTimeout;
			Socket.ReceiveTimeout = ReceiveTimeout;
		}

		/// <summary>
		/// Connects within <see cref="ConnectTimeout"/> milliseconds (0: no limit), else throws a
		/// SocketException (TimedOut).
		/// </summary>
		public void Connect ()
		{
			var ar = Socket.BeginConnect (RemoteEndPoint, null, null);
			// With a ConnectTimeout of 0 or less there is no wait here, and EndConnect blocks
			// until the connect ends.
			if (ConnectTimeout > 0 && !ar.AsyncWaitHandle.WaitOne (ConnectTimeout)) {
				// Closing the socket ends the pending connect before the timeout is thrown.
				Socket.Close ();
				throw new SocketException ((int) SocketError.TimedOut);
			}
			Socket.EndConnect (ar);
			// The stream owns the socket, so closing the stream closes the socket too.
			Stream = OpenStream (new NetworkStream (Socket, true));
		}

		/// <summary>
		/// The stream that bytes go through once connected.
		/// </summary>
		protected virtual Stream OpenStream (NetworkStream stream)
		{
			return stream;
		}

		public void Close ()
		{
			if (Stream != null) {
				Stream.Close ();
			}
			if (Socket != null) {
				Socket.Close ();
			}
		}

		public int Receive ()
		{
			var buffer = ReceiveBuffer;
			int offset = buffer.WriteOffset;
			// Reads only the contiguous free run from WriteOffset. A result of 0 leaves the buffer
			// as it was and raises no event.
			int n = Stream.Read (buffer.Arena, offset, buffer.FreeStraightBytes);
			if (n > 0) {
				buffer.IncWriteOffset (n);
				var handler = ReceiveCompleted;
				if (handler != null) {
					// The event sees exactly the bytes just read; for example, offset 100 and n 20
					// mean Arena[100..119].
					handler (this, new TransferDataEventArgs (buffer.Arena, offset, n));
				}
			}
			return n;
		}

		public void Send ()
		{
			var buffer = SendBuffer;
			// Each pass writes the contiguous run from ReadOffset, so data split across the
			// buffer's end goes out in two writes.
			while (!buffer.IsEmpty) {
				int offset = buffer.ReadOffset;
				int n = buffer.AvailableStraightBytes;
				Stream.Write (buffer.Arena, offset, n);
				buffer.IncReadOffset (n);
				var handler = SendCompleted;
				if (handler != null) {
					handler (this, new TransferDataEventArgs (buffer.Arena, offset, n));
				}
			}
			Stream.Flush ();
		}

		public override string ToString ()
		{
			return string.Format ("<{0}: {1}>", GetType ().Name, EndPoint.ToConnectString ());
		}
	}
}
