using System;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM enumerations by their names, as settings and the event catalog write them (case ignored).
    /// </summary>
    internal static partial class VMwareEnum
    {
        internal static PerfCounterNameType ConvertToPerfCounterNameType(string value)
        {
            return (PerfCounterNameType)Enum.Parse(typeof(PerfCounterNameType), value, true);
        }

        internal static PerfCounterGroupType ConvertToPerfCounterGroupType(string value)
        {
            return (PerfCounterGroupType)Enum.Parse(typeof(PerfCounterGroupType), value, true);
        }

        internal static PerfSummaryType ConvertToPerfCounterSummaryType(string value)
        {
            return (PerfSummaryType)Enum.Parse(typeof(PerfSummaryType), value, true);
        }
    }
}
