using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Net.Rfb;

namespace ZenvoNor.Net.Vnc.Commands {
  /// <summary>
  /// This is a request command sending policy of encoding for updating screen.
  /// </summary>
  public class VncSetEncodings : VncCommandBase {
    private RfbEncodeType[] preferEncodings;
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="preferEncodings">We want to recieve screen data with specified encodings.</param>
    public VncSetEncodings(IEnumerable<RfbEncodeType> preferEncodings) 
      : this(preferEncodings.ToArray()) {
    }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="preferEncodings">We want to recieve screen data with specified encodings.</param>
    public VncSetEncodings(RfbEncodeType[] preferEncodings) {
      // The order of the array is the order of preference sent to the server.
      this.preferEncodings = preferEncodings;
    }
    internal override void Request(VncChannel vnc) {
      vnc.SetEncoding(preferEncodings);
    }
    public override string ToString() {
      var encodings = preferEncodings.Select(e => e.ToString()).ToArray();
      return string.Format("<{0}: encodings={1}>", GetType().Name, string.Join(",", encodings));
    }
  }
}
