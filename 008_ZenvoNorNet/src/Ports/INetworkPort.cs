using System;

namespace ZenvoNor.Net.Ports
{
	/// <summary>
	/// A connection that moves bytes between its two <see cref="NetworkBuffer"/>s and the network,
	/// and tells each completed transfer.
	/// </summary>
	public interface INetworkPort
	{
		NetworkBuffer SendBuffer { get; }
		NetworkBuffer ReceiveBuffer { get; }

		int ConnectTimeout { get; set; }
		int SendTimeout { get; set; }
		int ReceiveTimeout { get; set; }
		bool NoDelay { get; set; }

		event EventHandler<TransferDataEventArgs> ReceiveCompleted;
		event EventHandler<TransferDataEventArgs> SendCompleted;

		void Open ();
		void Connect ();
		void Close ();

		/// <summary>
		/// Waits for bytes from the network and appends them to <see cref="ReceiveBuffer"/>;
		/// returns how many came, 0 when the peer closed the connection.
		/// </summary>
		int Receive ();
		/// <summary>
		/// Sends every byte waiting in <see cref="SendBuffer"/>.
		/// </summary>
		void Send ();
	}

	/// <summary>
	/// One completed transfer: <see cref="Length"/> bytes starting at <see cref="Offset"/> of <see cref="Buffer"/>.
	/// </summary>
	public class TransferDataEventArgs : EventArgs
	{
		public byte[] Buffer { get; private set; }
		public int Offset { get; private set; }
		public int Length { get; private set; }

		public TransferDataEventArgs (byte[] buffer, int offset, int length)
		{
			Buffer = buffer;
			Offset = offset;
			Length = length;
		}
	}
}
