namespace ZenvoNor.Net.Vnc.Commands {
  /// <summary>
  /// This is a request for shutting down connection.
  /// </summary>
  internal class VncShutdownRequest : VncCommandBase {
    /// <summary>
    /// Sends nothing; the request only acts as a marker.
    /// </summary>
    internal override void Request(VncChannel vnc) {
    }
    public override string ToString() {
      return string.Format("<{0}>", GetType().Name);
    }
  }
}
