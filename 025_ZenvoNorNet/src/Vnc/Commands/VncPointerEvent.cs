using System;
using System.Linq;
using ZenvoNor.Util;

namespace ZenvoNor.Net.Vnc.Commands {
  /// <summary>
  /// This is a request command for sending mouse event.
  /// </summary>
  public class VncPointerEvent : VncCommandBase {
    private int x;
    private int y;
    private bool[] buttonStates;
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="x">x position of the screen</param>
    /// <param name="y">y position of the screen</param>
    /// <param name="buttonStates">
    /// true: pressed. false: unpressed.
    /// buttonStates.Length must be less than or equal to 8.
    /// </param>
    /// <exception cref="ArgumentException"></exception>
    public VncPointerEvent(int x, int y, params bool[] buttonStates) {
      this.x = x;
      this.y = y;
      this.buttonStates = buttonStates;
      // One bit per button in a byte, so at most 8 buttons fit.
      if (buttonStates.Length > 8) {
        throw new ArgumentException(Utility.GetMethodName() + ". buttonStates size must be less than or equal to 8.");
      }
    }
    internal override void Request(VncChannel vnc) {
      vnc.PointerEvent(x, y, buttonStates);
    }
    public override string ToString() {
      var status = buttonStates.Select(e => e.ToString()).ToArray();
      return string.Format("<{0}: x={1}, y={2}, state={3}>", GetType().Name, x, y, string.Join(",", status));
    }
  }
}
