/*
 * Defines the exception types that the VNC client raises. All of them derive from
 * VncClientException, so a caller can handle every client failure with one catch, or separate
 * connection, certificate, protocol, I/O, HTTP tunnel and system failures by type.
 */
using System;
using System.Net.Sockets;

namespace ZenvoNor.Net.Vnc
{
    public class VncClientException : Exception
    {
        public VncClientException() {}
        public VncClientException(string message) : base(message) {}
        public VncClientException(string message, Exception innerException) : base(message, innerException) {}
    }

    public class VncConnectionException : VncClientException
    {
        public VncConnectionException(string message) : base(message) { }
        public VncConnectionException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Because this derives from VncConnectionException, a catch for the host-not-found case must
    /// come before a catch for connection failures in general, or it will never be reached.
    /// </summary>
    public class VncConnectionHostNotFoundException : VncConnectionException
    {
        public VncConnectionHostNotFoundException(string message) : base(message) { }
        public VncConnectionHostNotFoundException(string message, Exception inner) : base(message, inner) { }
    }

    public class VncCertificationException : VncClientException
    {
        public VncCertificationException(string message) : base(message) { }
        public VncCertificationException(string message, Exception inner) : base(message, inner) { }
    }

    public class VncMessageNotSupportedException : VncClientException
    {
        public VncMessageNotSupportedException(string message) : base(message) { }
        public VncMessageNotSupportedException(string message, Exception inner) : base(message, inner) { }
    }

    public class VncScreenCaptorException : VncClientException
    {
        public VncScreenCaptorException(string message, Exception inner) : base(message, inner) { }
    }

    public class VncIOException : VncClientException
    {
        public VncIOException(string message, Exception inner) : base(message, inner) { }
    }

    public class VncHttpTunnelException : VncClientException
    {
        /// <summary>
        /// Only code in this assembly can set this. If it is never set, it keeps the enum default
        /// of 0, which is not a real HTTP status.
        /// </summary>
        public System.Net.HttpStatusCode Code { get; internal set; }
        public VncHttpTunnelException(string message, Exception inner) : base(message, inner) { }
        public VncHttpTunnelException(string message) : base(message) { }
    }

    public class VncSystemException : VncClientException
    {
        public VncSystemException(string message, Exception inner) : base(message, inner) { }
    }
}
