using System;

namespace ZenvoNor.Net.Rfb
{
	/// <summary>Encoding of a framebuffer rectangle (RFB numbers; pseudo-encodings are negative).</summary>
	public enum RfbEncodeType
	{
		Raw = 0,
		CopyRect = 1,
		RRE = 2,
		CoRRE = 4,
		Hextile = 5,
		Cursor = -239,
		DesktopSize = -223,
	}

	public enum RfbSecurityType
	{
		Invalid = 0,
		None = 1,
		VncAuthentication = 2,
	}

	public enum RfbSecurityResult : uint
	{
		OK = 0,
		Failed = 1,
	}

	public enum RfbClientMessageType : byte
	{
		SetPixelFormat = 0,
		SetEncodings = 2,
		FramebufferUpdateRequest = 3,
		KeyEvent = 4,
		PointerEvent = 5,
		ClientCutText = 6,
		/// <summary>Xen console key event, which carries the key as a scan code.</summary>
		XenKeyEvent = 254,
		NvramConsoleKeyEvent = XenKeyEvent,
	}

	public enum RfbServerMessageType : byte
	{
		FramebufferUpdate = 0,
		SetColorMapEntries = 1,
		Bell = 2,
		ServerCutText = 3,
	}

	/// <summary>Sub-encoding bits of a Hextile tile.</summary>
	[Flags]
	public enum RfbHextileEncodeType : byte
	{
		Raw = 1,
		BackgroundSpecified = 2,
		ForegroundSpecified = 4,
		AnySubrects = 8,
		SubrectsColoured = 16,
	}

	/// <summary>Pixel formats this client can draw.</summary>
	public enum RfbPixelFormats
	{
		Indexed8,
		Rgb16_555,
		Rgb16_565,
		Rgb32,
		/// <summary>24-bit colour, sent as 32 bits per pixel.</summary>
		Format24BPP = Rgb32,
	}

	/// <summary>Reads a rectangle's encoded data from the stream.</summary>
	public interface IRfbEncoding : IRenderer
	{
		void ReadFrom(RfbStream rfb, string name);
	}

	/// <summary>Draws what was read on a surface.</summary>
	public interface IRenderer
	{
		void Draw(ISurface surface);
	}

	/// <summary>Where decoded pixels go.</summary>
	public interface ISurface : IDisposable
	{
		void WritePixels(int x, int y, int w, int h, int rawBytesStride, byte[] rawBytes);
		void CopyRect(int x, int y, int w, int h, int destX, int destY);
		void Fill(int x, int y, int w, int h, byte[] pixel);
	}

	/// <summary>One security type's authentication, run after the type is chosen.</summary>
	public interface IRfbAuthenticator
	{
		RfbSecurityType Type { get; }
		void Authenticate(RfbStream rfb);
	}

	/// <summary>Prepares a connected stream before the RFB handshake (e.g. a tunnel).</summary>
	public interface IRfbInitiator
	{
		void Upgrade(RfbStream stream);
	}
}
