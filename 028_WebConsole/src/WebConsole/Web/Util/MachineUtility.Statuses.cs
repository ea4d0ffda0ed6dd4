using System;
using System.Collections;
using System.Collections.Generic;
using Resources;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// A machine's states one by one as the detail pages show them (a text and the image of the
    /// summary state it stands for), its hardware, the events behind a state, and the VM tables
    /// of a VM server's detail (no VM server column).
    /// </summary>
    public static partial class MachineUtility
    {
        /// <summary>Waiting, in process, aborted; none when no job runs.</summary>
        public static string GetExecuteStatusOfMachine(ExecuteStatus status)
        {
            switch (status)
            {
                case ExecuteStatus.Wait:
                    return Messages.Text_ExecuteStatus_Wait;
                case ExecuteStatus.InProcess:
                    return Messages.Text_ExecuteStatus_Inprocess;
                case ExecuteStatus.Abort:
                    return Messages.Text_ExecuteStatus_Abort;
                default:
                    return Messages.Text_None;
            }
        }

        public static string GetExecuteStatusOfMachineImg(Machine machine)
        {
            return GetImage(machine.ExecuteStatus == ExecuteStatus.Abort ? "Img_MachineStatus_Abort"
                : machine.ExecuteStatus == ExecuteStatus.None ? "Img_MachineStatus_Normal" : "Img_MachineStatus_Inprocess");
        }

        public static string GetHardwareStatusOfMachineImg(Machine machine)
        {
            switch (machine.HardwareStatus)
            {
                case HardwareStatus.Ready:
                    return GetImage("Img_MachineStatus_Normal");
                case HardwareStatus.Faulted:
                    return GetImage("Img_MachineStatus_Error");
                case HardwareStatus.Degraded:
                case HardwareStatus.DegradeUnknown:
                    return GetImage("Img_MachineStatus_Warning");
                default:
                    return GetImage("Img_MachineStatus_Discovered");
            }
        }

        /// <summary>Running (on), stopped (off), else unknown.</summary>
        public static string GetOperatingSystemStatusOfMachine(OperatingSystemStatus status)
        {
            return status == OperatingSystemStatus.On ? Messages.Text_OSStatus_Running
                : status == OperatingSystemStatus.Off ? Messages.Text_OFF : Messages.Text_Unknown;
        }

        public static string GetOperatingSystemStatusOfMachineImgForDetail(OperatingSystemStatus status)
        {
            return GetImage(status == OperatingSystemStatus.On ? "Img_PowerStatus_On" : status == OperatingSystemStatus.Off ? "Img_PowerStatus_Off" : "Img_MachineStatus_Discovered");
        }

        public static string GetStringMachineSummaryStatusImg(Machine machine)
        {
            return GetMachineSummaryStatusImg(machine);
        }

        public static string GetRunningStatusOfMachineImg(Machine machine)
        {
            return GetImage(machine.RunningStatus == RunningStatus.On || machine.RunningStatus == RunningStatus.Busy ? "Img_PowerStatus_On" : "Img_PowerStatus_Off");
        }

        public static string GetPowerStatusOfMachineDetailImg(Machine machine)
        {
            return GetMachinePowerStatusImg(machine);
        }

        /// <summary>Off, partly on, else on (the policy acts on the machine's events).</summary>
        public static string GetEventPolicyStatusOfMachine(EventPolicyStatus status)
        {
            return status == EventPolicyStatus.Off ? Messages.Text_EventPolicyStatus_Off
                : status == EventPolicyStatus.Partial ? Messages.Text_EventPolicyStatus_Partial : Messages.Text_EventPolicyStatus_On;
        }

        public static string GetEventPolicyStatusOfMachineImg(Machine machine)
        {
            return GetImage(machine.EventPolicyStatus == EventPolicyStatus.Off ? "Img_MachineStatus_Warning" : "Img_MachineStatus_Normal");
        }

        public static string GetMaintenanceStatusOfMachine(MaintenanceStatus status)
        {
            return status == MaintenanceStatus.On ? Messages.Text_MaintenanceStatus_On : Messages.Text_MaintenanceStatus_Off;
        }

        public static string GetMaintenanceStatusOfMachineImg(Machine machine)
        {
            return GetImage(machine.MaintenanceStatus == MaintenanceStatus.On ? "Img_MachineStatus_Maintenance" : "Img_MachineStatus_Normal");
        }

        /// <summary>The managed status's text; the sub status adds nothing the page shows.</summary>
        public static string GetManagedStatusOfMachine(ManagedStatus status, ManagedSubStatus subStatus)
        {
            return GetManagedStatusOfMachine(status);
        }

        public static string GetManagedStatusOfMachineImg(Machine machine)
        {
            return GetImage(machine.ManagedStatus == ManagedStatus.Managed ? "Img_MachineStatus_Normal" : "Img_MachineStatus_Discovered");
        }

        /// <summary>
        /// The machine's CPU product name ("CPUProductName"), processors ("Processor": count and
        /// clock) and memory size ("MemorySize", MB) from its parts.
        /// </summary>
        public static Hashtable GetHardwareOfMachine(Guid machineId)
        {
            IPartsManager manager = SSCUtility.GetManagerByType(typeof(IPartsManager).Name) as IPartsManager;
            Hashtable hardware = new Hashtable();
            int processors = 0;
            int clock = 0;
            string product = null;
            foreach (Parts cpu in manager.EnumeratePartsByMachineIdAndType(machineId, PartsType.Processor) ?? new PartsCollection())
            {
                processors += Math.Max(cpu.Quantity, 1);
                clock = Math.Max(clock, cpu.Spec);
                product = product ?? cpu.Product;
            }
            long memory = 0;
            foreach (Parts module in manager.EnumeratePartsByMachineIdAndType(machineId, PartsType.Memory) ?? new PartsCollection())
            {
                memory += (long)module.Spec * Math.Max(module.Quantity, 1);
            }
            hardware["CPUProductName"] = product ?? string.Empty;
            hardware["Processor"] = processors == 0 ? string.Empty : clock == 0 ? processors.ToString() : processors + " x " + clock + " MHz";
            hardware["MemorySize"] = memory == 0 ? string.Empty : memory + " MB";
            return hardware;
        }

        /// <summary>The events recorded about the machine (number, time, message), newest first, behind the state the page asks about.</summary>
        public static SSCTableView InitEventInfoTable(Guid machineId, StatusType type)
        {
            IJobLogManager manager = SSCUtility.GetManagerByType(typeof(IJobLogManager).Name) as IJobLogManager;
            List<EventHistory> events = new List<EventHistory>(manager.EnumerateEventHistoryOfTarget(machineId, ElementType.Machine) ?? new EventHistory[0]);
            events.Sort((a, b) => b.OccurredDate.CompareTo(a.OccurredDate));
            EventInformationTableModel model = new EventInformationTableModel(3);
            model.SetObjects(events.ToArray(), events.ConvertAll(e => e.Identifier.ToString("N")).ToArray());
            return SSCUtility.CreateSSCTableView(model, Math.Max(events.Count, 1));
        }

        /// <summary>Running VMs of a VM server: name, cost, status, power, IP, MAC.</summary>
        public static SSCTableView CreateRunningVMListTable4VMSDetail(VirtualMachineDetailCollection vms, int maxRows)
        {
            return CreateVMListTable(new RunningVMListTableModel4VMSDetail(6), vms, maxRows);
        }

        /// <summary>Unused VMs of a VM server: name, cost, status, power, MAC, managed status.</summary>
        public static SSCTableView CreateUnusedVMListTable4VMSDetail(VirtualMachineDetailCollection vms, int maxRows)
        {
            return CreateVMListTable(new UnusedVMListTableModel4VMSDetail(6), vms, maxRows);
        }

        /// <summary>Master VMs of a VM server: name, cost, status, power, MAC.</summary>
        public static SSCTableView CreateMasterVMListTable4VMSDetail(VirtualMachineDetailCollection vms, int maxRows)
        {
            return CreateVMListTable(new MasterVMListTableModel4VMSDetail(5), vms, maxRows);
        }
    }
}
