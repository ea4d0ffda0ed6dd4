using System.Collections.Generic;
using ZenvoNor.Net.Rfb;
using ZenvoNor.Net.Diagnostics;
using ZenvoNor.Net.Vnc.Commands;

namespace ZenvoNor.Net.Vnc {
  /// <summary>
  ///               Null object for IVncClient
  /// </summary>
  public class NullVncClient : IVncClient {
    /// <summary>
    ///               VNCハンドシェイク完了を通知するイベントです
    /// </summary>
    public event HandshakeCompletedEventHandler HandshakeCompleted;
    /// <summary>
    ///               VNC通信の設定が完了したことを通知するイベントです。
    ///               キーボードやマウスは、このイベント以降に送信してください。
    /// </summary>
    public event InitCompletedEventHandler InitCompleted;
    /// <summary>
    ///               サーバスクリーンの更新を通知するイベントです
    /// </summary>
    public event FramebufferUpdatedEventHandler FramebufferUpdated;
    /// <summary>
    ///               サーバからクライアントへのBELL文字送信を通知するイベントです
    /// </summary>
    public event BellReceivedEventHandler BellReceived;
    /// <summary>
    ///               サーバからクライアントへの色情報送信を通知するイベントです
    /// </summary>
    public event ColorMapEntriesReceivedEventHandler ColorMapEntriesReceived;
    /// <summary>
    ///               サーバからクライアントへ、テキストをクリップボードにコピーするように命令があったことを通知するイベントです
    /// </summary>
    public event ServerCutTextReceivedEventHandler ServerCutTextReceived;
    /// <summary>
    ///               VNCクラスが処理した例外を伝えるイベントです。(例外も一つのデータとして転送される時用)
    /// </summary>
    public event VncClientExceptionEventHandler VncClientExceptionOccured;
    /// <summary>
    ///               サーバのスクリーン解像度が変わったことを通知するイベントです
    /// </summary>
    public event DesktopSizeChangedEventHandler DesktopSizeChanged;

    /// <summary>
    ///               Access factory object which was used to make this object. Don't manipulate.
    /// </summary>
    public VncChannelFactory Factory { get; private set; }

    /// <summary>
    ///               接続したサーバがサポートしていた Encoding の列挙です
    /// </summary>
    public IEnumerable<RfbEncodeType> SupportedEncodings { get; private set; } 

    /// <summary>
    ///               Accessor to server desktop object
    /// </summary>
    public RfbServerDesktop ServerDesktop { get; private set; }

    /// <summary>
    ///               NOP 
    /// </summary>
    public void Start() {
    }

    /// <summary>
    ///               NOP.
    /// </summary>
    public void Start(NetworkSniffer sniffer) {
    }

    /// <summary>
    ///               NOP
    /// </summary>
    public void Dispose() {
    }

    /// <summary>
    ///               NOP
    /// </summary>
    public bool PostVncRequest(VncCommandBase command) {
      // Always reports the request as accepted, so callers take the same success path as with a
      // live client; nothing is sent and none of the events above is ever raised.
      return true;
    }
  }
}
