/*
 * Reads a cursor rectangle's payload, the cursor pixels followed by a bitmask, but draws nothing;
 * the class is registered with Enable = false.
 */
using System;

namespace ZenvoNor.Net.Rfb.Encodings {

	[Encoding(RfbEncodeType.Cursor, Enable = false, Priority = 1)]
	internal class PsuedoCursor : EncodingBase, IRfbEncoding, IRenderer {

		internal byte[] cursorPixels;
		internal byte[] bitmask;

		public PsuedoCursor(RfbFramebuffer framebuffer) : base(framebuffer) {
		}

		public void ReadFrom(RfbStream rfb, string name) {
			int cursorSize = Framebuffer.Width * Framebuffer.Height * Framebuffer.BytesPerPixel();
			cursorPixels = rfb.ReadBytes(cursorSize, name + " Cursor pixels");

			// One bit per pixel with each row padded to whole bytes: width 10 gives (10 + 7) / 8 =
			// 2 bytes per row, times the height.
			int maskSize = (int)Math.Floor(((double)Framebuffer.Width + 7) / 8) * Framebuffer.Height;
			bitmask = rfb.ReadBytes(maskSize, name + " bitmask");
		}

		public void Draw(ISurface surface) {

		}

	}

}
