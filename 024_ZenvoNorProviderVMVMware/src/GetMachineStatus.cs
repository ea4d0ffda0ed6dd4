/*
 * Collects a status for each listed machine, keyed by machine identifier. WorkerImpl opens one
 * connection and reads the memory over-commit ratio from the registry. For each machine it
 * refreshes only the properties it needs, then asks the host or virtual machine object for its
 * status. The scope flags choose between a basic read and one that also pulls performance data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using VimApi;

using ZenvoNor.Provider.VM.VMware;
using ZenvoNor;
using ZenvoNor.Provider;
using ZenvoNor.Annotation;
using ZenvoNor.Interface;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    public class GetMachineStatus : EntityOperation, IGetMachineStatus
    {
        /// <summary>
        /// This registry value name is read once per run, with the string "1.0" as its default.
        /// </summary>
        private const string RegMemoryOverCommitRatio = "MemoryOverCommitRatio";

        private ICollection<Machine> machines;
        /// <summary>
        /// Filled by WorkerImpl. A machine whose status could not be read has no key here. If two
        /// machines share an identifier, only the later status is kept.
        /// </summary>
        private Dictionary<Guid, MachineStatus> machineStatus;
        private MachineStatusScope scope;

        public ICollection<Machine> Machines
        {
            get { return machines; }
        }

        public Dictionary<Guid, MachineStatus> MachineStatus
        {
            get { return machineStatus; }
        }

        private bool IsPerformance
        {
            // Bit test on the scope flags: true whenever the Performance bit is set, whatever
            // other bits are combined with it.
            get { return (scope & MachineStatusScope.Performance) == MachineStatusScope.Performance; }
        }
        public double MemoryOverCommitRatio
        {
            get { return memoryOverCommitRatio; }
        }

        //メモリ制限値 (1=100%, 2=200%, 3=300%, ........)
        private double memoryOverCommitRatio = 1;

        public GetMachineStatus(Manager manager, MachineStatusScope scope, ICollection<Machine> machines)
            : base(manager, 180)
        {
            this.machines = machines;
            this.scope = scope;
            this.machineStatus = new Dictionary<Guid, MachineStatus>();
        }

        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called");
            Connection con = GetConnection(Manager);
            ProgressPercentage = 10;

            //メモリ制限値をレジストリから取得
            string memOCRatio = (string)VMwareOperation.registry.GetRegistryValue(RegMemoryOverCommitRatio, "1.0");
            // A value that cannot be parsed, such as "abc", falls back to 1. Parsing uses the
            // invariant culture, so "1.5" is read with a dot decimal separator.
            if (!Double.TryParse(memOCRatio, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out memoryOverCommitRatio))
                memoryOverCommitRatio = 1; //取得失敗時は、1とする。

            foreach (Machine machine in machines)
            {
                try
                {
                    if (IsVMwareVMServer(machine))
                    {
                        HostSystem host = FindHostSystem(con, machine);
                        // ConnectionState is always read. The performance scope adds the hardware
                        // summary and quick statistics, so a basic request refreshes a single
                        // property.
                        var properties = new List<string>(new string[]
                                                {
                                                    HostSystem.PROP_ConnectionState,
                                                });
                        if (IsPerformance)
                        {
                            properties.AddRange(new string[]
                                                    {
                                                        HostSystem.PROP_HardwareSummary,
                                                        HostSystem.PROP_QuickStats
                                                    });
                        }
                        host.Refresh(properties.ToArray());
                        MachineStatus status1 = host.GetMachineStatus();
                        machineStatus[machine.Identifier] = status1;
                        continue;
                    }
                    if (IsVMwareVirtualMachine(machine))
                    {
                        VirtualMachine vm = FindVirtualMachine(con, machine);
                        VMwareOperation.Trace.AssertNotNull(vm, "vm");
                        var properties = new List<string>(new string[]
                                                {
                                                    VirtualMachine.PROP_GuestState,
                                                    VirtualMachine.PROP_HeartbeatStatus,
                                                    VirtualMachine.PROP_ToolsStatus,
                                                    VirtualMachine.PROP_PowerState,
                                                   });
                        if (IsPerformance)
                        {
                            // Host is requested only in the performance scope, because only that
                            // scope builds a HostSystem from vm.Host below.
                            properties.AddRange(new string[]
                                                    {
                                                        VirtualMachine.PROP_CPU,
                                                        VirtualMachine.PROP_Host,
                                                        VirtualMachine.PROP_QuickStats
                                                    });
                        }
                        vm.Refresh(properties.ToArray());
                        // Outside the performance scope host stays null, and vm.GetMachineStatus
                        // receives null.
                        HostSystem host = null;
                        if (IsPerformance)
                        {
                            host = new HostSystem(con, vm.Host);
                            host.RefreshHardwareSummary();
                        }
                        MachineStatus status = vm.GetMachineStatus(host);
                        machineStatus[machine.Identifier] = status;
                        continue;
                    }
                }
                catch (Exception)
                {
                }


                // Reached only when neither branch completed, because successful machines leave
                // through continue. A machine that is neither a host server nor a virtual machine,
                // or whose lookup or refresh threw (the exception is swallowed above), is logged
                // here and gets no MachineStatus entry.
                VMwareOperation.Verbose.Log("failed to get machine status : " + machine.Name);
            }
            ProgressPercentage = 100;
            VMwareOperation.Trace.Log("end");
        }
    }
}
