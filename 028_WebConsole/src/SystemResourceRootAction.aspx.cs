/*
 * Builds the resource-root summary table, one row per resource kind with managed and unmanaged
 * counts taken from IViewSummaryManager, and writes it as JSON. "show" adds the node path and the
 * table. "collectall" first starts a collection through ILinkManagerManager, then builds the
 * table. "regularlyupdate" rebuilds the table only when current page rows exist for it, and
 * returns SSCUtility.GetAutoUpdateInfo. Each row is a string array of label, managed count,
 * unmanaged count and tree node id, which the nested SummaryTableModel turns into cells.
 */
using ZenvoNor;
using ZenvoNor.DataAccess;
using WebConsole.Business;
using WebConsole.Web.Util;
using log4net;
using Resources;
using WebConsole.Perspective.Resource;
using WebConsole.Serialize;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class Resource_Machine_Action_SystemResourceRootAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Resource_Machine_Action_SystemResourceRootAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();

        string action = Request["action"];
        switch (action)
        {
            // This case writes its own response and returns, so the final Response.Write does not
            // run a second time.
            case "regularlyupdate":
                serializerData = RegularlyUpdate();
                Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                return;
            case "show":
                string nodeId = Request["id"];
                SSCMenu nodepath = SSCUtility.GetNodepath(nodeId);
                serializerData.Add("nodepath", nodepath);
                GetSummaryInformation(serializerData);
                break;
            case "collectall":
                // The string returned by the collection is discarded. The table built next reads
                // the counts afterwards.
                CollectAllResource();
                GetSummaryInformation(serializerData);
                break;
            // An unknown or missing action serializes the empty hashtable.
            default:
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    #region getdata
    private void GetSummaryInformation(Hashtable serializerData)
    {
        //initialize table.
        SSCTableView summaryinformationtable = InitSummaryInformationTable();

        // The table is saved under "summaryinformationtable", the same id RegularlyUpdate passes
        // to GetCurrentPageRows.
        SSCUtility.SaveDetailTableView(summaryinformationtable, "summaryinformationtable", true);
        serializerData.Add("summaryinformationtable", summaryinformationtable);
    }

    private string CollectAllResource()
    {
        ILinkManagerManager linkManager = SSCUtility.GetManagerByType(typeof(ILinkManagerManager).Name) as ILinkManagerManager;
        return linkManager.CollectAll();
    }

    /// <summary>
    /// Initialize summary information table.
    /// </summary>
    /// <returns></returns>
    private SSCTableView InitSummaryInformationTable()
    {
        //初始化SSCTableView数据。
        SSCTableView summaryinformationtable = new SSCTableView();

        // Three columns are shown: name, managed and unmanaged. The fourth element of each row
        // array, the node id, is not a column; it only decides whether the name cell links.
        SummaryTableModel tableModel = new SummaryTableModel(3);

        List<string> rowIds = new List<string>();
        // C# evaluates arguments left to right, so CreateSummaryInfo fills rowIds before
        // rowIds.ToArray() runs. Swapping the arguments would pass an empty id array.
        tableModel.SetObjects(CreateSummaryInfo(rowIds), rowIds.ToArray());
        summaryinformationtable.tableModel = tableModel;

        return summaryinformationtable;
    }

    /// <summary>
    /// Create Summary Information.
    /// </summary>
    /// <param name="rowIds">object id.</param>
    /// <returns></returns>
    private Object[] CreateSummaryInfo(List<string> rowIds)
    {
        // Each row id ("Kind-nodeId") is added right beside its row, so rowIds and the row list
        // match by index.
        List<Object> rowdatalist = new List<Object>();
        Dictionary<string, string> resourceNumbers = new Dictionary<string, string>();

        IViewSummaryManager viewSummaryManager = SSCUtility.GetManagerByType(typeof(IViewSummaryManager).Name) as IViewSummaryManager;
        resourceNumbers = viewSummaryManager.GetViewSummary(ViewType.ResourceView);

        // A kind's row is added only when both of its counts exist and are non-null. The machine
        // row always gets its node id, so it is always a link.
        if (resourceNumbers.ContainsKey("ManagedMachine") && resourceNumbers.ContainsKey("UnManagedMachine") && resourceNumbers["ManagedMachine"] != null && resourceNumbers["UnManagedMachine"] != null)
        {
            string[] rowdata = { Messages.Text_Machine, resourceNumbers["ManagedMachine"], resourceNumbers["UnManagedMachine"], TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Machine) };

            rowIds.Add("Machine" + "-" + TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Machine));
            rowdatalist.Add(rowdata);
        }

        if (resourceNumbers.ContainsKey("ManagedSwitch") && resourceNumbers.ContainsKey("UnManagedSwitch") && resourceNumbers["ManagedSwitch"] != null && resourceNumbers["UnManagedSwitch"] != null)
        {
            string switchNodeId = "";
            // If either the number of managed switches or the number of unmanaged switches is not 0, it will display the switches information, else display nothing.
            if (resourceNumbers["ManagedSwitch"] != "0" || resourceNumbers["UnManagedSwitch"] != "0")
            {
                switchNodeId = TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Switch);
            }

            string[] rowdata = { Messages.Text_Switch, resourceNumbers["ManagedSwitch"], resourceNumbers["UnManagedSwitch"], switchNodeId };

            // The row id always uses the real switch node id, even when the row's link id is
            // empty.
            rowIds.Add("Switch" + "-" + TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Switch));
            rowdatalist.Add(rowdata);
        }

        if (resourceNumbers.ContainsKey("ManagedFirewall") && resourceNumbers.ContainsKey("UnManagedFirewall") && resourceNumbers["ManagedFirewall"] != null && resourceNumbers["UnManagedFirewall"] != null)
        {
            string firewallNodeId = "";

            // If either the number of managed firewalls or the number of unmanaged firewalls is not 0, it will display the firewalls information, else display nothing.
            if (resourceNumbers["ManagedFirewall"] != "0" || resourceNumbers["UnManagedFirewall"] != "0")
            {
                firewallNodeId = TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Firewall);
            }

            string[] rowdata = { Messages.Text_Firewall, resourceNumbers["ManagedFirewall"], resourceNumbers["UnManagedFirewall"], firewallNodeId };

            rowIds.Add("Firewall" + "-" + TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Firewall));
            rowdatalist.Add(rowdata);
        }

        if (resourceNumbers.ContainsKey("ManagedLoadBalancer") && resourceNumbers.ContainsKey("UnManagedLoadBalancer") && resourceNumbers["ManagedLoadBalancer"] != null && resourceNumbers["UnManagedLoadBalancer"] != null)
        {
            string lBNodeId = "";

            // If either the number of managed load balancers or the number of unmanaged load balancers is not 0, it will display the load balancers information, else display nothing.
            if (resourceNumbers["ManagedLoadBalancer"] != "0" || resourceNumbers["UnManagedLoadBalancer"] != "0")
            {
                lBNodeId = TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.LB);
            }

            string[] rowdata = { Messages.Text_LB, resourceNumbers["ManagedLoadBalancer"], resourceNumbers["UnManagedLoadBalancer"], lBNodeId };

            rowIds.Add("LoadBalancer" + "-" + TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.LB));
            rowdatalist.Add(rowdata);
        }

        if (resourceNumbers.ContainsKey("ManagedDiskArray") && resourceNumbers.ContainsKey("UnManagedDiskArray") && resourceNumbers["ManagedDiskArray"] != null && resourceNumbers["UnManagedDiskArray"] != null)
        {
            // Storage always gets its node id, unlike switch, firewall, load balancer and custom
            // object, so its name links even when both counts are zero.
            string[] rowdata = { Messages.Text_Storage, resourceNumbers["ManagedDiskArray"], resourceNumbers["UnManagedDiskArray"],  TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Storage) };

            rowIds.Add("DiskArray" + "-" + TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Storage));
            rowdatalist.Add(rowdata);
        }

        if (resourceNumbers.ContainsKey("ManagedCustomObject") && resourceNumbers.ContainsKey("UnManagedCustomObject") && resourceNumbers["ManagedCustomObject"] != null && resourceNumbers["UnManagedCustomObject"] != null)
        {
            string customObjectNodeId = "";
            //  If either the number of managed custom objects or the number of unmanaged custom objects is not 0, it will display the custom objects information, else display nothing.
            if (resourceNumbers["ManagedCustomObject"] != "0" || resourceNumbers["UnManagedCustomObject"] != "0")
            {
                customObjectNodeId = TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.CustomObject);
            }

            string[] rowdata = { Messages.Text_Device, resourceNumbers["ManagedCustomObject"], resourceNumbers["UnManagedCustomObject"], customObjectNodeId };

            rowIds.Add("CustomObject" + "-" + TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.CustomObject));
            rowdatalist.Add(rowdata);
        }

        // Software only needs the managed count; its unmanaged column is fixed at "0".
        if (resourceNumbers.ContainsKey("ManagedSoftware") && resourceNumbers["ManagedSoftware"] != null)
        {
            string[] rowdata = { Messages.Text_Software, resourceNumbers["ManagedSoftware"], "0", TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Software) };

            rowIds.Add("Software" + "-" + TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Software));
            rowdatalist.Add(rowdata);
        }

        int machineProfileCount = 0;
        int hostProfileCount = 0;
        int monitoringProfileCount = 0;
        // All three profile counts must be present and non-null, or every count stays 0.
        if (resourceNumbers.ContainsKey("ManagedMachineProfile") && resourceNumbers["ManagedMachineProfile"] != null && resourceNumbers.ContainsKey("ManagedHostProfile") && resourceNumbers["ManagedHostProfile"] != null && resourceNumbers.ContainsKey("ManagedMonitoringProfile") && resourceNumbers["ManagedMonitoringProfile"] != null)
        {
            // A failed parse keeps the values parsed before it. For example, "4", "x", "2" gives
            // 4, 0, 0 and a total of "4".
            try
            {
                machineProfileCount = int.Parse(resourceNumbers["ManagedMachineProfile"]);
                hostProfileCount = int.Parse(resourceNumbers["ManagedHostProfile"]);
                monitoringProfileCount = int.Parse(resourceNumbers["ManagedMonitoringProfile"]);
            }
            catch { }
        }
        // No need show unmanaged  profile.
        string[] profileRowData = { Messages.Text_Profile, (machineProfileCount + hostProfileCount + monitoringProfileCount).ToString(), "0", TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Profile) };

        // The profile row is added unconditionally, so it appears even when the summary has no
        // profile keys, showing "0".
        rowIds.Add("Profile" + "-" + TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Profile));
        rowdatalist.Add(profileRowData);

        return rowdatalist.ToArray();
    }
    #endregion

    /// <summary>
    /// Process the regularly update request.
    /// </summary>
    /// <returns>The table data which need to be update.</returns>
    private Hashtable RegularlyUpdate()
    {
        string tableId = "summaryinformationtable";
        // Rows of the page currently shown for the saved summary table.
        SSCTableRow[] currPageRows = SSCUtility.GetCurrentPageRows(tableId);

        SSCTableView currTable = null;
        // With no saved rows, or an empty page, currTable stays null and is passed to
        // GetAutoUpdateInfo as null.
        if (currPageRows != null && currPageRows.Length > 0)
        {
            currTable = InitSummaryInformationTable();
        }

        return SSCUtility.GetAutoUpdateInfo(tableId, currTable, currPageRows);
    }

    /// <summary>
    /// Define the table model for the summary table.
    /// </summary>
    private class SummaryTableModel : SSCTableModel
    {
        public SummaryTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// Implementation of AbstractTableModel.
        /// </summary>
        public override SSCTableCell ConvertToCell(Object obj, int column)
        {
            // Columns outside 0 to 2 return this empty cell.
            SSCTableCell cell = new SSCTableCell();

            string[] rowArray = obj as string[];

            switch (column)
            {
                // name
                case 0:
                    // A non-empty node id (element 3) builds a container: an icon with text on its
                    // right, plus a link to SSCUtility.GetActionSelectedUrl for that node. An
                    // empty id falls back to a plain image-and-text cell.
                    if (!string.IsNullOrEmpty(rowArray[3]))
                    {
                        cell.type = "container";
                        SSCTableCell image = new SSCTableCell();
                        // The icon is chosen from the localized label, so it depends on the label
                        // matching a Messages text exactly.
                        image.src = GetIcon(rowArray[0]);
                        image.alt = rowArray[0];
                        image.isTextOnRight = "true";
                        image.type = "image";
                        SSCTableCell text = new SSCTableCell();
                        text.type = "link";
                        text.text = rowArray[0];
                        text.href = SSCUtility.GetActionSelectedUrl(rowArray[3]);
                        cell.cells = new SSCTableCell[] { image, text }; 
                    }
                    else
                    {
                        cell = SSCTableCell.CreateImageTextCell(rowArray[0], GetIcon(rowArray[0]),  rowArray[0]);
                    }
                    break;

                // Manageed
                case 1:
                    cell.text = rowArray[1];
                    // Counts stay strings but are marked "number" in the cell type.
                    cell.type = "number";
                    break;

                // Unmanageed
                case 2:
                    cell.text = rowArray[2];
                    cell.type = "number";
                    break;
                default:
                    break;
            }
            return cell;
        }

        /// <summary>
        /// this is get icon
        /// </summary>
        /// <param name="resourceType"></param>
        /// <returns></returns>
        private string GetIcon(string resourceType)
        {
            // Compares the label with each localized Messages text in turn. A label that matches
            // none returns an empty string.
            if (resourceType.Equals(Messages.Text_Machine))
            {
                return Images.Img_Tree_Machine;
            }
            else if (resourceType.Equals(Messages.Text_LB))
            {
                return Images.Img_LoadBalancer;
            }
            else if (resourceType.Equals(Messages.Text_Software))
            {
                return Images.Img_Software;
            }
            else if (resourceType.Equals(Messages.Text_Storage))
            {
                return Images.Img_Storage;
            }
            else if (resourceType.Equals(Messages.Text_Switch))
            {
                return Images.Img_Switch;
            }
            else if (resourceType.Equals(Messages.Text_Firewall))
            {
                return Images.Img_Firewall;
            }
            else if (resourceType.Equals(Messages.Text_Profile))
            {
                return Images.Img_Template;
            }
            else if (resourceType.Equals(Messages.Text_Device))
            {
                return Images.Img_Device;
            }
            else return "";
        }
    }
}
