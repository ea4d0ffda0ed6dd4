using System.Collections.Generic;
using System.Web;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// The errors of the current request, newest first, that the error handlers write out as JSON.
    /// One handler per request; outside a request, one shared handler.
    /// </summary>
    public class SSCExceptionHandler
    {
        private const string ItemKey = "SSCExceptionHandler";
        private static readonly SSCExceptionHandler shared = new SSCExceptionHandler();
        private readonly Stack<SSCException> exceptions = new Stack<SSCException>();

        public static SSCExceptionHandler GetInstance()
        {
            HttpContext context = HttpContext.Current;
            if (context == null)
            {
                return shared;
            }
            SSCExceptionHandler handler = context.Items[ItemKey] as SSCExceptionHandler;
            if (handler == null)
            {
                handler = new SSCExceptionHandler();
                context.Items[ItemKey] = handler;
            }
            return handler;
        }

        public void Push(SSCException exception)
        {
            exceptions.Push(exception);
        }

        /// <summary>The errors, the newest first.</summary>
        public SSCException[] ToArray()
        {
            return exceptions.ToArray();
        }

        public void Clear()
        {
            exceptions.Clear();
        }
    }
}
