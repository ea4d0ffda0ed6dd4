/*
 * Defines the exceptions for storage CLI failures, each able to carry the iSMCLICommand that
 * failed. The SSH client and exit status subclasses build their Message on demand when they were
 * created with an empty message. That text is the command's base string plus a cause text from
 * Resources, chosen by inner exception type or by exit status. The analysis and retry-over
 * subclasses instead format their message once, at construction, from the command.
 */
using System;
using System.Net.Sockets;
using System.Runtime.Serialization;
using ZenvoNor.Encrypt;
using System.Xml.Serialization;
using ZenvoNor.Library;
using ZenvoNor.Provider.Storage;
using Renci.SshNet;

namespace ZenvoNor.Provider.Storage
{
    public class iSMCLIException : Exception
    {
        /// <summary>
        /// Null for the constructors that take no command; the subclasses check it before building
        /// text from it.
        /// </summary>
        public iSMCLICommand Command { get; protected set; }

        public iSMCLIException()
            : base()
        {
        }

        public iSMCLIException(string message)
            : base(message)
        {
        }

        public iSMCLIException(string message, Exception inner)
            : base(message, inner)
        {
        }

        public iSMCLIException(iSMCLICommand cmd)
            : base()
        {
            Command = cmd;
        }

        public iSMCLIException(string message, iSMCLICommand cmd)
            : base(message)
        {
            Command = cmd;
        }

        public iSMCLIException(iSMCLICommand cmd, Exception inner)
            : base("", inner)
        {
            Command = cmd;
        }

        public iSMCLIException(string message, iSMCLICommand cmd, Exception inner)
            : base(message, inner)
        {
            Command = cmd;
        }

        protected iSMCLIException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    public class iSMCLISSHClientException : iSMCLIException
    {
        /// <summary>
        /// Maps the inner exception type to a cause, and a null or unlisted inner exception gives
        /// Other. ObjectDisposedException derives from InvalidOperationException, and both give
        /// Other.
        /// </summary>
        public ErrorCause Cause { get { 
                if (InnerException is ObjectDisposedException)                  return ErrorCause.Other;
                if (InnerException is InvalidOperationException)                return ErrorCause.Other;
                if (InnerException is SocketException)                          return ErrorCause.Network;
                if (InnerException is Renci.SshNet.Common.SshConnectionException) return ErrorCause.Session;
                if (InnerException is Renci.SshNet.Common.SshAuthenticationException) return ErrorCause.Authority;
                return ErrorCause.Other;
        } }
        /// <summary>
        /// Picks the resource text for Cause, e.g. a SocketException inner exception gives Network
        /// and so the network resource string.
        /// </summary>
        public string CauseMessage { get {
                var message = "";
                switch (Cause)
                {
                    case ErrorCause.Network:
                        message = Resources.iSMCLI_Error_SSHClient_Network;
                        break;
                    case ErrorCause.Session:
                        message = Resources.iSMCLI_Error_SSHClient_Session;
                        break;
                    case ErrorCause.Authority:
                        message = Resources.iSMCLI_Error_SSHClient_Authority;
                        break;
                    default:
                        message = Resources.iSMCLI_Error_SSHClient_Other;
                        break;
                }
                return message;
        } }

        public iSMCLISSHClientException()
            : base()
        {
        }

        public iSMCLISSHClientException(string message)
            : base(message)
        {
        }

        public iSMCLISSHClientException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected iSMCLISSHClientException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Passes an empty message so that Message falls through to the formatted command text.
        /// </summary>
        public iSMCLISSHClientException(iSMCLICommand cmd, Exception inner)
            : base("", cmd, inner)
        {
        }

        public override string Message { get {
            // Only an empty message reaches the formatting below. The parameterless constructor
            // leaves the message null, for which Exception supplies its own default text, and that
            // text is returned here.
            if (!string.IsNullOrEmpty(base.Message)) return base.Message;
            if (Command == null) return "";
            // Example: a socket failure while running iSMview fills the SSH client format with
            // "iSMview -d" and the network cause text.
            return string.Format(Resources.iSMCLI_Error_SSHClient, Command.CommandBaseString, CauseMessage);
        } }
    }
    public class iSMCLIExitStatusException : iSMCLIException
    {
        public int ExitStatus { get; protected set; }

