using System;
using System.IO;
using System.Text;
using ZenvoNor.Net.Diagnostics;
using ZenvoNor.Net.Ports;

namespace ZenvoNor.Net
{
	/// <summary>
	/// Reads and writes protocol fields through a port's buffers. Each field carries a name, which
	/// is told to <see cref="DoWriteLine"/> listeners with its value ("R name: value").
	/// Reads wait for the port to receive what they need; writes send the buffer when it is full,
	/// and <see cref="Flush"/> sends the rest.
	/// </summary>
	public class NamedDataStream
	{
		public INetworkPort Port { get; private set; }

		public event DoWriteLineEventHandler DoWriteLine;

		public NamedDataStream (INetworkPort port, ByteOrder endian)
		{
			Port = port;
			Port.SendBuffer.Endian = endian;
			Port.ReceiveBuffer.Endian = endian;
		}

		NetworkBuffer In { get { return Port.ReceiveBuffer; } }
		NetworkBuffer Out { get { return Port.SendBuffer; } }

		void Tell (string direction, string name, object value)
		{
			var handler = DoWriteLine;
			if (handler != null) {
				handler (this, new DoWriteLineEventArgs { Line = string.Format ("{0} {1}: {2}", direction, name, value) });
			}
		}

		static string Show (byte[] bytes)
		{
			return bytes.Length <= 16 ? BitConverter.ToString (bytes) : bytes.Length + " bytes";
		}

		//
		// Read
		//

		/// <summary>
		/// Waits until <paramref name="length"/> bytes (at most the buffer's size) are received.
		/// </summary>
		public void FillIn (int length, string name)
		{
			length = Math.Min (length, In.Length);
			while (In.AvailableBytes < length) {
				if (Port.Receive () == 0) {
					throw new EndOfStreamException (name + ": connection closed by peer.");
				}
			}
		}

		public string ReadLine (string name)
		{
			string line;
			while ((line = In.ReadLineUtf8 ()) == null) {
				FillIn (In.AvailableBytes + 1, name);
			}
			Tell ("R", name, line);
			return line;
		}

		public void ReadPadding (int length)
		{
			ReadBytes (length, "padding");
		}

		public byte[] ReadBytes (int length, string name)
		{
			var bytes = new byte[length];
			for (int done = 0; done < length;) {
				FillIn (1, name);
				int n = Math.Min (length - done, In.AvailableBytes);
				In.ReadBytes (bytes, done, n);
				done += n;
			}
			Tell ("R", name, Show (bytes));
			return bytes;
		}

		public string ReadStringUtf8 (int length, string name)
		{
			var str = Encoding.UTF8.GetString (ReadBytes (length, name));
			Tell ("R", name, str);
			return str;
		}

		public bool ReadBoolean (string name)
		{
			FillIn (1, name);
			var v = In.ReadBoolean ();
			Tell ("R", name, v);
			return v;
		}

		public byte ReadUInt8 (string name)
		{
			FillIn (1, name);
			var v = In.ReadUInt8 ();
			Tell ("R", name, v);
			return v;
		}

		public ushort ReadUInt16 (string name)
		{
			FillIn (2, name);
			var v = In.ReadUInt16 ();
			Tell ("R", name, v);
			return v;
		}

		public uint ReadUInt32 (string name)
		{
			FillIn (4, name);
			var v = In.ReadUInt32 ();
			Tell ("R", name, v);
			return v;
		}

		public int ReadSInt32 (string name)
		{
			FillIn (4, name);
			var v = In.ReadSInt32 ();
			Tell ("R", name, v);
			return v;
		}

		//
		// Write
		//

		/// <summary>
		/// Makes room for <paramref name="length"/> bytes (at most the buffer's size), sending what
		/// is waiting if needed.
		/// </summary>
		public void Reserve (int length, string name)
		{
			if (Out.FreeBytes < Math.Min (length, Out.Length)) {
				Flush ();
			}
		}

		public void Flush ()
		{
			Port.Send ();
		}

		public void WritePadding (int length)
		{
			Reserve (length, "padding");
			Out.WritePadding (length);
		}

		public void WriteBytes (byte[] bytes, string name)
		{
			for (int done = 0; done < bytes.Length;) {
				Reserve (1, name);
				int n = Math.Min (bytes.Length - done, Out.FreeBytes);
				Out.WriteBytes (bytes, done, n);
				done += n;
			}
			Tell ("W", name, Show (bytes));
		}

		public void WriteStringUtf8 (string str, string name)
		{
			WriteBytes (Encoding.UTF8.GetBytes (str), name);
		}

		public void WriteBoolean (bool v, string name)
		{
			Reserve (1, name);
			Out.WriteBoolean (v);
			Tell ("W", name, v);
		}

		public void WriteUInt8 (byte v, string name)
		{
			Reserve (1, name);
			Out.WriteUInt8 (v);
			Tell ("W", name, v);
		}

		public void WriteUInt16 (ushort v, string name)
		{
			Reserve (2, name);
			Out.WriteUInt16 (v);
			Tell ("W", name, v);
		}

		public void WriteUInt32 (uint v, string name)
		{
			Reserve (4, name);
			Out.WriteUInt32 (v);
			Tell ("W", name, v);
		}

		public void WriteSInt32 (int v, string name)
		{
			Reserve (4, name);
			Out.WriteSInt32 (v);
			Tell ("W", name, v);
		}
	}
}
