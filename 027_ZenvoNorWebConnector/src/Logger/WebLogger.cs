/*
 * Wraps another LoggerBase and puts a request prefix before each message. It takes the level from
 * the wrapped logger, so output goes wherever that logger writes.
 */
using SystemProvisioning;
using ZenvoNor.WebConnector.Utils;

namespace ZenvoNor.WebConnector.Logger
{
    internal class WebLogger : LoggerBase
    {
        private LoggerBase baseLogger;
        private string prefix;

        public WebLogger(LoggerBase baseLogger)
        {
            this.baseLogger = baseLogger;

            string remoteAddress = WcfUtils.GetClientEndPoint();
            string httpMethod = WcfUtils.GetHttpMethod();
            string path = WcfUtils.GetRequestPath();

            // The prefix is fixed here, so a WebLogger describes the request that was current when
            // it was made. With no request values it stays empty; otherwise it reads like [client]
            // GET /path: , and any missing value is left blank.
            if (remoteAddress == null && httpMethod == null && path == null)
            {
                prefix = "";
            }
            else
            {
                prefix = string.Format("[{0}] {1} {2}: ",
                    remoteAddress,
                    httpMethod,
                    path);
            }
        }

        public override DLevel DebugLogLevel
        {
            get
            {
                return baseLogger.DebugLogLevel;
            }
        }

        internal override void PutLogImpl(string className, string methodName, DLevel level, string message)
        {
            baseLogger.PutLogImpl(className, methodName, level, prefix + message);
        }
    }
}