        public iSMCLIExitStatusException()
            : base()
        {
        }

        public iSMCLIExitStatusException(string message)
            : base(message)
        {
        }

        public iSMCLIExitStatusException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected iSMCLIExitStatusException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public iSMCLIExitStatusException(iSMCLICommand cmd, int exitStatus)
            : base("", cmd)
        {
            ExitStatus = exitStatus;
        }

        public string ExitStatusMessage { get {
            var message = "";

            // Only the listed statuses get their own text; any other value, including 0 or 3, uses
            // the catch-all resource with the number filled in.
            switch (ExitStatus)
            {
                case 1:
                    // Status 1 uses the iSMview text for iSMview and iSMcfgSetseize commands, and
                    // the iSMioc text for every other command.
                    if((Command is iSMview) || (Command is iSMcfgSetseize))
                        message = string.Format(Resources.iSMCLI_iSMview_ExitStatus_1, ExitStatus);
                    else
                        message = string.Format(Resources.iSMCLI_iSMioc_ExitStatus_1, ExitStatus);
                    break;
                case 2:
                    message = string.Format(Resources.iSMCLI_iSMioc_ExitStatus_2, ExitStatus);
                    break;
                case 4:
                    message = string.Format(Resources.iSMCLI_iSMioc_ExitStatus_4, ExitStatus);
                    break;
                case 131:
                    message = string.Format(Resources.iSMCLI_Common_ExitStatus_131, ExitStatus);
                    break;
                case 132:
                    message = string.Format(Resources.iSMCLI_Common_ExitStatus_132, ExitStatus);
                    break;
                case 153:
                    message = string.Format(Resources.iSMCLI_Common_ExitStatus_153, ExitStatus);
                    break;
                case 160:
                    message = string.Format(Resources.iSMCLI_Common_ExitStatus_160, ExitStatus);
                    break;
                case 161:
                    message = string.Format(Resources.iSMCLI_Common_ExitStatus_161, ExitStatus);
                    break;
                default:
                    message = string.Format(Resources.iSMCLI_iSMioc_ExitStatus_99, ExitStatus);
                    break;
            }
            return message;
        } }

        public override string Message { get {
            // As in the SSH client exception, only the (cmd, exitStatus) constructor leaves an
            // empty message and so reaches the formatted text.
            if (!string.IsNullOrEmpty(base.Message)) return base.Message;
            if (Command == null) return "";
            return string.Format(Resources.iSMCLI_Error_ExitStatus, Command.CommandBaseString, ExitStatusMessage);
        } }
    }

    public class iSMCLIAnalysisException : iSMCLIException
    {
        /// <summary>
        /// Returns the command's captured output, or an empty string when no command is attached.
        /// </summary>
        public string RawData { get {
            if (Command != null)
            {
                return Command.RawData;
            }
            return "";
        } }

        public iSMCLIAnalysisException()
            : base()
        {
        }

        public iSMCLIAnalysisException(string message)
            : base(message)
        {
        }

        public iSMCLIAnalysisException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected iSMCLIAnalysisException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// cmd must not be null, because its base string is read while the message is built, before
        /// the constructor body runs.
        /// </summary>
        public iSMCLIAnalysisException(iSMCLICommand cmd) : base(string.Format(Resources.iSMCLI_Error_Analysis, cmd.CommandBaseString), cmd) { }
        public iSMCLIAnalysisException(iSMCLICommand cmd, Exception inner) : base(string.Format(Resources.iSMCLI_Error_Analysis, cmd.CommandBaseString), cmd, inner) { }
    }

    public class iSMCLIRetryoverException : iSMCLIException
    {
        public iSMCLIRetryoverException()
            : base()
        {
        }

        public iSMCLIRetryoverException(string message)
            : base(message)
        {
        }

        public iSMCLIRetryoverException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected iSMCLIRetryoverException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The same precondition as the analysis exception holds: the message is formatted from cmd
        /// at construction, so cmd must not be null.
        /// </summary>
        public iSMCLIRetryoverException(iSMCLICommand cmd) : base(string.Format(Resources.iSMCLI_Error_Retryover, cmd.CommandBaseString), cmd) { }
    }
}
