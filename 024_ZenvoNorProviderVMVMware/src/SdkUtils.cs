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

        /// <summary>
        /// The parts of a datastore path "[datastore] folder/file.vmdk": the datastore's name and
        /// the path on it.
        /// </summary>
        public static string[] GetVmdkPath(string file)
        {
            int end = file.IndexOf(']');
            if (!file.StartsWith("[") || end < 0)
            {
                throw new ArgumentException(file, "file");
            }
            return new string[] { file.Substring(1, end - 1), file.Substring(end + 1).Trim() };
        }

        /// <summary>The parts of a configuration file's path "[datastore] folder/file.vmx".</summary>
        public static string[] GetVmxPath(string file)
        {
            return GetVmdkPath(file);
        }
    }
}
