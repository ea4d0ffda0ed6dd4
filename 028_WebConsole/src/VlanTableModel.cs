/*
 * Builds the cells of a VLAN table from DeviceVlan objects: name, port group type, VLAN type, VLAN
 * id, and an edit button. The text columns sort by their displayed text, while the id cell comes
 * whole from NetworkUtility. A column outside 0 to 4 leaves the cell null.
 */
using System;
using WebConsole.Serialize;
using ZenvoNor.Model;
using ZenvoNor;
using WebConsole.Web.Util;
using Resources;

/// <summary>
/// Summary description for VlanTableModel
/// </summary>
internal class VlanTableModel :SSCTableModel
{
    public VlanTableModel(int columnCount)
        : base(columnCount)
    {
    }
    public override SSCTableCell ConvertToCell(object obj, int column)
    {
        SSCTableCell result = null;
        DeviceVlan vlan = obj as DeviceVlan;
        switch (column)
        {
            case 0:
                result = SSCTableCell.CreateTextCell(vlan.Name);
                result.SetSortValue(vlan.Name);
                break;
            case 1:
                result = SSCTableCell.CreateTextCell(NetworkUtility.NetworkTypeToString(vlan.PortGroupType));
                result.SetSortValue(result.text);
                break;
            case 2:
                result = SSCTableCell.CreateTextCell(NetworkUtility.VlanTypeToString(vlan.Type));
                result.SetSortValue(result.text);
                break;
            case 3:
                result = NetworkUtility.CreateVlanIdCell(vlan);
                break;
            case 4:
                // Trunk VLANs show the cannot-edit image; any other type gets an edit link that
                // calls vlanEditClick with the identifier in "N" format. The cell is centered
                // either way.
                if (VlanType.Trunk != vlan.Type)
                {
                    result = SSCTableCell.CreateImageLinkCell("", "javascript:vlanEditClick('" + vlan.Identifier.ToString("N") + "')", Images.Img_Property, Messages.Button_Edit);
                }
                else
                {
                    result = SSCTableCell.CreateImageCell(Images.Img_Edit_Error, Messages.Text_Button_CannotEdit);
                }
                result.css = "center";
                break;
        }
        return result;
    }
}
