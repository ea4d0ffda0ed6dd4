/*
 * Implements a fixed-size ring buffer for encoding and decoding network data. Positions are not
 * stored directly. TotalReadBytes and TotalWriteBytes only grow, and each offset is its total
 * ANDed with Length - 1, which is why Length is a power of two. The totals' difference is the
 * unread count, so full and empty stay distinct even though their offsets coincide. Each read or
 * write checks space first and throws on shortage. It then copies in one piece, in two pieces
 * around the arena's end, or byte by byte, and only afterwards advances its total.
 */
using System;

namespace ZenvoNor.Net
{
	public class NetworkBuffer
	{
		public static readonly int DefaultRecieveBufferSize = 8192;
		public static readonly int DefaultSendBufferSize    = 8192;

		public string Name { get; set; }
		public ByteOrder Endian { get; internal set; }
		public byte[] Arena { get; private set; }
		private int mask;
		public int Length { get; private set; }

		public int TotalReadBytes { get; internal set; }
		public int TotalWriteBytes { get; internal set; }

		public NetworkBuffer(int capacity) : this (capacity, ByteOrder.BigEndian)
		{}

		public NetworkBuffer(int capacity, ByteOrder endian) : this ("<anon>", capacity, endian)
		{}

		public NetworkBuffer(string name, int capacity, ByteOrder endian)
		{
			Name = name;
			// Rounds up to a power of two: for example, 1000 becomes 2^ceil(9.97) = 1024.
			Length = (int) Math.Pow (2, Math.Ceiling (Math.Log (capacity, 2)));
			Arena  = new byte[Length];
			Endian = endian;

			TotalReadBytes  = 0;
			TotalWriteBytes = 0;

			mask = Length - 1;
		}

		/// <summary>
		/// Indexes the arena by physical position and ignores the read and write offsets.
		/// </summary>
		public byte this [int index] {
			get { return this.Arena [index]; }
			set { this.Arena [index] = value; }
		}

		public int EndOffset {
			get { return Length; }
		}
		public int ReadOffset {
			get { return CalcReadOffset (0); }
		}
		public int WriteOffset {
			get { return CalcWriteOffset (0); }
		}

		/// <summary>
		/// True when length bytes from ReadOffset end before the arena's end, so no wrap is needed.
		/// </summary>
		internal bool IsStraightReadBuffer (int length)
		{
			return ReadOffset + length <= EndOffset;
		}

		internal bool IsStraightWriteBuffer (int length)
		{
			return WriteOffset + length <= EndOffset;
		}

		private int CalcReadOffset (int diff)
		{
			return (TotalReadBytes + diff) & mask;
		}

		private int CalcWriteOffset (int diff)
		{
			return (TotalWriteBytes + diff) & mask;
		}

		public void IncReadOffset (int diff)
		{
			EnsureAvailableBytes (diff);
			TotalReadBytes += diff;
		}

		public void IncWriteOffset (int diff)
		{
			EnsureFreeBytes (diff);
			TotalWriteBytes += diff;
		}

		//
		// Util
		//

		public int AvailableBytes {
			get {
				return TotalWriteBytes - TotalReadBytes;
			}
		}
		public int FreeBytes {
			get {
				return Length - AvailableBytes;
			}
		}

		public bool IsEmpty {
			get {
				return AvailableBytes == 0;
			}
		}
		public bool IsFull {
			get {
				return FreeBytes == 0;
			}
		}

		/// <summary>
		/// Counts the unread bytes that are contiguous from ReadOffset. With Length 8, ReadOffset 6
		/// and WriteOffset 2, four bytes are unread but only 6 and 7 are contiguous. A full buffer
		/// has equal offsets, so it takes the distance to the end.
		/// </summary>
		public int AvailableStraightBytes {
			get {
				if (this.IsEmpty) {
					return 0;
				} else if (this.IsFull) {
					return this.EndOffset - this.ReadOffset;
				} else {
					if (ReadOffset < WriteOffset) {
						return WriteOffset - ReadOffset;
					} else {
						return EndOffset - ReadOffset;
					}
				}
			}
		}

