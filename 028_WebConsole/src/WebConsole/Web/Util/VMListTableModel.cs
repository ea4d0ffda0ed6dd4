/*
 * Table models for virtual machine lists. The abstract VMListTableModel builds one kind of cell
 * per VirtualMachineDetail column: name link, managing server, capacity, status, power status, IP,
 * MAC and managed status, each with a sort value. RunningVMListTableModel and
 * UnusedVMListTableModel choose which builder fills each column index.
 */
using System;
using ZenvoNor;
using ZenvoNor.Model;
using Resources;
using WebConsole.Serialize;

namespace WebConsole.Web.Util
{
    abstract class VMListTableModel : SSCTableModel
    {
        public VMListTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// Links to the VM's own page by machine identifier, with an icon chosen for that machine;
        /// the name is also the sort value.
        /// </summary>
        protected SSCTableCell CreateNameCell(VirtualMachineDetail vmDetail)
        {
            string actionUrl = SSCUtility.GetActionSelectedUrlByGuid(
                vmDetail.VM.Machine.Identifier);
            string imgSrc = MachineUtility.GetMachineIcon(vmDetail.VM.Machine);
            string text = vmDetail.VM.Machine.Name;
            SSCTableCell cell = SSCTableCell.CreateImageLinkCell(
                text, actionUrl, imgSrc, text, text);
            cell.SetSortValue(text);

            return cell;
        }

        protected SSCTableCell CreateVMSCell(VirtualMachineDetail vmDetail)
        {
            SSCTableCell cell = new SSCTableCell();

            // No VMS record, or no VMS machine, gives an empty text cell. A VMS machine whose
            // identifier is Guid.Empty is shown as plain text; any other gets a link built from
            // its identifier.
            if (vmDetail.VMS != null && vmDetail.VMS.Machine != null)
            {
                if (Guid.Empty.Equals(vmDetail.VMS.Machine.Identifier))
                {
                    cell = SSCTableCell.CreateTextCell(vmDetail.VMS.Machine.Name);
                    cell.title = vmDetail.VMS.Machine.Name;
                    cell.SetSortValue(cell.text);
                }
                else
                {
                    cell.text = vmDetail.VMS.Machine.Name;
                    cell.title = vmDetail.VMS.Machine.Name;
                    cell.SetSortValue(cell.text);
                    cell.type = "link";
                    cell.href = SSCUtility.GetActionSelectedUrlByGuid(vmDetail.VMS.Machine.Identifier);
                }
            }
            else
            {
                cell.text = "";
                cell.SetSortValue("");
                cell.type = "text";
            }

            return cell;
        }

        protected SSCTableCell CreateCostCell(VirtualMachineDetail vmDetail)
        {
            SSCTableCell cell = new SSCTableCell();
            // Capacity is shown as text but sorted by the Capacity value itself, in a number-type
            // cell.
            cell.text = vmDetail.VM.Machine.Capacity.ToString();
            cell.SetSortValue(vmDetail.VM.Machine.Capacity);
            cell.type = "number";
            return cell;
        }

        protected SSCTableCell CreateStatusCell(VirtualMachineDetail vmDetail)
        {
            SSCTableCell cell = new SSCTableCell();
            string status = MachineUtility.GetStringMachineSummaryStatus(vmDetail.VM.Machine);

            // An unknown status is recognised by comparing it with the localized
            // Text_MachineStatus_Unknown string and gets a plain text cell. Other states get an
            // image cell with a tooltip. Either way, the status text is the sort value.
            if (status.Equals(Messages.Text_MachineStatus_Unknown))
            {
                cell = SSCTableCell.CreateTextCell(status);
            }
            else
            {
                string img = MachineUtility.GetMachineSummaryStatusImg(vmDetail.VM.Machine);
                string toolTips = MachineUtility.GetMachineSummaryStatusTooltip(vmDetail.VM.Machine);
                cell = SSCTableCell.CreateImageTextCell(status, img, toolTips, toolTips);
            }
            cell.SetSortValue(status);
            return cell;
        }

