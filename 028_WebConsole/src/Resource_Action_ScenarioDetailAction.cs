/*
 * Answers an action request for one scenario with a JSON object. Page_Load reads the action
 * parameter. "show" adds the node path, a basic information table built from the scenario's
 * SoftwareDetail, its type as a string and a page-size combo box, while "releasesoftware" hands
 * the released values to ScenarioUtility. Whatever the action, and also when none is given, the
 * destination list table for the id is added last and the whole Hashtable is serialized into the
 * response. The nested BasicInfoTableModel turns the SoftwareDetail into label and value rows,
 * using the page's local resources for labels.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.IO;

using System.Collections;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.DataAccess;
using WebConsole.Business;
using ZenvoNor.Model;
using WebConsole.Serialize;

public partial class Resource_Action_ScenarioDetailAction : SSCPage, IRequiresSessionState
{
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Resource_Action_ScenarioDetailAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable returnTable = new Hashtable();
        string action;

        // A missing or unknown action skips the switch but still gets the destination list added
        // after it.
        if ((action = Request["action"]) != null)
        {
            switch (action)
            {
                case "show":
                    returnTable.Add("nodepath", this.InitNodepath(Request["id"]));
                    SoftwareDetail software = this.getTargetScenario(Request["id"]);
                    returnTable.Add("basicinfotable", this.InitBasicInfoTable(software));
                    returnTable.Add("scenirotype", SSCUtility.ConvertEnumTypeToString(software.Type));
                    // The selected page size comes from destinationListmaxRows, the same parameter
                    // that sizes the destination list table below, so the combo box and the table
                    // agree.
                    returnTable.Add("destinationlisttablerows", SSCUtility.CreatePageSizeSelectComboBox("destinationlisttablePageSizeCombobox", Request["destinationListmaxRows"], "Resource", "Scenario.DestinationList.PageSizes"));
                    break;
                case "releasesoftware":
                    // Only releases here; the destination list is returned by the shared code
                    // after the switch.
                    ScenarioUtility.ReleaseScenarioRelationList(Request["valuesReleased"], Request["id"]);
                    break;
            }
        }
        // Runs after the switch, so after a release the list is read once the release call has
        // returned. Its key differs from those added above, which matters because Hashtable.Add
        // throws on a duplicate key.
        returnTable.Add("destinationlisttable", ScenarioUtility.InitDestinationListTable(SSCUtility.StringToGuid(Request["id"]), Request["destinationListmaxRows"]));
        // write result
        this.Response.Write(JsonSerializer.GetInstance().ToJson(returnTable));
    }

    private SoftwareDetail getTargetScenario(string targetScenarioId)
    {
        // The manager is looked up by its interface's name and cast with as, which yields null if
        // the object found does not implement IScenarioManager.
        IScenarioManager manager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
        return manager.GetSoftwareDetailBySoftwareId(SSCUtility.StringToGuid(targetScenarioId));
    }
    private SSCMenu InitNodepath(string targetObjectId)
    {
        return SSCUtility.GetNodepath(targetObjectId);
    }
    private SSCObjectTableView InitBasicInfoTable(SoftwareDetail software)
    {
        // The model keeps the page so it can read the page's local resource strings for the row
        // labels.
        BasicInfoTableModel model = new BasicInfoTableModel(this);
        model.SetObject(software);

        // output jason object
        SSCObjectTableView tview = new SSCObjectTableView();
        tview.tableModel = model;
        return tview;
    }

    private class BasicInfoTableModel : SSCObjectTableModel
    {
        private SSCPage page;
        public BasicInfoTableModel(SSCPage page)
        {
            this.page = page;
        }
        /// <summary>
        /// Builds label and value rows for a SoftwareDetail in a fixed order: name, DPM login date,
        /// file or scenario name, type-specific path rows, management status and description. Any
        /// other object yields null.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            if (obj is SoftwareDetail)
            {
                SoftwareDetail detail = (obj as SoftwareDetail);
                // Cells for every row are added to this one list, and CreateSSCTableRow turns its
                // contents into a row each time it is called.
                List<SSCTableCell> rowCellList = new List<SSCTableCell>();
                List<SSCTableRow> rows = new List<SSCTableRow>();

                SSCTableCell cell = new SSCTableCell();

                cell = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("BasicInfoTable_SoftwareName"));
                // Only the first row sets widths, 30% for the label and 70% for the value.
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

                // No image, or a create time equal to DateTime.MinValue (the default for an unset
                // value) or to SqlDateTime's smallest value, counts as no date, and the value cell
                // is left empty.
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

                SSCTableCell cell3 = new SSCTableCell();
                SSCTableCell cell4 = new SSCTableCell();

                // Masks the type down to the DeployFile flag and compares, so the test holds
                // whenever that bit is set, whatever other flags are combined with it.
                if (ScenarioType.DeployFile.Equals(detail.Type & ScenarioType.DeployFile))
                {
                    cell3 = SSCTableCell.CreateTextCell(Resources.Messages.Text_FileName);
                    // With Location "dir" and ManagedName "a.txt" the cell shows dir\a.txt; an
                    // empty or null Location shows just the name.
                    if (string.IsNullOrEmpty(detail.Location))
                    {
                        cell4 = SSCTableCell.CreateTextCell(detail.ManagedName);
                    }
                    else
                    {
                        cell4 = SSCTableCell.CreateTextCell(detail.Location + "\\" + detail.ManagedName);
                    }
                }
                else
                {
                    cell3 = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("BasicInfoTable_ScenarioName"));
                    cell4 = SSCTableCell.CreateTextCell(detail.ManagedName);
                }
                rowCellList.Add(cell3);
                rowCellList.Add(cell4);
                SSCTableRow row2 = SSCUtility.CreateSSCTableRow(rowCellList);
                rows.Add(row2);

                SSCTableCell cell5, cell6;
                SSCTableRow row3, row4, row5;

                if (ScenarioType.DeployFile.Equals(detail.Type & ScenarioType.DeployFile))
                {

                    cell5 = SSCTableCell.CreateTextCell(Resources.Messages.Text_DeployFolder);
                    cell6 = null;
                    // A deploy-file scenario without permission settings still gets its deploy
                    // folder row, with an empty value.
                    if (detail.DeployFilePermission != null)
                    {
                        cell6 = SSCTableCell.CreateTextCell(detail.DeployFilePermission.DeployPath);
                    }
                    else
                    {
                        cell6 = SSCTableCell.CreateTextCell(String.Empty);
                    }
                    rowCellList.Add(cell5);
                    rowCellList.Add(cell6);
                    row3 = SSCUtility.CreateSSCTableRow(rowCellList);
                    rows.Add(row3);
                }
                else
                {
                    // Backup and restore scenarios add an image path row before the DPM path row;
                    // other non-deploy types show only the DPM path.
                    if ((detail.Type & ScenarioType.Backup) == (ScenarioType.Backup) ||
                       (detail.Type & ScenarioType.Restore) == (ScenarioType.Restore))
                    {

                        // CreatTextRow builds the row straight from a label and a value, without
                        // the shared cell list.
                        row4 = SSCTableRow.CreatTextRow(Resources.Messages.Text_ImagePath, detail.Path);
                        rows.Add(row4);
                    }
                    row5 = SSCTableRow.CreatTextRow(Resources.Messages.Text_DPMPath, detail.Location);
                    rows.Add(row5);
                }
                SSCTableCell cell7 = SSCTableCell.CreateTextCell(Resources.Messages.Text_ManagementStatus);
                rowCellList.Add(cell7);
                // The status cell combines the sub status and the main status in one cell.
                SSCTableCell cell8 = SSCUtility.CreateResourceManageStatusCell(detail.ManagedSubStatus, detail.ManagedStatus);
                rowCellList.Add(cell8);
                SSCTableRow row6 = SSCUtility.CreateSSCTableRow(rowCellList);
                rows.Add(row6);

                SSCTableCell cell9 = SSCTableCell.CreateTextCell(Resources.Messages.Text_Description);
                rowCellList.Add(cell9);
                SSCTableCell cell10 = SSCTableCell.CreateTextCell(detail.Description);
                rowCellList.Add(cell10);
                SSCTableRow row7 = SSCUtility.CreateSSCTableRow(rowCellList);
                rows.Add(row7);

                return rows.ToArray();
            }
            return null;
        }
    }
}
