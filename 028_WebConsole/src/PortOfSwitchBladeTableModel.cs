/*
 * Converts PortDetail objects into the cells of a switch blade's port table. Column 0 links to the
 * port's detail view with parentId embedded, column 1 links to the managed machine attached to the
 * port, and columns 2 and 3 are empty text. Unlike the general switch table, there is no tag
 * column.
 */
using System;
using System.Web;
using WebConsole.Serialize;
using ZenvoNor.UniversalConnector;
using ZenvoNor;

/// <summary>
/// Summary description for PortOfSwitchBladeTableModel
/// </summary>
internal class PortOfSwitchBladeTableModel : SSCTableModel
{
    private string parentId;
    public PortOfSwitchBladeTableModel(int columnCount, string parentId)
        : base(columnCount)
    {
        this.parentId = parentId;
    }

    /// <summary>
    /// Columns other than 0 to 3 return null. obj has to be a PortDetail, since its members are
    /// read directly.
    /// </summary>
    public override SSCTableCell ConvertToCell(object obj, int column)
    {
        SSCTableCell result = null;
        PortDetail portDetail = obj as PortDetail;
        switch (column)
        {
            case 0:
                // Encoding keeps a parentId that contains quotes, backslashes or % inside its
                // quoted argument in the link. The Guid in "N" format is hex only and is inserted
                // as is.
                string encodedParentId = EncodeScriptArgument(parentId);
                string link = "javascript:openSettingView('Resource/Network/PortDetail.aspx','Resource/Network/Action/PortDetailAction.aspx',"
                            + "{parameters:{action : 'show',id :'" + portDetail.DevicePort.Identifier.ToString("N") + "',parentId:'" + encodedParentId + "'},"
                            + "actionParameters:{action : 'show',id :'" + portDetail.DevicePort.Identifier.ToString("N") + "',parentId:'" + encodedParentId + "'}})";
                result = SSCTableCell.CreateLinkCell(portDetail.DevicePort.Name, link);
                break;
            case 1:
                // There are three outcomes. A managed machine with Parts gives a container of the
                // machine link and a " - NIC " location text. A managed machine without Parts
                // gives just the link. No machine, or one that is not managed, gives empty text.
                if(portDetail.Machine != null && ManagedStatus.Managed.Equals(portDetail.Machine.ManagedStatus) && portDetail.Parts != null)
                {
                    result = new SSCTableCell();
                    result.type = "container";
                    SSCTableCell link1 = SSCTableCell.CreateLinkCell(portDetail.Machine.Name, "javascript:openDetailView('" + portDetail.Machine.Identifier.ToString("N") + "',null,true);");
                    SSCTableCell link2 = SSCTableCell.CreateTextCell(" - NIC " + portDetail.Parts.Location);
                    result.cells = new SSCTableCell[] { link1, link2 };
                }
                else if(portDetail.Machine != null && ManagedStatus.Managed.Equals(portDetail.Machine.ManagedStatus) && portDetail.Parts == null)
                {
                    result = SSCTableCell.CreateLinkCell(portDetail.Machine.Name, "javascript:openDetailView('" + portDetail.Machine.Identifier.ToString("N") + "',null,true);");
                }
                else
                {
                    result = SSCTableCell.CreateTextCell("");
                }
                break;
            case 2:
                result = SSCTableCell.CreateTextCell("");
                break;
            case 3:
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