        protected SSCTableCell CreatePowerStatusCell(VirtualMachineDetail vmDetail)
        {
            SSCTableCell cell = new SSCTableCell();
            string status = MachineUtility.GetPowerStatusOfMachine(vmDetail.VM.Machine);

            // Same pattern as CreateStatusCell for the power state: an unknown state gets plain
            // text, any other an image cell, and the status text is the sort value.
            if (status.Equals(Messages.Text_PowerStatus_Unknown))
            {
                cell = SSCTableCell.CreateTextCell(status);
            }
            else
            {
                string img = MachineUtility.GetMachinePowerStatusImg(vmDetail.VM.Machine);
                cell = SSCTableCell.CreateImageTextCell(status, img, status);
            }
            cell.SetSortValue(status);
            return cell;
        }

        protected SSCTableCell CreateIPCell(VirtualMachineDetail vmDetail)
        {
            SSCTableCell cell = new SSCTableCell();
            System.Net.IPAddress ip = vmDetail.VM.IpAddress;
            // A VM without an IP address gets empty text and sorts as the empty string. Otherwise
            // the IPAddress object itself is the sort value.
            if (ip != null)
            {
                cell.text = ip.ToString();
                cell.title = ip.ToString();
                cell.SetSortValue(ip);
            }
            else
            {
                cell.text = "";
                cell.SetSortValue("");
            }
            cell.type = "text";
            return cell;
        }

        protected SSCTableCell CreateMacCell(VirtualMachineDetail vmDetail)
        {
            SSCTableCell cell = new SSCTableCell();
            // Shows VM.Address as is, also as the tooltip and sort value.
            cell.text = vmDetail.VM.Address;
            cell.title = vmDetail.VM.Address;
            cell.SetSortValue(vmDetail.VM.Address);
            cell.type = "text";
            return cell;
        }

        protected SSCTableCell CreateManagedStatusCell(VirtualMachineDetail vmDetail)
        {
            SSCTableCell cell = new SSCTableCell();
            // MachineUtility turns ManagedStatus into display text, and that text is also the sort
            // value.
            cell.text = MachineUtility.GetManagedStatusOfMachine(vmDetail.VM.Machine.ManagedStatus);
            cell.SetSortValue(cell.text);
            cell.type = "text";
            return cell;
        }
    }

    class RunningVMListTableModel : VMListTableModel
    {
        public RunningVMListTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// Columns 0 to 6 are name, VMS, capacity, status, power status, IP and MAC. An unknown
        /// column gets a blank new cell, not null.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            // obj is taken as a VirtualMachineDetail; the builders read vmDetail.VM and its
            // Machine, so both must be present.
            VirtualMachineDetail vmDetail = obj as VirtualMachineDetail;
            switch (column)
            {
                case 0:
                    cell = CreateNameCell(vmDetail);
                    break;
                case 1:
                    cell = CreateVMSCell(vmDetail);
                    break;
                case 2:
                    cell = CreateCostCell(vmDetail);
                    break;
                case 3:
                    cell = CreateStatusCell(vmDetail);
                    break;
                case 4:
                    cell = CreatePowerStatusCell(vmDetail);
                    break;
                case 5:
                    cell = CreateIPCell(vmDetail);
                    break;
                case 6:
                    cell = CreateMacCell(vmDetail);
                    break;
            }
            return cell;
        }
    }

    class UnusedVMListTableModel : VMListTableModel
    {
        public UnusedVMListTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// Same first five columns as the running list, then MAC at 5 and managed status at 6;
        /// there is no IP column. An unknown column returns null, unlike RunningVMListTableModel.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;
            VirtualMachineDetail vmDetail = obj as VirtualMachineDetail;
            switch (column)
            {
                case 0:
                    cell = CreateNameCell(vmDetail);
                    break;
                case 1:
                    cell = CreateVMSCell(vmDetail);
                    break;
                case 2:
                    cell = CreateCostCell(vmDetail);
                    break;
                case 3:
                    cell = CreateStatusCell(vmDetail);
                    break;
                case 4:
                    cell = CreatePowerStatusCell(vmDetail);
                    break;
                case 5:
                    cell = CreateMacCell(vmDetail);
                    break;
                case 6:
                    cell = CreateManagedStatusCell(vmDetail);
                    break;
            }
            return cell;
        }
    }
}
