/*
 * Describes a rectangle of the remote screen together with its pixel format, and derives byte
 * sizes from them: stride is width times bytes per pixel and size is height times stride. The New
 * methods give the same size at the origin, while the To methods keep the position.
 */
using System.Drawing;
using System.Windows;

namespace ZenvoNor.Net.Rfb {
	public class RfbRectangle {
		public int X { get; set; }
		public int Y { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public RfbPixelFormat PixelFormat { get; set; }
		public Rectangle NewRectangle() {
			return new Rectangle(0, 0, Width, Height);
		}
		public Rectangle ToRectangle() {
			return new Rectangle(X, Y, Width, Height);
		}
		public Int32Rect NewInt32Rect() {
			return new Int32Rect(0, 0, Width, Height);
		}
		public Int32Rect ToInt32Rect() {
			return new Int32Rect(X, Y, Width, Height);
		}
		public int BytesPerPixel() {
			return PixelFormat.BytesPerPixel;
		}
		public int PixelCount() {
			return Height * Width;
		}
		public int Stride() {
			return Width * BytesPerPixel();
		}
		public int Size() {
			return Height * Stride();
		}
		public int Offset(RfbServerDesktop desktop) {
			// Byte offset of this rectangle's top-left pixel in the desktop's buffer. Example: x
			// 10, y 2 in a 100-wide desktop at 4 bytes per pixel is 2 * 400 + 10 * 4 = 840.
			return Y * desktop.Stride() + X * desktop.BytesPerPixel();
		}
	}
}
