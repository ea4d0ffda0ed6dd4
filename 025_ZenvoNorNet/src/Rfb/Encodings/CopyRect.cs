/*
 * Reads a CopyRect rectangle, which carries only a 16-bit source x and y, and draws it by having
 * the surface copy its own pixels from that source to the framebuffer rectangle's position and
 * size.
 */
using System;

namespace ZenvoNor.Net.Rfb.Encodings {

	/// <summary>
	/// CopyRect エンコーディング
	/// </summary>
	[Encoding(RfbEncodeType.CopyRect, Enable = true, Priority = 2)]
	internal class CopyRect : EncodingBase, IRfbEncoding, IRenderer {

		public UInt16 srcX;
		public UInt16 srcY;

		public CopyRect(RfbFramebuffer framebuffer) : base(framebuffer) {

		}

		public void ReadFrom(RfbStream rfb, string name) {
			// Requests the 4 bytes that the two 16-bit reads below consume.
			rfb.FillIn(4, name + " CopyRect");
			srcX = rfb.ReadUInt16("src-x-position");
			srcY = rfb.ReadUInt16("src-y-position");
		}

		public void Draw(ISurface surface) {
			RfbFramebuffer fb = Framebuffer;
			surface.CopyRect(srcX, srcY, fb.Width, fb.Height, fb.X, fb.Y);
		}

	}

}
