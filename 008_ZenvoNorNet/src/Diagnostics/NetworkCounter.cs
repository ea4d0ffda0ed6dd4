/*
 * Adds up the Length reported by a port's receive and send events while attached. Attaching the
 * same port twice subscribes the handlers twice and doubles the counts.
 */
namespace ZenvoNor.Net.Diagnostics
{
	public class NetworkCounter
	{
		public int TotalReadBytes { get; set; }
		public int TotalWriteBytes { get; set; }

		public void Attach (Ports.INetworkPort netport)
		{
			netport.ReceiveCompleted += ReceiveCompletedHandler;
			netport.SendCompleted += SendCompletedHandler;
		}
		public void Detach (Ports.INetworkPort netport)
		{
			netport.ReceiveCompleted -= ReceiveCompletedHandler;
			netport.SendCompleted -= SendCompletedHandler;
		}

		void ReceiveCompletedHandler (object sender, Ports.TransferDataEventArgs e)
		{
			TotalReadBytes += e.Length;
		}
		void SendCompletedHandler (object sender, Ports.TransferDataEventArgs e)
		{
			TotalWriteBytes += e.Length;
		}

		public override string ToString ()
		{
			return string.Format ("<NetworkCounter: Read {0:#,0} bytes, Write {1:#,0} bytes>", TotalReadBytes, TotalWriteBytes);
		}
	}
}
