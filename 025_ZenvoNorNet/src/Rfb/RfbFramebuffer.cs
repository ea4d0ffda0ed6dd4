/*
 * Parses one rectangle of a FramebufferUpdate message from an RfbStream. It reads the position and
 * size header and a signed encoding type, and rejects types that RfbEncodeType does not declare.
 * It then asks EncodingFactory for a decoder and lets that decoder read the rectangle's payload. A
 * Cursor rectangle with no factory decoder falls back to PsuedoCursor instead of failing.
 */
using System;

namespace ZenvoNor.Net.Rfb
{
    /// <summary>
    /// FramebufferのPixelデータ。特殊効果なし
    /// </summary>
    public class RfbFramebuffer : RfbRectangle
    {
        public RfbEncodeType EncodeType { get; private set; }
        internal IRfbEncoding Encoding { get; private set; }

        public RfbFramebuffer(RfbPixelFormat pixcelFormat)
        {
            PixelFormat = pixcelFormat;
        }

        public static RfbFramebuffer ReadFrom(int i, RfbStream rfb, RfbPixelFormat pixcelFormat)
        {
            // 12 bytes is four 16-bit header fields plus the 32-bit encoding type. The index i is
            // used only in the stream labels.
            rfb.FillIn(12, "FramebufferUpdate Rect Header " + i);
            var frameBuffer = new RfbFramebuffer(pixcelFormat);
            frameBuffer.X = rfb.ReadUInt16("x-position");
            frameBuffer.Y = rfb.ReadUInt16("y-position");
            frameBuffer.Width = rfb.ReadUInt16("width");
            frameBuffer.Height = rfb.ReadUInt16("height");
            frameBuffer.EncodeType = (RfbEncodeType)rfb.ReadSInt32("encoding-type");
            // An undeclared value still casts to the enum, so this check throws before any decoder
            // lookup is attempted.
            if (!Enum.IsDefined(typeof (RfbEncodeType), frameBuffer.EncodeType))
            {
                throw new Vnc.VncMessageNotSupportedException("Unknown Encoding Type: " + frameBuffer.EncodeType);
            }

            // The factory receives the rectangle with its header fields already filled in.
            IRfbEncoding encoding = Encodings.EncodingFactory.Create(frameBuffer);

            if ((encoding == null) && frameBuffer.EncodeType == RfbEncodeType.Cursor)
            {
                Vnc.Log.Debug("Read psuedo cursor encoding, but rendering is not supported.");
                encoding = new Encodings.PsuedoCursor(frameBuffer);
            }

            if (encoding == null)
            {
                throw new Vnc.VncMessageNotSupportedException("Encoding Type not supported: " + frameBuffer.EncodeType);
            }

            // The decoder reads the payload that follows the header. Encoding is assigned only
            // after this read returns, so a failed read never yields a returned rectangle.
            encoding.ReadFrom(rfb, "FramebufferUpdate Rect " + i);
            frameBuffer.Encoding = encoding;

            return frameBuffer;
        }
    }
}
