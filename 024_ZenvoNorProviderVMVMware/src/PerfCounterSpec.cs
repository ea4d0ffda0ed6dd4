using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>The name of a performance counter of the vCenter (its nameInfo key).</summary>
    public enum PerfCounterNameType
    {
        usage,
    }

    /// <summary>The group of a performance counter of the vCenter (its groupInfo key).</summary>
    public enum PerfCounterGroupType
    {
        cpu,
        mem,
    }

    /// <summary>
    /// A performance counter by its name, group and rollup, as the performance manager lists them.
    /// </summary>
    internal class PerfCounterSpec
    {
        internal PerfCounterSpec(PerfCounterNameType name, PerfCounterGroupType group, PerfSummaryType rollup)
        {
            this.Name = name;
            this.Group = group;
            this.Rollup = rollup;
        }

        internal PerfCounterNameType Name { get; private set; }
        internal PerfCounterGroupType Group { get; private set; }
        internal PerfSummaryType Rollup { get; private set; }
    }
}
