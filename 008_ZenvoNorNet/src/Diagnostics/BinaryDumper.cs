/*
 * Formats byte arrays as hex dumps of sixteen bytes per line, with an address column, grouped hex
 * cells and a character column. Each finished line goes to DoWriteLine subscribers. Address sets
 * where the next dump starts, and EnableAddressCounter advances it after each Dump so that
 * successive calls continue one another. Dumps over 112 bytes show only their first three rows and
 * their tail. The static Inspect helpers produce short one-line log text.
 */
using System;
using System.Linq;
using System.Text;

namespace ZenvoNor.Net.Diagnostics
{
	public class BinaryDumper
	{
		public event DoWriteLineEventHandler DoWriteLine;
		/// <summary>
		/// With no subscribers the line is dropped.
		/// </summary>
		void OnDoWriteLine (string dump)
		{
			if (this.DoWriteLine == null) {
				return;
			}
			var e = new DoWriteLineEventArgs ();
			e.Line = dump;
			this.DoWriteLine (this, e);
		}

		public int Address { get; set; }
		public bool EnableAddressCounter { get; set; }
		/// <summary>
		/// Gets or sets the group bytes size (Byte).
		/// </summary>
		/// <value>
		/// The group size.
		/// </value>
		public int GroupSize { get; set; }
		/// <summary>
		/// Gets or sets the leading bytes width (Hex).
		/// </summary>
		/// <value>
		/// The width of the leading address.
		/// </value>
		public int AddressWidth { get; set; }
		public string ByteSeparator { get; set; }
		public string ByteGroupSeparator { get; set; }
		public string AddressSeparator { get; set; }
		public string HexDumpSeparator { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="BinaryDumper"/> class.
		/// </summary>
		public BinaryDumper ()
		{
			Address = 0;
			EnableAddressCounter = true;
			AddressWidth = 7;
			AddressSeparator = ": ";
			GroupSize = 8;
			ByteSeparator = " ";
			ByteGroupSeparator = "  ";
			HexDumpSeparator = " |";
		}

		/// <summary>
		/// Dumps the specified data.
		/// </summary>
		/// <param name="data">The data.</param>
		public void Dump (byte[] data)
		{
			Dump (data, 0, data.Length);
		}

		/// <summary>
		/// Dumps the specified data.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="offset">The offset.</param>
		/// <param name="size">The size.</param>
		public void Dump (byte[] data, int offset, int size)
		{
			// Builds a format such as "{0:x7}", so addresses print as lowercase hex padded to
			// AddressWidth digits.
			string addressBlock = string.Format ("{{0:x{0}}}", AddressWidth);
			int startLeadingIndex = Address % 16;
			// Starting at minus the misalignment keeps rows on 16-byte boundaries. With Address
			// 0x13, rowIndex starts at -3, the first row is labeled 0x10, and its first three
			// cells are blank.
			for (var rowIndex = -startLeadingIndex; rowIndex < size;) {
				var sb = new StringBuilder (80);
				sb.Append (string.Format (addressBlock, Address + rowIndex));
				sb.Append (AddressSeparator);

				// 16 byte / line
				for (var colIndex = 0; colIndex < 16; ++colIndex) {
					if (0 <= rowIndex + colIndex && rowIndex + colIndex < size) {
						sb.Append (ToHexString (data, offset + rowIndex + colIndex, 1));
					} else {
						sb.Append ("  ");
					}
					// The last column gets HexDumpSeparator and every GroupSize-th column gets
					// ByteGroupSeparator. GroupSize must be nonzero, or the modulo throws.
					if (colIndex + 1 == 16) {
						sb.Append (HexDumpSeparator);
					} else if ((colIndex + 1) % GroupSize == 0) {
						sb.Append (ByteGroupSeparator);
					} else {
						sb.Append (ByteSeparator);
					}
				}

				// print out
				for (var colIndex = 0; colIndex < 16; ++colIndex) {
					if (rowIndex + colIndex < 0) {
						sb.Append (" ");
					} else if (rowIndex + colIndex < size) {
						// Each byte becomes the character with the same code, and control
						// characters, including 0x7F to 0x9F, print as '.'.
						char c = (char) data [offset + rowIndex + colIndex];
						sb.Append (char.IsControl (c) ? '.' : c);
					} else {
						sb.Append (" ");
					}
				}
				this.OnDoWriteLine (sb.ToString ());

				// check truncate
				if (size > 16 * 7 && rowIndex + startLeadingIndex == 16 * 2) {
					int truncEnd = size - (16 * 2 + 16) - ((size + startLeadingIndex) % 16);
					this.OnDoWriteLine (string.Format (" <snip {0:#,0} bytes>", truncEnd - rowIndex));
					rowIndex = Math.Max (truncEnd, rowIndex);
				}
				rowIndex += 16;
			}
			// Advancing by size rather than by printed rows keeps addresses continuous even after
			// a snip.
			if (EnableAddressCounter) {
				Address += size;
			}
		}

		string ToHexString (byte[] data, int startIndex, int length)
		{
			return Inspect (data, startIndex, length).Replace ("-", ByteSeparator);
		}

		/// <summary>
		/// バイナリを16進文字列にする
		/// </summary>
		/// <param name="buffer">バッファ</param>
		/// <param name="dumpLength">長さ</param>
		public static string Inspect (byte[] buffer, int dumpLength)
		{
			return Inspect (buffer, 0, buffer.Length, dumpLength);
		}
		/// <summary>
		/// With bytes 0a ff 10 and dumpLength 2, the result is "0a-ff ... (3 bytes)".
		/// </summary>
		public static string Inspect (byte[] buffer, int offset, int bufferLength, int dumpLength)
		{
			string retStr = Inspect (buffer, offset, dumpLength);

			if (dumpLength < bufferLength) {
				retStr = string.Format ("{0} ... ({1:#,0} bytes)", retStr, bufferLength);
			}

			return retStr;
		}
		public static string Inspect (byte[] buffer, int offset, int dumpLength)
		{
			int inspectLen = Math.Min (dumpLength, buffer.Length - offset);
			return BitConverter.ToString (buffer, offset, inspectLen).ToLower ();
		}

		/// <summary>
		/// ToString - ex. used DEBUG
		/// </summary>
		/// <returns>うまいこと文字列化した文字列</returns>
		public static string Inspect (object v, int maxlength)
		{
			if (null == v) {
				return "(null)";
			}

			// String.Formatで"{0}"を使うとまずいので。
			var sv = v.ToString ();
			// Truncation comes before escaping, so the result can exceed maxlength. A negative
			// maxlength makes Substring throw.
			if (maxlength < sv.Length) {
				sv = sv.Substring (0, maxlength) + "...";
			}
			// Quotes, backslashes and control characters become escape sequences, which keeps the
			// value on one line.
			sv = System.Text.RegularExpressions.Regex.Replace (sv, @"[\0\a\b\f\n\r\t\v\'\""\\]", m => {
				var s = m.Groups [0].Value;
				switch (s) {
				case "'":
					return @"\'";
				case "\"":
					return @"\""";// ex. "\""
				case "\\":
					return @"\\";
				case "\0":
					return @"\0";
				case "\a":
					return @"\a";
				case "\b":
					return @"\b";
				case "\f":
					return @"\f";
				case "\n":
					return @"\n";
				case "\r":
					return @"\r";
				case "\t":
					return @"\t";
				case "\v":
					return @"\v";
				default:
					return s;
				}
			});

			if (v is string) {
				return "\"" + sv + "\"";
			} else {
				return sv;
			}
		}
	}
}
