/*
 * Converts PortDetail objects into the cells of a general switch's port table, one column at a
 * time. Column 0 links to the port's detail view, column 1 links to the managed machine on the
 * port, column 2 shows a tag image, and columns 3 and 4 stay empty. The parentId given to the
 * constructor is embedded in every port link.
 */
using System;
using System.Web;
using WebConsole.Serialize;
using ZenvoNor.UniversalConnector;
using ZenvoNor;
using Resources;

/// <summary>
/// Summary description for PortOfGeneralSwitchTableModel
/// </summary>
internal class PortOfGeneralSwitchTableModel : SSCTableModel
{
    private string parentId;
    public PortOfGeneralSwitchTableModel(int columnCount, string parentId)
        : base(columnCount)
    {
        this.parentId = parentId;
    }

    /// <summary>
    /// obj must be a PortDetail; a column outside 0 to 4 leaves result null.
    /// </summary>
    public override SSCTableCell ConvertToCell(object obj, int column)
    {
        SSCTableCell result = null;
        PortDetail portDetail = obj as PortDetail;
        switch (column)
        {
            case 0:
                // parentId is script-encoded because it sits inside quoted JavaScript in a
                // javascript: link. The port identifier needs no encoding, since ToString("N")
                // gives 32 hex digits with no separators. The same action, id and parentId go into
                // both parameters and actionParameters.
                string encodedParentId = EncodeScriptArgument(parentId);
                string link = "javascript:openSettingView('Resource/Network/PortDetail.aspx','Resource/Network/Action/PortDetailAction.aspx',"
                            + "{parameters:{action : 'show',id :'" + portDetail.DevicePort.Identifier.ToString("N") + "',parentId:'" + encodedParentId + "'},"
                            + "actionParameters:{action : 'show',id :'" + portDetail.DevicePort.Identifier.ToString("N") + "',parentId:'" + encodedParentId + "'}})";
                result = SSCTableCell.CreateLinkCell(portDetail.DevicePort.Name, link);
                break;
            case 1:
                // A machine is shown only when it is managed. With Parts present the cell is a
                // container holding the machine link and " - NIC " plus the part location. Without
                // Parts it is the link alone. Otherwise the cell is empty text.
                if (portDetail.Machine != null && ManagedStatus.Managed.Equals(portDetail.Machine.ManagedStatus) && portDetail.Parts != null)
                {
                    result = new SSCTableCell();
                    result.type = "container";
                    SSCTableCell link1 = SSCTableCell.CreateLinkCell(portDetail.Machine.Name, "javascript:openDetailView('" + portDetail.Machine.Identifier.ToString("N") + "',null,true);");
                    SSCTableCell link2 = SSCTableCell.CreateTextCell(" - NIC " + portDetail.Parts.Location);
                    result.cells = new SSCTableCell[] { link1, link2 };
                }
                else if (portDetail.Machine != null && ManagedStatus.Managed.Equals(portDetail.Machine.ManagedStatus) && portDetail.Parts == null)
                {
                    result = SSCTableCell.CreateLinkCell(portDetail.Machine.Name, "javascript:openDetailView('" + portDetail.Machine.Identifier.ToString("N") + "',null,true);");
                }
                else
                {
                    result = SSCTableCell.CreateTextCell("");
                }
                break;
            case 2:
                string tagImg = Images.Img_Tag_True;
                // A port whose TagType is true gets the Img_Tag_True image with empty alternate
                // text; every other port gets an empty text cell.
                result = portDetail.DevicePort.TagType ? SSCTableCell.CreateImageCell(tagImg,"") : SSCTableCell.CreateTextCell("");
                break;
            case 3:
                result = SSCTableCell.CreateTextCell("");
                break;
            case 4:
                result = SSCTableCell.CreateTextCell("");
                break;
        }
        return result;
    }

    private static string EncodeScriptArgument(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
    }
}
