using ZenvoNor.Net.Rfb;

namespace ZenvoNor.Net.Vnc.Commands {
  /// <summary>
  /// This is a request command for changing pixel format of received screen from Vnc server.
  /// </summary>
  public class VncSetPixelFormat : VncCommandBase {
    private RfbPixelFormat pixelFormat;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="pixelFormat">pixel format</param>
    public VncSetPixelFormat(RfbPixelFormat pixelFormat) {
      this.pixelFormat = pixelFormat;
    }

    internal override void Request(VncChannel vnc) {
      // Pixel byte layout in later updates depends on this format.
      vnc.SetPixelFormat(pixelFormat);
    }
    public override string ToString() {
      return string.Format("<{0}: format={1}>", GetType().Name, pixelFormat.ToString());
    }
  }
}
