/*
 * Answers an action request for a script with a JSON object. "show" adds the node path, a basic
 * information table built from the script's SoftwareDetail and a page-size combo box read from the
 * Script destination list settings. "releasesoftware" passes the released values to
 * ScenarioUtility. After the switch, the destination list table for the id is added for every
 * request, including those with no action, and the Hashtable is serialized into the response. The
 * nested BasicInfoTableModel turns the SoftwareDetail into label and value rows using the page's
 * local resources.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;


using System.Collections;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.DataAccess;
using WebConsole.Business;
using ZenvoNor.Model;
using WebConsole.Serialize;

public partial class Resource_Software_ScriptDetailAction : SSCPage, IRequiresSessionState
{
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Resource_Software_ScriptDetailAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable returnTable = new Hashtable();
        string action;


        // A missing or unknown action still returns the destination list built after the switch.
        if ((action = Request["action"]) != null)
        {
            switch (action)
            {
                case "show":
                    returnTable.Add("nodepath", this.InitNodepath(Request["id"]));
                    // The SoftwareDetail is fetched and passed straight into the table model;
                    // InitBasicInfoTable does no lookup of its own.
                    returnTable.Add("basicinfotable", this.InitBasicInfoTable(this.getTargetSoftware(Request["id"])));
                    returnTable.Add("destinationlisttablerows", SSCUtility.CreatePageSizeSelectComboBox("destinationlisttablePageSizeCombobox", Request["destinationListmaxRows"], "Resource", "Script.DestinationList.PageSizes"));
                    break;
                case "releasesoftware":
                    // Only releases here; the destination list returned below is read after this
                    // call finishes.
                    ScenarioUtility.ReleaseScenarioRelationList(Request["valuesReleased"], Request["id"]);
                    break;
            }
        }
        // Shares destinationListmaxRows with the combo box above, so the page size shown and the
        // rows returned match.
        returnTable.Add("destinationlisttable", ScenarioUtility.InitDestinationListTable(SSCUtility.StringToGuid(Request["id"]), Request["destinationListmaxRows"]));
        // write result
        this.Response.Write(JsonSerializer.GetInstance().ToJson(returnTable));
    }

    private SoftwareDetail getTargetSoftware(string targetScenarioId)
    {
        // The manager is resolved from the interface name and cast with as, which gives null if
        // the object found is not an IScenarioManager.
        IScenarioManager manager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
        return manager.GetSoftwareDetailBySoftwareId(SSCUtility.StringToGuid(targetScenarioId));
    }

    private SSCMenu InitNodepath(string targetObjectId)
    {
        return SSCUtility.GetNodepath(targetObjectId);
    }
    private SSCObjectTableView InitBasicInfoTable(SoftwareDetail software)
    {
        BasicInfoTableModel model = new BasicInfoTableModel(this);
        model.SetObject(software);

        // output jason object
        SSCObjectTableView tview = new SSCObjectTableView();
        tview.tableModel = model;
        return tview;
    }

    private class BasicInfoTableModel : SSCObjectTableModel
    {
        /// <summary>
        /// Held so ConvertToRows can read the page's local resource strings for the row labels.
        /// </summary>
        private SSCPage page;
        public BasicInfoTableModel(SSCPage page)
        {
            this.page = page;
        }
        /// <summary>
        /// Returns rows in a fixed order: name, DPM login date, scenario name, management status
        /// and description. Unlike the scenario table, it adds no path rows and no type-dependent
        /// rows. An object that is not a SoftwareDetail yields null.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            if (obj is SoftwareDetail)
            {
                SoftwareDetail detail = (obj as SoftwareDetail);
                // Every row's cells go into this one list, and CreateSSCTableRow turns its
                // contents into a row each time it is called.
                List<SSCTableCell> rowCellList = new List<SSCTableCell>();
                List<SSCTableRow> rows = new List<SSCTableRow>();

                SSCTableCell cell = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("BasicInfoTable_SoftwareName"));
                // Widths are set only on the first row, 30% for the label and 70% for the value.
                cell.width = "30%";
                rowCellList.Add(cell);

                SSCTableCell cell2 = SSCTableCell.CreateTextCell(detail.Name);
                cell2.width = "70%";
                rowCellList.Add(cell2);
                SSCTableRow row = SSCUtility.CreateSSCTableRow(rowCellList);
                rows.Add(row);

                SSCTableCell cellDPMLoginDate = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("BasicInfoTable_DPMLoginDate"));
                rowCellList.Add(cellDPMLoginDate);

                SSCTableCell cellDataDPMLoginDate;

                // No image, or a create time equal to DateTime.MinValue or SqlDateTime's smallest
                // value, is treated as no date and shown as an empty cell.
                if (detail.ScenarioImage != null
                    && detail.ScenarioImage.CreateTime != DateTime.MinValue
                    && detail.ScenarioImage.CreateTime != System.Data.SqlTypes.SqlDateTime.MinValue.Value)
                {

                    cellDataDPMLoginDate = SSCTableCell.CreateDateTimeCell(detail.ScenarioImage.CreateTime);
                }
                else
                {
                    cellDataDPMLoginDate = SSCTableCell.CreateTextCell("");
                }
                rowCellList.Add(cellDataDPMLoginDate);
                SSCTableRow rowDPMLoginDate = SSCUtility.CreateSSCTableRow(rowCellList);
                rows.Add(rowDPMLoginDate);

                SSCTableCell cell3 = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("BasicInfoTable_ScenarioName"));
                rowCellList.Add(cell3);

                SSCTableCell cell4 = SSCTableCell.CreateTextCell(detail.ManagedName);
                rowCellList.Add(cell4);
                SSCTableRow row2 = SSCUtility.CreateSSCTableRow(rowCellList);
                rows.Add(row2);

                SSCTableCell cell5 = SSCTableCell.CreateTextCell(Resources.Messages.Text_ManagementStatus);
                rowCellList.Add(cell5);

                // One cell shows both the sub status and the main status.
                SSCTableCell cell6 = SSCUtility.CreateResourceManageStatusCell(detail.ManagedSubStatus, detail.ManagedStatus);
                rowCellList.Add(cell6);

                SSCTableRow row3 = SSCUtility.CreateSSCTableRow(rowCellList);
                rows.Add(row3);

                SSCTableCell cell7 = SSCTableCell.CreateTextCell(Resources.Messages.Text_Description);
                rowCellList.Add(cell7);
                SSCTableCell cell8 = SSCTableCell.CreateTextCell(detail.Description);
                rowCellList.Add(cell8);
                SSCTableRow row4 = SSCUtility.CreateSSCTableRow(rowCellList);
                rows.Add(row4);

                return rows.ToArray();
            }
            return null;
        }
    }
}
