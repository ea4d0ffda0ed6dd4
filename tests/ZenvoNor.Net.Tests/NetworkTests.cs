/*
 * Covers three networking helpers. NetworkBuffer is a fixed ring of bytes read and written as
 * integers, strings and lines. BinaryDumper raises an event for each hex-dump line. WatchDog
 * raises Balked once its timeout passes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Xunit;
using ZenvoNor.Net;
using ZenvoNor.Net.Diagnostics;

namespace ZenvoNor.Net.Tests
{
	public class NetworkBufferTests
	{
		[Fact]
		public void RoundTripWrapsTheRingAndReadsLines ()
		{
			var buffer = new NetworkBuffer (10);
			// The requested capacity of 10 is reported as 16.
			Assert.Equal (16, buffer.Length);

			// The default byte order writes the most significant byte first.
			buffer.WriteUInt32 (0x01020304);
			Assert.Equal (new byte[] { 1, 2, 3, 4 }, buffer.ReadBytes (4));

			// The next writes cross the end of the 16-byte arena.
			buffer.WriteStringUtf8 ("ab\r\ncd");
			Assert.Equal ("ab", buffer.ReadLineUtf8 ());
			// cd has no line end yet, so null is returned and its bytes stay buffered until e\n
			// completes the line cde; a bare \n ends a line as well as \r\n.
			Assert.Null (buffer.ReadLineUtf8 ());
			buffer.WriteStringUtf8 ("e\n");
			Assert.Equal ("cde", buffer.ReadLineUtf8 ());
			Assert.True (buffer.IsEmpty);

			buffer.WriteUInt16 (0xBEEF);
			Assert.Equal (0xBEEF, buffer.ReadUInt16 ());
		}

		[Fact]
		public void MisuseThrowsOverflowAndUnderflow ()
		{
			var buffer = new NetworkBuffer (8, ByteOrder.LittleEndian);
			Assert.Throws<NetworkBufferUnderflowException> (() => buffer.ReadUInt32 ());
			buffer.WriteUInt64 (1);
			// Eight bytes fill the 8-byte buffer, so one more byte overflows; little-endian order
			// puts the 1 in the first byte read.
			Assert.Throws<NetworkBufferOverflowException> (() => buffer.WriteByte (0));
			Assert.Equal (1, buffer.ReadByte ());
		}
	}

	public class BinaryDumperTests
	{
		[Fact]
		public void DumpsRowsOfSixteenAndSnipsLongData ()
		{
			var lines = new List<string> ();
			var dumper = new BinaryDumper ();
			dumper.DoWriteLine += (s, e) => lines.Add (e.Line);

			dumper.Dump (Encoding.ASCII.GetBytes ("0123456789abcdefXY"));
			Assert.Equal (2, lines.Count);
			// Each row holds 16 bytes in hex with an extra space after the eighth, then the text
			// after a bar; the address is seven hex digits.
			Assert.Equal ("0000000: 30 31 32 33 34 35 36 37  38 39 61 62 63 64 65 66 |0123456789abcdef", lines [0]);
			Assert.StartsWith ("0000010: 58 59 ", lines [1]);

			lines.Clear ();
			dumper.Address = 0;
			dumper.Dump (new byte[200]);
			// The 200 bytes would make 12 full rows, but long data is shortened with a snip line.
			Assert.Contains (lines, l => l.StartsWith (" <snip"));
			Assert.True (lines.Count < 200 / 16);
		}
	}

	public class WatchDogTests
	{
		[Fact]
		public void OneShotWatchDogBalksOnceAfterTheTimeout ()
		{
			var dog = new WatchDog (50, true);
			int balked = 0;
			var fired = new ManualResetEvent (false);
			dog.Balked += (s, e) => { Interlocked.Increment (ref balked); fired.Set (); };
			dog.Start ();
			Assert.True (fired.WaitOne (5000));
			// Waits through several more timeout periods to show that a one-shot dog balks only
			// once.
			Thread.Sleep (200);
			Assert.Equal (1, balked);
		}
	}
}
