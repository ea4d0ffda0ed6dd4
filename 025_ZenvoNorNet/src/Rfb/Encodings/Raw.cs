/*
 * Reads a Raw rectangle as one block of Framebuffer.Size() pixel bytes and hands it unchanged,
 * with the framebuffer's position, size and stride, to the surface.
 */
namespace ZenvoNor.Net.Rfb.Encodings {
	/// <summary>
	/// Raw エンコーディング
	/// </summary>
	[Encoding(RfbEncodeType.Raw, Enable = true, Priority = 1)]
	internal class Raw : EncodingBase, IRfbEncoding, IRenderer {

		private byte[] rawBytes;

		public Raw(RfbFramebuffer framebuffer) : base(framebuffer) {

		}

		public void ReadFrom(RfbStream rfb, string name) {
			int rawSize = Framebuffer.Size();
			rawBytes = rfb.ReadBytes(rawSize, name + " Raw pixels");
		}

		public void Draw(ISurface surface) {
			RfbFramebuffer fb = Framebuffer;
			surface.WritePixels(fb.X, fb.Y, fb.Width, fb.Height, fb.Stride(), rawBytes);
		}

	}

}
