using System;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>Orders of the model's objects that the pages sort lists by.</summary>
    public static partial class SSCComparison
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

        /// <summary>Job messages in the order they occurred (last update first to last).</summary>
        public static int CompareJobDetailByOccurredDate(ZenvoNor.UniversalConnector.JobDetail x, ZenvoNor.UniversalConnector.JobDetail y)
        {
            return x.JobUpdateDate.CompareTo(y.JobUpdateDate);
        }

        /// <summary>Jobs newest first, by the time they were accepted.</summary>
        public static int CompareJobDetailByAcceptDate(ZenvoNor.UniversalConnector.JobDetail x, ZenvoNor.UniversalConnector.JobDetail y)
        {
            return y.AcceptDate.CompareTo(x.AcceptDate);
        }

        /// <summary>Machines by name, as the culture orders text, case ignored.</summary>
        public static int CompareMachineDetailByMachineName(MachineDetail x, MachineDetail y)
        {
            return string.Compare(x.Machine.Name, y.Machine.Name, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>Firewall profiles by name, as the culture orders text, case ignored.</summary>
        public static int CompareFwprofileByName(FirewallProfile x, FirewallProfile y)
        {
            return string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
