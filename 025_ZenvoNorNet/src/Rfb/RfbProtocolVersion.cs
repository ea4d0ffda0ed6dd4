using System;
using System.Text.RegularExpressions;
using ZenvoNor.Net.Vnc;

namespace ZenvoNor.Net.Rfb {
  /// <summary>
  /// RFB protocol version. (ex. "RFB xxx.yyy\n" here xxx is major and yyy is minor)
  /// </summary>
  public class RfbProtocolVersion : IComparable<RfbProtocolVersion> {
    /// <summary>
    /// RFB protocol 3.3 version object
    /// </summary>
    public static readonly RfbProtocolVersion V33 = new RfbProtocolVersion(3, 3);
    /// <summary>
    /// RFB protocol 3.7 version object
    /// </summary>
    public static readonly RfbProtocolVersion V37 = new RfbProtocolVersion(3, 7);
    /// <summary>
    /// RFB protocol 3.8 version object
    /// </summary>
    public static readonly RfbProtocolVersion V38 = new RfbProtocolVersion(3, 8);
    /// <summary>
    /// All versions this program supports
    /// </summary>
    public static readonly RfbProtocolVersion[] SupportedVersions = new[] { V33, V37, V38 };
    /// <summary>
    /// Latest version of supported versions
    /// </summary>
    public static readonly RfbProtocolVersion SupportedVersion = V38;
    
    /// <summary>
    /// Requires exactly 12 characters: three digits, a dot, three digits and a trailing newline.
    /// </summary>
    private static readonly Regex PROTOCOL_VERSION_REGEXP = new Regex(@"\ARFB ([0-9]{3})\.([0-9]{3})\n\z");
    /// <summary>
    /// D3 pads to three digits, e.g. (3, 8) gives "RFB 003.008\n".
    /// </summary>
    private static readonly string PROTOCOL_VERSION_FORMAT = "RFB {0:D3}.{1:D3}\n"; // ex.  "RFB 003.008\n" "RFB 004.001\n"

    private Version version;

    /// <summary>
    /// Parse RFB protocol version string.
    /// </summary>
    /// <param name="rfbVersion">string of RFB protocol version</param>
    /// <returns>constructed RfbProtocolVersion object</returns>
    public static RfbProtocolVersion Parse(string rfbVersion) {
      var match = PROTOCOL_VERSION_REGEXP.Match(rfbVersion);
      if (!match.Success) {
        // Any text that does not match the fixed pattern is rejected here instead of being parsed
        // loosely.
        throw new VncMessageNotSupportedException("Server RFB Version String Invalid: `" + rfbVersion + "'");
      }
      // Leading zeros are dropped by parsing, so "003.008" equals V38.
      return new RfbProtocolVersion(int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value));
    }

    /// <summary>
    /// Constructor.  new RfbProtocolVersion(3, 3) generates an instance equal to V33
    /// </summary>
    /// <param name="major">major number</param>
    /// <param name="minor">minor number</param>
    public RfbProtocolVersion(int major, int minor) {
      this.version = new Version(major, minor);
    }

    /// <summary>
    /// Handshake protocol version between server and client.
    /// Check versions compatibility between this(client) and specified serverVersion. if versions are not
    /// compatible, throw exceptions. if compatible return version to use.
    /// </summary>
    /// <param name="serverVersion">RFB protocol version the server side uses</param>
    /// <returns>RFB protocol version to use.</returns>
    public RfbProtocolVersion Handshake(RfbProtocolVersion serverVersion) {
      // Servers older than 3.3 are refused because no mutual version exists.
      if (serverVersion.version < V33.version) {
        throw new VncVersionInvalidException(serverVersion, RfbProtocolVersion.SupportedVersions, "Protocol version mismatch: server(" + serverVersion + ") < client(" + V33 + ")");
      }
      if (SupportedVersion.version < serverVersion.version) {
        // A server newer than 3.8 (e.g. 4.1) is answered with 3.8.
        return SupportedVersion;
      }
      // Otherwise the lower of this client's own version and the server's version is used.
      return serverVersion.version < this.version ? serverVersion : this;
    }

    /// <summary>
    /// Any version below 3.7, including odd minors such as 3.5, is treated as 3.3.
    /// </summary>
    public bool Is33() { return version < V37.version; }
    public bool Is37() { return V37.version <= version && version < V38.version; } 
    /// <summary>
    /// Everything from 3.8 up counts as 3.8.
    /// </summary>
    public bool Is38() { return V38.version <= version; }

    /// <summary>
    /// Format in RFB string. (ex. "RFB xxx.yyy\n")
    /// </summary>
    /// <returns>RFB protocol version string</returns>
    public string ToRfbString() {
      return string.Format(RfbProtocolVersion.PROTOCOL_VERSION_FORMAT, version.Major, version.Minor);
    }

    /// <summary>
    /// Major and minor number format
    /// </summary>
    /// <returns>string in ex "xxx.yyy"</returns>
    public override string ToString() {
      // System.Version prints without padding, e.g. "3.8".
      return version.ToString();
    }

    public override bool Equals(object o) {
      if (o == null || GetType() != o.GetType()) {
        return false;
      }
      try {
        return version.Equals(((RfbProtocolVersion)o).version);
      } catch (InvalidCastException) {
        return false;
      }
    }

    public override int GetHashCode() {
      return version.GetHashCode();
    }

    public int CompareTo(RfbProtocolVersion obj) {
      return this.version.CompareTo(obj.version);
    }
  }
}
