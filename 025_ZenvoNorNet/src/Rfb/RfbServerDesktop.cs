/*
 * Holds the desktop the server describes at initialisation, read by ReadFrom as width, height,
 * pixel format and a UTF-8 name, and creates GDI or WPF bitmaps of matching size and format. For
 * an indexed format the GDI bitmap takes its palette from ColorMap, which must be set before
 * NewBitmap is called.
 */
using System.Net.Sockets;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Drawing.Color;

namespace ZenvoNor.Net.Rfb {
	public class RfbServerDesktop : RfbRectangle {
		public string Name { get; private set; }
		public RfbColorMap ColorMap { get; set; }

		public Bitmap NewBitmap() {
			Bitmap bitmap = new Bitmap(Width, Height, PixelFormat.ToGdiPixelFormat());
			if (!PixelFormat.IsTrueColor) {
				// Bitmap.Palette returns a copy, so the entries are edited on that copy and then
				// assigned back.
				Color[] palette = ColorMap.ToGdiColorPalette();
				ColorPalette colorPalette = bitmap.Palette;
				// An 8-bit indexed bitmap's palette has 256 entries, matching the array from
				// ToGdiColorPalette.
				for (int i = 0; i < colorPalette.Entries.Length; i++) {
					colorPalette.Entries[i] = palette[i];
				}
				bitmap.Palette = colorPalette;
			}
			return bitmap;
		}

		public WriteableBitmap NewWriteableBitmap() {
			return NewWriteableBitmap(this.Width, this.Height);
		}

		public WriteableBitmap NewWriteableBitmap(int width, int height) {
			// 96 DPI on both axes and no palette.
			return new WriteableBitmap(
				width,
				height,
				96.0,
				96.0,
				PixelFormat.ToWpfPixelFormat(),
				null
				);
		}

		public static RfbServerDesktop ReadFrom(RfbStream rfb) {
			RfbServerDesktop info = new RfbServerDesktop();
			// The desktop always starts at 0,0; width and height are 16-bit values on the wire.
			info.X = 0;
			info.Y = 0;
			info.Width = rfb.ReadUInt16("framebuffer-width");
			info.Height = rfb.ReadUInt16("framebuffer-height");
			info.PixelFormat = RfbPixelFormat.ReadFrom(rfb);
			int nameLength = (int)rfb.ReadUInt32("name-length");
			info.Name = rfb.ReadStringUtf8(nameLength, "name-string");
			return info;
		}
	}
}
