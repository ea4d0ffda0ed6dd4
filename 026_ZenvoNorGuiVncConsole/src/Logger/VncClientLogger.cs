/*
 * Adapts the VNC library's logging interface to the GUI logger. Each write is forwarded under the
 * VncClient category at the matching level, with the calling method's name put in front of the
 * message.
 */
using ZenvoNor.Gui.Logger;
using ZenvoNor.Net.Vnc;
using ZenvoNor.Util.Log;
using ILogger2 = ZenvoNor.Gui.Logger.ILogger;

namespace ZenvoNor.Gui.VncConsole.Logger
{
  // 内部のロガー
  internal class VncClientLogger : LoggerBase, ZenvoNor.Util.Log.ILogger
  {
    private ILogger2 Logger { get; set; }

    public VncClientLogger()
    {
      this.Logger = LogManager.Default.GetLogger(typeof(VncClient));
      // The method name is already placed in each message by Write, so the logger's own
      // method-name output is switched off.
      this.Logger.OutputMethodName = false;
    }

    protected override void Write(Loglevel level, string methodName, string message)
    {
      string msg;
      if (string.IsNullOrEmpty(message))
      {
        // Example: ("Connect", "") logs "Connect", while ("Connect", "ok") logs "Connect : ok".
        msg = methodName;
      }
      else
      {
        msg = string.Format("{0} : {1}", methodName, message);
      }

      // Any level other than these five is dropped without being logged.
      switch (level)
      {
        case Loglevel.Trace:
          this.Logger.Trace(msg);
          break;

        case Loglevel.Debug:
          this.Logger.Debug(msg);
          break;

        case Loglevel.Info:
          this.Logger.Info(msg);
          break;

        case Loglevel.Warn:
          this.Logger.Warn(msg);
          break;

        case Loglevel.Error:
          this.Logger.Error(msg);
          break;
      }
    }
  }
}
