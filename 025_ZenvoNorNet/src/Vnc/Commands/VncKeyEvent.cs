namespace ZenvoNor.Net.Vnc.Commands {
  /// <summary>
  /// This is a request command for sending keyboard event.
  /// </summary>
  public class VncKeyEvent : VncCommandBase {
    private uint key;
    private bool keydown;
    private bool xenKeyEvent;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="key">virtual keycode</param>
    /// <param name="keydown">true: pressed key,  false: released key</param>
    /// <param name="xenKeyEvent">
    /// true: This command is for Xen VirtualConsole which is based on VNC/RFB.
    /// </param>
    public VncKeyEvent(X11KeyCode key, bool keydown, bool xenKeyEvent) {
      // Stored as the raw X11 key code sent on the wire.
      this.key = (uint)key;
      this.keydown = keydown;
      this.xenKeyEvent = xenKeyEvent;
    }
    internal override void Request(VncChannel vnc) {
      // The Xen flag lets the channel format the key for Xen consoles.
      vnc.KeyEvent(key, keydown, xenKeyEvent);
    }
    public override string ToString() {
      return string.Format("<{0}: key={1}, down={2}>", GetType().Name, key, keydown);
    }
  }
}