		/// <summary>
		/// Free space at the arena start is not counted while the write region runs to the end.
		/// </summary>
		public int FreeStraightBytes {
			get {
				if (IsFull) {
					return 0;
				} else if (this.IsEmpty) {
					return EndOffset - WriteOffset;
				} else {
					// using (IsEmpty == false && IsFull == false)
					if (ReadOffset < WriteOffset) {
						return EndOffset - WriteOffset;
					} else {
						return ReadOffset - WriteOffset;
					}
				}
			}
		}

		/// <summary>
		/// The offset must lie strictly inside the buffer, so an empty array fails even with length
		/// 0.
		/// </summary>
		internal static void CheckBufferRange (byte[] buffer, int offset, int length)
		{
			if (null == buffer)
				throw new ArgumentNullException ("buffer", string.Format ("buffer is null (offset={0}, length={1})", offset, length));
			if (buffer.Length <= offset || offset < 0)
				throw new ArgumentOutOfRangeException ("offset", string.Format ("Invalid offset (buffer length={0}, offset={1}, length={2})", buffer.Length, offset, length));
			if (buffer.Length < offset + length || length < 0)
				throw new ArgumentOutOfRangeException ("length", string.Format ("Invalid length (buffer length={0}, offset={1}, length={2}, offset+length={3})", buffer.Length, offset, length, offset + length));
		}

		internal void EnsureAvailableBytes (int length)
		{
			if (AvailableBytes < length)
				throw new NetworkBufferUnderflowException (string.Format ("Available={0}, Required={1}, Buffer={2}", AvailableBytes, length, this));
		}

		internal void EnsureFreeBytes (int length)
		{
			if (FreeBytes < length)
				throw new NetworkBufferOverflowException (string.Format ("Free={0}, Required={1}, Buffer={2}", FreeBytes, length, this));
		}

		internal void EnsureNotEmpty ()
		{
			if (IsEmpty)
				throw new NetworkBufferUnderflowException (string.Format ("Buffer is empty (Buffer={0})", this));
		}

		internal void EnsureNotFull ()
		{
			if (IsFull)
				throw new NetworkBufferOverflowException (string.Format ("Buffer is full (Buffer={0})", this));
		}

		//
		// to string
		//

		public override string ToString ()
		{
			// O holds the physical read and write offsets and T the totals. F holds contiguous and
			// total free bytes, A contiguous and total available bytes, and L the capacity.
			return string.Format ("<NetworkBuffer[{0}] O=[R:{1},W:{2}] T=[R:{3},W:{4}] F=[{5},{6}] A=[{7},{8}], L={9}>", Name, ReadOffset, WriteOffset, TotalReadBytes, TotalWriteBytes, FreeStraightBytes, FreeBytes, AvailableStraightBytes, AvailableBytes, this.Length);
		}

		public bool FindNewLine (out int strLength, out int nlLength)
		{
			return FindNewLine (0, out strLength, out nlLength);
		}

		/// <summary>
		/// Scans unread bytes from startLength for LF and consumes nothing. A CR counts only when
		/// directly before the LF. For "ab\r\n", the LF at index 3 gives nlLength 2 and strLength 3
		/// + 1 - 0 - 2 = 2. Without an LF it returns false, and a trailing CR is still excluded
		/// from strLength.
		/// </summary>
		public bool FindNewLine (int startLength, out int strLength, out int nlLength)
		{
			bool foundCr = false;
			for (int index = startLength; index < AvailableBytes; index++) {
				var b = Arena [CalcReadOffset(index)];
				if (b == NetworkEnvironment.LfByte) {
					nlLength = (foundCr ? 2 : 1);
					strLength = index + 1 - startLength - nlLength;
					return true;
				}
				foundCr = (b == NetworkEnvironment.CrByte);
			}

			nlLength = (foundCr ? 1 : 0);
			strLength = AvailableBytes - startLength - nlLength;
			return false;
		}

		//
		// Read
		//

		public void ReadPadding (int length)
		{
			EnsureAvailableBytes (length);
			IncReadOffset (length);
		}

