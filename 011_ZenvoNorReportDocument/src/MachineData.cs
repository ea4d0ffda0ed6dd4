using System.Collections.Generic;
using MireZa.Performance;
using ZenvoNor.Model;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// What the report gathers of one machine: the machine and its server definition, where it
    /// runs, its host or guests, its storages, summary and performance, and the figures the machine
    /// rows work out (CPU, memory, disk).
    /// </summary>
    internal class MachineData : ISysmonTargetData
    {
        public Machine Machine { get; private set; }

        public ServerDefinition ServerDefinition { get; private set; }

        /// <summary>
        /// A virtual machine server (the machine type says so; tested before IsVM).
        /// </summary>
        public bool IsVMServer
        {
            get { return (Machine.Type & MachineType.VMServer) == MachineType.VMServer; }
        }

        /// <summary>
        /// A virtual machine.
        /// </summary>
        public bool IsVM
        {
            get { return (Machine.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine; }
        }

        public string Name
        {
            get { return Machine.Name; }
        }

        /// <summary>
        /// The machine's path in the resource monitor: its running group's path and its host name.
        /// </summary>
        public string SysmonTargetPath
        {
            get { return RunningHostPath; }
        }

        public List<PerformanceDataSeries> Performance { get; set; }

        public string RunningGroupPath { get; set; }

        public string RunningHostPath { get; set; }

        public MonitoringProfile MonitoringProfile { get; set; }

        public HashSet<string> Tags { get; set; }

        public List<StorageData> Storages { get; set; }

        /// <summary>
        /// The guests of a virtual machine server.
        /// </summary>
        public List<MachineData> VMs { get; set; }

        /// <summary>
        /// The server a virtual machine runs on.
        /// </summary>
        public MachineData VMServer { get; set; }

        public MachineSummary Summary { get; set; }

        public string CpuProduct { get; set; }

        public long CpuClockMHz { get; set; }

        public long CpuCount { get; set; }

        public long CpuSocketCount { get; set; }

        public long CpuCoreCount { get; set; }

        public long LogicalCpuCount { get; set; }

        public long CpuResourceMHz { get; set; }

        public long MemorySizeMB { get; set; }

        public double DiskSizeGB { get; set; }

        private MachineData()
        {
        }

        public static MachineData New(Machine machine, ServerDefinition sdef)
        {
            return new MachineData { Machine = machine, ServerDefinition = sdef };
        }
    }
}
