/*
 * Decodes a CoRRE rectangle with Rre's reader, swapping only the subrectangle layout for one-byte
 * x, y, width and height. The class is registered with Enable = false, so the factory never
 * creates it.
 */
namespace ZenvoNor.Net.Rfb.Encodings {
	/// <summary>
	/// ポーラリティを拡張した RRE エンコーディング
	/// </summary>
	[Encoding(RfbEncodeType.CoRRE, Enable = false, Priority = 4)]
	internal class CoRre : Rre, IRfbEncoding, IRenderer {

		public CoRre(RfbFramebuffer framebuffer) : base(framebuffer) {

		}

		public override void ReadFrom(RfbStream rfb, string name) {
			ReadFromImpl(rfb, name + " CoRRE");
		}

		protected override int SubrectSize() {
			// Example: with 4 bytes per pixel a subrect is 4 + 4 = 8 bytes, the amount
			// Rre.ReadFromImpl requests before each ReadSubrectFrom call.
			return Framebuffer.BytesPerPixel() + 1 * 4; // 8-bit のx,y,w,h
		}
		protected override RreRect ReadSubrectFrom(RfbStream rfb, int i) {
			int bytesPerPixel = Framebuffer.BytesPerPixel();
			
			RreRect rect;
			rect.pixel = rfb.ReadBytes(bytesPerPixel, "subrect-pixel-value-" + i);
			rect.x = rfb.ReadUInt8("x-position-" + i);
			rect.y = rfb.ReadUInt8("y-position-" + i);
			rect.w = rfb.ReadUInt8("width-" + i);
			rect.h = rfb.ReadUInt8("height-" + i);
			return rect;
		}

	}

}
