using System.Collections.Generic;
using WebConsole.Serialize;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>A table of a group's hosts (HostInformation), some of its columns hidden.</summary>
    public abstract class AbstractHostListTableModel : SSCTableModel
    {
        protected AbstractHostListTableModel(int columnCount, List<int> hideColumn)
            : base(columnCount, hideColumn)
        {
        }

        /// <summary>The host's address as text, sorted by that text (IPAddressComparator orders it as an address); none: empty.</summary>
        protected SSCTableCell CreateIPAddressCell(IpAddressDefinition ipAddressDefinition)
        {
            string address = ipAddressDefinition != null && ipAddressDefinition.IpAddress != null ? ipAddressDefinition.IpAddress.ToString() : string.Empty;
            SSCTableCell cell = SSCTableCell.CreateTextCell(address);
            cell.SetSortValue(address);
            return cell;
        }
    }
}
