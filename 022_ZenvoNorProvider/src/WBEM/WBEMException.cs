using System;

namespace ZenvoNor.WBEM
{
    /// <summary>A CIM server's ERROR answer to an operation.</summary>
    public class WBEMException : Exception
    {
        public ERROR ERROR { get; private set; }

        public WBEMException(ERROR error)
            : base(error.ToString())
        {
            ERROR = error;
        }
    }

    /// <summary>The CIM server refused the user name and password (HTTP 401).</summary>
    public class WBEMCertificationException : Exception
    {
        public WBEMCertificationException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
