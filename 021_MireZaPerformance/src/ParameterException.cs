using System;

namespace MireZa.Performance
{
    /// <summary>
    /// ParameterException class.
    /// </summary>
    class ParameterException : ArgumentException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ParameterException()
            : base()
        { }

        /// <summary>
        /// hide this for exception message.
        /// </summary>
        /// <param name="message">error message</param>
        public ParameterException(string message) : base(message) { }

        /// <summary>
        /// hide this for exception message.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">inner exception</param>
        public ParameterException(string message, Exception innerException)
            : base(message, innerException) { }

        /// <summary>
        /// hide this for exception message.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="paramName">parameter name</param>
        public ParameterException(string message, string paramName)
            : base(message, paramName) { }

        /// <summary>
        /// hide this for exception message.
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="paramName">parameter name</param>
        /// <param name="innerException">inner exception</param>
        public ParameterException(string message, string paramName,
                                                    Exception innerException)
            : base(message, paramName, innerException) { }
    }
}
