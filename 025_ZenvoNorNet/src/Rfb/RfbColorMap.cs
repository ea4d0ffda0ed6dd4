/*
 * Holds a run of nColor palette entries starting at index firstColor, filled through Add, and
 * expands them into a 256-entry GDI palette for indexed bitmaps; the WPF conversion returns null.
 */
using System.Drawing;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Drawing.Color;

namespace ZenvoNor.Net.Rfb {
	public class RfbColorMap {

		private int firstColor;
		private int nColor;
		private byte[,] colors;

		public Color[] ToGdiColorPalette() {
			// 256 entries, as an 8-bit indexed bitmap has; those the map does not set stay black.
			var palette = new Color[256];
			for (int i = 0; i < palette.Length; i++) {
				palette[i] = Color.Black;
			}
			// Stops after nColor entries or at index 255, whichever comes first: a map starting at
			// 250 with 10 colours sets only 250 to 255.
			for (int i = 0; i < nColor && firstColor + i < palette.Length; i++) {
				palette[firstColor + i] = Color.FromArgb(colors[i, 0], colors[i, 1], colors[i, 2]);
			}
			return palette;
		}

		public BitmapPalette ToWpfColorPalette() {
			return null;
		}

		public RfbColorMap(int firstColor, int nColor) {
			this.firstColor = firstColor;
			this.nColor = nColor;
			colors = new byte[nColor , 3];
		}

		/// <summary>
		/// index is relative to firstColor and must be below nColor, since colors holds only nColor
		/// rows.
		/// </summary>
		public void Add(int index, int r, int g, int b) {
			// RFB colours are 16-bit; the high byte is the 8-bit colour.
			colors[index, 0] = (byte)(r >> 8);
			colors[index, 1] = (byte)(g >> 8);
			colors[index, 2] = (byte)(b >> 8);
		}
	}
}
