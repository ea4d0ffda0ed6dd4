/*
 * Serves the AJAX requests of a template's detail page and answers each request with one JSON
 * object built from a shared Hashtable. Page_Load dispatches on the "action" parameter: "show"
 * loads the template and fills its basic, profile, destination and image tables; "delete" and
 * "setdefault" change images through the VM manager and then rebuild only the image table;
 * "releasesoftware" releases destination relations and rebuilds that list. The image table reads
 * the fields softwareDetail and parentid, so both are set before initImageListTableInfo runs.
 * Nested table models turn the template, its machine profile and its images into rows and cells,
 * using an eight-column or six-column image layout chosen by clone type.
 */
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using WebConsole.Serialize;
using WebConsole.Web;
using WebConsole.Web.Util;
using WebConsole.Web.Util.Perspective;
using WebConsole.Web.Util.Profile;

using WebConsole.Business;
using WebConsole.Plugins;
using WebConsole.Plugins.Models.Machine;
using WebConsole.Plugins.Models.Storage;
using Resources;

using System.Runtime.Serialization.Json;
using WebConsole.Plugins.Models.OS;
using ZenvoNor.DataAccess;

public partial class Resource_Software_TemplateDetailAction : SSCPage, IRequiresSessionState
{
    /// <summary>
    /// The response payload, keyed by the names the client reads. Hashtable.Add throws on a
    /// duplicate key, so each request path adds a given key at most once.
    /// </summary>
    private Hashtable serializerData = new Hashtable();

    private static ILog logger = LogManager.GetLogger(typeof(Resource_Software_TemplateDetailAction).Name);

    /// <summary>
    /// Node id under which image detail pages are opened. It is baked into each image name link, so
    /// it must be set before the image table is built.
    /// </summary>
    String parentid;
    /// <summary>
    /// The template loaded for this request. The image list helpers read this field, not a
    /// parameter, so it is assigned before they run.
    /// </summary>
    private SoftwareDetail softwareDetail;