		public string ReadLineUtf8 ()
		{
			return ReadLine (System.Text.Encoding.UTF8);
		}

		/// <summary>
		/// Returns null until a whole line has arrived. Otherwise it reads the text, then discards
		/// the newline bytes.
		/// </summary>
		public string ReadLine (System.Text.Encoding encoding)
		{
			int readLength;
			int nlLength = 0;
			if (!FindNewLine (out readLength, out nlLength)) {
				return null;
			}

			var str = ReadString (readLength, encoding);
			IncReadOffset (nlLength);
			return str;
		}

		public string ReadStringUtf8 (int length)
		{
			return ReadString (length, System.Text.Encoding.UTF8);
		}

		public string ReadString (int length, System.Text.Encoding encoding)
		{
			// Returns before the space check, so zero-length reads always succeed.
			if (length == 0) {
				return "";
			}

			EnsureAvailableBytes (length);

			string str;

			// A wrapped span is first copied into one array, because the decoder needs contiguous
			// input and a multibyte character may straddle the wrap.
			if (IsStraightReadBuffer (length)) {
				str = encoding.GetString (this.Arena, ReadOffset, length);
			} else {
				var recvBuf = new byte[length];
				ReadBytes0 (recvBuf, 0, length);
				str = encoding.GetString (recvBuf, 0, length);
			}

			IncReadOffset (length);
			return str;
		}

		public byte[] ReadAvailableBytes ()
		{
			var b = new byte[AvailableBytes];
			ReadBytes (b, 0, b.Length);
			return b;
		}

		public byte[] ReadBytes (int length)
		{
			EnsureAvailableBytes (length);

			var buffer = new byte[length];
			ReadBytes0 (buffer, 0, length);

			IncReadOffset (length);

			return buffer;
		}

		public int ReadBytes (byte[] buffer, int offset, int length)
		{
			EnsureAvailableBytes (length);

			ReadBytes0 (buffer, offset, length);

			IncReadOffset (length);

			return length;
		}

		public bool ReadBoolean ()
		{
			return ReadUInt8 () != 0;
		}

		public byte ReadByte ()
		{
			return ReadUInt8 ();
		}
		public sbyte ReadSInt8 ()
		{
			return unchecked((sbyte) ReadUInt8 ());
		}

		public short ReadSInt16 ()
		{
			return unchecked((short) ReadUInt16 ());
		}

		public int ReadSInt32 ()
		{
			return unchecked((int) ReadUInt32 ());
		}

		public long ReadSInt64 ()
		{
			return unchecked((long) ReadUInt64 ());
		}

		public byte ReadUInt8 ()
		{
			EnsureAvailableBytes (1);

			var value = this.Arena [ReadOffset];

			IncReadOffset (1);

			return value;
		}

		public ushort ReadUInt16 ()
		{
			EnsureAvailableBytes (2);

			ushort value;

			// Takes the fast path only when the bytes are contiguous and the byte order matches
			// the machine's, since BitConverter reads in machine order.
			if (IsStraightReadBuffer (2) && NetworkEnvironment.SystemEndian == Endian) {
				value = BitConverter.ToUInt16 (this.Arena, ReadOffset);
			} else {
				value = unchecked((ushort) ReadUInt (2));
			}

			IncReadOffset (2);

			return value;
		}

		public uint ReadUInt32 ()
		{
			EnsureAvailableBytes (4);

			uint value;

			if (IsStraightReadBuffer (4) && NetworkEnvironment.SystemEndian == Endian) {
				value = BitConverter.ToUInt32 (this.Arena, ReadOffset);
			} else {
				value = unchecked((uint) ReadUInt (4));
			}

			IncReadOffset (4);

			return value;
		}

		public ulong ReadUInt64 ()
		{
			EnsureAvailableBytes (8);

			ulong value;

			if (IsStraightReadBuffer(8) && NetworkEnvironment.SystemEndian == Endian) {
				value = BitConverter.ToUInt64 (Arena, ReadOffset);
			} else {
				value = ReadUInt (8);
			}

			IncReadOffset (8);

			return value;
		}

