/*
 * Reads a remote share's capacity and runs code under another account through Win32 calls.
 * UpdateVolumeInfo builds a UNC-style path from the volume record, asks the OS for its sizes and
 * writes them back into the same record. ImpersonateUser takes the manager credentials from the
 * scope, logs on with them and hands back an active impersonation context, which the caller must
 * undo.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ComponentModel;
using ZenvoNor.Common;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// Win32API サポートクラス.
    /// </summary>
    internal class HyperVWinAPI
    {
        /// <summary>
        /// With this logon type the local identity stays the same and the given credentials are
        /// used only for outbound network access.
        /// </summary>
        private const Int32 LOGON32_LOGON_NEW_CREDENTIALS = 9; //Win 2000/NT：新資格情報としてログオンします。
        private const Int32 LOGON32_PROVIDER_WINNT50 = 3; //Windows 2000：認証において Windows 2000 の能力を使います。

        /// <summary>
        /// 空き容量取得用インポート関数.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true)]
        private static extern bool GetDiskFreeSpaceEx(string DirectoryPath, out ulong freeBytes, out ulong totalBytes, IntPtr free);

        //認証用
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool LogonUser(String lpszUsername, String lpszDomain, String lpszPassword, Int32 dwLogonType, Int32 dwLogonProvider, out SafeTokenHandle phToken);


        /// <summary>
        /// 空き容量取得メソッド.
        /// </summary>
        internal static void UpdateVolumeInfo(ref VolumeInfo vinfo)
        {
            //暗黙変換したリモートホスト名とマウントポイントを結合.
            ulong totalBytes = 0;
            ulong freeBytes = 0;
            // The two parts are joined with no separator added, so the host name must end, or the
            // mount point must begin, with a backslash.
            string RemoteMountPath = vinfo.RemoteHostName + vinfo.MountPoint;
            Logger.Debug.Log("Remote host's mount path is {0}.", RemoteMountPath);
            // Passing IntPtr.Zero skips the third size output; freeBytes is the space available to
            // the current caller.
            bool success = GetDiskFreeSpaceEx(RemoteMountPath, out freeBytes, out totalBytes, IntPtr.Zero);
            if (!success)
            {
                // A failure is only logged, not thrown, so the record is still updated below with
                // whatever the outputs hold.
                int lastError = Marshal.GetLastWin32Error();
                Logger.Error.Log("Getting remote disk's free space is failed. {0}", new Win32Exception(lastError));
            }
            vinfo.FreespaceByte = freeBytes;
            vinfo.TotalSizeByte = totalBytes;
        }

        /// <summary>
        /// 別ユーザとして処理を実行するためにスコープ情報から認証情報を取得します.
        /// </summary>
        internal static System.Security.Principal.WindowsImpersonationContext ImpersonateUser(HyperVScope scope)
        {
            string UserName = null;
            string Domain = null;
            string Password = null;
            scope.GetManagerInfo(out UserName, out Domain, out Password);
            // All three values must be non-empty; null or "" in any of them stops here before any
            // logon is tried.
            if (String.IsNullOrEmpty(UserName) || String.IsNullOrEmpty(Domain) || String.IsNullOrEmpty(Password))
            {
                throw new OperationException(Resources.MSG_FAILED_TO_GET_MANAGER_INFO);
            }
            return ImpersonateUser(UserName, Domain, Password);
        }

        /// <summary>
        /// ユーザの偽装による権限の変更.
        /// </summary>
        /// <param name="UserName">ユーザー名.</param>
        /// <param name="Domain">ドメイン名.</param>
        /// <param name="Password">パスワード.</param>
        private static System.Security.Principal.WindowsImpersonationContext ImpersonateUser(String UserName, String Domain, String Password)
        {
            SafeTokenHandle safeTokenHandle;
            //ユーザ認証を行い、セキュリティトークンを取得
            if (LogonUser(UserName, Domain, Password,
                LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_WINNT50, out safeTokenHandle))
            {
                using (safeTokenHandle)
                {
                    // The raw handle stays valid only inside the enclosing using, which keeps the
                    // token open while the identity is built from it.
                    using (WindowsIdentity impersonatedUser = new WindowsIdentity(safeTokenHandle.DangerousGetHandle()))
                    {
                        System.Security.Principal.WindowsImpersonationContext impersonationContext = impersonatedUser.Impersonate(); //偽装開始
                        if (impersonationContext != null)
                        {
                            Logger.Debug.Log("Impersonate user succeeded.");
                            return impersonationContext;
                        }
                    }
                }
            }
            // Reached when LogonUser fails or Impersonate returns null; both cases end in a
            // Win32Exception.
            Logger.Debug.Log("Failed to impersonate user.");
            //失敗した場合
            int error = Marshal.GetLastWin32Error();
            throw new Win32Exception(error);
        }
    }
}
