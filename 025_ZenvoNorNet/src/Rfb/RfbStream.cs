/*
 * Wraps a named binary data stream with the client side of the RFB (VNC) protocol. It covers the
 * handshake and the client and server messages that follow. The handshake has a fixed order:
 * ReadProtocolVersion, WriteProtocolVersion, ReadSecurityTypes, WriteSecurityType,
 * ReadSecurityResult, WriteClientInit, then ReadServerInit. The version negotiated in
 * WriteProtocolVersion is stored and later decides how security types and failure reasons are
 * read. Each write method reserves the exact message size, writes its fields and flushes. Each
 * read method sizes its fixed part with FillIn before reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ZenvoNor.Net.Ports;
using ZenvoNor.Net.Vnc;

namespace ZenvoNor.Net.Rfb
{
    /// <summary>
    /// Wrapper stream class for access RFB Protocol.
    /// </summary>
    public class RfbStream : NamedDataStream
    {



        /// <summary>
        /// Server protocol version
        /// </summary>
        internal RfbProtocolVersion ServerProtocolVersion { get; set; }

        /// <summary>
        /// Client protocol version
        /// </summary>
        internal RfbProtocolVersion ProtocolVersion { get; set; }

        /// <summary>
        /// constructor(virtualNetworkPort)
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="endian"></param>
        public RfbStream(INetworkPort conn, ByteOrder endian)
            : base(conn, endian)
        {
        }

        /// <summary>
        /// Read Protocol Version
        /// </summary>
        public void ReadProtocolVersion()
        {
            // ProtocolVersion is 12 characters
            this.FillIn(12, "ServerProtocolVersion");
            // The version string is exactly 12 characters (for example "RFB 003.008\n"), so it is
            // read as a whole and handed to Parse.
            var ver = this.ReadStringUtf8(12, "version");
            this.ServerProtocolVersion = RfbProtocolVersion.Parse(ver);
            Log.DebugFormat("Server Protocol Version:{0}", ServerProtocolVersion);
        }
        /// <summary>
        /// Write Protocol Version
        /// </summary>
        /// <param name="v"></param>
        public void WriteProtocolVersion(RfbProtocolVersion v)
        {
            // This depends on ServerProtocolVersion, so ReadProtocolVersion must run first. The
            // result, not v itself, becomes the version used by every later version check.
            this.ProtocolVersion = v.Handshake(this.ServerProtocolVersion);
            Log.DebugFormat("Client Protocol Version:{0}", ProtocolVersion);

            // ProtocolVersion is 12 characters
            this.Reserve(12, "ClientProtocolVersion");
            // The size was reserved as 12 bytes, so the string from ToRfbString has to fill
            // exactly that.
            this.WriteStringUtf8(ProtocolVersion.ToRfbString(), "version");
            this.Flush();
        }
        /// <summary>
        /// Read SecurityTypes.
        /// </summary>
        /// <returns></returns>
        public RfbSecurityType[] ReadSecurityTypes()
        {
            // In RFB 3.3 the server picks the security type and sends it as a 32-bit value. Zero
            // means failure and is followed by a reason string.
            if (this.ProtocolVersion.Is33())
            {
                // 1 byte
                this.FillIn(1, "SecurityType (RFB 3.3)");
                var type = (RfbSecurityType) this.ReadUInt32("type");
                if (type == 0)
                {
                    this.ReadSecurityTypeErrorAndRaise();
                }
                // A one-element array keeps the return shape the same as in the 3.7+ branch.
                return new[] { type }; // SecurityType is required.
            }
            else
            {
                // 1 byte
                this.FillIn(1, "NumberOfSecurityTypes (RFB 3.7 or higher)");
                // In 3.7 and higher the server sends a count followed by one byte per offered
                // type. A count of zero means failure, with a reason string after it.
                var NumberOfSecurityTypes = this.ReadUInt8("# of types");
                if (NumberOfSecurityTypes == 0)
                {
                    // This call always throws, so the array below is never created with zero
                    // length.
                    this.ReadSecurityTypeErrorAndRaise();
                }
                // For example, a count of 2 reads two type bytes, which end up in types[0] and
                // types[1].
                var types = new RfbSecurityType[NumberOfSecurityTypes];
                this.FillIn(NumberOfSecurityTypes, "SecurityTypes");
                for (int i = 0; i < NumberOfSecurityTypes; i++)
                {
                    types[i] = (RfbSecurityType)this.ReadUInt8("type-" + i);
                }
                return types;
            }
        }
        /// <summary>
        /// Reads the length-prefixed reason the server sends with a rejection. It always throws,
        /// carrying the reason text.
        /// </summary>
        private void ReadSecurityTypeErrorAndRaise()
        {
            var length = this.ReadLength("reason-length");
            var str = this.ReadStringUtf8(length, "reason-string");
            throw new VncSecurityTypeInvalidException("Connection failed. The Reason described by server is " + str, str);
        }

        /// <summary>
        /// Wire lengths are unsigned 32-bit, but string and array sizes are int. Values above
        /// int.MaxValue, such as 0x80000000, are rejected rather than cast to a negative number.
        /// </summary>
        private int ReadLength(string name)
        {
            var length = this.ReadUInt32(name);
            if (length > int.MaxValue)
            {
                throw new InvalidDataException(name + " is out of range: " + length);
            }
            return (int)length;
        }

        /// <summary>
        /// write the selected one of security types from server.
        /// </summary>
        /// <param name="type"></param>
        public void WriteSecurityType(RfbSecurityType type)
        {
            // A 3.3 server has already chosen the type, so the client sends nothing back.
            if (this.ProtocolVersion.Is33())
            {
                // In RFB 3.3, security type was selected an offer from server.
                return;
            }

            this.Reserve(1, "SecurityType");
            this.WriteUInt8((byte) type, "type");
            this.Flush();
        }

        /// <summary>
        /// Read security result from the server.
        /// </summary>
        /// <exception cref="ApplicationException">Raise exception if it is VNC Authentification Failed.</exception>
        public RfbSecurityResult ReadSecurityResult()
        {
            // Any value other than Failed is returned to the caller unchanged.
            var result = (RfbSecurityResult)this.ReadUInt32("SecurityResult");
            if (result != RfbSecurityResult.Failed)
            {
                return result;
            }

            // Only RFB 3.8 follows a failure with a length-prefixed reason. Older versions end the
            // message after the result word.
            if (this.ProtocolVersion.Is38())
            {
                var length = this.ReadLength("reason-length");
                var reason = this.ReadStringUtf8(length, "reason-string");
                throw new VncCertificationException("Certification Failed. The reason is " + reason);
            }
            else
            {
                throw new VncCertificationException("Certification Failed.");
            }
        }

        /// <summary>
        /// write ClientInit Message to share remote desktop.
        /// </summary>
        /// <param name="share"></param>
        public void WriteClientInit(bool share)
        {
            this.Reserve(1, "ClientInit");
            // In RFB a true shared flag asks the server to keep other clients connected. False
            // asks it to give this client exclusive access.
            this.WriteBoolean(share, "shared-flag");
            this.Flush();
        }
        /// <summary>
        /// Read ServerDesktop From server.
        /// </summary>
        /// <returns></returns>
        public RfbServerDesktop ReadServerInit()
        {
            // The fixed part of ServerInit is 24 bytes: width and height of 2 bytes each, a
            // 16-byte pixel format, and a 4-byte name length. The name follows.
            this.FillIn(24, "ServerInit");
            return RfbServerDesktop.ReadFrom(this);
        }

        /// <summary>
        /// Write ClientMessageType.
        /// </summary>
        /// <param name="type"></param>
        public void WriteClientMessageType(RfbClientMessageType type)
        {
            // No Reserve or Flush happens here; the calling message writer brackets the whole
            // message.
            this.WriteUInt8((byte)type, "message-type");
        }

        /// <summary>
        /// Write SetPixelFormat Message.
        /// </summary>
        /// <param name="rfbPixelFormat"></param>
        public void WriteSetPixelFormat(RfbPixelFormat rfbPixelFormat)
        {
            // 20 bytes are 1 type byte plus 3 padding bytes, leaving 16 for the pixel format
            // written by WriteTo.
            this.Reserve(20, "SetPixelFormat");
            this.WriteClientMessageType(RfbClientMessageType.SetPixelFormat);
            this.WritePadding(3);
            rfbPixelFormat.WriteTo(this);
            this.Flush();
        }

        /// <summary>
        /// Write SetEncoding Message.
        /// </summary>
        /// <param name="preferEncoding"></param>
        public void WriteSetEncoding(RfbEncodeType[] preferEncoding)
        {
            // The size is a 4-byte header (type, padding, 16-bit count) plus 4 bytes per signed
            // encoding value. For example, 3 encodings take 4 + 12 = 16 bytes.
            this.Reserve(4 + 4 * preferEncoding.Length, "SetEncoding");
            this.WriteClientMessageType(RfbClientMessageType.SetEncodings);
            this.WritePadding(1);
            this.WriteUInt16((ushort)preferEncoding.Length, "number-of-encodings");
            for (int i = 0; i < preferEncoding.Length; i++)
            {
                this.WriteSInt32((int)preferEncoding[i], "encoding-type-" + i);
            }
            this.Flush();
        }


        /// <summary>
        /// Write FramebufferUpdateRequest Message.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="increment"></param>
        public void WriteFramebufferUpdateRequest(int x, int y, int width, int height, bool increment)
        {
            // 10 bytes are 1 type byte, 1 incremental flag and four 16-bit fields.
            this.Reserve(10, "FramebufferUpdateRequest");
            this.WriteClientMessageType(RfbClientMessageType.FramebufferUpdateRequest);

            this.WriteBoolean(increment, "incremental");

            // The wire fields are unsigned 16-bit, so values are clamped into 0..65535. For
            // example, -5 is sent as 0 and 70000 as 65535.
            Func<int, ushort> normalize = d =>
            {
                d = Math.Max(0, d);
                d = Math.Min(0xffff, d);
                return (ushort)d;
            };

            this.WriteUInt16(normalize(x), "x-position");
            this.WriteUInt16(normalize(y), "y-position");
            this.WriteUInt16(normalize(width), "width");
            this.WriteUInt16(normalize(height), "height");

            this.Flush();
        }


        /// <summary>
        /// Write KeyEvent Message
        /// </summary>
        /// <param name="key"></param>
        /// <param name="keydown"></param>
        /// <param name="xenKeyEvent"></param>
        public void WriteKeyEvent(uint key, bool keydown, bool xenKeyEvent)
        {
            // 8 bytes are type, down flag, 2 padding bytes and a 32-bit key. The Xen variant
            // changes only the type code, not the layout.
            this.Reserve(8, "KeyEvent");
            this.WriteClientMessageType(xenKeyEvent ? RfbClientMessageType.XenKeyEvent : RfbClientMessageType.KeyEvent);

            this.WriteBoolean(keydown, "down-flag");
            this.WritePadding(2);
            this.WriteUInt32(key, "key");
            this.Flush();
        }

        /// <summary>
        /// Write PointerEvent Message.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="buttonMask"></param>
        public void WritePointerEvent(int x, int y, byte buttonMask)
        {
            // 6 bytes are type, button mask and two 16-bit coordinates.
            this.Reserve(6, "PointerEvent");
            this.WriteClientMessageType(RfbClientMessageType.PointerEvent);

            this.WriteUInt8(buttonMask, "button-mask");

            // Coordinates are clamped the same way as in FramebufferUpdateRequest, so a pointer
            // left of or above the origin is sent at 0.
            x = Math.Max(0, x);
            x = Math.Min(0xffff, x);
            y = Math.Max(0, y);
            y = Math.Min(0xffff, y);

            this.WriteUInt16((ushort)x, "x-position");
            this.WriteUInt16((ushort)y, "y-position");
            this.Flush();
        }

        /// <summary>
        /// Write ClientCutText Message.
        /// </summary>
        /// <param name="asciiString"></param>
        public void WriteClientCutText(string asciiString)
        {
            // The text is encoded first because its byte length is needed for the length field.
            // The reserved 8 bytes cover only the header, and the text is appended after it.
            var bytes = Encoding.UTF8.GetBytes(asciiString);
            Reserve(8, "ClientCutText");
            this.WriteClientMessageType(RfbClientMessageType.ClientCutText);

            this.WritePadding(3);
            this.WriteUInt32((uint)bytes.Length, "length");
            this.WriteBytes(bytes, "text");
            this.Flush();
        }

        /// <summary>
        /// Read ServerMessageType from server.
        /// </summary>
        /// <returns></returns>
        public RfbServerMessageType ReadServerMessageType()
        {
            // Only the type byte is read here. The caller uses it to choose which Read method
            // parses the rest of the message.
            this.FillIn(1, "ServerMessageType");
            return (RfbServerMessageType)this.ReadUInt8("type");
        }

        /// <summary>
        /// Read FramebufferUpdate from server.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<RfbFramebuffer> ReadFramebufferUpdate(RfbPixelFormat pixcelFormat)
        {
            // The type byte has already been consumed, so the remaining 3 fixed bytes are 1
            // padding byte and a 16-bit rectangle count.
            this.FillIn(3, "FramebufferUpdate");
            this.ReadPadding(1);
            var n = this.ReadUInt16("number-of-rectangles");
            var list = new List<RfbFramebuffer>();
            for (int i = 0; i < n; i++)
            {
                // Every rectangle is read eagerly into the list, with its index passed along, so
                // the stream is past the whole update before the result is returned.
                list.Add(RfbFramebuffer.ReadFrom(i, this, pixcelFormat));
            }
            return list;
        }

        /// <summary>
        /// Read ColorMap. call when it is RfbServerMessageType#SetColourMapEntries.
        /// </summary>
        /// <returns></returns>
        public RfbColorMap ReadSetColorMapEntries()
        {
            // 5 bytes are 1 padding byte, the first colour index and the colour count. Each entry
            // then takes 6 bytes for three 16-bit components.
            this.FillIn(5, "SetColorMapEntries");
            this.ReadPadding(1);
            var first = this.ReadUInt16("first-colour");
            var count = this.ReadUInt16("number-of-colours");
            var colormap = new RfbColorMap(first, count);
            for (int i = 0; i < count; i++)
            {
                var r = this.ReadUInt16("red-" + i);
                var g = this.ReadUInt16("green-" + i);
                var b = this.ReadUInt16("blue-" + i);
                // Entries are added by their position i within this message; the first colour
                // index was given to the map's constructor.
                colormap.Add(i, r, g, b);
            }
            return colormap;
        }

        /// <summary>
        /// Read Bell.
        /// </summary>
        public void ReadBell()
        {
            //no data
        }

        /// <summary>
        /// ReadServerCutText.
        /// </summary>
        public string ReadServerCutText()
        {
            // After the type byte, ServerCutText carries 3 padding bytes, a 32-bit length and then
            // the text bytes.
            this.ReadPadding(3);
            var length = this.ReadLength("length");
            return this.ReadStringUtf8(length, "text");
        }

    }
}
