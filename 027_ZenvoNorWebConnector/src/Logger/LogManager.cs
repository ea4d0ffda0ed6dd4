/*
 * Hands out loggers that share one base logger. Default uses a PvmLogger, and each Get call wraps
 * the stored logger in a new WebLogger, so the stored logger must be a LoggerBase.
 */
namespace ZenvoNor.WebConnector.Logger
{
    public class LogManager
    {
        #region プロパティ

        private ILogger Logger { get; set; }

        #endregion

        #region 既定のインスタンス

        public static LogManager Default = new LogManager(new PvmLogger());
        #endregion

        #region コンストラクタ

        public LogManager(ILogger logger)
        {
            Logger = logger;
        }

        #endregion

        #region 関数

        public ILogger Get()
        {
            return new WebLogger((LoggerBase)Logger);
        }

        #endregion
    }
}
