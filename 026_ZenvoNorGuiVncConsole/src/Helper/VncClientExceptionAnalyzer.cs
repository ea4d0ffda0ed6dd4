/*
 * Turns an exception raised by the VNC client into a log entry and a user-facing error message.
 * The caller builds one analyzer from the console arguments, the exception and the connection
 * state at the time of failure, calls Analyze, then reads Message and CriticalError. Analyze
 * dispatches on the exception type, and each handler logs with the display address and formats a
 * resource string. Handlers for wrapping exceptions first try AnalyzeInnerException, which maps
 * end-of-stream, socket and IO causes to network-style messages and lets the handler stop early.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Linq;
using System.IO;

using ZenvoNor.Gui.Logger;
using ZenvoNor.Gui.Models;
using ZenvoNor.Gui.VncConsole.Models;
using ZenvoNor.Gui.VncConsole.Properties;
using ZenvoNor.Net.Vnc;
using ZenvoNor.Net.Rfb;

namespace ZenvoNor.Gui.VncConsole.Helper
{
  /// <summary>
  /// Message stays null and CriticalError stays false until Analyze has run.
  /// </summary>
  internal class VncClientExceptionAnalyzer
  {
    private static readonly ILogger logger = LogManager.Default.GetLogger(typeof(VncClientExceptionAnalyzer));

    //---------------------------------------------------------------
    // Private properties

    private VncConsoleArguments Arguments { get; set; }
    /// <summary>
    /// The display address is used in every log entry and in most messages, so Arguments must be
    /// set before any handler runs.
    /// </summary>
    private string VMServer { get { return Arguments.DisplayAddress; } }
    private string VM { get { return Arguments.MachineName; } }


    //---------------------------------------------------------------
    // Public properties

    // Exception thrown by VncClient
    public Exception Exception { get; private set; }

    // connection state when exception was thrown
    public ConnectionState ConnectionState { get; private set; }

    // A formatted message for error dialog
    public string Message { get; private set; }

    // critical error (except RFBError) means "connection error" occurred before completing authentication.
    // critical error indicates user of the console will not be able to start remote session; thus,
    // the console should be closed (vnc connection should terminate).
    public bool CriticalError { get; private set; }

    //---------------------------------------------------------------
    // .ctor

    public VncClientExceptionAnalyzer(VncConsoleArguments args, Exception e, ConnectionState connectionState)
    {
      this.Arguments = args;
      this.Exception = e;
      this.ConnectionState = connectionState;
    }


    //---------------------------------------------------------------
    // Public methods

    // analyze exception and prepare error information
    public void Analyze()
    {
      // The tests run top to bottom and the first match wins, so any exception type must be tested
      // above its base types here, or its own handler is never reached.
      if (Exception is VncConnectionHostNotFoundException)
      {
        AnalyzeVncConnectionHostNotFoundException(Exception as VncConnectionHostNotFoundException);
      }
      else if (Exception is VncConnectionException)
      {
        AnalyzeVncConnectionException(Exception as VncConnectionException);
      }
      else if (Exception is VncHttpTunnelException)
      {
        AnalyzeVncHttpTunnelException(Exception as VncHttpTunnelException);
      }
      else if (Exception is VncCertificationException)
      {
        AnalyzeVncCertificationException(Exception as VncCertificationException);
      }
      else if (Exception is VncAuthenticationNotSupportedException)
      {
        AnalyzeVncAuthenticationNotSupportedException(Exception as VncAuthenticationNotSupportedException);
      }
      else if (Exception is VncMessageNotSupportedException)
      {
        AnalyzeVncMessageNotSupportedException(Exception as VncMessageNotSupportedException);
      }
      else if (Exception is VncVersionInvalidException)
      {
        AnalyzeVncVersionInvalidException(Exception as VncVersionInvalidException);
      }
      else if (Exception is VncSecurityTypeInvalidException)
      {
        AnalyzeVncSecurityTypeInvalidException(Exception as VncSecurityTypeInvalidException);
      }
      else if (Exception is VncIOException)
      {
        AnalyzeVncIOException(Exception as VncIOException);
      }
      else if (Exception is VncSystemException)
      {
        AnalyzeVncSystemException(Exception as VncSystemException);
      }
      else if (Exception is ArgumentException)
      {
        // ArgumentException gets the same generic handling as an unknown exception; it has its own
        // branch only to route it explicitly.
        AnalyzeArgumentException(Exception as ArgumentException);
      }
      else
      {
        AnalyzeException(Exception);
      }
    }


    //---------------------------------------------------------------
    // Private methods

    // unknown host from IP address or hostname in dot notation
    private void AnalyzeVncConnectionHostNotFoundException(VncConnectionHostNotFoundException e)
    {
      logger.Exception(e, "DNS error: Address=[{0}]", VMServer);

      // An empty string stands in for a missing inner exception, so the format always receives a
      // second argument.
      String innerMessage = e.InnerException == null ? "" : e.InnerException.Message;
      // This message comes from the shared ZenvoNor.Gui resources, not from the console's own
      // Resources used by the other handlers.
      Message = string.Format(ZenvoNor.Gui.Properties.Resources.Msg_Error_ResolveError, VMServer, innerMessage);
    }

    // error while connection establishing
    private void AnalyzeVncConnectionException(VncConnectionException e)
    {
      // In the None state the failure is reported as a connection error. In every later state it
      // is treated as a dropped link.
      if (this.ConnectionState == ConnectionState.None)
      {
        logger.Exception(e, "Connection error: Address=[{0}], ConnectionState=[{1}]", VMServer, this.ConnectionState);

        SocketException innerException = e.InnerException as SocketException;
        // Example: on a KVM console, a SocketException with ConnectionRefused gives the VM console
        // message naming both the VM and the address. A timeout on KVM, or any refusal on another
        // console type, gives the plain connection error.
        if (Arguments.IsKvmRfbConsole && innerException != null && innerException.SocketErrorCode == SocketError.ConnectionRefused)
        {
          // [KVM/Ubuntu]
          // Display address exists, but redirection for xen rfb port from VM is not setup.
          Message = string.Format(Resources.Msg_Error_VMConsoleError, VM, VMServer);
        }
        else
        {
          Message = string.Format(Resources.Msg_Error_ConnectionError, VMServer);
        }
        return;
      }

      // For states past None, a recognised inner cause supplies the message. Only when none is
      // found does the code fall through to the reset-by-peer message.
      if (AnalyzeInnerException(e))
      {
        // error ocurred in lower level and alternative message is optained
        return;
      }

      logger.Exception(e, "Reset by peer: Address=[{0}], ConnectionState=[{1}]", VMServer, this.ConnectionState);
      Message = string.Format(Resources.Msg_Error_ResetByPeer, VMServer);
    }

    // error from tunnel server
    // HTTP CONNECT return error for vnc
    private void AnalyzeVncHttpTunnelException(VncHttpTunnelException e)
    {
      // The tunnel status code is logged only; the user sees the same VM console message that KVM
      // uses for a refused port.
      logger.Exception(e, "HTTP tunnel error: Address=[{0}], Code=[{1}]", VMServer, e.Code);

      Message = string.Format(Resources.Msg_Error_VMConsoleError, VM, VMServer);
    }

    // error in certification
    private void AnalyzeVncCertificationException(VncCertificationException e)
    {
      logger.Exception(e, "Certification error: Address=[{0}]", VMServer);

      // Xen RFB consoles get their own certification wording. Both formats take only the address.
      string format = Arguments.IsXenRfbConsole ? Resources.Msg_Error_CertificationError_XenServer : Resources.Msg_Error_CertificationError;
      Message = string.Format(format, VMServer);
      // This is one of four handlers that set CriticalError, together with the authentication,
      // version and security-type handlers. Every other path leaves it false.
      CriticalError = true;
    }

    // server supports no client supported authentication type
    private void AnalyzeVncAuthenticationNotSupportedException(VncAuthenticationNotSupportedException e)
    {
      // Join renders a list such as [A, B] as "A, B". Only the server's list goes into the
      // message; the client's list is logged.
      string serverSupports = Join(e.ServerProvided.Select(v => v.ToString()));
      string clientSupports = Join(e.ClientSupported.Select(v => v.ToString()));

      logger.Exception(e, "Ahthentication not supported: Address=[{0}], ServerProvided=[{1}], ClientSupported=[{2}]", VMServer, serverSupports, clientSupports);
      Message = string.Format(Resources.Msg_Error_AuthenticationNotSupported, VMServer, serverSupports);
      CriticalError = true;
    }

    // message not supported
    private void AnalyzeVncMessageNotSupportedException(VncMessageNotSupportedException e)
    {
      logger.Exception(e, "Message not supported: {0}", VMServer);
      Message = string.Format(Resources.Msg_Error_MessageNotSupported, VMServer);
    }

    // server version invalid
    private void AnalyzeVncVersionInvalidException(VncVersionInvalidException e)
    {
      // The client versions appear only in the log. The message shows the address and the version
      // the server reported.
      string clientSupports = Join(e.ClientVersions.Select(v => v.ToString()));
      logger.Exception(e, "Version invalid: Address=[{0}], ServerVersion=[{1}], ClientVersions=[{2}]", VMServer, e.ServerVersion, clientSupports);

      Message = string.Format(Resources.Msg_Error_VersionInvalid, VMServer, e.ServerVersion);
      CriticalError = true;
    }

    // negotiation between client and server was failed.
    private void AnalyzeVncSecurityTypeInvalidException(VncSecurityTypeInvalidException e)
    {
      logger.Exception(e, "Certification error (InvalidSecurityType): Address=[{0}], Reason=[{1}]", VMServer, e.ReasonString);

      Message = string.Format(Resources.Msg_Error_SecurityTypeInvalid, VMServer, e.ReasonString);
      CriticalError = true;
    }

    // Connection was closed or read/written fixed bytes data
    private void AnalyzeVncIOException(VncIOException e)
    {
      logger.Exception(e, "IO error: Address=[{0}]", VMServer);
      // The message carries the exception's own text rather than the server address.
      Message = string.Format(Resources.Msg_Error_IOError, e.Message);
    }

    // generic (unexpected) error in VncClient.
    private void AnalyzeVncSystemException(VncSystemException e)
    {
      // Uses the same inner-cause check as a connection failure after the None state. Only an
      // unrecognised cause reaches the generic unexpected-error message.
      if (AnalyzeInnerException(e))
      {
        // error ocurred in lower level and alternative message is optained
        return;
      }
      logger.Exception(e, "VncClient unexpected error: Address=[{0}]", VMServer);
      // GetType().Name reports the runtime type, so a subclass shows its own name in the message.
      Message = string.Format(Resources.Msg_Error_UnexpectedException, e.Message, e.GetType().Name);
    }

    private void AnalyzeArgumentException(ArgumentException e)
    {
      AnalyzeException(e);
    }

    // generic errors
    private void AnalyzeException(Exception e)
    {
      logger.Exception(e, "Unexpected error: Address=[{0}]", VMServer);
      Message = string.Format(Resources.Msg_Error_UnexpectedException, e.Message, e.GetType().Name);
    }

    // inner exception of VncException contains the exception related to actual connection error (maybe)
    // return true if inner exception we expected
    private bool AnalyzeInnerException(Exception e)
    {
      // Only the direct inner exception is examined, not any deeper cause in the chain.
      var innerException = e.InnerException;

      // EndOfStreamException derives from IOException, so it must be tested before the IOException
      // branch or it would get the network-error message.
      if (innerException is EndOfStreamException)
      {
        logger.Exception(e, "Can not send/receive in VncClient. Address=[{0}]", VMServer);
        // An unexpected end of stream is reported as the peer resetting the connection.
        Message = string.Format(Resources.Msg_Error_ResetByPeer, VMServer);
        return true;
      }
      else if (innerException is SocketException)
      {
        // The socket error code is logged for diagnosis, while the message shows only the socket
        // exception's text.
        logger.Exception(e, "Socket error in VncClient. Address=[{0}], ErrorCode=[{1}]", VMServer, (innerException as SocketException).SocketErrorCode);
        Message = string.Format(Resources.Msg_Error_NetworkError, innerException.Message);
        return true;
      }
      else if (innerException is IOException)
      {
        logger.Exception(e, "Maybe network error occurred in VncClient. Address=[{0}]", VMServer);
        Message = string.Format(Resources.Msg_Error_NetworkError, innerException.Message);
        return true;
      }
      else
      {
        // Returning false leaves Message unchanged so the calling handler can set its own.
        return false;
      }
    }


    //---------------------------------------------------------------
    // Private methods

    private string Join(IEnumerable<string> str)
    {
      // An empty sequence yields an empty string, so the formatted message simply shows nothing
      // for the list.
      return string.Join(", ", str.ToArray());
    }
  }
}
