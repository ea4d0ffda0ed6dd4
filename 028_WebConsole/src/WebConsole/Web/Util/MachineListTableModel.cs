/*
 * Table model that turns each machine detail into five cells, taking icons, status texts and
 * images from MachineUtility. A flag chosen at construction decides whether the name cell links to
 * the machine's detail page. Every column sorts by its displayed text.
 */
using WebConsole.Serialize;
using ZenvoNor.Model;
using Resources;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// Machines (MachineDetail) as MachineUtility's tables list them: name with its icon (a link to its detail when asked), summary
    /// status, power status, MAC address, IP address.
    /// </summary>
    public class MachineListTableModel : SSCTableModel
    {
        private readonly bool linkName;

        /// <summary>
        /// By default the name is plain text with its icon and no link.
        /// </summary>
        public MachineListTableModel() : this(false)
        {
        }

        /// <summary>linkName: the name opens the machine's detail.</summary>
        public MachineListTableModel(bool linkName) : base(5)
        {
            this.linkName = linkName;
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            MachineDetail detail = (MachineDetail)obj;
            Machine machine = detail.Machine;
            SSCTableCell cell;
            switch (column)
            {
                case 0:
                    // With linking on, the cell comes from MachineUtility and targets the
                    // selected-action URL built from the machine's identifier.
                    cell = linkName ? MachineUtility.CreateMachineNameImageLinkCell(machine, SSCUtility.GetActionSelectedUrlByGuid(machine.Identifier))
                        : SSCTableCell.CreateImageTextCell(machine.Name, MachineUtility.GetMachineIcon(machine), machine.Name);
                    break;
                case 1:
                    string status = MachineUtility.GetStringMachineSummaryStatus(machine);
                    // The unknown status gets a plain text cell with no image. This test compares
                    // strings, so it matches only when MachineUtility returns exactly the Messages
                    // text.
                    cell = status == Messages.Text_MachineStatus_Unknown ? SSCTableCell.CreateTextCell(status)
                        : SSCTableCell.CreateImageTextCell(status, MachineUtility.GetMachineSummaryStatusImg(machine), MachineUtility.GetMachineSummaryStatusTooltip(machine));
                    break;
                case 2:
                    string power = MachineUtility.GetPowerStatusOfMachine(machine);
                    // Same rule for power status: an unknown one is shown as text only, and any
                    // other also shows the power image, with the text as tooltip.
                    cell = power == Messages.Text_PowerStatus_Unknown ? SSCTableCell.CreateTextCell(power)
                        : SSCTableCell.CreateImageTextCell(power, MachineUtility.GetMachinePowerStatusImg(machine), power);
                    break;
                case 3:
                    // Column 3 shows the detail's Address, the MAC address; null is shown as
                    // empty.
                    cell = SSCTableCell.CreateTextCell(detail.Address ?? string.Empty);
                    break;
                default:
                    // Any column past 3 shows the IP address through ToString, or empty when there
                    // is none.
                    cell = SSCTableCell.CreateTextCell(detail.IpAddress == null ? string.Empty : detail.IpAddress.ToString());
                    break;
            }
            // Every column sorts by the text it shows, including the address columns.
            cell.SetSortValue(cell.text);
            return cell;
        }
    }
}