		/// <summary>
		/// Combines bytes at the read position without advancing, and masks each offset so a value
		/// can cross the end. Bytes 01 02 give 0x0102 big-endian and 0x0201 little-endian.
		/// </summary>
		private ulong ReadUInt (int length)
		{
			ulong value = 0;

			if (Endian == ByteOrder.BigEndian) {
				for (int i = 0; i < length; ++i) {
					byte b = (Arena [CalcReadOffset(i)]);
					value = (value << 8) | b;
				}
			} else {
				for (int i = length - 1; i >= 0; --i) {
					byte b = (Arena [CalcReadOffset(i)]);
					value = (value << 8) | b;
				}
			}
			return value;
		}

		/// <summary>
		/// Copies without checking or advancing, so callers must ensure availability first. A
		/// wrapped span is copied up to the arena's end, then the rest comes from index 0.
		/// </summary>
		private void ReadBytes0 (byte[] buffer, int dstOffset, int length)
		{
			if (IsStraightReadBuffer(length)) {
				Array.Copy (this.Arena, ReadOffset, buffer, dstOffset, length);
			} else {
				int len1 = AvailableStraightBytes;
				Array.Copy (this.Arena, ReadOffset, buffer, dstOffset, len1);
				Array.Copy (this.Arena, 0, buffer, dstOffset + len1, length - len1);
			}
		}


		//
		// Write
		//

		public void WritePadding (int length)
		{
			WritePadding (length, true);
		}
		/// <summary>
		/// With zeroClear false, the space is claimed but keeps whatever bytes were there.
		/// </summary>
		public void WritePadding (int length, bool zeroClear)
		{
			EnsureFreeBytes (length);

			if (zeroClear) {
				for (int i = 0; i < length; ++i) {
					Arena [CalcWriteOffset (i)] = 0;
				}
			}

			IncWriteOffset (length);
		}

		public void WriteStringUtf8 (string str)
		{
			WriteString (str, System.Text.Encoding.UTF8);
		}

		public void WriteString (string str, System.Text.Encoding encoding)
		{
			// The encoded size is what must fit, not str.Length, because UTF-8 may use several
			// bytes per character.
			int strLen = encoding.GetByteCount (str);

			EnsureFreeBytes (strLen);

			WriteString0(str, strLen, encoding);

			IncWriteOffset (strLen);
		}

		public void WriteBytes (NetworkBuffer buffer)
		{
			// Checks room for the whole source first, so the loop cannot fail midway. Each pass
			// copies and consumes one contiguous run of the source, at most two passes.
			EnsureFreeBytes (buffer.AvailableBytes);

			while (buffer.AvailableBytes > 0) {
				var readableLength = buffer.AvailableStraightBytes;

				WriteBytes (buffer.Arena, buffer.ReadOffset, readableLength);
				buffer.IncReadOffset (readableLength);
			}
		}

		public void WriteBytes (byte[] buffer)
		{
			WriteBytes (buffer, 0, buffer.Length);
		}
		public void WriteBytes (byte[] buffer, int startOffset, int length)
		{
			// Returns before any check, so an empty copy succeeds whatever array and offset are
			// passed.
			if (length == 0) {
				return;
			}

			EnsureFreeBytes (length);

			WriteBytes0 (buffer, startOffset, length);
			IncWriteOffset (length);
		}

		public void WriteBoolean (bool v)
		{
			WriteUInt8 ((byte) (v ? 1 : 0));
		}

		public void WriteByte (byte v)
		{
			WriteUInt8  (v);
		}

		public void WriteSInt8 (sbyte v)
		{
			WriteUInt8  (unchecked((byte) v));
		}

		public void WriteSInt16 (short v)
		{
			WriteUInt16 (unchecked((ushort) v));
		}

		public void WriteSInt32 (int v)
		{
			WriteUInt32 (unchecked((uint) v));
		}

		public void WriteSInt64 (long v)
		{
			WriteUInt64 (unchecked((ulong) v));
		}

		public void WriteUInt8 (byte v)
		{
			EnsureFreeBytes (1);

			this.Arena [WriteOffset] = v;

			IncWriteOffset (1);
		}

