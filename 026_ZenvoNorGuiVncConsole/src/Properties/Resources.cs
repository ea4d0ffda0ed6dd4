/*
 * Fixed English texts for the VNC console. The Msg_Error entries are composite format strings, and
 * the Label entries are plain captions.
 */
namespace ZenvoNor.Gui.VncConsole.Properties
{
    /// <summary>
    /// The VNC console's texts.
    /// </summary>
    internal static class Resources
    {
        public static string Msg_Error_VMConsoleError { get { return "Cannot connect to the console of {0} at {1}."; } }
        public static string Msg_Error_ConnectionError { get { return "Cannot connect to {0}."; } }
        public static string Msg_Error_ResetByPeer { get { return "The connection to {0} was closed."; } }
        public static string Msg_Error_CertificationError { get { return "Authentication with {0} failed. Check the password."; } }
        public static string Msg_Error_CertificationError_XenServer { get { return "Authentication with {0} failed. The console session may have expired; reconnect."; } }
        /// <summary>
        /// This text has two placeholders, {0} and {1}; string.Format with only one argument throws
        /// FormatException.
        /// </summary>
        public static string Msg_Error_AuthenticationNotSupported { get { return "{0} offers no supported authentication ({1})."; } }
        public static string Msg_Error_MessageNotSupported { get { return "{0} sent a message that is not supported."; } }
        public static string Msg_Error_VersionInvalid { get { return "{0} speaks an unsupported RFB version ({1})."; } }
        public static string Msg_Error_SecurityTypeInvalid { get { return "{0} refused the connection: {1}"; } }
        public static string Msg_Error_IOError { get { return "Input/output error: {0}"; } }
        /// <summary>
        /// Also has two placeholders, {0} and {1}.
        /// </summary>
        public static string Msg_Error_UnexpectedException { get { return "Unexpected error: {0} ({1})"; } }
        public static string Msg_Error_NetworkError { get { return "Network error: {0}"; } }
        public static string Label_VncClientVersion { get { return "VNC client version"; } }
        public static string Label_XenServerHostVersion { get { return "XenServer version"; } }
        public static string Label_KvmHostVersion { get { return "KVM host version"; } }
        public static string Label_VncHostVersion { get { return "VNC host version"; } }
    }
}
