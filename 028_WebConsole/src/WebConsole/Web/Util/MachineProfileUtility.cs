using System.Collections.Generic;
using WebConsole.Business;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>Machine profiles (the Resource perspective's profile list).</summary>
    public static partial class MachineProfileUtility
    {
        /// <summary>The groups a dedicated profile may belong to, as the management server lists them.</summary>
        public static ServerGroup[] GetAvailableGroup()
        {
            IProfileManager manager = (IProfileManager)SSCUtility.GetManagerByType(typeof(IProfileManager).Name);
            return manager.EnumerateResourceAvailableGroup() ?? new ServerGroup[0];
        }

        /// <summary>The profile's CPU count, memory size, disk and NIC counts, for the parts it holds.</summary>
        public static string GetMachineProfileSummaryInformation(MachineProfile profile)
        {
            List<string> parts = new List<string>();
            if (profile.CpuProfile != null)
            {
                parts.Add(Resources.Messages.Text_CPU + ": " + profile.CpuProfile.VirtualQuantity);
            }
            if (profile.MemoryProfile != null)
            {
                parts.Add(Resources.Messages.Text_Memory + ": " + string.Format(Resources.Messages.Text_MemorySizeFormat_M, profile.MemoryProfile.VirtualQuantity));
            }
            if (profile.StorageProfiles != null && profile.StorageProfiles.Length > 0)
            {
                parts.Add(Resources.Messages.Text_Disk + ": " + profile.StorageProfiles.Length);
            }
            if (profile.NetworkProfiles != null && profile.NetworkProfiles.Length > 0)
            {
                parts.Add(Resources.Messages.Text_NIC + ": " + profile.NetworkProfiles.Length);
            }
            return string.Join(", ", parts.ToArray());
        }
    }
}