    protected void Page_Load(object sender, EventArgs e)
    {
        // An absent or unknown action matches no case, and the response is then the serialized
        // empty table.
        switch (Request["action"])
        {
            case "show":
                {
                    // Loaded first because the node path, both info tables and the image list all
                    // read it.
                    softwareDetail = GetTemplateInformation(Request["id"]);
                    // Runs before initImageListTableInfo because it sets parentid, which the image
                    // links carry.
                    InitNodePathInfo(softwareDetail);
                    serializerData.Add("basicinfotable", InitBasicInfoTable(softwareDetail));
                    // Gets a null value when the template has no machine profile.
                    serializerData.Add("profileinfotable", InitProfileInfoTable(softwareDetail));
                    // The destination list is keyed by the template id and limited to the rows the
                    // client asked for.
                    serializerData.Add("destinationlisttable", ScenarioUtility.InitDestinationListTable(SSCUtility.StringToGuid(Request["id"]), Request["destinationListmaxRows"]));
                    // Builds the page-size selector for the destination list from the
                    // "TemplateDetail.DestinationList.PageSizes" setting, preselecting the
                    // requested size.
                    serializerData.Add("destinationlisttablerows", SSCUtility.CreatePageSizeSelectComboBox("destinationlisttablePageSizeCombobox", Request["destinationListmaxRows"], "Resource", "TemplateDetail.DestinationList.PageSizes"));
                    serializerData.Add("id", Request["id"]);
                    // Adds "imagelist" and "templateType" only for linked-clone and full-clone
                    // templates.
                    initImageListTableInfo();
                    break;
                }
            case "delete":
                {
                    // The image is deleted before the template is reloaded, so the rebuilt list no
                    // longer shows it.
                    DeleteImage();
                    // parentid is read here because InitNodePathInfo is not called on this path.
                    // The rebuilt image links still need it: the node the view sends, or in the Resource
                    // view, which sends none, the tree's node whose list opened the template.
                    parentid = Request["parentid"] ?? Session["selectedTreeNodeId"] as string;
                    // Reloaded after the change, so the default-image marker and the rows reflect
                    // the new state.
                    softwareDetail = GetTemplateInformation(Request["id"]);
                    initImageListTableInfo();
                    break;
                }
            case "setdefault":
                {
                    // Runs before the reload, so the reloaded template's default image id marks
                    // the new default in column 0.
                    ChangeDefaultImage();
                    parentid = Request["parentid"] ?? Session["selectedTreeNodeId"] as string;
                    // Only the image table is returned here; the basic and profile tables are not
                    // rebuilt.
                    softwareDetail = GetTemplateInformation(Request["id"]);
                    initImageListTableInfo();
                    break;
                }
            case "releasesoftware":
                {
                    // Releases the listed relations first, then rebuilds the destination table, so
                    // the response reflects the release. This path does not load softwareDetail.
                    ScenarioUtility.ReleaseScenarioRelationList(Request["valuesReleased"], Request["id"]);
                    serializerData.Add("destinationlisttable", ScenarioUtility.InitDestinationListTable(SSCUtility.StringToGuid(Request["id"]), Request["destinationListmaxRows"]));
                    break;
                }
        }
        // Every path ends here, so the response body is always the JSON of whatever keys that path
        // added.
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// Adds the image table and the template type label only for clone templates; any other type
    /// leaves both keys out of the response.
    /// </summary>
    private void initImageListTableInfo()
    {
        // Flag test by masking: with Type = LinkedClone combined with another flag, the AND leaves
        // LinkedClone, which equals the constant, so the table is built.
        if (((softwareDetail.Type & ZenvoNor.ScenarioType.LinkedClone) == ZenvoNor.ScenarioType.LinkedClone)
                    || ((softwareDetail.Type & ZenvoNor.ScenarioType.FullClone) == ZenvoNor.ScenarioType.FullClone))
        {
            initImageListTable();
            serializerData.Add("templateType", ScenarioUtility.GetSoftwareType(softwareDetail.Type));
        }
    }

    /// <summary>
    /// Works out the node path shown above the detail page and the parent node for image links,
    /// both from the current perspective held in the session.
    /// </summary>
    private void InitNodePathInfo(ZenvoNor.DataAccess.SoftwareDetail softwareDetail)
    {
        // Reads the perspective manager from the session and takes the current perspective from
        // it.
        IPerspectiveManager manager = Session["perspectiveManager"] as IPerspectiveManager;
        IPerspective currentPerspective = manager.CurrentPerspective;
        string viewName = currentPerspective.Name;
        // Sent so the client knows which view the detail page was opened from.
        serializerData.Add("viewname", viewName);

        // The path is the parent's node and the template: in the Resource view, whose tree holds no
        // node of a template, the parent is the node whose list opened it; other views send it.
        if ("Resource".Equals(viewName))
        {
            //从Resource视图进入的情况
            // The tree's node whose list opened the template, under which its images' pages are opened.
            parentid = Session["selectedTreeNodeId"] as string;
            // The empty string is passed as the target action.
            serializerData.Add("nodepath", InitNodepath(viewName, parentid, softwareDetail.Name, ""));
        }
        else
        {
            //从非Resource视图进入的情况
            parentid = Request["parentid"];
            serializerData.Add("nodepath", InitNodepath(viewName, parentid, softwareDetail.Name, ""));
            // Only non-Resource views get parentid echoed back in the response.
            serializerData.Add("parentid", parentid);
        }
    }

    /// <summary>
    /// Makes the chosen image the template's default through the VM manager.
    /// </summary>
    private void ChangeDefaultImage()
    {
        Guid imageId = SSCUtility.StringToGuid(Request["imageId"]);
        Guid templateId = SSCUtility.StringToGuid(Request["id"]);
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        // When the template id is Guid.Empty, no change is sent to the manager.
        if (!templateId.Equals(Guid.Empty))
        {
            vmManager.ChangeDefaultImage(templateId, imageId);
        }
    }

    /// <summary>
    /// Returns null when the template has no machine profile; otherwise wraps the profile rows in a
    /// table view.
    /// </summary>
    private SSCObjectTableView InitProfileInfoTable(ZenvoNor.DataAccess.SoftwareDetail softwareDetail)
    {
        if (softwareDetail.MachineProfile == null)
        {
            return null;
        }
        ProfileInfoTableModel profileTableModel = new ProfileInfoTableModel();
        profileTableModel.SetObject(softwareDetail);
        SSCObjectTableView profileTableView = new SSCObjectTableView();
        profileTableView.tableModel = profileTableModel;
        return profileTableView;
    }

    /// <summary>
    /// Deletes one or more images of the template. The "imageId" parameter is parsed as an array of
    /// Guids and passed to the VM manager in a single call.
    /// </summary>
    private void DeleteImage()
    {
        Guid templateId = SSCUtility.StringToGuid(Request["id"]);
        Guid[] imageId = SSCUtility.StringToGuidArray(Request["imageId"]);
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        vmManager.DeleteImage(templateId, imageId);
    }

    /// <summary>
    /// Converts the id string to a Guid and asks the scenario manager for that template's details.
    /// </summary>
    private SoftwareDetail GetTemplateInformation(string targetScenarioId)
    {
        IScenarioManager scenarioManager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
        return scenarioManager.GetSoftwareDetailBySoftwareId(SSCUtility.StringToGuid(targetScenarioId));
    }

    /// <summary>
    /// 读取打开图层所需要的目录路径
    /// </summary>
    /// <param name="targetObjectId">目标对象Id</param>
    /// <returns>目录路径</returns>
    private SSCMenu InitNodepath(string targetObjectId)
    {
        // Node path for a single object id, without a parent or target name.
        return SSCUtility.GetNodepath(targetObjectId);
    }

    /// <summary>
    /// 读取打开图层所需要的目录路径
    /// </summary>
    /// <param name="PerspectiveName">视图名称</param>
    /// <param name="parentObjectId">父对象id</param>
    /// <param name="targetObjectName">目标对象名称</param>
    /// /// <param name="targetAction">action名称</param>
    /// <returns>目录路径</returns>
    private SSCMenu InitNodepath(string PerspectiveName, string parentObjectId, string targetObjectName, string targetAction)
    {
        // The parent's node in the perspective's tree (the current one, which GetNodepath searches), then the template.
        return SSCUtility.GetNodepath(parentObjectId, targetObjectName, targetAction);
    }

    /// <summary>
    /// 构建基本信息条目
    /// </summary>
    /// <returns></returns>
    private SSCObjectTableView InitBasicInfoTable(ZenvoNor.Model.Scenario scenario)
    {
        // Gets the page so the model can read the page's local resource strings for its row
        // labels.
        BasicInfoTableModel basicInfoTableModel = new BasicInfoTableModel(this);
        basicInfoTableModel.SetObject(scenario);
        SSCObjectTableView basicInfoTableView = new SSCObjectTableView();
        basicInfoTableView.tableModel = basicInfoTableModel;
        return basicInfoTableView;
    }

    /// <summary>
    /// 获取镜像信息列表
    /// </summary>
    /// <returns></returns>
    private void initImageListTable()
    {
        // The template id is read again from the request rather than from softwareDetail.
        Guid templateId = SSCUtility.StringToGuid(Request["id"]);
        // Uses the requested row count, or a size taken from the "Scenario.ImageList.PageSizes"
        // setting when none is requested.
        int pageSize = SSCUtility.GetCurrentPageSize(Request["imagelistmaxrows"], "Resource", "Scenario.ImageList.PageSizes");

        serializerData.Add("imagelist", CreateImageListTableView(softwareDetail, pageSize));

        // The page-size selector is sent only when no row count was requested. Later requests that
        // carry a size refresh only the table.
        if (String.IsNullOrEmpty(Request["imagelistmaxrows"]))
        {
            serializerData.Add("imagelistcountcombBox", SSCUtility.CreatePageSizeSelectComboBox("imagelistcombobox", Request["imagelistmaxrows"], "Resource", "Scenario.ImageList.PageSizes"));
        }
    }

    /// <summary>
    /// Fetches the template's images together with their reference counts, builds the table and
    /// sorts it by image name.
    /// </summary>
    private SSCTableView CreateImageListTableView(SoftwareDetail softwareDetail, int maxRows)
    {
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        // Each key is an image and each value is the count shown in the linked-clone reference
        // column.
        Dictionary<ZenvoNor.Model.ScenarioImage, int> imageInfos = vmManager.EnumerateScenarioImageOfTemplate(softwareDetail.Identifier);

        SSCTableView tableView = InitimageListTable(imageInfos, maxRows, parentid, softwareDetail);
        // Column 1 is the image name in both layouts, and both models set its sort value to the
        // cell text.
        tableView.tableModel.Sort(1, true);
        return tableView;
    }

    //根据镜像列表构造镜像列表表
    private SSCTableView InitimageListTable(Dictionary<ZenvoNor.Model.ScenarioImage, int> imageList, int maxRow, string parentid, SoftwareDetail templateDetail)
    {
        // One Image per dictionary entry, in the dictionary's enumeration order.
        List<Image> templateImages = new List<Image>();
        foreach (KeyValuePair<ZenvoNor.Model.ScenarioImage, int> image in imageList)
        {
            Image images = new Image();
            images.TemplateImage = image.Key;
            images.ReferVMNum = image.Value;
            templateImages.Add(images);
        }

        // Read through HttpContext because the parent id and the view name go into the cell links.
        IPerspective currentPerspective = ((System.Web.HttpContext.Current).Session["perspectiveManager"] as IPerspectiveManager).CurrentPerspective;
        SSCTableModel imageListTableModel;
        // When both LinkedClone and FullClone are set, the linked-clone layout wins.
        if ((templateDetail.Type & ZenvoNor.ScenarioType.LinkedClone) == ZenvoNor.ScenarioType.LinkedClone)
        {
            // Eight columns, matching cases 0 to 7 of ImageListTableModel. The template's default
            // image id lets column 0 mark the default image.
            imageListTableModel = new ImageListTableModel(8, parentid, templateDetail.Identifier.ToString("N"), templateDetail.ScenarioImage.Identifier, currentPerspective.Name);
        }
        else
        {
            // Six columns, matching cases 0 to 5: the same layout without the snapshot name and
            // reference count columns.
            imageListTableModel = new ImageListTableModelForDiskClone(6, parentid, templateDetail.Identifier.ToString("N"), templateDetail.ScenarioImage.Identifier, currentPerspective.Name);
        }
        // ToArray runs twice, but both arrays keep the list order, so row id i belongs to image i.
        imageListTableModel.SetObjects(templateImages.ToArray(), getRowId(templateImages.ToArray()));
        SSCTableView imageListTableView = SSCUtility.CreateSSCTableView(imageListTableModel, maxRow);
        // Stores the view under "imagelisttable" for the detail page.
        SSCUtility.SaveDetailTableView(imageListTableView, "imagelisttable");

        return imageListTableView;
    }

    /// <summary>
    /// Gives each row the image's Guid in "N" format (32 hex digits, no hyphens), at the same index
    /// as its image.
    /// </summary>
    private string[] getRowId(Image[] imageList)
    {
        string[] imageIdList = new string[imageList.Length];
        for (int i = 0; i < imageList.Length; i++)
        {
            imageIdList[i] = imageList[i].TemplateImage.Identifier.ToString("N");
        }

        return imageIdList;
    }

    private static string EncodeScriptArgument(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
    }

    //软件属性信息列表
    private class ProfileInfoTableModel : SSCObjectTableModel
    {
        /// <summary>
        /// The template is supplied later through SetObject.
        /// </summary>
        public ProfileInfoTableModel()
        {
        }

        /// <summary>
        /// Builds the machine profile rows: source VM, OS name, four CPU rows, four memory rows,
        /// disk type and disk size.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            SoftwareDetail softwareDetail = obj as SoftwareDetail;
            // Not checked for null here; InitProfileInfoTable creates this model only when
            // MachineProfile is set.
            ZenvoNor.Model.MachineProfile machineProfile = softwareDetail.MachineProfile;

            // Label and value widths are 30% and 70%, set on the first row only.
            SSCTableRow tableRow0 = SSCTableRow.CreatTextRow(Messages.Text_SourceVM, machineProfile.ComputerSystemProfile == null ? "" : machineProfile.ComputerSystemProfile.Name, "30%", "70%");
            SSCTableRow tableRow1 = null;
            if (machineProfile.ComputerSystemProfile == null)
            {
                tableRow1 = SSCTableRow.CreatTextRow(Messages.Text_OSName, "");
            }
            else
            {
                tableRow1 = SSCTableRow.CreatTextRow(Messages.Text_OSName, machineProfile.ComputerSystemProfile.OperatingSystem);
            }

            SSCTableRow tableRow2 = null;
            SSCTableRow tableRow3 = null;
            SSCTableRow tableRow4 = null;
            SSCTableRow tableRow5 = null;

            // A missing CPU profile still yields all four CPU rows, with empty values, so the row
            // count stays the same.
            if (machineProfile.CpuProfile == null)
            {
                tableRow2 = SSCTableRow.CreatTextRow(Messages.Text_CPUCount, "");
                tableRow3 = SSCTableRow.CreatTextRow(Messages.Text_CPUShare, "");
                tableRow4 = SSCTableRow.CreatTextRow(Messages.Text_CPUReservation, "");
                tableRow5 = SSCTableRow.CreatTextRow(Messages.Text_CPULimit, "");
            }
            else
            {
                tableRow2 = SSCTableRow.CreatTextRow(Messages.Text_CPUCount, machineProfile.CpuProfile.VirtualQuantity.ToString());
                tableRow3 = SSCTableRow.CreatTextRow(Messages.Text_CPUShare, machineProfile.CpuProfile.Weight.ToString());

                // Reservation and limit share one format string from Messages, unlike count and
                // share, which use plain ToString.
                String tableRow4_max = String.Format(Messages.Text_ProcessorDescFormat_M, machineProfile.CpuProfile.Reservation);
                tableRow4 = SSCTableRow.CreatTextRow(Messages.Text_CPUReservation, tableRow4_max);

                String tableRow5_max = String.Format(Messages.Text_ProcessorDescFormat_M, machineProfile.CpuProfile.Limit);
                tableRow5 = SSCTableRow.CreatTextRow(Messages.Text_CPULimit, tableRow5_max);
            }

            SSCTableRow tableRow6 = null;
            SSCTableRow tableRow7 = null;
            SSCTableRow tableRow8 = null;
            SSCTableRow tableRow9 = null;

            // As with CPU, a missing memory profile yields four empty rows rather than none.
            if (machineProfile.MemoryProfile == null)
            {
                tableRow6 = SSCTableRow.CreatTextRow(Messages.Text_MemorySize, "");
                tableRow7 = SSCTableRow.CreatTextRow(Messages.Text_MemoryShare, "");
                tableRow8 = SSCTableRow.CreatTextRow(Messages.Text_MemoryReservation, "");
                tableRow9 = SSCTableRow.CreatTextRow(Messages.Text_MemoryLimit, "");
            }
            else
            {
                // Size, reservation and limit all use the MB-style memory format.
                string memoryTemp = String.Format(Messages.Text_MemorySizeFormat_M, machineProfile.MemoryProfile.VirtualQuantity);
                tableRow6 = SSCTableRow.CreatTextRow(Messages.Text_MemorySize, memoryTemp);

                tableRow7 = SSCTableRow.CreatTextRow(Messages.Text_MemoryShare, machineProfile.MemoryProfile.Weight.ToString());

                String tableRow8_max = String.Format(Messages.Text_MemorySizeFormat_M, machineProfile.MemoryProfile.Reservation);
                tableRow8 = SSCTableRow.CreatTextRow(Messages.Text_MemoryReservation, tableRow8_max);

                String tableRow9_max = String.Format(Messages.Text_MemorySizeFormat_M, machineProfile.MemoryProfile.Limit);
                tableRow9 = SSCTableRow.CreatTextRow(Messages.Text_MemoryLimit, tableRow9_max);
            }

            SSCTableRow tableRow10 = null;
            SSCTableRow tableRow11 = null;

            // Only a null array gives empty disk rows. An empty array falls through to
            // getSystemDisk and its default profile.
            if (machineProfile.StorageProfiles == null)
            {
                tableRow10 = SSCTableRow.CreatTextRow(Messages.Text_DiskType, "");
                tableRow11 = SSCTableRow.CreatTextRow(Messages.Text_DiskSize, "");
            }
            else
            {
                ZenvoNor.Model.StorageProfile storageProfile = getSystemDisk(machineProfile.StorageProfiles);
                string diskType = StorageUtility.GetDiskTypeMessagesByDiskType(storageProfile.DiskType);
                tableRow10 = SSCTableRow.CreatTextRow(Messages.Text_DiskType, diskType);

                string diskSize;
                // A negative size is shown as the "none" symbol. Zero or more is formatted, so
                // 20480 goes through Text_MemorySizeFormat_M.
                if (storageProfile.Size < 0)
                {
                    diskSize = Messages.Symbol_None;
                }
                else
                {
                    diskSize = String.Format(Messages.Text_MemorySizeFormat_M, storageProfile.Size);
                }
                tableRow11 = SSCTableRow.CreatTextRow(Messages.Text_DiskSize, diskSize);
            }

            // Always exactly twelve rows in this fixed order, whichever profiles are missing.
            return new SSCTableRow[] {tableRow0, tableRow1, tableRow2, tableRow3, tableRow4, tableRow5, tableRow6
                , tableRow7, tableRow8, tableRow9, tableRow10, tableRow11};
        }

        /// <summary>
        /// Returns the first profile of type SystemDisk. When there is none, it returns a new
        /// profile whose DiskType and Size are that type's defaults.
        /// </summary>
        private ZenvoNor.Model.StorageProfile getSystemDisk(ZenvoNor.Model.StorageProfile[] storageProfile)
        {
            foreach (ZenvoNor.Model.StorageProfile profile in storageProfile)
            {
                if(profile.Type == ZenvoNor.StorageType.SystemDisk)
                {
                    return profile; 
                }
            }

            return new ZenvoNor.Model.StorageProfile();
        }
    }

