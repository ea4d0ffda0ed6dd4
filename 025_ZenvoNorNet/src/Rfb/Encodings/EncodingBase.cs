/*
 * Holds the framebuffer rectangle an encoding reads into and draws, and reports the encoding type
 * from the concrete class's attribute.
 */
namespace ZenvoNor.Net.Rfb.Encodings {
	/// <summary>
	/// エンコーディングの基本クラス
	/// </summary>
	internal class EncodingBase {

		public RfbFramebuffer Framebuffer;

		public EncodingBase(RfbFramebuffer framebuffer) {
			Framebuffer = framebuffer;
		}

		public RfbEncodeType EncodeType {
			get {
				// Throws NullReferenceException for a class without an Encoding attribute.
				return EncodingAttribute.Get(GetType()).EncodeType;
			}
		}

	}

}
