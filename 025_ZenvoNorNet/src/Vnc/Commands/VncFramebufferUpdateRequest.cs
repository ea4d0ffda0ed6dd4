namespace ZenvoNor.Net.Vnc.Commands {
  /// <summary>
  /// This is a request for updating screen.
  /// </summary>
  public class VncFramebufferUpdateRequest : VncCommandBase {
    private bool incremental;
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="incremental">true: required part of changed screen.  false: required all of screen.</param>
    public VncFramebufferUpdateRequest(bool incremental) {
      this.incremental = incremental;
    }

    internal override void Request(VncChannel vnc) {
      // false asks the server for the full screen; true asks only for the parts that changed.
      vnc.ScreenUpdateRequest(incremental);
    }
    public override string ToString() {
      return string.Format("<{0}: incremental={1}>", GetType().Name, incremental);
    }
  }
}
