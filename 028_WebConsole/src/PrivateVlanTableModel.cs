/*
 * Builds the cells of a private VLAN table from PrivateVlan objects: the primary and secondary
 * IDs, the localized private type, and an edit button. Type names come from the page's local
 * resources, so the page passed to the constructor must provide Text_Community, Text_Isolated and
 * Text_Promiscuous.
 */
using System;
using WebConsole.Serialize;
using ZenvoNor.Model;
using ZenvoNor;
using Resources;

/// <summary>
/// Summary description for PrivateVlanTableModel
/// </summary>
internal class PrivateVlanTableModel : SSCTableModel
{
    private SSCPage page;
    public PrivateVlanTableModel(SSCPage page, int columnCount)
        :base(columnCount)
    {
        this.page = page;
    }
    public override SSCTableCell ConvertToCell(object obj, int column)
    {
        SSCTableCell result = null;
        PrivateVlan vlan = obj as PrivateVlan;
        switch (column)
        {
            case 0:
                // The ID is displayed as text but given the number itself as its sort value,
                // instead of its text.
                result = SSCTableCell.CreateNumberCell(""+vlan.PrimaryId);
                result.SetSortValue(vlan.PrimaryId);
                break;
            case 1:
                result = SSCTableCell.CreateNumberCell("" + vlan.SecondaryId);
                result.SetSortValue(vlan.SecondaryId);
                break;
            case 2:
                if (PrivateVlanType.Community.Equals(vlan.PrivateType))
                {
                    result = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_Community"));
                }
                else if (PrivateVlanType.Isolated.Equals(vlan.PrivateType))
                {
                    result = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_Isolated"));
                }
                else if (PrivateVlanType.Promiscuous.Equals(vlan.PrivateType))
                {
                    result = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_Promiscuous"));
                }
                else
                {
                    result = SSCTableCell.CreateTextCell(Messages.Text_Status_Unknown);
                }
                // The sort key is the displayed, localized text, so this column sorts by the names
                // in the user's language. Any type outside the three known ones shows
                // Text_Status_Unknown.
                result.SetSortValue(result.text);
                break;
            case 3:
                // Promiscuous VLANs get a cannot-edit image instead of the edit link. Every other
                // type calls privateVlanEditClick with the VLAN identifier in "N" format. Both
                // kinds of cell are centered.
                if (PrivateVlanType.Promiscuous.Equals(vlan.PrivateType))
                {
                    result = SSCTableCell.CreateImageCell(Images.Img_Edit_Error, Messages.Text_Button_CannotEdit);
                }
                else
                {
                    result = SSCTableCell.CreateImageLinkCell("", "javascript:privateVlanEditClick('" + vlan.Identifier.ToString("N") + "')", Images.Img_Property,Messages.Button_Edit);
                }
                result.css = "center";
                break;
        }
        return result;
    }
}
