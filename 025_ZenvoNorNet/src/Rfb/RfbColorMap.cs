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
			return null;
		}

		public BitmapPalette ToWpfColorPalette() {
			return null;
		}

		public RfbColorMap(int firstColor, int nColor) {
			this.firstColor = firstColor;
			this.nColor = nColor;
			colors = new byte[nColor , 3];
		}

		public void Add(int index, int r, int g, int b) {
			colors[index, 0] = (byte)r;
			colors[index, 1] = (byte)g;
			colors[index, 2] = (byte)b;
		}
	}
}
