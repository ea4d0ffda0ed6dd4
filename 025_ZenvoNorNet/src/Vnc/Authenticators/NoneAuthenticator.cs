/*
 * Handles the no-authentication security type through one shared instance, reading the server's
 * security result only when the negotiated version is 3.8 or later.
 */
using ZenvoNor.Net.Rfb;

namespace ZenvoNor.Net.Vnc.Authenticators {
  /// <summary>
  /// RFBプロトコルでの認証が不要であることを示す認証実装クラス(シングルトン)
  /// </summary>
  internal class NoneAuthenticator : IRfbAuthenticator {
    /// <summary>
    /// シングルトンオブジェクトの取得です。
    /// </summary>
    public static NoneAuthenticator Instance() {
      return instance;
    }
    private static NoneAuthenticator instance = new NoneAuthenticator();

    public RfbSecurityType Type {
      get { return RfbSecurityType.None; }
    }


    private NoneAuthenticator() {}

    public void Authenticate(RfbStream rfb) {
      // Is38 holds for any version at or above 3.8, so 3.3 and 3.7 connections return here.
      if (!rfb.ProtocolVersion.Is38()) return;
      rfb.ReadSecurityResult();
    }
  }
}
