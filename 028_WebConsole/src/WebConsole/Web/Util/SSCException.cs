using System;
using WebConsole.Serialize;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// An error the console reports to the browser as JSON: a service fault, or any other
    /// exception turned into one by SSCUtility.ConvertToClientException.
    /// </summary>
    public class SSCException : System.Exception
    {
        public SSCException()
        {
        }

        public SSCException(string message)
            : base(message)
        {
        }

        public SSCException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// A fault of the management server: the fault is its cause, whose message the error list
        /// gives after it (SSCPage.ExitSscExceptionByJson), so it has none of its own.
        /// </summary>
        public SSCException(System.Exception innerException)
            : base(string.Empty, innerException)
        {
        }

        [SerializeAttribute(true)]
        public override string Message
        {
            get { return base.Message; }
        }
    }

    /// <summary>An error the console itself finds in a request (nothing selected, object gone).</summary>
    public class SSCWebException : SSCException
    {
        public SSCWebException(string message)
            : base(message)
        {
        }

        /// <summary>The error of the cause; its message is the cause's when none is given.</summary>
        public SSCWebException(string message, System.Exception innerException)
            : base(string.IsNullOrEmpty(message) && innerException != null ? innerException.Message : message, innerException)
        {
        }
    }
}
