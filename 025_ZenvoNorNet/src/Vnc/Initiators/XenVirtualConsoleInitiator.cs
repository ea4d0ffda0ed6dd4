using System;
using System.Net;
using ZenvoNor.Net.Rfb;

namespace ZenvoNor.Net.Vnc.Initiators {
  /// <summary>
  /// Connection initiator for VncClient object which should connect to VirtualConsole of Xen.
  /// </summary>
  public class XenVirtualConsoleInitiator : HttpTunnelInitiator, IRfbInitiator {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="rfbLocation">
    /// URI to the virtual console location inside Xen:
    /// Example. http://[XenIP]/console?uuid=[ConsoleUUID] ＝ localPath “/console”+”?uuid=[ConsoleUUID]”
    /// </param>
    /// <param name="username">user name for Xen login</param>
    /// <param name="password">pasword for Xen login</param>
    public XenVirtualConsoleInitiator(Uri rfbLocation, string username, string password)
      : this(rfbLocation.LocalPath + rfbLocation.Query, username, password) {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="connectTo">
    /// string to the virtual console location inside Xen: {PathToConsole}?uuid={ConsoleUUID} 
    /// Example. “/console?uuid=[ConsoleUUID]”
    /// </param>
    /// <param name="username">user name for Xen login</param>
    /// <param name="password">pasword for Xen login</param>
    public XenVirtualConsoleInitiator(string connectTo, string username, string password)
      : base(connectTo, username, password) {
    }

    /// <summary>
    /// Only 200 lets the tunnel go on; 401 and 500 throw, and any other status returns false for
    /// the base class to handle.
    /// </summary>
    protected override bool CheckStatusLineImpl(HttpStatusCode status_code) {
      var msg = string.Format("HTTP server returns {0}", status_code);
      switch (status_code) {
        case HttpStatusCode.OK:
          return true;
        // Reported as an authentication failure so callers can log in again.
        case HttpStatusCode.Unauthorized: // 401 authenticate again. This can be happen right after the session is expired.
          Log.Error(msg);
          throw new VncCertificationException(msg);
        case HttpStatusCode.InternalServerError: // 500
          Log.Error(msg);
          // Code carries the status for callers.
          throw new VncHttpTunnelException(msg) { Code = status_code };
        default:
          return false;
      }
    }
  }
}
