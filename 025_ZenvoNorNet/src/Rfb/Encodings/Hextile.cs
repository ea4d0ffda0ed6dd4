/*
 * Decodes a Hextile rectangle into a list of fills and raw blocks, then replays that list on draw.
 * The rectangle is cut into 16x16 tiles read row by row, left to right; each tile is either raw
 * pixels or a background fill plus optional subrectangles. Background and foreground colours carry
 * over from earlier tiles when a tile omits them. The class is registered with Enable = false, so
 * the factory never creates it.
 */
using System;
using System.Collections.Generic;

namespace ZenvoNor.Net.Rfb.Encodings {

	/// <summary>
	/// Hextile エンコーディング
	/// </summary>
	[Encoding(RfbEncodeType.Hextile, Enable = false, Priority = 10)]
	internal class Hextile : EncodingBase, IRfbEncoding, IRenderer {

		/// <summary>
		/// One drawing step: a fill with a single pixel value, or, when raw is set, a block of
		/// pixel bytes covering exactly w by h.
		/// </summary>
		private struct HextileRect {
			public int x;
			public int y;
			public int w;
			public int h;
			public byte[] pixel;
			public bool raw;

			public override string ToString() {
				string ret = string.Format("{0}x{1}, {2}x{3}", x, y, w, h);
				if (raw) {
					return string.Format("{0}: raw ({1} bytes)", ret, pixel.Length);
				} else {
					return string.Format("{0}: pixel {1}", ret, BitConverter.ToString(pixel));
				}
			}
		}

		private const int TILE_SIZE = 16;

		/// <summary>
		/// Filled by ReadFrom and never cleared, so each ReadFrom call appends to what Draw paints.
		/// </summary>
		private List<HextileRect> rects = new List<HextileRect>();

		public Hextile(RfbFramebuffer framebuffer) : base(framebuffer) {
		}

		public void ReadFrom(RfbStream rfb, string name) {
			RfbFramebuffer fb = Framebuffer;

			int bytesPerPixel = fb.BytesPerPixel();

			// Example: width 40 gives ceil(40 / 16) = 3 columns, the last 40 - 2 * 16 = 8 pixels
			// wide.
			int numOfHFragment = (int)Math.Ceiling(Framebuffer.Width / (double)TILE_SIZE);
			int numOfVFragment = (int)Math.Ceiling(Framebuffer.Height / (double)TILE_SIZE);

			byte[] lastBgPixel = null;
			byte[] lastFgPixel = null;

			for (int iv = 0; iv < numOfVFragment; iv++) {
				int y = fb.Y + iv * TILE_SIZE;
				// Only the last row or column is shortened; every other tile is a full 16.
				int tileHeight = (iv == (numOfVFragment - 1)) ?
					(fb.Height - iv * TILE_SIZE)
				: TILE_SIZE;

				for (int ih = 0; ih < numOfHFragment; ih++) {
					int x = fb.X + ih * TILE_SIZE;
					int tileWidth = (ih == (numOfHFragment - 1)) ?
						(fb.Width - ih * TILE_SIZE)
					: TILE_SIZE;

					// タイルを読む
					HextileRect tileRect;
					tileRect.x = x;
					tileRect.y = y;
					tileRect.w = tileWidth;
					tileRect.h = tileHeight;

					RfbHextileEncodeType subencoding = (RfbHextileEncodeType)rfb.ReadUInt8("subencoding type");
					// A raw tile holds width * height * bytesPerPixel bytes, e.g. 16 * 16 * 4 =
					// 1024, and ignores all other flags of the tile.
					if ((subencoding & RfbHextileEncodeType.Raw) != 0) {
						tileRect.raw = true;
						tileRect.pixel = rfb.ReadBytes(tileWidth * tileHeight * bytesPerPixel, "raw-tile");
						rects.Add(tileRect);
						continue;
					}

					if ((subencoding & RfbHextileEncodeType.BackgroundSpecified) != 0) {
						// Without this flag the tile reuses the background of an earlier tile.
						lastBgPixel = rfb.ReadBytes(bytesPerPixel, "background-pixel-value");
					}

					// 背景色のタイルを書く
					tileRect.raw = false;
					// Recorded before the subrects so Draw paints the background first and they
					// land on top.
					tileRect.pixel = lastBgPixel;
					rects.Add(tileRect);

					if ((subencoding & RfbHextileEncodeType.ForegroundSpecified) != 0) {
						// Kept across tiles like the background; subrects use it only when they
						// carry no colour of their own.
						lastFgPixel = rfb.ReadBytes(bytesPerPixel, "foreground-pixel-value");
					}

					int numOfSubrects = 0;
					if ((subencoding & RfbHextileEncodeType.AnySubrects) != 0) {
						// The count is one byte, so a tile has at most 255 subrects.
						numOfSubrects = rfb.ReadUInt8("number-of-subrectangles");
					}
					if (numOfSubrects != 0) {
						for (int isub = 0; isub < numOfSubrects; isub++) {
							byte[] pixel;
							if ((subencoding & RfbHextileEncodeType.SubrectsColoured) != 0) {
								pixel = rfb.ReadBytes(bytesPerPixel, "subrect-pixel-value");
							} else {
								pixel = lastFgPixel;
							}
							byte xy = rfb.ReadUInt8("x-and-y-position");
							byte wh = rfb.ReadUInt8("width-and-height");

							HextileRect rect;
							rect.raw = false;
							rect.pixel = pixel;
							// High nibble is the x offset, low nibble the y offset inside the
							// tile, and sizes store value minus one. Example: xy 0x3A and wh 0x21
							// give a 3 by 2 rectangle at tile x + 3, tile y + 10.
							rect.x = tileRect.x + ((xy >> 4) & 0x0f);
							rect.y = tileRect.y + (xy & 0x0f);
							rect.w = ((wh >> 4) & 0x0f) + 1;
							rect.h = (wh & 0x0f) + 1;

							rects.Add(rect);
						}
					}
				}
			}
		}


		public void Draw(ISurface surface) {
			foreach (HextileRect rect in rects) {
				if (rect.raw) {
					// The stride is the tile's own width times bytes per pixel, because a raw
					// tile's bytes hold only that tile.
					surface.WritePixels(rect.x, rect.y, rect.w, rect.h, Framebuffer.BytesPerPixel() * rect.w, rect.pixel);
				} else {
					surface.Fill(rect.x, rect.y, rect.w, rect.h, rect.pixel);
				}
			}
		}

	}

}
