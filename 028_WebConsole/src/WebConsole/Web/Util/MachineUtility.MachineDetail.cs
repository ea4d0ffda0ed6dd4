using System;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>What a machine's detail page tells of the machine: its kind, its logical or physical counterpart, its manufacturer.</summary>
    public static partial class MachineUtility
    {
        /// <summary>Whether the machine stands for a logical machine, or is one that a physical machine stands for.</summary>
        public static bool IsRelatedMachine(Guid machineId)
        {
            IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            return machineManager.GetLogicalMachine(machineId) != null || machineManager.GetPhysicalMachine(machineId) != null;
        }

        public static bool IsVirtualMachine(Machine machine)
        {
            return (machine.Type & MachineType.VirtualMachine) != 0;
        }

        public static bool IsVMSerevr(Machine machine)
        {
            return (machine.Type & MachineType.VMServer) != 0;
        }

        /// <summary>The manufacturer's number of the machine's settings, empty when it has none.</summary>
        public static string GetStringManufacturerId(MachineSettings machineSettings)
        {
            return machineSettings == null ? string.Empty : machineSettings.ManufacturerId.ToString();
        }
    }
}
