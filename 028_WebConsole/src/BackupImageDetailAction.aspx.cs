/*
 * Answers a detail request for one backup image with a JSON object written straight to the
 * response. Page_Load reads the action and id from the request. On "show" it fetches the image
 * through the VM manager, adds the tree node path, and passes the image to InitBasicInfoTable,
 * which wraps it in a BasicInfoTableModel. That nested model turns the image into label and value
 * rows. It takes its labels from the global Messages resources or from the page's local resources,
 * which is why it keeps a reference to the page.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Model;

public partial class Resource_Action_BackupImageDetailAction : SSCPage
{
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Resource_Action_BackupImageDetailAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable jsonHash = new Hashtable();
        // Any action other than "show", including a missing one, skips the lookup, but the
        // hashtable is still serialized and written.
        string action = this.Request["action"];
        switch (action)
        {
            case "show":
                IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
                // The id request value is parsed to a Guid for the image lookup, while GetNodepath
                // receives the raw string.
                ScenarioImage image = manager.QueryScenarioImage(SSCUtility.StringToGuid(this.Request["id"]));
                jsonHash.Add("nodepath", SSCUtility.GetNodepath(this.Request["id"]));
                jsonHash.Add("basicinfotable", InitBasicInfoTable(image));
                break;
            default: break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(jsonHash));
    }

    /// <summary>
    /// 基本属性列表
    /// </summary>
    /// <param name="image"></param>
    private SSCObjectTableView InitBasicInfoTable(ScenarioImage image)
    {
        // The model keeps the page so that ConvertToRows can read local resource strings through
        // it.
        BasicInfoTableModel basicInfoModel = new BasicInfoTableModel(this);
        basicInfoModel.SetObject(image);
        SSCObjectTableView basicInfoTable = new SSCObjectTableView() { tableModel = basicInfoModel };
        return basicInfoTable;
    }

    #region table
    /// <summary>
    /// A two-column label and value layout: label cells are set to 30% of the width and value cells
    /// to 70%.
    /// </summary>
    class BasicInfoTableModel : SSCObjectTableModel
    {
        private SSCPage page;
        public BasicInfoTableModel(SSCPage page)
        {
            this.page = page;
        }
        /// <summary>
        /// 转换为行数据
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            // If obj is null or not a ScenarioImage, the as-cast leaves image null and the first
            // image.Name access throws.
            ScenarioImage image = obj as ScenarioImage;
            List<SSCTableRow> rows = new List<SSCTableRow>();

            List<SSCTableCell> cells = new List<SSCTableCell>();
            SSCTableCell imageNameTitleCell = new SSCTableCell();
            // The image name, path and backup information labels come from the global Messages
            // resource, while the backup date and image type labels come from this page's local
            // resources.
            imageNameTitleCell = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_ImageName"));
            imageNameTitleCell.width = "30%";
            cells.Add(imageNameTitleCell);
            SSCTableCell imageNameValueCell = SSCTableCell.CreateTextCell(image.Name);
            imageNameValueCell.width = "70%";
            cells.Add(imageNameValueCell);
            SSCTableRow imgageNameRow = SSCUtility.CreateSSCTableRow(cells);
            rows.Add(imgageNameRow);


            SSCTableCell imagePathTitleCell = new SSCTableCell();
            imagePathTitleCell = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_ImagePath"));
            imagePathTitleCell.width = "30%";
            cells.Add(imagePathTitleCell);
            SSCTableCell imagePathValueCell = SSCTableCell.CreateTextCell(image.Path);
            imagePathValueCell.width = "70%";
            cells.Add(imagePathValueCell);
            SSCTableRow imagePathRow = SSCUtility.CreateSSCTableRow(cells);
            rows.Add(imagePathRow);


            SSCTableCell backupDateTitleCell = new SSCTableCell();
            backupDateTitleCell = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_BackupDate"));
            backupDateTitleCell.width = "30%";
            cells.Add(backupDateTitleCell);
            DateTime date = image.CreateTime;
            // DateTime.ToString() with no format uses the current thread's culture, so the text
            // shown depends on the server's culture settings.
            SSCTableCell backupDateValueCell = SSCTableCell.CreateTextCell(date.ToString());
            backupDateValueCell.width = "70%";
            cells.Add(backupDateValueCell);
            SSCTableRow dateRow = SSCUtility.CreateSSCTableRow(cells);
            rows.Add(dateRow);


            SSCTableCell backupDesTitleCell = new SSCTableCell();
            backupDesTitleCell = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_BackupInformation"));
            backupDesTitleCell.width = "30%";
            cells.Add(backupDesTitleCell);
            SSCTableCell backupDesValueCell = SSCTableCell.CreateTextCell(image.Description);
            backupDesValueCell.width = "70%";
            cells.Add(backupDesValueCell);
            SSCTableRow backupDesRow = SSCUtility.CreateSSCTableRow(cells);
            rows.Add(backupDesRow);


            SSCTableCell backupTypeTitleCell = new SSCTableCell();
            backupTypeTitleCell = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_ImageType"));
            backupTypeTitleCell.width = "30%";
            cells.Add(backupTypeTitleCell);

            SSCTableCell backupTypeValueCell = null;
            
            // The type label is looked up under the key "Text_" plus the string form of
            // BackupImageType, so a value whose string form is X reads key Text_X. If that key is
            // missing, the cast gives null text.
            backupTypeValueCell = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_"+image.BackupImageType));
            backupTypeValueCell.width = "70%";
            cells.Add(backupTypeValueCell);
            SSCTableRow typeRow = SSCUtility.CreateSSCTableRow(cells);
            rows.Add(typeRow);
            return rows.ToArray();
        }
    }
    #endregion    
}
