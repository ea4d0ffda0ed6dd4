using System;
using System.Net;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Helpers over the VIM web service client.
    /// </summary>
    internal static class SdkUtils
    {
        /// <summary>
        /// Lets the operations open as many connections to a server as the setting
        /// "ConnectionLimit" allows (the framework's default is two).
        /// </summary>
        public static void SetConnectionLimit(Uri url)
        {
            ServicePointManager.FindServicePoint(url).ConnectionLimit = RegistryUtility.TryGetDword("ConnectionLimit", 16);
        }
    }
}
