/*
 * Registers the DesktopSize type so the factory accepts it; it reads no payload and draws nothing,
 * leaving the rectangle's own fields as its only data.
 */
namespace ZenvoNor.Net.Rfb.Encodings {
	/// <summary>
	/// DesktopSize エンコーディング
	/// </summary>
	[Encoding(RfbEncodeType.DesktopSize, Enable = true, Priority = 1)]
	internal class DesktopSize : EncodingBase, IRfbEncoding, IRenderer {

		public DesktopSize(RfbFramebuffer framebuffer) : base(framebuffer) {

		}

		public void ReadFrom(RfbStream rfb, string name) {

		}

		public void Draw(ISurface surface) {

		}

	}

}
