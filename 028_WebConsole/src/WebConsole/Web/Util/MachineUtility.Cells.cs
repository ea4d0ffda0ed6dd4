using Resources;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>The machine cells the pages' tables share.</summary>
    public static partial class MachineUtility
    {
        public static SSCTableCell CreateMachinePowerStatusCell(Machine machine)
        {
            return CreateMachinePowerStatusCell(machine.OperatingSystemStatus, machine.PowerStatus);
        }

        /// <summary>
        /// The power status as text, with its image unless it is unknown; a machine that is on
        /// with its operating system running says so in the title.
        /// </summary>
        public static SSCTableCell CreateMachinePowerStatusCell(OperatingSystemStatus osStatus, PowerStatus powerStatus)
        {
            string key = GetPowerStatusKey(powerStatus);
            string text = Messages.ResourceManager.GetString("Text_PowerStatus_" + key);
            SSCTableCell cell;
            if (powerStatus == PowerStatus.Unknown || key == "Unknown")
            {
                cell = SSCTableCell.CreateTextCell(text);
            }
            else
            {
                string title = key == "On" && osStatus == OperatingSystemStatus.On ? text + " (" + Messages.Text_OSStatus_Running + ")" : text;
                cell = SSCTableCell.CreateImageTextCell(text, GetImage("Img_PowerStatus_" + key), title, title);
            }
            cell.SetSortValue(text);
            return cell;
        }

        /// <summary>The machine's name with its icon, linking to the url.</summary>
        public static SSCTableCell CreateMachineNameImageLinkCell(Machine machine, string url)
        {
            SSCTableCell cell = SSCTableCell.CreateImageLinkCell(machine.Name, url, GetMachineIcon(machine), machine.Name);
            cell.SetSortValue(machine.Name);
            return cell;
        }
        /// <summary>A host's icon: its machine's, or the host's own while no machine is assigned (null).</summary>
        public static string GetHostIcon(Machine machine)
        {
            return machine == null ? GetImage("Img_Host") : GetMachineIcon(machine);
        }

        /// <summary>The text of the request (Text_RequestType_ and its name; no request has the bare key's text).</summary>
        public static string GetMachineRequestType(RequestType type)
        {
            return Messages.ResourceManager.GetString("Text_RequestType_" + (type == RequestType.None ? string.Empty : type.ToString()));
        }

        /// <summary>The request's status as text (Text_RequestStatus_ and its name), empty for none.</summary>
        public static SSCTableCell CreateMachineRequestStatusCell(RequestStatus status)
        {
            string text = status == RequestStatus.None ? string.Empty : Messages.ResourceManager.GetString("Text_RequestStatus_" + status) ?? status.ToString();
            SSCTableCell cell = SSCTableCell.CreateTextCell(text, text);
            cell.SetSortValue(text);
            return cell;
        }

        /// <summary>The account kind the account page's combo box names (ConnectType, case ignored); out-of-band when none is named.</summary>
        public static ConnectType getMachineAccoutType(string accountType)
        {
            return string.IsNullOrEmpty(accountType) ? ConnectType.OOB : (ConnectType)SSCUtility.ConvertStringToEnum(typeof(ConnectType), accountType);
        }

        /// <summary>The power status as text; a machine that is on with its operating system running says so.</summary>
        public static string GetPowerStatusOfMachineDetail(Machine machine)
        {
            string text = GetPowerStatusOfMachine(machine);
            return machine.PowerStatus == PowerStatus.On && machine.OperatingSystemStatus == OperatingSystemStatus.On ? text + " (" + Messages.Text_OSStatus_Running + ")" : text;
        }

        /// <summary>The running status's text (Text_RunningStatus_ and its name), else its name.</summary>
        public static string GetRunningStatusOfMachine(RunningStatus status)
        {
            return Messages.ResourceManager.GetString("Text_RunningStatus_" + status) ?? status.ToString();
        }

        /// <summary>The script link that opens the machine's host (its server definition) in the Operating perspective, under the host's group; none for a machine that is no host.</summary>
        public static string GetHosNametLinkHref(MachineDetail machineDetail, ServerDefinition serverDefinition)
        {
            if (serverDefinition == null)
            {
                return string.Empty;
            }
            string groupId = serverDefinition.OwnerGroupId.ToString("N");
            return "javascript:changePerspectiveAndOpenDetailView('Operating','" + groupId + "', openHostDetailView, true"
                + ", {hostId:'" + serverDefinition.Identifier.ToString("N") + "', groupId:'" + groupId + "'})";
        }

        /// <summary>Ready, faulted, degraded, else unknown.</summary>
        public static string GetHardwareStatusOfMachine(HardwareStatus status)
        {
            switch (status)
            {
                case HardwareStatus.Ready:
                    return Messages.Text_HardwareStatus_Ready;
                case HardwareStatus.Faulted:
                    return Messages.Text_Faulted;
                case HardwareStatus.Degraded:
                case HardwareStatus.DegradeUnknown:
                    return Messages.Text_Degraded;
                default:
                    return Messages.Text_Unknown;
            }
        }

        /// <summary>
        /// The machine's kind: a VM or VM server of its hypervisor (Hyper-V, KVM) or of none named,
        /// a partition, a unitary server, else unknown.
        /// </summary>
        public static string GetStringMachineType(Machine machine)
        {
            MachineType type = machine.Type;
            string hypervisor = (type & MachineType.HyperV) != 0 ? "HyperV" : (type & MachineType.Kvm) != 0 ? "Kvm" : null;
            string kind;
            if ((type & MachineType.VirtualMachine) != 0)
            {
                kind = hypervisor == null ? "VirtualMachine" : hypervisor + "VM";
            }
            else if ((type & MachineType.VMServer) != 0)
            {
                kind = hypervisor == null ? "VMServer" : hypervisor + "VMS";
            }
            else if ((type & MachineType.Partition) != 0)
            {
                kind = "Partition";
            }
            else if ((type & MachineType.Unitary) != 0)
            {
                kind = "Unitary";
            }
            else
            {
                kind = "Unknown";
            }
            return Messages.ResourceManager.GetString("Text_MachineType_" + kind);
        }

        public static SSCTableCell CreateMachineTypeCell(Machine machine)
        {
            string text = GetStringMachineType(machine);
            SSCTableCell cell = SSCTableCell.CreateTextCell(text, text);
            cell.SetSortValue(text);
            return cell;
        }

        /// <summary>The summary status as text, with its image and the tooltip of every state that is not normal unless it is unknown.</summary>
        public static SSCTableCell CreateMachineSummaryStatusCell(Machine machine)
        {
            string status = GetStringMachineSummaryStatus(machine);
            SSCTableCell cell = status == Messages.Text_MachineStatus_Unknown ? SSCTableCell.CreateTextCell(status)
                : SSCTableCell.CreateImageTextCell(status, GetMachineSummaryStatusImg(machine), GetMachineSummaryStatusTooltip(machine), GetMachineSummaryStatusTooltip(machine));
            cell.SetSortValue(status);
            return cell;
        }
    }
}
