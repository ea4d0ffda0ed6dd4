namespace ZenvoNor.Net.Vnc.Commands {
  /// <summary>
  /// This is a base class of request commands sent through the VNC channel.
  /// </summary>
  public abstract class VncCommandBase {
    /// <summary>
    /// Runs on the channel side, which performs the actual send.
    /// </summary>
    internal abstract void Request(VncChannel vnc);
  }
}
