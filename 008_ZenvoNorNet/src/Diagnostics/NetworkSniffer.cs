using ZenvoNor.Net.Ports;

namespace ZenvoNor.Net.Diagnostics
{
	/// <summary>
	/// Turns what passes through ports and named data streams into lines: a hex dump of each
	/// transfer ("recv"/"send" and the bytes) and each named field of a stream.
	/// </summary>
	public class NetworkSniffer
	{
		readonly object syncObject = new object ();
		readonly BinaryDumper dumper = new BinaryDumper ();

		public event DoWriteLineEventHandler DoWriteLine;

		public NetworkSniffer ()
		{
			dumper.DoWriteLine += (sender, e) => WriteLine (e.Line);
		}

		public void Attach (INetworkPort port)
		{
			port.ReceiveCompleted += (sender, e) => Dump ("recv", e);
			port.SendCompleted += (sender, e) => Dump ("send", e);
		}

		public void Attach (NamedDataStream stream)
		{
			stream.DoWriteLine += (sender, e) => WriteLine (e.Line);
		}

		void Dump (string direction, TransferDataEventArgs e)
		{
			lock (syncObject) {
				WriteLine (string.Format ("{0} {1} bytes", direction, e.Length));
				dumper.Address = 0;
				dumper.Dump (e.Buffer, e.Offset, e.Length);
			}
		}

		void WriteLine (string line)
		{
			var handler = DoWriteLine;
			if (handler != null) {
				handler (this, new DoWriteLineEventArgs { Line = line });
			}
		}
	}
}
