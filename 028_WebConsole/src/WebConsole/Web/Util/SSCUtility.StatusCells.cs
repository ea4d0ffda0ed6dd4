using Resources;
using WebConsole.Serialize;
using ZenvoNor;

namespace WebConsole.Web.Util
{
    /// <summary>The status cells of the resources' detail tables (disk arrays and volumes, network devices, software, custom objects).</summary>
    public static partial class SSCUtility
    {
        /// <summary>The title of a disk volume's icon: its hardware status, with a sub status other than none (delete pending, ...) named.</summary>
        public static string GetResourceTooltip(ZenvoNor.Model.DiskVolume diskVolume)
        {
            string text = MachineUtility.GetHardwareStatusOfMachine(diskVolume.HardwareStatus);
            return diskVolume.ManagedSubStatus == ManagedSubStatus.None ? text : text + " (" + diskVolume.ManagedSubStatus + ")";
        }

        /// <summary>The managed status as text; a sub status other than none (lost, delete pending, ...) is named in the title.</summary>
        public static SSCTableCell CreateResourceManageStatusCell(ManagedSubStatus subStatus, ManagedStatus status)
        {
            string text = MachineUtility.GetManagedStatusOfMachine(status);
            SSCTableCell cell = SSCTableCell.CreateTextCell(text, subStatus == ManagedSubStatus.None ? text : text + " (" + subStatus + ")");
            cell.SetSortValue(text);
            return cell;
        }

        /// <summary>Normal, warning or error, with the status image of the machines' summary.</summary>
        public static SSCTableCell CreateSummaryStatusCell(SummaryStatus status)
        {
            string text = Messages.ResourceManager.GetString("Text_MachineStatus_" + status);
            SSCTableCell cell = SSCTableCell.CreateImageTextCell(text, Images.ResourceManager.GetString("Img_MachineStatus_" + status), text);
            cell.SetSortValue(text);
            return cell;
        }

        /// <summary>Ready, faulted, degraded or unknown (MachineUtility.GetHardwareStatusOfMachine); the faulted and degraded ones with the resource error and warning images.</summary>
        public static SSCTableCell CreateHardwareStatusCell(HardwareStatus status)
        {
            string text = MachineUtility.GetHardwareStatusOfMachine(status);
            SSCTableCell cell;
            switch (status)
            {
                case HardwareStatus.Faulted:
                    cell = SSCTableCell.CreateImageTextCell(text, Images.Img_Resource_Error, text);
                    break;
                case HardwareStatus.Degraded:
                case HardwareStatus.DegradeUnknown:
                    cell = SSCTableCell.CreateImageTextCell(text, Images.Img_Resource_Warning, text);
                    break;
                default:
                    cell = SSCTableCell.CreateTextCell(text);
                    break;
            }
            cell.SetSortValue(text);
            return cell;
        }

        /// <summary>A disk array's operational status, which the model holds as a hardware status, shown as one.</summary>
        public static SSCTableCell CreateOperationalStatusCell(HardwareStatus status)
        {
            return CreateHardwareStatusCell(status);
        }
    }
}
