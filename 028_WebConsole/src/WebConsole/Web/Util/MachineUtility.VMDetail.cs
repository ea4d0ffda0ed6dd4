using System;
using System.Collections.Generic;
using Resources;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>A machine's operating information as the detail pages show it: its access history, template, OS, power, NICs.</summary>
    public static partial class MachineUtility
    {
        /// <summary>The machine's latest access history revision (null without one); isOnlyOne: it has no earlier revision.</summary>
        public static MachineAccessHistoryDetail GetMachineAccessHistoryDetail(Guid machineId, out bool isOnlyOne)
        {
            IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            MachineAccessHistoryDetail[] revisions;
            manager.EnumerateMachineAccessHistoryDetailNotGather(false, false, new Guid[] { machineId }).TryGetValue(machineId, out revisions);
            revisions = revisions ?? new MachineAccessHistoryDetail[0];
            isOnlyOne = revisions.Length == 1;
            MachineAccessHistoryDetail latest = null;
            foreach (MachineAccessHistoryDetail revision in revisions)
            {
                if (latest == null || revision.MachineAccessHistory.Revision > latest.MachineAccessHistory.Revision)
                {
                    latest = revision;
                }
            }
            return latest;
        }

        /// <summary>The latest deployment of a template (or a clone of a VM) to the machine, null when it was made otherwise.</summary>
        public static DeployHistory GetTemplateDeployHistoryByMachineId(Guid machineId)
        {
            IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            foreach (DeployHistory history in manager.EnumerateDeployHistoryByMachineId(machineId, false) ?? new DeployHistory[0])
            {
                if ((history.ScenarioType & (ScenarioType.Template | ScenarioType.FullClone | ScenarioType.LinkedClone | ScenarioType.HardwareProfileClone)) != 0)
                {
                    return history;
                }
            }
            return null;
        }

        public static string GetOperatingSystem(OperatingSystemType type)
        {
            return SSCUtility.GetStringOperatingSystemType(type);
        }

        /// <summary>Adds the power status's label and its cell (text and image) to the row's cells.</summary>
        public static List<SSCTableCell> CreatePowerStatusCellList(List<SSCTableCell> cells, Machine machine, MachineAccessHistoryDetail history)
        {
            cells.Add(SSCTableCell.CreateTextCell(Messages.Text_PowerStatus));
            cells.Add(CreateMachinePowerStatusCell(machine));
            return cells;
        }

        /// <summary>The managed status's text, with the machine's loss or pending deletion when its sub status holds one.</summary>
        public static string GetLostAndDeletePendingTooltip(ManagedStatus status, ManagedSubStatus subStatus)
        {
            string text = GetManagedStatusOfMachine(status);
            if ((subStatus & ManagedSubStatus.Lost) != 0)
            {
                text += " (" + ManagedSubStatus.Lost + ")";
            }
            if ((subStatus & ManagedSubStatus.DeletePending) != 0)
            {
                text += " (" + ManagedSubStatus.DeletePending + ")";
            }
            return text;
        }

        /// <summary>Connected, else disconnected (a disabled NIC).</summary>
        public static string GetNICStatusOfMachine(Parts nic)
        {
            return nic.Disabled ? Messages.Text_ConnectionStatus_Disconnected : Messages.Text_ConnectionStatus_Connected;
        }

        public static string GetNICStatusOfMachineImg(Parts nic)
        {
            return GetImage(nic.Disabled ? "Img_PowerStatus_Off" : "Img_PowerStatus_On");
        }
    }
}