    //模板基本信息列表
    private class BasicInfoTableModel : SSCObjectTableModel
    {
        /// <summary>
        /// Used to read the detail page's local resource strings for labels.
        /// </summary>
        private SSCPage page;

        public BasicInfoTableModel(SSCPage page)
        {
            this.page = page;
        }

        /// <summary>
        /// Returns null for any object that is not a SoftwareDetail.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            if (obj is ZenvoNor.DataAccess.SoftwareDetail)
            {
                ZenvoNor.Model.Scenario scenario = obj as ZenvoNor.Model.Scenario;
                if (scenario != null)
                {
                    return CreateTemplateBasicInfoTable(obj);
                }
                else
                {

                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The rows follow a fixed order: name, register date, cost, type, manager, location, then
        /// the optional OS and organization rows, then management status and description.
        /// </summary>
        private SSCTableRow[] CreateTemplateBasicInfoTable(object obj)
        {
            SoftwareDetail scenario = obj as SoftwareDetail;
            ZenvoNor.Model.CustomProfile customProfile = scenario.CustomProfile;
            List<SSCTableRow> tableRows = new List<SSCTableRow>();
            SSCTableRow row0 = SSCTableRow.CreatTextRow(page.GetLocalResourceObject("Text_Template_Name") as string, scenario.Name, "30%", "70%");
            tableRows.Add(row0);



            // Row 1 is built from separate cells so the date can use a date-time cell instead of
            // text.
            List<SSCTableCell> cells1 = new List<SSCTableCell>();
            SSCTableCell cell1 = SSCTableCell.CreateTextCell(page.GetLocalResourceObject("Text_Register_Date") as string);
            cells1.Add(cell1);

            SSCTableCell cell2;
            // A missing default image, or a create time equal to DateTime.MinValue or to
            // SqlDateTime.MinValue (the smallest SQL datetime), is treated as unset and shown
            // blank.
            if (scenario.ScenarioImage == null ||
                scenario.ScenarioImage.CreateTime == DateTime.MinValue ||
                scenario.ScenarioImage.CreateTime == System.Data.SqlTypes.SqlDateTime.MinValue.Value)
            {
                cell2 = SSCTableCell.CreateTextCell("");
            }
            else
            {
                cell2 = SSCTableCell.CreateDateTimeCell(scenario.ScenarioImage.CreateTime);
            }
            cells1.Add(cell2);

            SSCTableRow row1 = SSCUtility.CreateSSCTableRow(cells1);
            tableRows.Add(row1);

            SSCTableRow row2 = SSCTableRow.CreatTextRow(page.GetLocalResourceObject("Text_Cost") as string, scenario.Cost.ToString());
            tableRows.Add(row2);

            // Type label from the same helper that fills "templateType" in the response.
            string type = ScenarioUtility.GetSoftwareType(scenario.Type);
            SSCTableRow row3 = SSCTableRow.CreatTextRow(Messages.Text_TemplateType, type);
            tableRows.Add(row3);

            SSCTableRow row4 = SSCTableRow.CreatTextRow(page.GetLocalResourceObject("Text_VMS_Name") as string, scenario.ManagerName);
            tableRows.Add(row4);

            SSCTableRow row5 = SSCTableRow.CreatTextRow(page.GetLocalResourceObject("Text_Location") as string, scenario.Location);
            tableRows.Add(row5);

            // OS and organization rows appear only when the HardwareProfileClone flag is not set.
            if ((scenario.Type & ZenvoNor.ScenarioType.HardwareProfileClone) != ZenvoNor.ScenarioType.HardwareProfileClone)
            {
                //添加操作系统相关信息
                string osType = "";
                ZenvoNor.OperatingSystemType bootDiskOsType = ZenvoNor.OperatingSystemType.None;
                // Without a custom OS setting, the OS type stays None and its label stays empty.
                if (customProfile != null && customProfile.OsCustomSetting != null)
                {
                    bootDiskOsType = customProfile.OsCustomSetting.OperatingSystemType;
                    osType = SSCUtility.GetStringOperatingSystemType(bootDiskOsType);
                }
                SSCTableRow osTypeRow = SSCTableRow.CreatTextRow(page.GetLocalResourceObject("Text_OS_Type") as string, osType);
                tableRows.Add(osTypeRow);

                // Empty when the profile or its OS setting is missing, or when no name matches the
                // stored code.
                string osName = GetOSName(customProfile);
                SSCTableRow osNameRow = SSCTableRow.CreatTextRow(Messages.Text_OSName, osName);
                tableRows.Add(osNameRow);

                //添加组织化相关信息
                if (customProfile != null && ScenarioUtility.isWindowsOperatingSystem(bootDiskOsType))
                {
                    ZenvoNor.Model.OrganizedDefinition organizedDefinition = customProfile.OrganizedDefinition;
                    SSCTableRow organizedOwnerRow = SSCTableRow.CreatTextRow(page.GetLocalResourceObject("Text_Owner") as string, organizedDefinition.Owner);
                    tableRows.Add(organizedOwnerRow);

                    SSCTableRow organizedNameRow = SSCTableRow.CreatTextRow(page.GetLocalResourceObject("Text_Organization") as string, organizedDefinition.Organization);
                    tableRows.Add(organizedNameRow);

                    // The time zone code is stored as a string; an unparsable or unknown code
                    // gives an empty value.
                    SSCTableRow timeZoneRow = SSCTableRow.CreatTextRow(page.GetLocalResourceObject("Text_TimeZone") as string, GetTimeZoneDisplayName(organizedDefinition.TimezoneCustomCode));
                    tableRows.Add(timeZoneRow);

                    SSCTableRow productIdRow = SSCTableRow.CreatTextRow(page.GetLocalResourceObject("Text_ProductId") as string, organizedDefinition.ProductId);
                    tableRows.Add(productIdRow);

                    // License mode is shown only for Windows Server.
                    if (bootDiskOsType.Equals(ZenvoNor.OperatingSystemType.WindowsServer))
                    {
                        string licenseMode = SSCUtility.ConvertEnumTypeToString(organizedDefinition.LicenseMode);
                        SSCTableRow licenseModeRow = SSCTableRow.CreatTextRow(page.GetLocalResourceObject("Text_License_Model") as string, licenseMode);
                        tableRows.Add(licenseModeRow);

                        // The connection limit is shown only in per-server license mode.
                        if (organizedDefinition.LicenseMode.Equals(ZenvoNor.LicenseMode.PerServer))
                        {
                            SSCTableRow maxConnection = SSCTableRow.CreatTextRow(page.GetLocalResourceObject("Text_Max_Connection") as string, organizedDefinition.MaxConnection.ToString());
                            tableRows.Add(maxConnection);
                        }
                    }
                }
            }

            SSCTableCell manageStatusNameCell = SSCTableCell.CreateTextCell(Messages.Text_ManagementStatus);
            cells1.Add(manageStatusNameCell);

            // These two cells are appended to cells1, which the register date row emptied, so this
            // row holds only them.
            SSCTableCell manageStatusCell = SSCUtility.CreateResourceManageStatusCell(scenario.ManagedSubStatus, scenario.ManagedStatus);
            cells1.Add(manageStatusCell);

            SSCTableRow tempRow1 = SSCUtility.CreateSSCTableRow(cells1);
            tableRows.Add(tempRow1);

            // Description is always the last row.
            SSCTableRow row15 = SSCTableRow.CreatTextRow(Messages.Text_Description, scenario.Description);
            tableRows.Add(row15);
            return tableRows.ToArray();
        }

        /// <summary>
        /// Returns the empty string unless both the custom profile and its OS setting exist.
        /// </summary>
        private string GetOSName(ZenvoNor.Model.CustomProfile profile)
        {
            string osName = string.Empty;
            if (profile != null && profile.OsCustomSetting != null)
            {
                osName = GetOSNameByOSType(profile.OsCustomSetting.OperatingSystemType, profile.OsCustomSetting.OperatingSystemNameCode);
            }

            return osName;
        }

        /// <summary>
        /// Looks up the name list for the OS type and returns the first entry whose code matches;
        /// with no list or no match the result is the empty string.
        /// </summary>
        private string GetOSNameByOSType(ZenvoNor.OperatingSystemType osType, int OSNameCode)
        {
            string osName = string.Empty;

            // The manager is fetched on every call, so each lookup asks it for the list again.
            IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager; ;
            ZenvoNor.OsNameInformation[] osInfo = manager.EnumerateOsNameInformation(osType);
            if (osInfo != null)
            {
                foreach (ZenvoNor.OsNameInformation os in osInfo)
                {
                    if (os.OsNameCode.Equals(OSNameCode))
                    {
                        osName = os.OsName;
                        break;
                    }
                }
            }

            return osName;
        }


        /// <summary>
        /// Turns a stored time zone code into its display text. For example, "abc", null or a
        /// number too large for int makes int.Parse throw, and the catch returns the empty string.
        /// </summary>
        private string GetTimeZoneDisplayName(string stringTimezoneCode)
        {
            int intTimezoneCode;
            try
            {
                intTimezoneCode = int.Parse(stringTimezoneCode);
            }
            catch
            {
                return string.Empty;
            }

            // Linear search over all known zones; the first zone with the same code supplies the
            // text.
            ZenvoNor.TimeZoneInformation[] zoneInfo = ModelUtility.EnumTimeZones();
            foreach (ZenvoNor.TimeZoneInformation zone in zoneInfo)
            {
                if (zone.TimeZoneCode.Equals(intTimezoneCode))
                {
                    return zone.Display;
                }
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// 构造列表
    /// </summary>
    /// <returns></returns>
    private class ImageListTableModel : SSCTableModel
    {
        /// <summary>
        /// Baked into each image name link so the image page opens under this node.
        /// </summary>
        private String parentid;
        private String templateId;
        /// <summary>
        /// The template's default image, marked in column 0.
        /// </summary>
        private Guid scenarioImageId;
        private string viewName;
        /// <summary>
        /// Set only by the two-argument constructor; it makes column 1 plain text instead of a
        /// link.
        /// </summary>
        private bool isImageNameNoLink;

        public ImageListTableModel(int columnCount, String parentid, String templateId, Guid scenarioImageId, string viewName)
            : base(columnCount)
        {
            this.parentid = parentid;
            this.templateId = templateId;
            this.scenarioImageId = scenarioImageId;
            this.viewName = viewName;
        }

        /// <summary>
        /// For a list without links: parent, template id and view name stay null.
        /// </summary>
        public ImageListTableModel(int columnCount, Guid scenarioImageId)
            : base(columnCount)
        {
            this.scenarioImageId = scenarioImageId;
            this.isImageNameNoLink = true;
        }

        /// <summary>
        /// One case per column from 0 to 7. A column outside that range returns null.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;
            Image templateImage = (obj as Image);
            switch (column)
            {
                //图示列
                case 0:
                    // Non-default images get an empty text cell, so the marker column stays blank
                    // for them.
                    cell = SSCTableCell.CreateTextCell("");

                    if (templateImage.TemplateImage.Identifier.Equals(scenarioImageId))
                    {
                        cell = SSCTableCell.CreateImageCell(Images.Img_Snapshot_Current, Messages.Text_DefaultImage);
                    }

                    // Sorting on this column orders rows by the cell's text.
                    cell.SetSortValue(cell.text);
                    break;
                //镜像名列
                case 1:
                    if (isImageNameNoLink)
                    {
                        cell = SSCTableCell.CreateTextCell(templateImage.TemplateImage.Name);
                        cell.title = templateImage.TemplateImage.Name;
                    }
                    else
                    {
                        // In every view the image's page (the Resource tree holds no node of an image to select).
                        string actionUrl;
                        string encodedParentId = EncodeScriptArgument(parentid);
                        // The link passes the same action, template id, parent id and image id
                        // both to the page and to its action handler. The ids come from
                        // Guid.ToString("N"), so they contain only hex digits.
                        actionUrl = "javascript:openSettingView('Virtual/ImageDetail.aspx','Virtual/Action/ImageDetailAction.aspx',{parameters:{'action' : 'show','templateId':'" + templateId + "','parentid':'" + encodedParentId + "','id': '" + templateImage.TemplateImage.Identifier.ToString("N") + "'},actionParameters:{'action' : 'show','templateId':'" + templateId + "','parentid':'" + encodedParentId + "','id': '" + templateImage.TemplateImage.Identifier.ToString("N") + "'}})";
                        cell = SSCTableCell.CreateLinkCell(templateImage.TemplateImage.Name, actionUrl);
                        cell.title = templateImage.TemplateImage.Name;
                    }

                    cell.SetSortValue(cell.text);
                    break;
                //版本列
                case 2:
                    {
                        int generation_number = templateImage.TemplateImage.GenerationNumber;
                        // Generation 0 is shown as the "none" symbol but still sorts as 0;
                        // generation 3 shows "3" and sorts as 3.
                        string generation = (generation_number == 0 ? Messages.Symbol_None : generation_number.ToString());
                        cell = SSCTableCell.CreateNumberCell(generation);
                        cell.SetSortValue(generation_number);
                        break;
                    }
                //快照名列
                case 3:
                    cell = SSCTableCell.CreateTextCell(templateImage.TemplateImage.SnapshotName);
                    cell.title = templateImage.TemplateImage.SnapshotName;
                    cell.SetSortValue(templateImage.TemplateImage.SnapshotName);
                    break;
                //生成时间列
                case 4:
                    // Unset times are left blank and sort as -1.
                    if(templateImage.TemplateImage.CreateTime == DateTime.MinValue ||
                        templateImage.TemplateImage.CreateTime == System.Data.SqlTypes.SqlDateTime.MinValue.Value) 
                    {
                        cell = SSCTableCell.CreateTextCell("");
                        cell.SetSortValue(-1);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateDateTimeCell(templateImage.TemplateImage.CreateTime);
                        cell.SetSortValue(templateImage.TemplateImage.CreateTime);
                    }
                    break;
                //镜像位置列
                case 5:
                    cell = SSCTableCell.CreateTextCell(templateImage.TemplateImage.Location);
                    cell.SetSortValue(templateImage.TemplateImage.Location);
                    cell.title = templateImage.TemplateImage.Location;
                    break;
                //镜像引用列
                case 6:
                    // Number of machines that refer to this image, from the dictionary value.
                    cell = SSCTableCell.CreateNumberCell(templateImage.ReferVMNum.ToString());
                    cell.SetSortValue(templateImage.ReferVMNum);
                    break;
                //属性照片列
                case 7:
                    // Built by hand as an image cell whose click opens the property editor for
                    // this image id. No sort value is set.
                    cell = new SSCTableCell();
                    cell.type = "image";
                    cell.onclick = "javascript:editImage('" + templateImage.TemplateImage.Identifier.ToString("N") + "')";
                    cell.src = Images.Img_Property;
                    cell.alt = Messages.Text_Property;
                    break;
            }

            return cell;
        }
    }

    /// <summary>
    /// 构造列表
    /// </summary>
    /// <returns></returns>
    private class ImageListTableModelForDiskClone : SSCTableModel
    {
        /// <summary>
        /// Same role as in ImageListTableModel: the node the image links open under.
        /// </summary>
        private String parentid;
        private String templateId;
        /// <summary>
        /// The template's default image, marked in column 0.
        /// </summary>
        private Guid scenarioImageId;
        private string viewName;
        private bool isImageNameNoLink;

        public ImageListTableModelForDiskClone(int columnCount, String parentid, String templateId, Guid scenarioImageId, string viewName)
            : base(columnCount)
        {
            this.parentid = parentid;
            this.templateId = templateId;
            this.scenarioImageId = scenarioImageId;
            this.viewName = viewName;
        }

        /// <summary>
        /// For a list without links: parent, template id and view name stay null, and names are
        /// plain text.
        /// </summary>
        public ImageListTableModelForDiskClone(int columnCount, Guid scenarioImageId)
            : base(columnCount)
        {
            this.scenarioImageId = scenarioImageId;
            this.isImageNameNoLink = true;
        }

        /// <summary>
        /// Same cells as ImageListTableModel minus the snapshot name and reference count, so create
        /// time, location and properties move to columns 3, 4 and 5. A column outside 0 to 5
        /// returns null.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;
            Image templateImage = (obj as Image);
            switch (column)
            {
                //图示列
                case 0:
                    cell = SSCTableCell.CreateTextCell("");

                    // Only the template's default image gets the marker icon.
                    if (templateImage.TemplateImage.Identifier.Equals(scenarioImageId))
                    {
                        cell = SSCTableCell.CreateImageCell(Images.Img_Snapshot_Current, Messages.Text_DefaultImage);
                    }

                    cell.SetSortValue(cell.text);
                    break;
                //镜像名列
                case 1:
                    if (isImageNameNoLink)
                    {
                        cell = SSCTableCell.CreateTextCell(templateImage.TemplateImage.Name);
                        cell.title = templateImage.TemplateImage.Name;
                    }
                    else
                    {
                        // In every view the image's page (the Resource tree holds no node of an image to select).
                        string actionUrl;
                        string encodedParentId = EncodeScriptArgument(parentid);
                        // Same link as in the linked-clone layout; the parent id is escaped by
                        // EncodeScriptArgument before it goes into the string.
                        actionUrl = "javascript:openSettingView('Virtual/ImageDetail.aspx','Virtual/Action/ImageDetailAction.aspx',{parameters:{'action' : 'show','templateId':'" + templateId + "','parentid':'" + encodedParentId + "','id': '" + templateImage.TemplateImage.Identifier.ToString("N") + "'},actionParameters:{'action' : 'show','templateId':'" + templateId + "','parentid':'" + encodedParentId + "','id': '" + templateImage.TemplateImage.Identifier.ToString("N") + "'}})";
                        cell = SSCTableCell.CreateLinkCell(templateImage.TemplateImage.Name, actionUrl);
                        cell.title = templateImage.TemplateImage.Name;
                    }

                    cell.SetSortValue(cell.text);
                    break;
                //版本列
                case 2:
                    {
                        int generation_number = templateImage.TemplateImage.GenerationNumber;
                        // Generation 0 is shown as the "none" symbol but still sorts numerically
                        // as 0.
                        string generation = (generation_number == 0 ? Messages.Symbol_None : generation_number.ToString());
                        cell = SSCTableCell.CreateNumberCell(generation);
                        cell.SetSortValue(generation_number);
                        break;
                    }
                //生成时间列
                case 3:
                    // An unset time is shown blank and sorts as -1, ahead of real times.
                    if (templateImage.TemplateImage.CreateTime == DateTime.MinValue ||
                        templateImage.TemplateImage.CreateTime == System.Data.SqlTypes.SqlDateTime.MinValue.Value)
                    {
                        cell = SSCTableCell.CreateTextCell("");
                        cell.SetSortValue(-1);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateDateTimeCell(templateImage.TemplateImage.CreateTime);
                        cell.SetSortValue(templateImage.TemplateImage.CreateTime);
                    }
                    break;
                //镜像位置列
                case 4:
                    cell = SSCTableCell.CreateTextCell(templateImage.TemplateImage.Location);
                    cell.SetSortValue(templateImage.TemplateImage.Location);
                    cell.title = templateImage.TemplateImage.Location;
                    break;
                //属性照片列
                case 5:
                    // Property icon that calls editImage with the image id; it sets no sort value.
                    cell = new SSCTableCell();
                    cell.type = "image";
                    cell.onclick = "javascript:editImage('" + templateImage.TemplateImage.Identifier.ToString("N") + "')";
                    cell.src = Images.Img_Property;
                    cell.alt = Messages.Text_Property;
                    break;
            }

            return cell;
        }
    }
}
