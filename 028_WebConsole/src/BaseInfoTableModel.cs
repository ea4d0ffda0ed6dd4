/*
 * Builds the label/value rows of a network device's basic-information table, plus one extra row
 * for each attached policy. ConvertToRows reads the NetworkDevice passed in and the policy
 * collection given to the constructor. It returns rows in a fixed order: name, type, datacenter or
 * IP address, product name, the three status rows, description, then the policies.
 */
using System;
using System.Collections.Generic;
using System.Net;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using Resources;
/// <summary>
/// Summary description for BaseInfoTableModel
/// </summary>
internal class BaseInfoTableModel : SSCObjectTableModel
{
    private SSCPage page;
    private PolicyCollection policy = new PolicyCollection();
    /// <summary>
    /// This value replaces the empty collection set by the field initializer, so passing null here
    /// yields no policy rows; ConvertToRows checks for null before reading the policies.
    /// </summary>
    public BaseInfoTableModel(SSCPage page, PolicyCollection policy)
    {
        this.page = page;
        this.policy = policy;
    }

    /// <summary>
    /// obj must be a NetworkDevice, because after the as cast its members are read without a null
    /// check.
    /// </summary>
    public override SSCTableRow[] ConvertToRows(object obj)
    {
        NetworkDevice networkDevice = obj as NetworkDevice;
        List<SSCTableRow> rowList = new List<SSCTableRow>();
        SSCTableRow row = SSCTableRow.CreatTextRow(Messages.Text_Name, networkDevice.Name);
        rowList.Add(row);
        row = SSCTableRow.CreatTextRow(Messages.Text_Type, NetworkUtility.GetStringNetworkDeviceType(networkDevice.Type));
        rowList.Add(row);

        // The third row depends on the device type. A distributed virtual switch shows the
        // datacenter from ExtendedParameters["DataCenter"], or an empty value when the dictionary
        // or that key is missing. Any other device shows its IP address, or Symbol_None when the
        // address fails the null and IPAddress.None check.
        if (NetworkDeviceType.DistributedVirtualSwitch.Equals(networkDevice.Type))
        {
            if (networkDevice.ExtendedParameters != null && networkDevice.ExtendedParameters.ContainsKey("DataCenter"))
            {
                row = SSCTableRow.CreatTextRow(Messages.Text_Datacenter, networkDevice.ExtendedParameters["DataCenter"]);
            }
            else
            {
                row = SSCTableRow.CreatTextRow(Messages.Text_Datacenter, "");
            }
        }
        else if (networkDevice.IpAddress != null && IPAddress.None != networkDevice.IpAddress)
        {
            row = SSCTableRow.CreatTextRow(Messages.Text_IPAddress, networkDevice.IpAddress.ToString());
        }
        else
        {
            row = SSCTableRow.CreatTextRow(Messages.Text_IPAddress, Messages.Symbol_None);
        }
        rowList.Add(row);
        row = SSCTableRow.CreatTextRow(Messages.Text_ProductName, networkDevice.ModelName);
        rowList.Add(row);
        // Each status row is built from two cells, a text label and a status cell from SSCUtility,
        // instead of with CreatTextRow, because the value is a status cell and not plain text. The
        // cells list is created anew before each row so the rows do not share cells.
        List<SSCTableCell> cells = new List<SSCTableCell>();
        SSCTableCell textCell = SSCTableCell.CreateTextCell(Messages.Text_ManagementStatus);
        cells.Add(textCell);
        SSCTableCell statusCell = SSCUtility.CreateResourceManageStatusCell(networkDevice.ManagedSubStatus, networkDevice.ManagedStatus);
        cells.Add(statusCell);
        SSCTableRow statusRow = SSCUtility.CreateSSCTableRow(cells);
        rowList.Add(statusRow);
        cells = new List<SSCTableCell>();
        textCell = SSCTableCell.CreateTextCell(Messages.Text_SummaryStatus);
        cells.Add(textCell);
        SSCTableCell stat = SSCUtility.CreateSummaryStatusCell(networkDevice.SummaryStatus);
        cells.Add(stat);
        SSCTableRow sumstat = SSCUtility.CreateSSCTableRow(cells);
        rowList.Add(sumstat);
        cells = new List<SSCTableCell>();
        textCell = SSCTableCell.CreateTextCell(Messages.Text_HardwareStatus);
        cells.Add(textCell);
        SSCTableCell hwstat = SSCUtility.CreateHardwareStatusCell(networkDevice.HardwareStatus);
        cells.Add(hwstat);
        SSCTableRow hardstat = SSCUtility.CreateSSCTableRow(cells);
        rowList.Add(hardstat);
        row = SSCTableRow.CreatTextRow(Messages.Text_Description, networkDevice.Description);
        rowList.Add(row);

        // Policy rows are numbered from one. With two policies the labels are Text_PolicyName
        // followed by "#1" and "#2", each beside that policy's name, which gives ten rows in all.
        if (policy != null && policy.Count > 0)
        {
            List<SSCTableRow> policyList = new List<SSCTableRow>();
            for (int i = 0; i < policy.Count; i++)
            {
                SSCTableRow sscRow=new SSCTableRow(1);
                SSCTableCell sscTextCell = SSCTableCell.CreateTextCell(Messages.Text_PolicyName+"#"+(i+1));
                SSCTableCell textCellName  = SSCTableCell.CreateTextCell(policy[i].Name);
                sscRow.cells=new SSCTableCell[]{sscTextCell,textCellName};
                policyList.Add(sscRow);
            }
            rowList.AddRange(policyList);
        }
        return rowList.ToArray();
    }
}
