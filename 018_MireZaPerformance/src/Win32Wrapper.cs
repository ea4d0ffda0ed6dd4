namespace MireZa.Performance
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Wrapper class for simpified calling of win32 API.
    /// </summary>
    public class Win32Wrapper
    {
        /// <summary>
        /// Advapi32.dll  LogonUser.
        /// </summary>
        /// <param name="lpszUsername">lpszUsername.</param>
        /// <param name="lpszDomain">lpszDomain.</param>
        /// <param name="lpszPassword">lpszPassword.</param>
        /// <param name="dwLogonType">dwLogonType.</param>
        /// <param name="dwLogonProvider">dwLogonProvider.</param>
        /// <param name="phToken">phToken.</param>
        /// <returns>True if the logon has succeeded and false otherwise.</returns>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool LogonUser(String lpszUsername, String lpszDomain, String lpszPassword, Int32 dwLogonType, Int32 dwLogonProvider, ref IntPtr phToken);

        /// <summary>
        /// Kernel32  FormatMessage.
        /// </summary>
        /// <param name="dwFlags">dwFlags.</param>
        /// <param name="lpSource">lpSource.</param>
        /// <param name="dwMessageId">dwMessageId.</param>
        /// <param name="dwLanguageId">dwLanguageId.</param>
        /// <param name="lpBuffer">lpBuffer.</param>
        /// <param name="nSize">nSize.</param>
        /// <param name="Arguments">Arguments.</param>
        /// <returns>Number of characters written, 0 on failure.</returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern unsafe Int32 FormatMessage(Int32 dwFlags, ref IntPtr lpSource, Int32 dwMessageId, Int32 dwLanguageId, ref String lpBuffer, Int32 nSize, IntPtr* Arguments);

        /// <summary>
        /// Kernel32  CloseHandle.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <returns>True if close successfully, false if not.</returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// mpr.dll  WNetAddConnection2.
        /// </summary>
        /// <param name="lpNetResource">lpNetResource.</param>
        /// <param name="lpPassword">Password.</param>
        /// <param name="lpUsername">Name.</param>
        /// <param name="dwFlags">Flag.</param>
        /// <returns>Error code.</returns>
        [DllImport("mpr.dll")]
        public static extern Int32 WNetAddConnection2(ref NetResource lpNetResource, String lpPassword, String lpUsername, Int32 dwFlags);

        /// <summary>
        /// mpr.dll  WNetCancelConnection2.
        /// </summary>
        /// <param name="lpName">Name.</param>
        /// <param name="dwFlags">dwFlags.</param>
        /// <param name="fForce">fForce.</param>
        /// <returns>Error code.</returns>
        [DllImport("mpr.dll")]
        public static extern Int32 WNetCancelConnection2(String lpName, Int32 dwFlags, Boolean fForce);

        /// <summary>
        /// GetErrorMessage.
        /// </summary>
        /// <param name="errorCode">errorCode.</param>
        /// <returns>Error message.</returns>
        public static unsafe String GetErrorMessage(Int32 errorCode)
        {
            Int32 FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100;
            Int32 FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;
            Int32 FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
            Int32 nSize = 0xff;
            String sb = "";
            // FROM_SYSTEM looks the code up in the system message table. IGNORE_INSERTS leaves
            // placeholders such as %1 as literal text, since no insert arguments are supplied.
            Int32 dwFlags = FORMAT_MESSAGE_ALLOCATE_BUFFER | FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS;
            IntPtr MessagePtr = IntPtr.Zero;
            IntPtr Arguments = IntPtr.Zero;

            // Language 0 lets the system choose the message language, falling back through the
            // thread, user and system defaults.
            Int32 retVal = Win32Wrapper.FormatMessage(
                dwFlags,
                ref MessagePtr,
                errorCode,
                0,
                ref sb,
                nSize,
                &Arguments);

            if (retVal == 0)
            {
                // A result of 0 means no text was produced. The message includes the error code so
                // the original failure is still reported.
                throw new Exception("Failed to format message for error code " + errorCode + ". ");
            }

            return sb;
        }

        /// <summary>
        /// Add connect.
        /// </summary>
        /// <param name="remoteName">remoteName.</param>
        /// <param name="user">user.</param>
        /// <param name="pass">pass.</param>
        public static void AddConnection(String remoteName, String user, String pass)
        {
            // These values fill the NetResource that describes the remote share; only lpRemoteName
            // varies between calls.
            Int32 RESOURCE_GLOBALNET = 2;
            Int32 RESOURCETYPE_ANY = 0x0;
            Int32 RESOURCEDISPLAYTYPE_GENERIC = 0x3;
            Int32 RESOURCEUSAGE_CONNECTABLE = 0x1;

            // A user name without a backslash is qualified with the remote machine name, so
            // "admin" against "srv01" becomes "srv01\admin" and names an account local to the
            // target machine. A name that already contains a domain or machine part is passed
            // through unchanged.
            if (user.IndexOf("\\") < 0)
            {
                user = remoteName + "\\" + user;
            }

            NetResource myNetResource = new NetResource();
            myNetResource.dwScope = RESOURCE_GLOBALNET;
            myNetResource.dwType = RESOURCETYPE_ANY;
            myNetResource.dwDisplayType = RESOURCEDISPLAYTYPE_GENERIC;
            myNetResource.dwUsage = RESOURCEUSAGE_CONNECTABLE;
            // A null local name means no drive letter is mapped; the connection exists only as an
            // authenticated session to the remote machine.
            myNetResource.lpLocalName = null;
            // The connection always goes to the administrative IPC share, so "srv01" becomes
            // "\\srv01\IPC$". CancelConnection builds the same string and must keep matching it,
            // or the cancel will not find this connection.
            myNetResource.lpRemoteName = "\\\\" + remoteName + "\\IPC$";
            myNetResource.lpComment = null;
            myNetResource.lpProvider = null;

            // Flags of 0 keep the connection from being remembered across logons. The password
            // comes before the user name here, which is the reverse of this method's own
            // parameters.
            Int32 retVal = Win32Wrapper.WNetAddConnection2(ref myNetResource, pass, user, 0);
            if (retVal == 0)
            {
                return;
            }
            else
            {
                // Any nonzero return is a Win32 error code; Win32Exception keeps that code and
                // looks up its system message, so callers can tell failures apart.
                throw new System.ComponentModel.Win32Exception(retVal);
            }
        }

        /// <summary>
        /// Cancel connect.
        /// </summary>
        /// <param name="remoteName">remoteName.</param>
        public static void CancelConnection(String remoteName)
        {
            String strName = "\\\\" + remoteName + "\\IPC$";
            // With fForce set to true, the connection is closed even if files or other handles are
            // still open over it.
            Int32 retVal = Win32Wrapper.WNetCancelConnection2(strName, 0, true);
            if (retVal == 0)
            {
                return;
            }
            else
            {
                throw new System.ComponentModel.Win32Exception(retVal);
            }
        }
    }

    /// <summary>
    /// NetResoure struct.
    /// </summary>
    public struct NetResource
    {
        /// <summary>
        /// dwScope.
        /// </summary>
        public Int32 dwScope;

        /// <summary>
        /// dwType.
        /// </summary>
        public Int32 dwType;

        /// <summary>
        /// dwDisplayType.
        /// </summary>
        public Int32 dwDisplayType;

        /// <summary>
        /// dwUsage.
        /// </summary>
        public Int32 dwUsage;

        /// <summary>
        /// lpLocalName.
        /// </summary>
        public String lpLocalName;

        /// <summary>
        /// lpRemoteName.
        /// </summary>
        public String lpRemoteName;

        /// <summary>
        /// lpComment.
        /// </summary>
        public String lpComment;

        /// <summary>
        /// lpProvider.
        /// </summary>
        public String lpProvider;
    }
}
