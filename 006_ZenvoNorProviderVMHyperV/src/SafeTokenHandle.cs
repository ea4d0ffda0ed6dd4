/*
 * Owns a Win32 token handle and frees it once with CloseHandle, treating 0 and -1 as no handle.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace ZenvoNor.Common
{
    /// <summary>A logon token that LogonUser hands out, closed with CloseHandle.</summary>
    internal sealed class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Private and parameterless so that P/Invoke marshalling can create it; base(true) makes
        /// it release the handle it holds.
        /// </summary>
        private SafeTokenHandle()
            : base(true)
        {
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        protected override bool ReleaseHandle()
        {
            return CloseHandle(handle);
        }
    }
}
