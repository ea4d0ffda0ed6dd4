/*
 * Decodes an RRE rectangle: a subrectangle count and a background pixel, then that many coloured
 * subrectangles. ReadFromImpl turns them into a list of fills with the background first, so Draw
 * paints subrects over it, and shifts subrect positions from rectangle-relative to absolute.
 * SubrectSize and ReadSubrectFrom are the hooks CoRre overrides to read its smaller layout while
 * this loop stays shared.
 */
using System;
using System.Collections.Generic;

namespace ZenvoNor.Net.Rfb.Encodings {

	/// <summary>
	/// RRE エンコーディング
	/// </summary>
	[Encoding(RfbEncodeType.RRE, Enable = true, Priority = 3)]
	internal class Rre : EncodingBase, IRfbEncoding, IRenderer {

		/// <summary>
		/// 矩形オブジェクト
		/// </summary>
		protected struct RreRect {
			public int x;
			public int y;
			public int w;
			public int h;
			public byte[] pixel;

			public override string ToString() {
				return string.Format("{0}x{1}, {2}x{3}: pixel {4}", x, y, w, h, BitConverter.ToString(pixel));
			}
		}

		/// <summary>
		/// Rebuilt by every ReadFromImpl call and null before the first, so Draw must follow a
		/// read.
		/// </summary>
		List<RreRect> rects;

		public Rre(RfbFramebuffer framebuffer) : base(framebuffer) {

		}

		public virtual void ReadFrom(RfbStream rfb, string name) {
			ReadFromImpl(rfb, name + " RRE");
		}

		public void ReadFromImpl(RfbStream rfb, string name) {
			int bytesPerPixel = Framebuffer.BytesPerPixel();
			// The 4-byte count and the one-pixel background are requested together before either
			// is read.
			rfb.FillIn(4 + bytesPerPixel, name + " header");
			uint numOfSubrect = rfb.ReadUInt32("number-of-subrectangles");
			byte[] bgPixel = rfb.ReadBytes(bytesPerPixel, "background-pixel-value");

			// 背景を描いた矩形オブジェクトを生成する。
			RreRect bg;
			bg.x = Framebuffer.X;
			bg.y = Framebuffer.Y;
			bg.w = Framebuffer.Width;
			bg.h = Framebuffer.Height;
			bg.pixel = bgPixel;

			rects = new List<RreRect>();
			rects.Add(bg);

			if (numOfSubrect == 0) {
				return;
			}
			// Each subrect is requested at its own size with FillIn, then read, one at a time.
			for (int i = 0; i < numOfSubrect; i++) {
				rfb.FillIn(SubrectSize(), name + " subrect-" + i);

				RreRect rect = ReadSubrectFrom(rfb, i);
				// Example: a subrect at 5,7 in a rectangle at 100,200 is filled at 105,207.
				rect.x += bg.x;
				rect.y += bg.y;

				rects.Add(rect);
			}
		}
		protected virtual int SubrectSize() {
			// Example: 4 bytes per pixel gives 4 + 8 = 12 bytes per subrect.
			return Framebuffer.BytesPerPixel() + 2 * 4; // 16-bit のx,y,w,h
		}
		protected virtual RreRect ReadSubrectFrom(RfbStream rfb, int i) {
			int bytesPerPixel = Framebuffer.BytesPerPixel();
			
			RreRect rect;
			rect.pixel = rfb.ReadBytes(bytesPerPixel, "subrect-pixel-value-" + i);
			rect.x = rfb.ReadUInt16("x-position-" + i);
			rect.y = rfb.ReadUInt16("y-position-" + i);
			rect.w = rfb.ReadUInt16("width-" + i);
			rect.h = rfb.ReadUInt16("height-" + i);
			return rect;
		}

		public void Draw(ISurface surface) {
			foreach(RreRect rect in rects) {
				surface.Fill(rect.x, rect.y, rect.w, rect.h, rect.pixel);
			}
		}

	}

}
