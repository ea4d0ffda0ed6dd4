using System;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>Orders of the model's objects that the pages sort lists by.</summary>
    public static class SSCComparison
    {
        /// <summary>Groups by name, as the culture orders text, case ignored.</summary>
        public static int ServerGroupByName(ServerGroup x, ServerGroup y)
        {
            return string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>Log entries newest first.</summary>
        public static int CompareLogDetailByAcceptDate(ManagementLogHistory x, ManagementLogHistory y)
        {
            return y.EntryDate.CompareTo(x.EntryDate);
        }

        /// <summary>A host's or group's disks by disk number.</summary>
        public static int HostDiskInformation(ZenvoNor.UniversalConnector.HostDiskInformation x, ZenvoNor.UniversalConnector.HostDiskInformation y)
        {
            return x.DiskIndex.CompareTo(y.DiskIndex);
        }
    }
}
