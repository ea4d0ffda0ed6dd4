/*
 * Models the RFB pixel-format record: reads and writes its fields in wire order and maps it to and
 * from the four layouts handled here, 8-bit indexed, 16-bit 555 and 565, and 32-bit. Format
 * derives the layout from the current fields, and setting it rewrites every field for that layout.
 * The GDI and WPF conversions both go through Format and a lookup table, so a record outside the
 * four layouts throws on either path.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Net.Sockets;
using System.Text;
using System.Windows.Media;
using ZenvoNor.Net.Vnc;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace ZenvoNor.Net.Rfb {
	public class RfbPixelFormat {

		/// <summary>
		/// GDI の PixelFormat へ変換する。
		/// </summary>
		static Dictionary<RfbPixelFormats, PixelFormat> RfbToGdiPixelFormats = new Dictionary<RfbPixelFormats, PixelFormat> {
			{ RfbPixelFormats.Indexed8, PixelFormat.Format8bppIndexed },
			{ RfbPixelFormats.Rgb16_555, PixelFormat.Format16bppRgb555 },
			{ RfbPixelFormats.Rgb16_565, PixelFormat.Format16bppRgb565 },
			{ RfbPixelFormats.Rgb32, PixelFormat.Format32bppRgb },
		};

		/// <summary>
		/// WPF の PixelFormatへ変換する。
		/// </summary>
		/// (Held by a nested class, so only the WPF calls load PresentationCore.)
		static class Wpf {
		/// <summary>
		/// Same keys as the GDI table; the 16- and 32-bit entries map to WPF's blue-first formats.
		/// </summary>
		internal static Dictionary<RfbPixelFormats, System.Windows.Media.PixelFormat> RfbToWpfPixelFormats = new Dictionary<RfbPixelFormats, System.Windows.Media.PixelFormat> {
			{ RfbPixelFormats.Indexed8, PixelFormats.Indexed8 },
			{ RfbPixelFormats.Rgb16_555, PixelFormats.Bgr555 },
			{ RfbPixelFormats.Rgb16_565, PixelFormats.Bgr565 },
			{ RfbPixelFormats.Rgb32, PixelFormats.Bgr32 },
		};
		}

		public void SetGdiPixelFormat(PixelFormat format) {
			// Accepts only a value present in the GDI table and then sets every field through
			// SetFormat; Format16bppRgb565, for example, becomes 16 bpp, depth 16, maxima 31/63/31
			// and shifts 11/5/0.
			SetForeingPixelFormat(format, RfbToGdiPixelFormats);
		}

		public PixelFormat ToGdiPixelFormat() {
			return ToForeingPixelFormat(RfbToGdiPixelFormats);
		}


		public void SetWpfPixelFormat(System.Windows.Media.PixelFormat format) {
			SetForeingPixelFormat(format, Wpf.RfbToWpfPixelFormats);
		}

		public System.Windows.Media.PixelFormat ToWpfPixelFormat() {
			return ToForeingPixelFormat(Wpf.RfbToWpfPixelFormats);
		}

		//
		// Properties
		//

		public byte BitsPerPixel { get; set; }

		public byte Depth { get; set; }

		/// <summary>
		/// Only read, written and printed here; GuessFormat and SetFormat leave it untouched.
		/// </summary>
		public bool IsBigEndian { get; set; }

		public bool IsTrueColor { get; set; }

		public UInt16 RedMax { get; set; }

		public UInt16 GreenMax { get; set; }

		public UInt16 BlueMax { get; set; }

		public byte RedShift { get; set; }

		public byte GreenShift { get; set; }

		public byte BlueShift { get; set; }

		/// <summary>
		/// サポートしているピクセルフォーマットを設定する。
		/// </summary>
		public RfbPixelFormats Format {
			// Recomputed from the fields on every read, so it throws
			// VncMessageNotSupportedException for a record outside the four layouts.
			get { return GuessFormat(); }
			set { SetFormat(value); }
		}

		public int BytesPerPixel {
			// Integer division: 32 bits gives 4, and depth plays no part.
			get { return BitsPerPixel / 8; }
		}

		public int RedBits {
			// Truncated base-2 log of max + 1: RedMax 31 gives 5, and a max of 0, as in the
			// indexed layout, gives 0.
			get { return (int)Math.Log(RedMax + 1, 2); }
		}

		public int GreenBits {
			get { return (int)Math.Log(GreenMax + 1, 2); }
		}

		public int BlueBits {
			get { return (int)Math.Log(BlueMax + 1, 2); }
		}

		//
		// Static method
		//

		public static RfbPixelFormat ReadFrom(RfbStream rfb) {
			// Fields arrive in the RFB order, and the 3 padding bytes complete the 16-byte record.
			RfbPixelFormat format = new RfbPixelFormat();
			format.BitsPerPixel = rfb.ReadUInt8("bits-per-pixel");
			format.Depth = rfb.ReadUInt8("depth");
			format.IsBigEndian = rfb.ReadBoolean("big-endian-flag");
			format.IsTrueColor = rfb.ReadBoolean("true-colour-flag");
			format.RedMax = rfb.ReadUInt16("red-max");
			format.GreenMax = rfb.ReadUInt16("green-max");
			format.BlueMax = rfb.ReadUInt16("blue-max");
			format.RedShift = rfb.ReadUInt8("red-shift");
			format.GreenShift = rfb.ReadUInt8("green-shift");
			format.BlueShift = rfb.ReadUInt8("blue-shift");
			rfb.ReadPadding(3);
			return format;
		}

		//
		// Public method
		//

		public void WriteTo(RfbStream rfb) {
			// Same order as ReadFrom, so a written record reads back with the same values.
			rfb.WriteUInt8(BitsPerPixel, "bits-per-pixel");
			rfb.WriteUInt8(Depth, "depth");
			rfb.WriteBoolean(IsBigEndian, "big-endian-flag");
			rfb.WriteBoolean(IsTrueColor, "true-colour-flag");
			rfb.WriteUInt16(RedMax, "red-max");
			rfb.WriteUInt16(GreenMax, "green-max");
			rfb.WriteUInt16(BlueMax, "blue-max");
			rfb.WriteUInt8(RedShift, "red-shift");
			rfb.WriteUInt8(GreenShift, "green-shift");
			rfb.WriteUInt8(BlueShift, "blue-shift");
			rfb.WritePadding(3);
		}

		//
		// Private method
		//

		private RfbPixelFormats GuessFormat() {
			// Only the true-colour flag, bpp and green width decide; red, blue, shifts, depth and
			// endianness go unchecked, so any 16 bpp record with 5 green bits is taken as 555.
			int green = GreenBits;
			int bpp = BitsPerPixel;
			bool isTrueColor = IsTrueColor;
			if (isTrueColor) {
				if ((bpp == 16) && (green == 5)) {
					return RfbPixelFormats.Rgb16_555;
				} else if ((bpp == 16) && (green == 6)) {
					return RfbPixelFormats.Rgb16_565;
				} else if (bpp == 32) {
					return RfbPixelFormats.Rgb32;
				} else {
					throw new VncMessageNotSupportedException("Invalid true color bpp: " + BitsPerPixel);
				}
			} else {
				if (bpp == 8) {
					return RfbPixelFormats.Indexed8;
				} else {
					// Indexed records other than 8 bpp throw as well.
					throw new VncMessageNotSupportedException("Invalid true color bpp: " + BitsPerPixel);
				}
			}
		}

		/// <summary>
		/// Overwrites every field except IsBigEndian, which keeps whatever value it had.
		/// </summary>
		private void SetFormat(RfbPixelFormats format) {

			//
			// サポートしているピクセルフォーマット。
			//
			if (format == RfbPixelFormats.Indexed8) {
				BitsPerPixel = 8;
				Depth = 8;
				IsTrueColor = false;
				RedMax = 0;
				GreenMax = 0;
				BlueMax = 0;
				RedShift = 0;
				GreenShift = 0;
				BlueShift = 0;

			} else if (format == RfbPixelFormats.Rgb16_555) {
				BitsPerPixel = 16;
				Depth = 15;
				IsTrueColor = true;
				// 2^5 - 1 = 31 for each channel: red in bits 10-14, green 5-9, blue 0-4, leaving
				// the top bit unused as depth 15 reflects.
				RedMax = (UInt16)(Math.Pow(2, 5) - 1);
				GreenMax = (UInt16)(Math.Pow(2, 5) - 1);
				BlueMax = (UInt16)(Math.Pow(2, 5) - 1);
				RedShift = 10;
				GreenShift = 5;
				BlueShift = 0;

			} else if (format == RfbPixelFormats.Rgb16_565) {
				BitsPerPixel = 16;
				Depth = 16;
				IsTrueColor = true;
				// Green gets 6 bits (max 63) at shift 5 and red sits at shift 11, so the channels
				// fill bits 11-15, 5-10 and 0-4.
				RedMax = (UInt16)(Math.Pow(2, 5) - 1);
				GreenMax = (UInt16)(Math.Pow(2, 6) - 1);
				BlueMax = (UInt16)(Math.Pow(2, 5) - 1);
				RedShift = 11;
				GreenShift = 5;
				BlueShift = 0;

			} else if (format == RfbPixelFormats.Rgb32) {
				BitsPerPixel = 32;
				Depth = 24;
				IsTrueColor = true;
				// Three 8-bit channels at shifts 16, 8 and 0 fill the low 24 bits, hence depth 24
				// within 32 bits per pixel.
				RedMax = (UInt16)(Math.Pow(2, 8) - 1);
				GreenMax = (UInt16)(Math.Pow(2, 8) - 1);
				BlueMax = (UInt16)(Math.Pow(2, 8) - 1);
				RedShift = 16;
				GreenShift = 8;
				BlueShift = 0;
			} else {
				// 未サポート
				throw new ArgumentException("Unsupported pixel format: " + format);
			}
		}

		protected void SetForeingPixelFormat<T>(T format, Dictionary<RfbPixelFormats, T> mapper) {

			// Checked first so an unknown value fails with an ArgumentException naming the
			// platform type instead of leaving the loop without setting anything.
			if (!mapper.ContainsValue(format)) {
				// 未サポート
				throw new ArgumentException(string.Format("Unsupported {0} pixel format: {1}", typeof(T), format));
			}

			// Each value occurs once in both tables, so the first match found is the only one.
			foreach (KeyValuePair<RfbPixelFormats, T> pair in mapper) {
				if (pair.Value.Equals(format)) {
					SetFormat(pair.Key);
					return;
				}
			}
		}

		protected T ToForeingPixelFormat<T>(Dictionary<RfbPixelFormats, T> mapper) {
			// Goes through Format, so an unsupported record throws VncMessageNotSupportedException
			// here too.
			return mapper[Format];
		}

		public override string ToString() {

			StringBuilder sb = new StringBuilder();
			// Example output after setting Rgb32 on a little-endian record: <RfbPixelFormat: 32
			// bpp (depth 24), LE, TrueColor, R=[255,16], G=[255,8], B=[255,0]>.
			sb.AppendFormat("<{0}: ", GetType().Name);

			sb.AppendFormat("{0} bpp (depth {1})", BitsPerPixel, Depth);
			sb.Append(", ");

			sb.Append(IsBigEndian ? "BE" : "LE");
			sb.Append(", ");

			sb.Append(IsTrueColor ? "TrueColor" : "Indexed");
			sb.Append(", ");

			sb.AppendFormat("R=[{0},{1}]", RedMax, RedShift);
			sb.Append(", ");
			sb.AppendFormat("G=[{0},{1}]", GreenMax, GreenShift);
			sb.Append(", ");
			sb.AppendFormat("B=[{0},{1}]", BlueMax, BlueShift);

			sb.Append(">");
			return sb.ToString();
		}
	}
}