		public void WriteUInt16 (ushort v)
		{
			EnsureFreeBytes (2);

			WriteUInt (2, v);

			IncWriteOffset (2);
		}

		public void WriteUInt32 (uint v)
		{
			EnsureFreeBytes (4);

			WriteUInt (4, v);

			IncWriteOffset (4);
		}

		public void WriteUInt64 (ulong v)
		{
			EnsureFreeBytes (8);

			WriteUInt (8, v);

			IncWriteOffset (8);
		}

		private void WriteString0 (string str, int strBytes, System.Text.Encoding encoding)
		{
			if (IsStraightWriteBuffer(strBytes)) {
				encoding.GetBytes (str, 0, str.Length, this.Arena, WriteOffset);
			} else {
				var retWrite = encoding.GetBytes (str);
				WriteBytes0 (retWrite, 0, retWrite.Length);
			}
		}

		private void WriteBytes0 (byte[] buffer, int srcOffset, int length)
		{
			if (IsStraightWriteBuffer(length)) {
				Array.Copy (buffer, srcOffset, Arena, WriteOffset, length);
			} else {
				var length1 = FreeStraightBytes;
				Array.Copy (buffer, srcOffset, this.Arena, WriteOffset, length1);
				Array.Copy (buffer, srcOffset + length1, this.Arena, 0, length - length1);
			}
		}

		/// <summary>
		/// Writes the low length bytes of v without advancing, and drops any higher bits.
		/// Big-endian fills backward from the last position, so 0x0102 becomes 01 02, while
		/// little-endian gives 02 01.
		/// </summary>
		private void WriteUInt (int length, ulong v)
		{
			if (Endian == ByteOrder.BigEndian) {
				for (int i = length - 1; i >= 0; --i) {
					var b = (byte) ((v) & 0xFF);
					this.Arena [CalcWriteOffset(i)] = b;
					v >>= 8;
				}
			} else {
				for (int i = 0; i < length; ++i) {
					var b = (byte) ((v) & 0xFF);
					this.Arena [CalcWriteOffset(i)] = b;
					v >>= 8;
				}
			}
		}

		//
		// for Debug
		//

		public void WriteBufferToLog (Util.Log.ILogger logger, Util.Log.Loglevel level, int maxDataSize)
		{
			logger.Write (level, Util.Utility.GetMethodName (),
				ToString (),
				string.Format ("Requested Data Size={0}", maxDataSize)
			);

			if (maxDataSize <= 0) {
				return;
			}

			maxDataSize = Math.Min (this.Length, maxDataSize);

			int startOffset = 0;
			int endOffset = 0;

			// Logs the maxDataSize raw arena bytes ending at ReadOffset inclusive, whether or not
			// they are still unread.
			endOffset = this.ReadOffset;
			startOffset = endOffset - maxDataSize + 1;
			// When the range starts before index 0, a previously wrapped arena supplies its tail.
			// With Length 16, ReadOffset 3 and 6 requested, indices 14..15 and then 0..3 are
			// logged. Without a wrap, only 0..3 are logged.
			if (startOffset < 0) {
				// On rounding
				if (TotalWriteBytes > this.Length) {
					WriteBufferToLog (logger, level, this.Length + startOffset, this.Length - 1);
				}
				WriteBufferToLog (logger, level, 0, endOffset);
				return;
			}

			WriteBufferToLog (logger, level, startOffset, endOffset);
		}

		private void WriteBufferToLog (Util.Log.ILogger logger, Util.Log.Loglevel level, int startOffset, int endOffset)
		{
			logger.Write (level, Util.Utility.GetMethodName (), string.Format ("Flush from {0} to {1}.", startOffset, endOffset));
			// Prints the inclusive range as uppercase dashed hex.
			logger.Write (level, Util.Utility.GetMethodName (), BitConverter.ToString (
				System.Linq.Enumerable.ToArray (System.Linq.Enumerable.Take (System.Linq.Enumerable.Skip (this.Arena, startOffset), endOffset - startOffset + 1))
			));
		}
	}
}
