/*
 * Turns storage data fetched from manager interfaces into view objects for web pages, and writes
 * edited host or group disk settings back from request fields. The data covers disk arrays, disk
 * volumes, storage pools, datastores, host disk settings and event histories, and the view objects
 * are trees, tables, label-and-value rows and combo boxes. Public static methods get a manager
 * through SSCUtility.GetManagerByType, fetch the data, and hand it to one of the private nested
 * table models, whose ConvertToCell or ConvertToRows maps each object and column number to a cell.
 * Several methods read HttpContext.Current directly, so they need a live request. Shared helpers
 * such as GetOptimizedSizeAndUnits, CreateProgressCell and the icon and label lookups are reused
 * by several models. The only state that changes after construction is the row counter in the
 * datastore table model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using log4net;
using ZenvoNor.UniversalConnector;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using WebConsole.Business;
using ZenvoNor.Model;
using ZenvoNor;
using ZenvoNor.DataAccess;
using Resources;
using WebConsole.Web.Common;
using WebConsole.Web.Ini;
using WebConsole.Web.SortComparison;
using System.Security.Authentication;
using WebConsole.Perspective.Common;
using WebConsole.Perspective.Resource;
using WebConsole.Web.Cag;
using WebConsole.Perspective.Host;
namespace WebConsole.Web.Util
{
    /// <summary>
    /// Has no static fields, and every method is static. The nested table models are private, so
    /// callers reach them only through the Init methods of this class.
    /// </summary>
    public class StorageUtility
    {
        #region "1.Storage"
        #region "1.1.Storage Tree"

        /// <summary>
        /// Get Storage tree
        /// </summary>
        /// <returns></returns>
        public static SSCTree GetStorageTree()
        {
            // Builds the tree in three steps. The node maker creates a resource-view root, and the
            // root's id and text are replaced with the storage node id and the localized label.
            // The provider then fills children beneath that root, starting from the top
            // storage-group node type. The provider is given the same maker instance, so child
            // nodes are produced the same way as the root.
            SSCTreeNodeMaker treeMaker = new SSCTreeNodeMaker();
            SSCTreeNode rootNode = treeMaker.CreateTreeNode(ZenvoNor.DataAccess.ViewType.ResourceView, "Storage");
            rootNode.id = TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Storage);
            rootNode.text = Resources.Messages.TreeNode_Resource_Storage;
            ResourceTreeNodeProvider provider = new ResourceTreeNodeProvider();
            provider.NodeMaker = treeMaker;
            // Children are attached to the passed rootNode rather than returned, which is why the
            // tree below is built around the same rootNode instance.
            provider.CreateTreeByTreeNode(ZenvoNor.DataAccess.ViewType.ResourceView, ZenvoNor.NodeType.StorageGroupTop, rootNode);
            SSCTree tree = new SSCTree();
            tree.rootnode = rootNode;

            return tree;
        }

        /// <summary>
        /// Create Storage tree
        /// </summary>
        /// <returns></returns>
        public static SSCTree CreateStorageTree()
        {
            // Only delegates to GetStorageTree. Each call builds a fresh tree, so both entry
            // points return equal structures and share no cached instance.
            SSCTree tree = GetStorageTree();
            return tree;
        }

        #endregion

        #region "1-2 Disk Volume"

        /// <summary>
        /// Share DiskVolume
        /// </summary>
        public static void ShareDiskVolume(Guid[] targetIdentifier)
        {
            // Sharing and unsharing use the same manager call and differ only in the flag value.
            // The identifiers are passed through unchanged, so an empty array reaches the manager
            // as it is. The cast uses as, so the manager returned for this type name must
            // implement IStorageManager.
            IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
            manager.ChangeDiskVolumeSharedFlag(true, targetIdentifier);
        }

        /// <summary>
        /// Unshare DiskVolume
        /// </summary>
        public static void UnShareDiskVolume(Guid[] targetIdentifier)
        {
            // Mirror of ShareDiskVolume, with the flag set to false.
            IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
            manager.ChangeDiskVolumeSharedFlag(false, targetIdentifier);
        }

        /// <summary>
        /// Initialize DiskVolume List Table
        /// </summary>
        /// <param name="diskVolume"></param>
        /// <param name="maxRow"></param>
        /// <param name="columnCount"></param>
        /// <returns></returns>
        public static SSCTableView InitDiskVolumeListTable(List<DiskVolume> diskVolume, int maxRow, int columnCount)
        {
            // Builds a list table of plain disk volumes. The model has no parent id, so column 0
            // renders as an icon-and-name container rather than a link. The model receives the
            // volumes together with a parallel array of row ids, and SSCUtility wraps it into a
            // view limited to maxRow rows. The SSCTableView created first is replaced by the
            // returned one.
            SSCTableView tableView = new SSCTableView();

            DiskVolumeListTableModel tableModel = new DiskVolumeListTableModel(columnCount);
            // ToArray and GetRowId walk the same list in order, so element i of the objects lines
            // up with row id i. The list must not change between the two calls.
            tableModel.SetObjects(diskVolume.ToArray(), GetRowId(diskVolume));
            tableView = SSCUtility.CreateSSCTableView(tableModel, maxRow);

            return tableView;
        }

        /// <summary>
        /// Initialize DiskVolume List Table
        /// </summary>
        /// <param name="diskVolume"></param>
        /// <param name="maxRow"></param>
        /// <param name="columnCount"></param>
        /// <returns></returns>
        public static SSCTableView InitDiskVolumeListTable(List<DiskVolumeDetail> diskVolume, int maxRow, int columnCount, string parentId)
        {
            SSCTableView tableView = new SSCTableView();

            // With a non-empty parentId, column 0 becomes a link that opens the volume detail
            // page, with parentId sent as both the disk array id and the parent id. An empty
            // parentId falls back to the plain icon-and-name cell.
            DiskVolumeDetailListTableModel tableModel = new DiskVolumeDetailListTableModel(columnCount, parentId);
            tableModel.SetObjects(diskVolume.ToArray(), GetDiskVolumeDetailRowId(diskVolume));
            tableView = SSCUtility.CreateSSCTableView(tableModel, maxRow);

            return tableView;
        }

        /// <summary>
        /// create diskvolume setting table
        /// </summary>
        /// <returns></returns>
        public static SSCTableView InitDiskVolumeSettingTable(List<DiskVolume> diskVolume, int maxRow, int columnCount, bool isEdit)
        {
            SSCTableView tableView = new SSCTableView();
            DiskVolumeListTableModel tableModel = new DiskVolumeListTableModel(columnCount);

            // Both flag arrays come from the same helper with the same input, so both SetObjects
            // flag parameters receive identical values: every row true when isEdit is set, and
            // every row false otherwise. No per-row choice is made here.
            tableModel.SetObjects(diskVolume.ToArray(), GetRowId(diskVolume), isSelectedArray(diskVolume, isEdit), isSelectedArray(diskVolume, isEdit));

            tableView = SSCUtility.CreateSSCTableView(tableModel, maxRow);

            return tableView;
        }

        /// <summary>
        /// get disk array
        /// </summary>
        /// <returns></returns>
        public static DiskArray GetDiskArray(Guid diskArrayGuid)
        {
            Guid nullGuid = Guid.Empty;
            // An empty Guid returns a blank DiskArray built with its default constructor, so
            // callers get a non-null object without calling the manager. Any other id is looked up
            // through the storage manager.
            if (nullGuid.Equals(diskArrayGuid))
            {
                return new DiskArray();
            }

            IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;

            return manager.QueryDiskArray(diskArrayGuid);
        }

        /// <summary>
        /// Row ids use the N format, 32 hex digits with no hyphens. Column 0 of the volume models
        /// writes the same format into the cell id, so a row and its name cell carry the same id.
        /// An empty list yields an empty array.
        /// </summary>
        private static string[] GetRowId(List<DiskVolume> diskVolumeList)
        {
            string[] rowIds = new string[diskVolumeList.Count];
            for (int i = 0; i < diskVolumeList.Count; i++)
            {
                rowIds[i] = diskVolumeList[i].Identifier.ToString("N");
            }
            return rowIds;
        }

        /// <summary>
        /// Same N-format id scheme as GetRowId, applied to detailed volumes so that their rows
        /// match the cell ids set in column 0 of the detail model.
        /// </summary>
        private static string[] GetDiskVolumeDetailRowId(List<DiskVolumeDetail> diskVolumeList)
        {
            string[] rowIds = new string[diskVolumeList.Count];
            for (int i = 0; i < diskVolumeList.Count; i++)
            {
                rowIds[i] = diskVolumeList[i].Identifier.ToString("N");
            }
            return rowIds;
        }

        /// <summary>
        /// Returns one flag per volume, each equal to isEdit. For three volumes and isEdit true,
        /// the result is {true, true, true}. Only the list's count is used, never its contents.
        /// </summary>
        private static bool[] isSelectedArray(List<DiskVolume> diskVolumeList,bool isEdit)
        {
            bool[] isSeletecdArray = new bool[diskVolumeList.Count];
            for (int i = 0; i < diskVolumeList.Count; i++)
            {
                if(isEdit)
                {
                    isSeletecdArray[i] = true;
                }else
                {
                    isSeletecdArray[i] = false;
                }
            }
            return isSeletecdArray;
        }

        /// <summary>
        /// DiskVolume List Table Model
        /// </summary>
        private class DiskVolumeListTableModel : SSCTableModel
        {
            /// <summary>
            /// Disk array id used to build the detail link in column 0. An empty string switches
            /// column 0 to a non-link container cell.
            /// </summary>
            private string parentId;

            public DiskVolumeListTableModel(int columnCount)
                : base(columnCount)
            {
                // The no-parent marker is an empty string, not null, because ConvertToCell
                // compares parentId with "".
                this.parentId = "";
            }

            public DiskVolumeListTableModel(int columnCount,string parentId)
                : base(columnCount)
            {
                this.parentId = parentId;
            }

            /// <summary>
            /// Maps one DiskVolume and a column index from 0 to 3 to a cell: name with icon, volume
            /// number, shared state and host-usage state. Any other column index falls through the
            /// switch and returns the blank cell created first. obj is cast with as, so callers
            /// must pass DiskVolume objects.
            /// </summary>
            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                SSCTableCell cell = new SSCTableCell();

                DiskVolume diskVolume = obj as DiskVolume;
                switch (column)
                {
                    case 0:
                        // The icon and tooltip are computed once and used by both branches. The
                        // container branch puts them in a separate image cell with the text on its
                        // right, and the link branch passes them to CreateImageLinkCell.
                        string icon = GetDiskVolumeIcon(diskVolume);
                        string tooltip = SSCUtility.GetResourceTooltip(diskVolume);
                        if (this.parentId == "")
                        {
                            cell.type = "container";

                            SSCTableCell imgCell = new SSCTableCell();
                            imgCell.src = icon;
                            imgCell.alt = tooltip;
                            imgCell.isTextOnRight = "true";
                            imgCell.type = "image";

                            SSCTableCell textCell = new SSCTableCell();
                            textCell.type = "text";
                            textCell.text = diskVolume.Name;
                            cell.SetSortValue(diskVolume.Name);

                            cell.cells = new SSCTableCell[] { imgCell, textCell };
                        }
                        else
                        {
                            // The link calls the page script openSettingView with the detail page,
                            // its action page and two identical parameter blocks. For a volume id
                            // abc and parentId def, both blocks carry action show, id abc,
                            // diskarrayid def and parentId def. The volume id is written in N
                            // format.
                            string hrefpath = "javascript:openSettingView('Resource/Storage/DiskVolumeDetail.aspx'," +
                            "'Resource/Storage/Action/DiskVolumeDetailAction.aspx'," +
                                 "{parameters:{action : 'show',id :'" + diskVolume.Identifier.ToString("N") + "',diskarrayid:'" + this.parentId + "',parentId:'" + this.parentId + "'}," +
                                    "actionParameters:{action : 'show',id :'" + diskVolume.Identifier.ToString("N") + "',diskarrayid:'" + this.parentId + "',parentId:'" + this.parentId + "'}})";
                            cell = SSCTableCell.CreateImageLinkCell(diskVolume.Name, hrefpath, icon, tooltip);
                            cell.SetSortValue(diskVolume.Name);
                        }

                        // Set after both branches, so the container cell and the link cell alike
                        // carry the volume's N-format id, matching the row id produced by
                        // GetRowId.
                        cell.id = diskVolume.Identifier.ToString("N");
                        break;
                    case 1:
                        cell.type = "number";
                        cell.text = diskVolume.Number.ToString();
                        // The sort value is the number itself, boxed as object, while the display
                        // text is its string form.
                        cell.SetSortValue((object)diskVolume.Number);
                        break;
                    case 2:
                        cell.type = "text";
                        if (diskVolume.SharedFlag)
                        {
                            cell.text = Resources.Messages.Text_Shared;
                        }
                        else
                        {
                            cell.text = Resources.Messages.Text_UnShared;
                        }
                        // The sort key is the Boolean's string form, True or False, not the
                        // localized label, so the key does not depend on the display language.
                        cell.SetSortValue(diskVolume.SharedFlag.ToString());
                        break;
                    case 3:
                        // The flag is read from the extended parameter map. A value of exactly "1"
                        // shows the in-use label, and any other value, including "0", shows the
                        // unused label. A missing map or key gives an empty cell with an empty
                        // sort key. The raw flag value, not the label, is the sort key.
                        if (diskVolume.ExtendedParameters != null && diskVolume.ExtendedParameters.ContainsKey("HostUsedFlag"))
                        {
                            if (diskVolume.ExtendedParameters["HostUsedFlag"].Equals("1"))
                            {
                                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_InUse);
                            }
                            else
                            {
                                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Unused);
                            }
                            cell.SetSortValue(diskVolume.ExtendedParameters["HostUsedFlag"]);
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                            cell.SetSortValue("");
                        }
                        break;
                }
                return cell;
            }
        }

        /// <summary>
        /// DiskVolume Detail List Table Model
        /// </summary>
        private class DiskVolumeDetailListTableModel : SSCTableModel
        {
            /// <summary>
            /// Same role as in DiskVolumeListTableModel: an empty string selects the non-link name
            /// cell in column 0.
            /// </summary>
            private string parentId;

            public DiskVolumeDetailListTableModel(int columnCount)
                : base(columnCount)
            {
                this.parentId = "";
            }

            public DiskVolumeDetailListTableModel(int columnCount, string parentId)
                : base(columnCount)
            {
                this.parentId = parentId;
            }

            /// <summary>
            /// Maps one DiskVolumeDetail and a column index from 0 to 8 to a cell. Columns 0, 3, 4
            /// and 5 repeat the name, number, shared and host-usage logic of
            /// DiskVolumeListTableModel. Columns 1, 2, 6, 7 and 8 add the unique id, pool name,
            /// size, tag and an edit icon. Column indexes outside that range return the blank cell
            /// created first.
            /// </summary>
            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                SSCTableCell cell = new SSCTableCell();

                DiskVolumeDetail diskVolume = obj as DiskVolumeDetail;
                switch (column)
                {
                    case 0:
                        string icon = GetDiskVolumeIcon(diskVolume);
                        string tooltip = SSCUtility.GetResourceTooltip(diskVolume);
                        if (this.parentId == "")
                        {
                            cell.type = "container";

                            SSCTableCell imgCell = new SSCTableCell();
                            imgCell.src = icon;
                            imgCell.alt = tooltip;
                            imgCell.isTextOnRight = "true";
                            imgCell.type = "image";

                            SSCTableCell textCell = new SSCTableCell();
                            textCell.type = "text";
                            textCell.text = diskVolume.Name;
                            cell.SetSortValue(diskVolume.Name);

                            cell.cells = new SSCTableCell[] { imgCell, textCell };
                        }
                        else
                        {
                            string hrefpath = "javascript:openSettingView('Resource/Storage/DiskVolumeDetail.aspx'," +
                                 "'Resource/Storage/Action/DiskVolumeDetailAction.aspx'," +
                                 "{parameters:{action : 'show',id :'" + diskVolume.Identifier.ToString("N") + "',diskarrayid:'" + this.parentId + "',parentId:'" + this.parentId + "'}," +
                                 "actionParameters:{action : 'show',id :'" + diskVolume.Identifier.ToString("N") + "',diskarrayid:'" + this.parentId + "',parentId:'" + this.parentId + "'}})";
                            cell = SSCTableCell.CreateImageLinkCell(diskVolume.Name, hrefpath, icon, tooltip);
                            cell.SetSortValue(diskVolume.Name);
                        }

                        cell.id = diskVolume.Identifier.ToString("N");
                        break;
                    case 1:
                        {
                            // The unique id is shown with the extended id in parentheses when that
                            // id is non-empty; UniqueId 600A and ExtendedUniqueId 01 give
                            // 600A(01). The same string serves as the text, the second
                            // CreateTextCell argument and the sort key.
                            string txt = diskVolume.UniqueId;
                            if (!string.IsNullOrEmpty(diskVolume.ExtendedUniqueId))
                            {
                                txt += "(" + diskVolume.ExtendedUniqueId + ")";
                            }
                            cell = SSCTableCell.CreateTextCell(txt, txt);
                            cell.SetSortValue(txt);
                        }
                        break;
                    case 2:
                        {
                            string txt = diskVolume.StoragePoolName;
                            cell = SSCTableCell.CreateTextCell(txt, txt);
                            cell.SetSortValue(txt);
                        }
                        break;
                    case 3:
                        cell.type = "number";
                        cell.text = diskVolume.Number.ToString();
                        cell.SetSortValue((object)diskVolume.Number);
                        break;
                    case 4:
                        cell.type = "text";
                        if (diskVolume.SharedFlag)
                        {
                            cell.text = Resources.Messages.Text_Shared;
                        }
                        else
                        {
                            cell.text = Resources.Messages.Text_UnShared;
                        }
                        cell.SetSortValue(diskVolume.SharedFlag.ToString());
                        break;
                    case 5:
                        if (diskVolume.ExtendedParameters != null && diskVolume.ExtendedParameters.ContainsKey("HostUsedFlag"))
                        {
                            if (diskVolume.ExtendedParameters["HostUsedFlag"].Equals("1"))
                            {
                                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_InUse);
                            }
                            else
                            {
                                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Unused);
                            }
                            cell.SetSortValue(diskVolume.ExtendedParameters["HostUsedFlag"]);
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                            cell.SetSortValue("");
                        }
                        break;
                    case 6:
                        cell.type = "number";
                        // GetOptimizedSizeAndUnits treats the size as megabytes, so 2048 is shown
                        // as 2 followed by the GB unit label. The raw size stays the sort key, so
                        // rows order by size rather than by the formatted text.
                        cell.text = StorageUtility.GetOptimizedSizeAndUnits(diskVolume.Size);
                        cell.SetSortValue((object)diskVolume.Size);
                        break;
                    case 7:
                        cell.text = diskVolume.Tag;
                        cell.title = diskVolume.Tag;
                        cell.SetSortValue(diskVolume.Tag);
                        break;
                    case 8:
                        cell.type = "image";
                        // The property icon calls the page script editDiskVolume with the volume's
                        // N-format id. This cell gets no sort value.
                        cell.onclick = "javascript:editDiskVolume('" + diskVolume.Identifier.ToString("N") + "')";
                        cell.src = Resources.Images.Img_Property;
                        cell.alt = Resources.Messages.Text_Property;
                        break;
                }
                return cell;
            }
        }
        #endregion

        #region "1-3 StoragePool"

        /// <summary>
        /// init storage pool info
        /// </summary>
        /// <param name="storagePool"></param>
        /// <returns></returns>
        public static SSCObjectTableView initStoragePoolInfo(StoragePool storagePool, bool iopsEnableFlag)
        {
            //create a model
            StoragePoolInfoModel tabelModel = new StoragePoolInfoModel(iopsEnableFlag);
            // Wraps a single storage pool in an object-table model. The IOPS flag decides whether
            // IOPS editing rows are appended when the model converts the pool into rows.
            tabelModel.SetObject(storagePool);
            return new SSCObjectTableView()
            {
                tableModel = tabelModel
            };
        }

        /// <summary>
        /// Converts one StoragePool into label-and-value rows. The IOPS flag is fixed at
        /// construction.
        /// </summary>
        private class StoragePoolInfoModel : SSCObjectTableModel
        {
            private bool iopsflag;

            public StoragePoolInfoModel(bool iopsFlag)
            {
                this.iopsflag = iopsFlag;
            }

            /// <summary>
            /// Rows come out in a fixed order: disk array, name, RAID type, disk type, limit size,
            /// allocated-usage bar, physical size, consumed-size bar, disk volume count, tag input
            /// and tag hint. When iopsflag is set, five IOPS rows follow. Any object that is not a
            /// StoragePool yields an empty row array.
            /// </summary>
            public override SSCTableRow[] ConvertToRows(Object obj)
            {
                if (obj is StoragePool)
                {
                    StoragePool model = obj as StoragePool;
                    List<SSCTableCell> cells = new List<SSCTableCell>();
                    List<SSCTableRow> rows = new List<SSCTableRow>();
                    SSCTableCell cell_item_title = SSCTableCell.CreateTextCell(Resources.Messages.Text_DiskArray);
                    // Only the first row sets explicit widths, 40 and 60 percent, for the label
                    // and value columns. The rows built later with CreatTextRow set no width here.
                    cell_item_title.width = "40%";
                    cells.Add(cell_item_title);
                    SSCTableCell cell_item_value = SSCTableCell.CreateTextCell(model.DiskArrayName);
                    cell_item_value.width = "60%";
                    cells.Add(cell_item_value);
                    SSCTableRow row_area = SSCUtility.CreateSSCTableRow(cells);
                    rows.Add(row_area);

                    SSCTableRow row_name = SSCTableRow.CreatTextRow(Resources.Messages.Text_StoragePoolName, model.Name);
                    rows.Add(row_name);

                    SSCTableRow row_raidtype = SSCTableRow.CreatTextRow(Resources.Messages.Text_StoragePoolRaid, model.RaidType);
                    rows.Add(row_raidtype);

                    SSCTableRow row_diskType = SSCTableRow.CreatTextRow(Resources.Messages.Text_Type, model.DiskStandardType);
                    rows.Add(row_diskType);

                    SSCTableRow row_limitSize = SSCTableRow.CreatTextRow(Resources.Messages.Text_LimitSize, StorageUtility.GetOptimizedSizeAndUnits(model.Size));
                    rows.Add(row_limitSize);

                    //progressbar cell is a container and it contains progressbar cell and text cell.
                    float rate = SSCUtility.GetRatePercent(model.Usage, model.Size);
                    // Allocated usage is rated against the pool's size. The rate is formatted
                    // twice with the Text_Format_F0 resource and sits beside the formatted usage
                    // text. This bar always uses the fixed color string passed here, while the
                    // consumed-size bar below takes its color from CreateProgressCell's
                    // thresholds.
                    string usages = StorageUtility.GetOptimizedSizeAndUnits(model.Usage);

                    SSCTableCell cell_left = SSCTableCell.CreateTextCell(Resources.Messages.Text_AllocatedSize);
                    // The cells list is reused from the first row, which emptied it, so the usage
                    // row holds these two cells only.
                    cells.Add(cell_left);
                    //to fix the "Infinity" format exception,need to use "F0" format
                    SSCTableCell cell_right = SSCTableCell.CreateProgressCell(string.Format(Resources.Messages.Text_Format_F0, rate), 50,
                                                                               usages, "#00BFFF", string.Format(Resources.Messages.Text_Format_F0, rate));
                    cells.Add(cell_right);
                    SSCTableRow row_usages = SSCUtility.CreateSSCTableRow(cells);
                    rows.Add(row_usages);

                    SSCTableRow row_physical = SSCTableRow.CreatTextRow(Resources.Messages.Text_PhysicsVolume, StorageUtility.GetOptimizedSizeAndUnits(model.PhysicalSize));
                    rows.Add(row_physical);

                    //progressbar cell is a container and it contains progressbar cell and text cell.
                    rate = SSCUtility.GetRatePercent(model.ConsumedSize, model.PhysicalSize);
                    // rate and usages are reused for the second bar. This time the consumed size
                    // is rated against the physical size, and the consumed size is formatted with
                    // GetOptimizedSizeAndUnits.
                    usages = StorageUtility.GetOptimizedSizeAndUnits(model.ConsumedSize);

                    SSCTableCell cell_left2 = SSCTableCell.CreateTextCell(Resources.Messages.Text_RealUsage);
                    // The same cells list is reused here. The consumed-size row holds these two
                    // cells only.
                    cells.Add(cell_left2);
                    // This bar goes through StorageUtility.CreateProgressCell with
                    // Vector.Positive, so a rate of 60 or more turns it yellow and a rate of 80 or
                    // more turns it red.
                    SSCTableCell cell_right2 = StorageUtility.CreateProgressCell(rate, usages, StorageUtility.Vector.Positive);
                    cells.Add(cell_right2);
                    SSCTableRow row_consumed = SSCUtility.CreateSSCTableRow(cells);
                    rows.Add(row_consumed);

                    SSCTableRow row_disk = SSCTableRow.CreatTextRow(Resources.Messages.Text_DiskVolumeNumber, model.DiskVolumeCount.ToString());
                    rows.Add(row_disk);

                    // The id becomes the textarea's id and the stem of its -label and -error cell
                    // ids. The disk volume view adds the same pair of tag rows with its own id.
                    rows.Add(StorageUtility.GetTagRow("editstoragepool_tag_input_id", model.Tag));
                    rows.Add(StorageUtility.GetTagHintDiscription());

                    // IOPS rows are added only when the caller enables IOPS. Their ids here start
                    // with editstoragepool_, while the disk volume view uses ids starting with
                    // editdiskvolume_.
                    if (iopsflag)
                    {
                        // The guide value is converted to text first, and GetIOPSGuidRow then
                        // leaves the input empty when that text is "0".
                        rows.Add(StorageUtility.GetIOPSGuidRow("editstoragepool_iopsguid_input_id", model.IOPSGuide.ToString()));
                        rows.Add(StorageUtility.GetIOPSControlRow("editstoragepool_iopscontrol_input_id", model.LimitEnable, model.ReservationEnable));
                        rows.Add(StorageUtility.GetIOPSTotalRow("editstoragepool_iopstotal_input_id", model.TotalLimit, model.TotalReservation));
                        rows.Add(StorageUtility.GetIOPSReservationThresholdRow("editstoragepool_iopsthreshold_input_id", model.ReservationControlThreshold.ToString()));

                        // The popup type storagepool selects the initial-value label. Both
                        // defaults are passed as text so that GetIOPSVolumeInitialValueRow can
                        // blank any default that is "0".
                        rows.Add(StorageUtility.GetIOPSVolumeInitialValueRow("editstoragepool_limitinitial_input_id",
                                            "editstoragepool_reservationinitial_input_id",
                                            "editstoragepool_initial_input_id",
                                            model.LimitDefault.ToString(),
                                            model.ReservationDefault.ToString(), "storagepool"));

                    }
                    return rows.ToArray();
                }
                return new SSCTableRow[0];
            }
        }
        #endregion

        #region "1-4 DiskVolume Detail"

        /// <summary>
        /// init DiskVolume  info
        /// </summary>
        /// <param name="diskVolumeDetail"></param>
        /// <returns></returns>
        public static SSCObjectTableView initDiskVolumeInfo(DiskVolumeDetail diskVolumeDetail, bool iopsEnableFlag)
        {
            //create a model
            DiskVolumeInfoModel tabelModel = new DiskVolumeInfoModel(iopsEnableFlag);
            // Wraps one DiskVolumeDetail in an object-table model. As in the pool view, the flag
            // decides whether IOPS rows are added.
            tabelModel.SetObject(diskVolumeDetail);
            return new SSCObjectTableView()
            {
                tableModel = tabelModel
            };
        }


        private class DiskVolumeInfoModel : SSCObjectTableModel
        {
            private bool iopsflag;

            public DiskVolumeInfoModel(bool iopsFlag)
            {
                this.iopsflag = iopsFlag;
            }

            /// <summary>
            /// Rows come out as disk array (35/65 percent widths), pool name, volume number,
            /// serial, name, shared state, usage state, size, tag and tag hint. When iopsflag is
            /// set, an IOPS value row and the record checkbox follow. Anything that is not a
            /// DiskVolumeDetail yields an empty array.
            /// </summary>
            public override SSCTableRow[] ConvertToRows(Object obj)
            {
                if (obj is DiskVolumeDetail)
                {
                    DiskVolumeDetail model = obj as DiskVolumeDetail;
                    List<SSCTableCell> cells = new List<SSCTableCell>();
                    List<SSCTableRow> rows = new List<SSCTableRow>();
                    //first row(disk array)
                    SSCTableCell cell_item_title = SSCTableCell.CreateTextCell(Resources.Messages.Text_DiskArray);
                    cell_item_title.width = "35%";
                    cells.Add(cell_item_title);
                    SSCTableCell cell_item_value = SSCTableCell.CreateTextCell(model.DiskArrayName);
                    cell_item_value.width = "65%";
                    cells.Add(cell_item_value);
                    SSCTableRow row_diskArray = SSCUtility.CreateSSCTableRow(cells);
                    rows.Add(row_diskArray);
                    //storage pool
                    SSCTableRow row_storagePool = SSCTableRow.CreatTextRow(Resources.Messages.Text_StoragePoolName, model.StoragePoolName);
                    rows.Add(row_storagePool);
                    //vhdCount
                    SSCTableRow row_vhdCount = SSCTableRow.CreatTextRow(Resources.Messages.Text_DiskVolumeNumber2, model.Number.ToString());
                    rows.Add(row_vhdCount);
                    //serial
                    SSCTableRow row_serial = SSCTableRow.CreatTextRow(Resources.Messages.Text_SerialNumber, model.UniqueId);
                    rows.Add(row_serial);

                    // Each conversion asks the storage manager for the volume's disk array detail.
                    // The array's type then decides whether the name and size rows are editable
                    // inputs or plain text.
                    IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
                    DiskArrayDetail diskarray = manager.GetDiskArrayDetail(model.DiskArrayId);

                    // When no array detail is returned, no name row is added at all, and the size
                    // row further down falls back to plain text.
                    if (diskarray != null)
                    {
                        // Type matching ignores case. Only the five listed types get an editable
                        // name input, built from the id editdiskvolume_volumename_input_id. Any
                        // other type shows the name as read-only text.
                        if ((string.Compare(diskarray.Type, "iStorage", StringComparison.OrdinalIgnoreCase) == 0)
                            || (string.Compare(diskarray.Type, "CaltetixStorage", StringComparison.OrdinalIgnoreCase) == 0)
                            || (string.Compare(diskarray.Type, "CLARiX", StringComparison.OrdinalIgnoreCase) == 0)
                            || (string.Compare(diskarray.Type, "CLARiiON", StringComparison.OrdinalIgnoreCase) == 0)
                            || (string.Compare(diskarray.Type, "SMI-S", StringComparison.OrdinalIgnoreCase) == 0))
                        {
                            rows.Add(StorageUtility.GetVolumeNameRow("editdiskvolume_volumename_input_id", model.Name));
                        }
                        else
                        {
                            SSCTableRow row_name = SSCTableRow.CreatTextRow(Resources.Messages.Text_DiskVolumeName, model.Name);
                            rows.Add(row_name);
                        }
                    }

                    //sharedFlag
                    string sharedFlagString = "";
                    if (model.SharedFlag)
                    {
                        sharedFlagString = Resources.Messages.Text_Shared;
                    }
                    else
                    {
                        sharedFlagString = Resources.Messages.Text_UnShared;
                    }
                    SSCTableRow row_sharedFlag = SSCTableRow.CreatTextRow(Resources.Messages.Text_ShareStatus, sharedFlagString);
                    rows.Add(row_sharedFlag);

                    //host flag 
                    SSCTableRow row_hostFlag = null;

                    string hostFlagString = "";

                    // Same flag rule as the list tables: exactly "1" means in use and any other
                    // value means unused. A missing map or key leaves the text empty, but the row
                    // is still added with that empty value.
                    if (model.ExtendedParameters != null && model.ExtendedParameters.ContainsKey("HostUsedFlag"))
                    {
                        if (model.ExtendedParameters["HostUsedFlag"].Equals("1"))
                        {
                            hostFlagString = Resources.Messages.Text_InUse;
                        }
                        else
                        {
                            hostFlagString = Resources.Messages.Text_Unused;
                        }

                    }

                    row_hostFlag = SSCTableRow.CreatTextRow(Resources.Messages.Text_UsageStatus, hostFlagString);
                    rows.Add(row_hostFlag);
                    
                    //DP波線に対応のためにDP用のパラメータSizeで表示処理になる
                    if (diskarray != null && (string.Compare(diskarray.Type, "SMI-S", StringComparison.OrdinalIgnoreCase) == 0))
                    {
                        // Only the last type of the list above gets an editable size input, with
                        // the unit label in its own cell. The size is divided by 1024 as an
                        // integer, so 10752 becomes 10 and the fractional half is dropped. Other
                        // arrays show the same truncated number with the GB unit appended, as
                        // plain text.
                        rows.Add(StorageUtility.GetVolumeSizeRow("editdiskvolume_volumesize_input_id", (model.Size / 1024).ToString()));
                    }
                    else
                    {
                        SSCTableRow row_size = SSCTableRow.CreatTextRow(Resources.Messages.Text_Size, (model.Size / 1024).ToString() + Resources.Messages.Text_Unit_GB);
                        rows.Add(row_size);
                    }
                    

                    //tag
                    rows.Add(StorageUtility.GetTagRow("editdiskvolume_tag_input_id", model.Tag));

                    rows.Add(StorageUtility.GetTagHintDiscription());

                    // The volume view shows the volume's own limit and reservation rather than
                    // pool defaults. Because the popup type is diskvolume, the plain IOPS label is
                    // used. A checkbox for the limit report flag follows.
                    if (iopsflag)
                    {
                        rows.Add(StorageUtility.GetIOPSVolumeInitialValueRow("editdiskvolume_limitinitial_input_id",
                                                              "editdiskvolume_reservationinitial_input_id",
                                                              "initial_input_id",
                                                              model.Limit.ToString(),
                                                              model.Reservation.ToString(), "diskvolume"));

                        rows.Add(StorageUtility.GetIOPSLimitControlRecordRow("editdiskvolume_iopsrecord_id", model.LimitReport));
                    }

                    return rows.ToArray();
                }
                return new SSCTableRow[0];
            }
        }

        #endregion

        #region "2.Edit Storage Pool"

        /// <summary>
        /// get tag row
        /// </summary>
        /// <param name="id"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        private static SSCTableRow GetTagRow(string id, string tag)
        {
            // Builds a label cell and a container that holds a two-row textarea prefilled with the
            // tag, plus an error cell. Ids follow the pattern id, id-label and id-error, for
            // example editstoragepool_tag_input_id-error. The error cell starts as a single space
            // with the input-error class.
            SSCTableCell cell_item_label = SSCTableCell.CreateTextCell(Resources.Messages.Text_Tag);
            cell_item_label.id = id + "-label";
            SSCTableCell cell_item_value = new SSCTableCell();
            cell_item_value.type = "container";
            SSCTableCell inputTagCell = SSCTableCell.CreateTextCell(tag);
            inputTagCell.type = "textarea";
            inputTagCell.rowsSpan = "2";
            inputTagCell.id = id;
            inputTagCell.width = "85%";
            SSCTableCell errorCell = SSCTableCell.CreateTextCell(" ");
            errorCell.id = id + "-error";
            errorCell.css = "input-error";
            cell_item_value.cells = new SSCTableCell[]{inputTagCell,errorCell};
            // The row shape here, SSCTableRow(1) with a label cell first and a container second,
            // is shared by the row helpers that follow.
            return new SSCTableRow(1) { cells = new SSCTableCell[] { cell_item_label, cell_item_value } };
        }

        private static SSCTableRow GetTagHintDiscription()
        {
            // The hint cell carries the hintBr class and is paired with the localized tag hint
            // text inside one container.
            SSCTableCell cell_hint = SSCTableCell.CreateTextCell(Resources.Messages.Text_Hint);
            cell_hint.css = "hintBr";
            SSCTableCell cell_discription = SSCTableCell.CreateTextCell(Resources.Messages.Text_TagHint);
            SSCTableCell cell_hint_discription = new SSCTableCell();
            cell_hint_discription.type = "container";
            cell_hint_discription.cells = new SSCTableCell[] { cell_hint, cell_discription };

            // The empty first cell keeps the two-cell shape of the other rows, which places the
            // hint and its text in the value column.
            return new SSCTableRow(1) { cells = new SSCTableCell[] { new SSCTableCell(), cell_hint_discription } };
        }

        private static SSCTableRow GetIOPSGuidRow(string id, string iopsGuid)
        {
            // Same label, input and error layout as GetTagRow, but with a single-line input 85
            // percent wide.
            SSCTableCell cell_item_label = SSCTableCell.CreateTextCell(Resources.Messages.Text_IopsGuid);
            cell_item_label.id = id + "-label";
            SSCTableCell cell_item_value = new SSCTableCell();
            cell_item_value.type = "container";
            SSCTableCell inputIOPSCell = SSCTableCell.CreateInputCell("");
            // A guide of "0" leaves the input empty rather than showing the digit 0; any other
            // text is shown as given.
            if (iopsGuid != "0")
            {
                inputIOPSCell.text = iopsGuid;
            }
            inputIOPSCell.id = id;
            inputIOPSCell.width = "85%";
            SSCTableCell errorCell = SSCTableCell.CreateTextCell(" ");
            errorCell.id = id+"-error";
            errorCell.css = "input-error";
            cell_item_value.cells = new SSCTableCell[] { inputIOPSCell, errorCell };
            return new SSCTableRow(1) { cells = new SSCTableCell[] { cell_item_label, cell_item_value } };
        }

        private static SSCTableRow GetIOPSControlRow(string id, bool limitEnable, bool reservationEnable)
        {
            // The id parameter only names the label. The two checkboxes always get the fixed ids
            // limitenable and reservationenable, and each starts checked or unchecked according to
            // its flag.
            SSCTableCell cell_item_label = SSCTableCell.CreateTextCell(Resources.Messages.Text_IopsControl);
            cell_item_label.id = id + "-label";
            SSCTableCell cell_item_value = new SSCTableCell();
            cell_item_value.type = "container";

            SSCTableCell LimitCheckBoxCell = new SSCTableCell();
            LimitCheckBoxCell.type = "checkBox";
            LimitCheckBoxCell.id = "limitenable";
            LimitCheckBoxCell.selected = limitEnable;
            LimitCheckBoxCell.text = Resources.Messages.Text_limitControl;

            SSCTableCell ReservationCheckBoxCell = new SSCTableCell();
            ReservationCheckBoxCell.type = "checkBox";
            ReservationCheckBoxCell.id = "reservationenable";
            ReservationCheckBoxCell.selected = reservationEnable;
            ReservationCheckBoxCell.text = Resources.Messages.Text_reservationControl;
            
            cell_item_value.cells = new SSCTableCell[] { LimitCheckBoxCell, ReservationCheckBoxCell };
            return new SSCTableRow(1) { cells = new SSCTableCell[] { cell_item_label, cell_item_value } };
        }

        private static SSCTableRow GetIOPSTotalRow(string id, long limit, long reservation)
        {
            // Shows the totals as read-only text, not as inputs: the limit text, a line-break cell
            // and the reservation text. For limit 5000 and reservation 1200, the cells read the
            // limit label followed by :5000 and the reservation label followed by :1200. The inner
            // ids limit and reservation are fixed regardless of the id parameter.
            SSCTableCell cell_item_label = SSCTableCell.CreateTextCell(Resources.Messages.Text_IopsTotal);
            cell_item_label.id = id + "-label";
            SSCTableCell cell_item_value = new SSCTableCell();
            cell_item_value.type = "container";

            SSCTableCell inputLimitTexterCell = new SSCTableCell();
            inputLimitTexterCell.type = "text";
            inputLimitTexterCell.id = "limit";
            inputLimitTexterCell.text = Resources.Messages.Text_Limit + ":" + limit.ToString();

            SSCTableCell iputLimitEnterCell = new SSCTableCell();
            iputLimitEnterCell.type = "breakLine";

            SSCTableCell inputReservationTextCell = new SSCTableCell();
            inputReservationTextCell.type = "text";
            inputReservationTextCell.id = "reservation";
            inputReservationTextCell.text = Resources.Messages.Text_Reservation + ":" + reservation.ToString();

            cell_item_value.cells = new SSCTableCell[] { inputLimitTexterCell,iputLimitEnterCell,inputReservationTextCell };
            return new SSCTableRow(1) { cells = new SSCTableCell[] { cell_item_label, cell_item_value } };
        }

        private static SSCTableRow GetIOPSReservationThresholdRow(string id, string reservationThreshold)
        {
            // Same layout as GetIOPSGuidRow, except that the threshold text is shown exactly as
            // given, "0" included.
            SSCTableCell cell_item_label = SSCTableCell.CreateTextCell(Resources.Messages.Text_ReservationThreshold);
            cell_item_label.id = id + "-label";
            SSCTableCell cell_item_value = new SSCTableCell();
            cell_item_value.type = "container";
            SSCTableCell inputIOPSCell = SSCTableCell.CreateInputCell(reservationThreshold);
            inputIOPSCell.id = id;
            inputIOPSCell.width = "85%";
            SSCTableCell errorCell = SSCTableCell.CreateTextCell(" ");
            errorCell.id = id + "-error";
            errorCell.css = "input-error";
            cell_item_value.cells = new SSCTableCell[] { inputIOPSCell, errorCell };
            return new SSCTableRow(1) { cells = new SSCTableCell[] { cell_item_label, cell_item_value } };
        }

        private static SSCTableRow GetIOPSVolumeInitialValueRow(string limitid, string reservationid, string id, string limitDefault, string reservationDefault, string popupType) 
        {
            // popupType storagepool chooses the initial-value label, and any other value chooses
            // the plain IOPS label. The value container holds two sub-containers, limit and
            // reservation. Each has its own label, a 25 percent input and a 5 percent error cell,
            // with ids built from limitid or reservationid plus the -label and -error suffixes.
            SSCTableCell cell_item_label = new SSCTableCell();
            if (popupType == "storagepool")
            {
                cell_item_label = SSCTableCell.CreateTextCell(Resources.Messages.Text_IopsInitalValue);
            }
            else
            {
                cell_item_label = SSCTableCell.CreateTextCell(Resources.Messages.Text_IopsValue);
            }
            cell_item_label.id = id + "-label";
            SSCTableCell cell_item_value = new SSCTableCell();
            cell_item_value.type = "container";

            //limit
            SSCTableCell LimitLabelCell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Limit);
            LimitLabelCell.id = limitid + "-label";

            SSCTableCell LimitInputCell = SSCTableCell.CreateInputCell("");
            // A default of "0" leaves the input empty, as in GetIOPSGuidRow. The same rule applies
            // to the reservation default below.
            if (limitDefault != "0")
            {
                LimitInputCell.text = limitDefault;
            }
            LimitInputCell.id = limitid;
            LimitInputCell.width = "25%";
            

            SSCTableCell LimitErrorCell = SSCTableCell.CreateTextCell(" ");
            LimitErrorCell.id = limitid + "-error";
            LimitErrorCell.css = "input-error";
            LimitErrorCell.width = "5%";

            SSCTableCell iopsLimitCell = new SSCTableCell();
            iopsLimitCell.type = "container";
            iopsLimitCell.cells = new SSCTableCell[] { LimitLabelCell, LimitInputCell, LimitErrorCell };

            
            //reservation
            SSCTableCell reservationLabelCell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Reservation);
            reservationLabelCell.id = reservationid + "-label";

            SSCTableCell reservationIopsValueCell = SSCTableCell.CreateInputCell("");
            if (reservationDefault != "0")
            {
                reservationIopsValueCell.text = reservationDefault;
            }
            reservationIopsValueCell.id = reservationid;
            reservationIopsValueCell.width = "25%";
            
            SSCTableCell reservationIopsErrorCell = SSCTableCell.CreateTextCell(" ");
            reservationIopsErrorCell.id = reservationid + "-error";
            reservationIopsErrorCell.css = "input-error";
            reservationIopsErrorCell.width = "5%";
            

            SSCTableCell iopsReservationCell = new SSCTableCell();
            iopsReservationCell.type = "container";
            iopsReservationCell.cells = new SSCTableCell[] {reservationLabelCell, reservationIopsValueCell, reservationIopsErrorCell
                                                        };
            

            cell_item_value.cells = new SSCTableCell[] { iopsLimitCell, iopsReservationCell };
            return new SSCTableRow(1) { cells = new SSCTableCell[] { cell_item_label, cell_item_value } };
        }

         private static SSCTableRow GetIOPSLimitControlRecordRow(string id, bool record)
        {
            // A single checkbox row: the checkbox takes the id itself and the label takes
            // id-label. Unlike the input rows, it has no error cell.
            SSCTableCell cell_item_label = SSCTableCell.CreateTextCell(Resources.Messages.Text_IopsRecord);
            cell_item_label.id = id + "-label";
            SSCTableCell cell_item_value = new SSCTableCell();
            cell_item_value.type = "checkBox";
            cell_item_value.id = id;
            cell_item_value.selected = record;
            return new SSCTableRow(1) { cells = new SSCTableCell[] { cell_item_label, cell_item_value } };
        }

        #endregion

        #region "3.Edit diskvolume"
        /// <summary>
        /// get volume name row
        /// </summary>
        /// <param name="id"></param>
        /// <param name="volumeName"></param>
        /// <returns></returns>
        private static SSCTableRow GetVolumeNameRow(string id, String volumeName)
        {
            // Editable name row: the input is prefilled with the current name, its type is set to
            // input explicitly, and the usual id, id-label and id-error ids apply.
            SSCTableCell cell_item_label = SSCTableCell.CreateTextCell(Resources.Messages.Text_DiskVolumeName);
            cell_item_label.id = id + "-label";
            SSCTableCell cell_item_value = new SSCTableCell();
            cell_item_value.type = "container";
            SSCTableCell inputCell = SSCTableCell.CreateInputCell(volumeName);
            inputCell.type = "input";
            inputCell.id = id;
            inputCell.width = "85%";
            SSCTableCell errorCell = SSCTableCell.CreateTextCell(" ");
            errorCell.id = id + "-error";
            errorCell.css = "input-error";
            cell_item_value.cells = new SSCTableCell[] { inputCell, errorCell};
            return new SSCTableRow(1) { cells = new SSCTableCell[] { cell_item_label, cell_item_value} };
        }
        /// <summary>
        /// get volume size row
        /// </summary>
        /// <param name="id"></param>
        /// <param name="volumeSize"></param>
        /// <returns></returns>
        private static SSCTableRow GetVolumeSizeRow(string id, String volumeSize)
        {
            // Editable size row: the input is 75 percent wide, narrower than the 85 percent name
            // input. A separate GB unit cell sits between the input and the error cell, so the
            // value text carries no unit.
            SSCTableCell cell_item_label = SSCTableCell.CreateTextCell(Resources.Messages.Text_Size);
            cell_item_label.id = id + "-label";
            SSCTableCell cell_item_value = new SSCTableCell();
            cell_item_value.type = "container";
            SSCTableCell inputCell = SSCTableCell.CreateInputCell(volumeSize);
            inputCell.id = id;
            inputCell.width = "75%";
            SSCTableCell unitInfoCell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Unit_GB);
            SSCTableCell errorCell = SSCTableCell.CreateTextCell(" ");
            errorCell.id = id + "-error";
            errorCell.css = "input-error";
            cell_item_value.cells = new SSCTableCell[] { inputCell, unitInfoCell, errorCell };
            return new SSCTableRow(1) { cells = new SSCTableCell[] { cell_item_label, cell_item_value } };
        }
        #endregion

        #region 4.Storage independent type
        /// <summary>
        /// The read-only independent bit is tested before the read-write one, so a value with both
        /// bits set reports the non-persistent label, and a value with neither returns an empty
        /// string. The test (diskType &amp; flag) == flag requires every bit of the flag to be
        /// present.
        /// </summary>
        public static string GetDiskIndependentTypeMessagesByDiskType(DiskType diskType)
        {
            //The disk type is not match the any DiskType value.return empty string.

            if ((diskType & DiskType.Independent_RO) == DiskType.Independent_RO)
            {
                return Resources.Messages.Text_DiskType_Nonpersistent;
            }
            else if ((diskType & DiskType.Independent_RW) == DiskType.Independent_RW)
            {
                return Resources.Messages.Text_DiskType_Persistent;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// True when either independent flag is fully present, using the same masks as
        /// GetDiskIndependentTypeMessagesByDiskType. It is true exactly when that method avoids its
        /// string.Empty branch.
        /// </summary>
        public static bool IsIndependentDisk(DiskType diskType)
        {
            //to check the independent disk type
            if ((diskType & DiskType.Independent_RO) == DiskType.Independent_RO
                || (diskType & DiskType.Independent_RW) == DiskType.Independent_RW)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a two-item menu, read-write first and read-only second. Each item's action is the
        /// enum name from ToString, and its label comes from
        /// GetDiskIndependentTypeMessagesByDiskType. Items are selected independently, so a type
        /// carrying both bits selects both items and one carrying neither selects none.
        /// </summary>
        public static SSCMenu InitDiskIndependentTypeListComboBox(string controlId, DiskType type)
        {
            SSCMenu independentTypes = new SSCMenu();
            independentTypes.id = controlId;
            independentTypes.name = controlId;
            SSCMenuItem totalItem = new SSCMenuItem();

            // Equals compares the flag with the masked value, which is the same all-bits test as
            // (type & flag) == flag.
            if (DiskType.Independent_RW.Equals(type & DiskType.Independent_RW))
            {
                totalItem.selected = true;
            }
            totalItem.action = DiskType.Independent_RW.ToString();
            totalItem.name = StorageUtility.GetDiskIndependentTypeMessagesByDiskType(DiskType.Independent_RW);
            independentTypes.Add(totalItem);

            SSCMenuItem thickItem = new SSCMenuItem();

            if (DiskType.Independent_RO.Equals(type & DiskType.Independent_RO))
            {
                thickItem.selected = true;
            }
            thickItem.action = DiskType.Independent_RO.ToString();
            thickItem.name = StorageUtility.GetDiskIndependentTypeMessagesByDiskType(DiskType.Independent_RO);
            independentTypes.Add(thickItem);

            return independentTypes;
        }
        #endregion

        #region 6.Storage type
        /// <summary>
        /// Tests the flags in a fixed order, Thick, Thin, raw physical, raw virtual, then
        /// differencing, and returns the first match, so a value with both Thick and Thin bits
        /// reports Thick. Only when none of these match is the value compared with NONE for
        /// equality. Anything else gets the unknown label.
        /// </summary>
        public static string GetDiskTypeMessagesByDiskType(DiskType diskType)
        {
            if ((diskType & DiskType.Thick) == DiskType.Thick)
            {
                return Resources.Messages.Text_DiskType_Thick;
            }
            else if ((diskType & DiskType.Thin) == DiskType.Thin)
            {
                return Resources.Messages.Text_DiskType_Thin;
            }
            else if ((diskType & DiskType.Raw_Physical) == DiskType.Raw_Physical)
            {
                return Resources.Messages.Text_DiskType_RDMPhysics;
            }
            else if ((diskType & DiskType.Raw_Virtual) == DiskType.Raw_Virtual)
            {
                return Resources.Messages.Text_DiskType_RDMVirtual;
            }
            else if ((diskType & DiskType.Differencing) == DiskType.Differencing)
            {
                return Resources.Messages.Text_DiskType_Differencing;
            }
            else if (DiskType.NONE == diskType)
            {
                return Resources.Messages.Text_DiskType_None;
            }
            else
            {
                return Resources.Messages.Text_DiskType_UnKnown;
            }
        }

        #endregion 
        #endregion

        #region "3.2 Server Storage"

        /// <summary>
        /// Create VMFS info data table.
        /// </summary>
        /// <param name="subGroupId">Sever Group or VM</param>
        /// <returns></returns>
        public static SSCTableView InitVMFSInfoTable(Guid subGroupId, ElementType elementType, ProfileSource profileSource)
        {
            // Fetches datastore details for the sub group or VM through the VM manager. A null
            // result yields an empty SSCTableView, while an empty array still builds a model with
            // no rows.
            IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            DatastoreDetail[] datastoreDetails = vmManager.EnumerateDatastoreSettingInfo(subGroupId, elementType);

            if (datastoreDetails != null)
            {
                // The eight columns match cases 0 to 7 of VMFSInfoTableModel.
                VMFSInfoTableModel model = new VMFSInfoTableModel(8);
                // The three arrays are parallel: the details, the positional row ids
                // datastoretable_row_0, datastoretable_row_1 and so on, and one flag per row that
                // is true when the setting's source differs from profileSource.
                model.SetObjects(datastoreDetails, GetDatastoreRowId(datastoreDetails), GetDisableCheckboxFlags(datastoreDetails, profileSource));
                // Sort is requested on column 0, whose sort value is the setting name.
                model.Sort(0, true);
                return SSCUtility.CreateSSCTableView(model);
            }
            else
            {
                return new SSCTableView();
            }
        }

        /// <summary>
        /// Get the checkbox disable flag.
        /// </summary>
        /// <param name="datastoreDetails"></param>
        /// <param name="profileSource"></param>
        /// <returns></returns>
        private static bool[] GetDisableCheckboxFlags(DatastoreDetail[] datastoreDetails, ProfileSource profileSource)
        {
            // For profileSource Host, a datastore whose setting came from Group gives true and one
            // whose setting came from Host gives false. Each item's DatastoreSetting must be
            // non-null for the comparison.
            List<bool> tempResults = new List<bool>();

            //Disable the checkbox if the source is not mactch the specified one.
            foreach (DatastoreDetail item in datastoreDetails)
            {
                tempResults.Add(!profileSource.Equals(item.DatastoreSetting.Source));
            }

            return tempResults.ToArray();
        }

        /// <summary>
        /// </summary>
        /// <param name="datastoreDetails"></param>
        /// <returns></returns>
        private static string[] GetDatastoreRowId(DatastoreDetail[] datastoreDetails)
        {
            // Ids depend only on position, not on the datastore: the first detail gets
            // datastoretable_row_0 and the second datastoretable_row_1. VMFSInfoTableModel builds
            // its edit links from the same prefix and a running counter, so the two numbering
            // schemes must stay in step.
            List<string> tempResults = new List<string>();

            int count = 0;
            foreach (DatastoreDetail item in datastoreDetails)
            {
                tempResults.Add("datastoretable_row_" + count);
                count++;
            }

            return tempResults.ToArray();
        }

        /// <summary>
        /// Maps the four named sources to their labels. Any other value, Unknown included, gets the
        /// default-value label.
        /// </summary>
        public static string GetDatastoreSettingSource(ProfileSource source)
        {
            switch (source)
            {
                case ProfileSource.Group:
                    return Resources.Messages.Text_Group;
                case ProfileSource.Model:
                    return Resources.Messages.Text_Model;
                case ProfileSource.Host:
                    return Resources.Messages.Text_Host;
                case ProfileSource.Scenario:
                    return Resources.Messages.Text_Scenario;
                default:
                    return Resources.Messages.Text_DefaultValue;
            }
        }

        /// <summary>
        /// Splits the input with SSCUtility.StringSplit and regroups the flat token list into
        /// triples of file name, priority and candidate flag. The six tokens a 1 true b 2 false
        /// give two entries, {a,1,true} and {b,2,false}. A null or empty string gives an empty
        /// list.
        /// </summary>
        public static List<string[]> GetDatastoreSettingArray(string str)
        {
            List<string[]> tempReults = new List<string[]>();

            if (!string.IsNullOrEmpty(str))
            {
                //each line has three columns,fileName,priority,candidateFlag;
                string[] ds = SSCUtility.StringSplit(str);

                // The step of three requires the token count to be a multiple of three. A trailing
                // group of one or two tokens would index past the end and throw
                // IndexOutOfRangeException.
                for (int i = 0; i < ds.Length; i = i + 3)
                {
                    string[] param = new string[3] { ds[i], ds[i + 1], ds[i + 2] };
                    tempReults.Add(param);
                }
            }

            return tempReults;
        }

        //parmas contains fileName,priority and candidateFlag.
        public static DatastoreSetting GetDatastoreSettings(Guid targetId, string[] parmas, ElementType elementType, ProfileSource source)
        {
            // Loads the stored setting for the datastore named in parmas[0], then overwrites its
            // target, source, priority and candidate flag with the caller's values. parmas must
            // hold at least three entries, in the order produced by GetDatastoreSettingArray.
            IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            DatastoreSetting setting = vmManager.QueryDatastoreSetting(parmas[0], targetId, elementType);
            setting.TargetId = targetId;
            setting.Source = source;
            setting.Priority = SSCUtility.ParseStringToInt(parmas[1]);

            // The candidate flag is true only for the exact lowercase string true; True, TRUE, 1
            // or null all give false.
            if ("true".Equals(parmas[2]))
            {
                setting.CandidateFlag = true;
            }
            else
            {
                setting.CandidateFlag = false;
            }
            return setting;
        }

        /// <summary>
        /// Create the ComboBox for datastore priority choosing.
        /// </summary>
        /// <param name="defaultPriority">The default value for ComboBox</param>
        /// <returns></returns>
        public static SSCMenu CreatePriorityCombox(int defaultPriority)
        {
            // Builds a ten-item combo for priorities 1 to 10; each item's action and label are its
            // number.
            SSCMenu cbxPriority = new SSCMenu();

            cbxPriority.id = "datastorepriority0";

            for (int i = 1; i <= 10; i++)
            {
                SSCMenuItem item = new SSCMenuItem();
                // Item ids append the number to the combo id, so priority 3 gets
                // datastorepriority03 and priority 10 gets datastorepriority010.
                item.id = cbxPriority.id + i;
                item.action = i.ToString();
                item.name = i.ToString();
                // Only the item equal to defaultPriority is selected; a value outside 1 to 10,
                // such as 0, leaves nothing selected.
                item.selected = i.Equals(defaultPriority);

                cbxPriority.Add(item);
            }

            return cbxPriority;
        }

        /// <summary>
        /// This is a util method to create a progress cell.
        /// </summary>
        /// <param name="rate">The value to show can be negative and up to 100.</param>
        /// <param name="value">The string to show on the right side of the progress.</param>
        /// <param name="vec">The direction to show the progress length.</param>
        /// <returns>Return the progress cell with the given parameters.</returns>
        public static SSCTableCell CreateProgressCell(float rate, string value, Vector vec)
        {
            // Picks the bar color by turning rate into an integer level, zindex, and comparing it
            // with 60, 80 and 100. Below 60 the default-color overload is used, 60 to 79 gives
            // yellow, 80 to 100 gives red, and above 100 gives red with the formatted rate passed
            // a second time. With Vector.Positive the level is the floored rate, so 72.4 gives 72
            // and yellow.
            string format = Resources.Messages.Text_Format_F0;
            SSCTableCell result = null;
            int zindex = 0;

            // An infinite rate is replaced with 1000 before formatting, so the bar text shows 1000
            // rather than Infinity. The level 1000 lands in the over-100 red branch whatever vec
            // is.
            if (float.IsInfinity(rate))//Overcommitment of storage pool.
            {
                zindex = 1000;
                rate = 1000;
            }
            else if (Vector.Positive == vec)
            {
                // For the other direction, the level is the floored distance from 100: a rate of
                // 30 gives 70 and yellow, while a rate of 95 gives 5 and the default color.
                zindex = (int)Math.Floor(rate);
            }
            else
            {
                zindex = (int)Math.Floor(100 - rate); //adjust the oder from bottom of left cell.
            }

            if (zindex >= 60)
            {
                if (zindex >= 80)
                {
                    if (zindex > 100)//overload of storage pool.
                    {
                        // Above 100, the formatted rate is passed again as the fifth argument, the
                        // same extra argument the storage pool info model passes for its allocated
                        // bar.
                        result = SSCTableCell.CreateProgressCell(string.Format(format, rate), 50, value, "RED", string.Format(format, rate));
                    }
                    else
                    {
                        result = SSCTableCell.CreateProgressCell(string.Format(format, rate), 50, value, "RED");
                    }

                }
                else
                {
                    result = SSCTableCell.CreateProgressCell(string.Format(format, rate), 50, value, "YELLOW");
                }
            }
            else
            {
                result = SSCTableCell.CreateProgressCell(string.Format(format, rate), 50, value);
            }

            return result;
        }

        ///DO NOT support the EiB and bigger unit.
        public static string GetOptimizedSizeAndUnits(long megaBytes)
        {
            // Integer divisions choose the unit, and a float division gives the shown value,
            // rounded to two decimals. 500 stays 500 MB; 1536 gives 0 on the TB test and 1 on the
            // GB test and is shown as 1.5 GB; 2621440 gives 2 on the TB test and is shown as 2.5
            // TB. Zero and negative inputs take the MB branch unchanged. ToString uses the current
            // culture, so the decimal separator can vary.
            if ((megaBytes / 1024 / 1024) >= 1)
            {
                double val = Math.Round(megaBytes / 1024f / 1024, 2); // 2 means rounding to the first two decimals.
                return val.ToString() + Resources.Messages.Text_Unit_TB;
            }
            else if ((megaBytes / 1024) >= 1)
            {
                // Reached only when the value is below 1048576 MB, so the GB figure stays under
                // 1024 before rounding.
                return Math.Round(megaBytes / 1024f, 2).ToString() + Resources.Messages.Text_Unit_GB;
            }
            else
            {
                // Megabyte values are printed as whole numbers, followed by the MB unit label.
                return megaBytes.ToString() + Resources.Messages.Text_Unit_MB;
            }
        }

        /// <summary>
        /// Datastore info Table Model
        /// </summary>
        private class VMFSInfoTableModel : SSCTableModel
        {
            /// <summary>
            /// Counts column 7 conversions on this model instance and numbers the edit links. It is
            /// never reset, so each instance must convert column 7 once per row, in the same order
            /// as the row ids from GetDatastoreRowId, for the link numbers to match those row ids.
            /// </summary>
            private int rowIndex;

            public VMFSInfoTableModel(int columnCount)
                : base(columnCount)
            {
            }

            /// <summary>
            /// Maps a DatastoreDetail to eight cells: name, size, usage percent over desired
            /// maximum, VM count over capacity, priority, candidate mark, source label and an edit
            /// icon. Columns 1 to 3 check for a null datastore, but the setting part must be
            /// non-null.
            /// </summary>
            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                SSCTableCell cell = null;
                DatastoreDetail detail = obj as DatastoreDetail;
                DiskPartition datastore = detail.Datastore;
                DatastoreSetting setting = detail.DatastoreSetting;
                switch (column)
                {
                    case 0:
                        cell = SSCTableCell.CreateTextCell(setting.Name);
                        cell.title = setting.Name;
                        // The display value is the URL-encoded name, so data store 1 becomes
                        // data+store+1, while the text and tooltip keep the raw name.
                        cell.displayValue = HttpUtility.UrlEncode(setting.Name);
                        cell.SetSortValue(setting.Name);
                        break;
                    case 1:
                        // A missing datastore or a negative size shows the none symbol with sort
                        // value -1, less than any real size.
                        if (datastore == null || datastore.Size < 0)
                        {
                            cell = SSCTableCell.CreateNumberCell(Resources.Messages.Symbol_None);
                            cell.SetSortValue((object)Convert.ToDouble(-1));
                        }
                        else
                        {
                            // Size is divided by 1024 as a double and shown with two decimals, so
                            // 2560 becomes 2.50.
                            double size = datastore.Size / 1024d;
                            cell = SSCTableCell.CreateNumberCell(size.ToString("F2"));
                            cell.SetSortValue((object)size);
                        }
                        break;
                    case 2:
                        {
                            string desiredMax;
                            // The desired-maximum half is computed first and used by both
                            // branches, so the slash-separated text has two halves even when usage
                            // is unknown.
                            if (datastore == null || datastore.DesiredMax < 0)
                            {
                                desiredMax = Resources.Messages.Symbol_None;
                            }
                            else
                            {
                                desiredMax = datastore.DesiredMax.ToString();
                            }

                            // Usage needs a positive size to divide by. A missing datastore, a
                            // zero or negative size, or a negative usage shows the none symbol
                            // over desiredMax, with sort value -1.
                            if (datastore == null || datastore.Size <= 0 || datastore.Usage < 0)
                            {
                                cell = SSCTableCell.CreateNumberCell(Resources.Messages.Symbol_None + Resources.Messages.Symbol_Slash + desiredMax);
                                cell.SetSortValue((object)Convert.ToDouble(-1));
                            }
                            else
                            {
                                // Usage is multiplied by 100 before the division, so usage 300 of
                                // size 1200 gives 25. The cell reads 25, then the slash symbol,
                                // then the desired maximum or the none symbol.
                                double usageRate = (double)(datastore.Usage * 100) / (double)datastore.Size;
                                cell = SSCTableCell.CreateNumberCell(usageRate.ToString("F0") + Resources.Messages.Symbol_Slash + desiredMax);
                                cell.SetSortValue((object)usageRate);
                            }
                        }
                        break;
                    case 3:
                        {
                            string capacity;
                            if (datastore == null || datastore.Capacity < 0)
                            {
                                capacity = Resources.Messages.Symbol_None;
                            }
                            else
                            {
                                capacity = datastore.Capacity.ToString();
                            }

                            // A negative VM count shows the none symbol with sort value -1. The
                            // capacity half falls back to the none symbol on its own when the
                            // datastore is missing or its capacity is negative.
                            if (detail.VMCount < 0)
                            {
                                cell = SSCTableCell.CreateNumberCell(Resources.Messages.Symbol_None + Resources.Messages.Symbol_Slash + capacity);
                                cell.SetSortValue((object)(-1));
                            }
                            else
                            {
                                cell = SSCTableCell.CreateNumberCell(detail.VMCount.ToString() + Resources.Messages.Symbol_Slash + capacity);
                                cell.SetSortValue((object)detail.VMCount);
                            }
                        }
                        break;
                    case 4:
                        // A priority of 0 or below counts as unset and sorts as -1, less than the
                        // priorities 1 to 10 offered by CreatePriorityCombox.
                        if (setting.Priority <= 0)
                        {
                            cell = SSCTableCell.CreateNumberCell(Resources.Messages.Symbol_None);
                            cell.SetSortValue((object)(-1));
                        }
                        else
                        {
                            cell = SSCTableCell.CreateNumberCell(setting.Priority.ToString());
                            cell.SetSortValue((object)setting.Priority);
                        }
                        break;
                    case 5:
                        // Candidate rows show the current-marker image with sort value 1; other
                        // rows show an empty text cell with -1.
                        if (setting.CandidateFlag)
                        {
                            cell = SSCTableCell.CreateImageCell(Resources.Images.Img_Snapshot_Current, "");
                            cell.SetSortValue((object)1);
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                            cell.SetSortValue((object)(-1));
                        }
                        break;
                    case 6:
                        {
                            string source = StorageUtility.GetDatastoreSettingSource(setting.Source);
                            cell = SSCTableCell.CreateTextCell(source);
                            cell.SetSortValue(source);
                        }
                        break;
                    case 7:
                        cell = SSCTableCell.CreateImageCell(Resources.Images.Img_Property, Resources.Messages.Text_Property);
                        // The link points at datastoretable_row_ plus the running counter, and
                        // then the counter moves on. The first conversion of this column links to
                        // row 0, the second to row 1, and so on.
                        cell.onclick = "javascript:openDatastoreSetting( 'datastoretable_row_" + rowIndex.ToString() + "')";
                        rowIndex++;
                        break;
                }
                return cell;
            }
        }

        #endregion

        #region "4.Edit Server Storage"

        /// <summary>
        /// get disk array list
        /// </summary>
        /// <returns></returns>
        public static SSCMenu InitDiskArrayList()
        {
            // Lists only managed disk arrays, sorted by Name, as items of the diskarraylist combo.
            IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;

            DiskArray[] diskArrays = manager.EnumerateDiskArrayByManageStatus(ManagedStatus.Managed).ToArray<DiskArray>();
            SSCUtility.Sort(diskArrays, "Name", false);

            SSCMenu parentCombox = new SSCMenu();
            parentCombox.id = "diskarraylist";
            parentCombox.name = "diskarraylist";

            foreach (DiskArray arry in diskArrays)
            {
                SSCMenuItem item = new SSCMenuItem();
                // The action joins the 32-digit N-format id directly with the name, so the id can
                // be recovered as the first 32 characters. The item id instead appends the default
                // hyphenated Guid format to the diskarraylist prefix.
                item.action = arry.Identifier.ToString("N") + arry.Name;
                item.name = arry.Name;
                item.id = parentCombox.id + arry.Identifier.ToString();
                parentCombox.Add(item);
            }
            return parentCombox;
        }

        /// <summary>
        /// get unused disk volume based on disk array
        /// </summary>
        /// <param name="diskArrayId"></param>
        /// <param name="isHost">host or group</param>
        /// <returns></returns>
        public static DiskVolume[] GetUnusedDiskVolume(Guid diskArrayId, bool isHost)
        {
            // An empty array id returns no volumes without touching the manager or the request.
            // Otherwise the array's managed volumes are filtered, first dropping ids listed in the
            // request's exist field and ids the manager reports as already set for the target in
            // the request's id field. Host mode then drops unshared volumes whose HostUsedFlag is
            // present and not "0", and group mode keeps only shared volumes.
            Guid nullGuid = Guid.Empty;
            if (nullGuid.Equals(diskArrayId))
            {
                return new DiskVolume[0];
            }

            IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
            //get managed System DiskVolume
            List<DiskVolume> diskVolumes = manager.EnumerateDiskVolumeByDiskArrayIdAndManaged(diskArrayId, ManagedStatus.Managed);

            //get exist diskVolume identifier 
            Guid[] declineIds = SSCUtility.StringToGuidArray(HttpContext.Current.Request["exist"]);
            //get diskArrayId set diskVolume identifier
            Guid[] existIds = manager.EnumerateAlreadySettingDiskVolumeId(diskArrayId, SSCUtility.StringToGuid(HttpContext.Current.Request["id"]));

            // Both exclusion sources are merged into one list, and either may be null or empty.
            // Duplicates do no harm, because the list is only used for Contains checks.
            List<Guid> existIdList = new List<Guid>();
            if (declineIds != null && declineIds.Length > 0)
            {
                foreach (Guid gui in declineIds)
                {
                    existIdList.Add(gui);
                }
            }

            if (existIds != null && existIds.Length > 0)
            {
                foreach (Guid gui in existIds)
                {
                    existIdList.Add(gui);
                }
            }

            List<DiskVolume> myDiskVolumes = new List<DiskVolume>();
            for (int i = 0; i < diskVolumes.Count; i++)
            {
                if (!(existIdList.Contains(diskVolumes[i].Identifier)))
                {
                    if (isHost)
                    {
                        // Host example: an unshared volume with HostUsedFlag "1" is skipped, an
                        // unshared volume with "0" or with no flag is kept, and a shared volume is
                        // kept whatever its flag. ContainsKey is called before the other tests, so
                        // every volume's ExtendedParameters must be non-null in host mode.
                        if (diskVolumes[i].ExtendedParameters.ContainsKey("HostUsedFlag") && diskVolumes[i].ExtendedParameters["HostUsedFlag"] != "0" && !diskVolumes[i].SharedFlag)//not shared disk and in use,not add to the list 
                            continue;

                    }
                    else if (!diskVolumes[i].SharedFlag)//not shared disk,not add to the list 
                    {
                        // In group mode only shared volumes survive, whatever their host-usage
                        // flag.
                        continue;
                    }

                    myDiskVolumes.Add(diskVolumes[i]);
                }
            }

            return myDiskVolumes.ToArray();
        }

        /// <summary>
        /// initialize diskVolume list table
        /// </summary>
        /// <returns></returns>
        public static SSCTableView InitDiskVolumeListTable(DiskVolume[] diskVolumeList, int maxRow, bool isEdit)
        {
            // Four columns cover cases 0 to 3 of DiskVolumeListTableModel: name, number, shared
            // state and host usage. isEdit sets the flags of every row to true or false together.
            SSCTableView tableView = StorageUtility.InitDiskVolumeSettingTable(new List<DiskVolume>(diskVolumeList), maxRow, 4, isEdit);
            // The model is sorted on column 0, whose sort value is the volume name, after the view
            // has been created.
            tableView.tableModel.Sort(0, true);

            return tableView;
        }

        /// <summary>
        /// init edit server lun table
        /// </summary>
        /// <param name="diskVolumData"></param>
        /// <param name="hostDisk"></param>
        public static void InitEditDiskValue(Hashtable diskVolumData, HostDiskInformation hostDisk, ProfileSource profileSource)
        {
            // disk array combox
            diskVolumData.Add("diskarrayComboBox", CreateDiskComboBox(hostDisk));

            // diskvolume list
            int maxRow = SSCUtility.GetCurrentPageSize(HttpContext.Current.Request["maxRow"], "Operting", "Group.Storage.PageSizes");

            // Fills diskVolumData with what the edit view needs for one existing disk setting.
            // That is a one-item array combo, a one-row volume table with its row flags set, the
            // HBA and boot values, the LUN values for host settings, the page-size combo, the
            // array type and the storage id echoed from the request. Hashtable.Add throws
            // ArgumentException on a key that already exists, so the table must not already hold
            // any of these keys.
            DiskVolume[] diskVolumes = new DiskVolume[]
                                                {hostDisk.DiskVolume};

            SSCTableView tableView = StorageUtility.InitDiskVolumeListTable(diskVolumes, maxRow, true);
            diskVolumData.Add("diskvolumelisttable", tableView);

            // The HBA number and boot flag are stored as given. hostDisk.DiskArray is read further
            // down to get the array type, so it must be set, even though CreateDiskComboBox alone
            // accepts a null array by returning an empty combo.
            diskVolumData.Add("hba", hostDisk.HbaNumber);
            diskVolumData.Add("bootDevice", hostDisk.BootDevice);

            // LUN entries exist only for host settings. -1 marks an unset LUN and becomes an empty
            // string, so Lun -1 and ConnectLun 7 store lun "" and setedlun 7.
            if (profileSource == ProfileSource.Host)
            {
                if (hostDisk.Lun != -1)
                {
                    diskVolumData.Add("lun", hostDisk.Lun);
                }
                else
                {
                    diskVolumData.Add("lun", "");
                }

                if (hostDisk.ConnectLun != -1)
                {
                    diskVolumData.Add("setedlun", hostDisk.ConnectLun);
                }
                else
                {
                    diskVolumData.Add("setedlun", "");
                }
            }

            diskVolumData.Add("rowsdata", SSCUtility.CreatePageSizeSelectComboBox("diskVolumeTableMaxRow", maxRow.ToString(), "Operting", "Group.Storage.PageSizes"));
            diskVolumData.Add("diskarraytype", hostDisk.DiskArray.Type);
            diskVolumData.Add("storageIdentifier", HttpContext.Current.Request["storageId"]);
            // The finished table view is also saved under the key diskvoluemtable, so any later
            // lookup must use exactly that spelling.
            SSCUtility.SaveDetailTableView(tableView, "diskvoluemtable");
        }

        /// <summary>
        /// Create disk array Combobox
        /// </summary>
        /// <param name="hostDisk"></param>
        /// <returns></returns>
        public static SSCMenu CreateDiskComboBox(HostDiskInformation hostDisk)
        {
            // Returns an empty diskarraylist combo when hostDisk or its array is null. Otherwise
            // it holds a single item with the same action and id format as InitDiskArrayList, so
            // both combos can be read the same way.
            SSCMenu parentCombox = new SSCMenu();
            parentCombox.id = "diskarraylist";
            parentCombox.name = "diskarraylist";
            if (hostDisk != null && hostDisk.DiskArray != null)
            {
                SSCMenuItem item = new SSCMenuItem();
                item.action = hostDisk.DiskArray.Identifier.ToString("N") + hostDisk.DiskArray.Name;
                item.name = hostDisk.DiskArray.Name;
                item.id = parentCombox.id + hostDisk.DiskArray.Identifier.ToString();
                parentCombox.Add(item);
            }
            return parentCombox;
        }

        /// <summary>
        /// get disk object based on profile source
        /// </summary>
        /// <returns></returns>
        public static HostDiskInformation GetHostDisk(ProfileSource profileSource)
        {
            // Group and Model sources both query the server-group setting, and Host queries the
            // host setting; both queries are keyed by the storageId and id request fields. Any
            // other source returns the freshly constructed empty HostDiskInformation.
            IGroupManager manager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
            HostDiskInformation hostDiskInformation = new HostDiskInformation();
            switch (profileSource)
            {
                case ProfileSource.Model:
                case ProfileSource.Group:
                    hostDiskInformation = manager.GetServerGroupDiskSettingByDiskVolumeId(SSCUtility.StringToGuid(HttpContext.Current.Request["storageId"]),
                        SSCUtility.StringToGuid(HttpContext.Current.Request["id"]));
                    break;
                case ProfileSource.Host:
                    hostDiskInformation = manager.GetHostDiskSettingByDiskVolumeId(SSCUtility.StringToGuid(HttpContext.Current.Request["storageId"]),
                       SSCUtility.StringToGuid(HttpContext.Current.Request["id"]));
                    break;
            }
            return hostDiskInformation;
        }


        /// <summary>
        /// get host lun information
        /// </summary>
        /// <returns></returns>
        public static Dictionary<ProfileSource, HostDiskInformation[]> GetHostDiskInformation(string targetIdStr, ProfileSource profileSource, Guid modelId)
        {
            // Queries the disk settings for the target, sorts them with
            // SSCComparison.HostDiskInformation, and splits them into four arrays by the
            // ParentType of each entry. Group and Model both use the server-group query, and Host
            // also passes modelId. For any other profileSource, ldList is still null when it
            // reaches Array.Sort, which throws ArgumentNullException.
            IGroupManager manager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;

            Guid tId = SSCUtility.StringToGuid(targetIdStr);
            HostDiskInformation[] ldList = null;
            switch (profileSource)
            {
                case ProfileSource.Model:
                case ProfileSource.Group:
                    ldList = manager.EnumerateServerGroupDiskSetting(tId);
                    break;
                case ProfileSource.Host:

                    ldList = manager.EnumerateHostDiskSetting(tId, modelId);
                    break;
            }

            Array.Sort(ldList, SSCComparison.HostDiskInformation);

            Dictionary<ProfileSource, HostDiskInformation[]> retValue = new Dictionary<ProfileSource, HostDiskInformation[]>();
            List<HostDiskInformation> groupGd = new List<HostDiskInformation>();
            List<HostDiskInformation> modelGd = new List<HostDiskInformation>();
            List<HostDiskInformation> serverGd = new List<HostDiskInformation>();
            List<HostDiskInformation> unknownGd = new List<HostDiskInformation>();

            // Each bucket keeps the sorted order. Entries whose ParentType is not Group, Host,
            // Model or Unknown, Scenario for example, are dropped.
            for (int i = 0; i < ldList.Length; i++)
            {
                switch (ldList[i].ParentType)
                {
                    case ProfileSource.Group:
                        groupGd.Add(ldList[i]);
                        break;
                    case ProfileSource.Host:
                        serverGd.Add(ldList[i]);
                        break;
                    case ProfileSource.Model:

                        modelGd.Add(ldList[i]);
                        break;
                    case ProfileSource.Unknown:
                        unknownGd.Add(ldList[i]);
                        break;
                }
            }

            // All four keys are added even when their arrays are empty, so callers can index the
            // dictionary by any of them without a ContainsKey check.
            retValue.Add(ProfileSource.Group, groupGd.ToArray());
            retValue.Add(ProfileSource.Host, serverGd.ToArray());
            retValue.Add(ProfileSource.Model, modelGd.ToArray());
            retValue.Add(ProfileSource.Unknown, unknownGd.ToArray());
            return retValue;
        }

        /// <summary>
        /// Rebuilds the disk setting list from parallel request fields and stores it for the target
        /// named in the request's id field. Entry i of the order, bootDevice, hbanumber and the two
        /// address-related fields describes volume i of diskvolume, so each of those arrays must be
        /// at least as long as the volume list; only lun may be absent. Group and Model save
        /// through the server-group update and Host through the host update, while any other source
        /// saves nothing.
        /// </summary>
        public static void SaveStorage(ProfileSource profileSource)
        {
            //get the values from request page
            Guid[] diskVolList = SSCUtility.StringToGuidArray(HttpContext.Current.Request["diskvolume"]);
            Guid targetId = SSCUtility.StringToGuid(HttpContext.Current.Request["id"]);

            // Missing fields stay as empty arrays rather than null, which lets the lun.Length
            // check below recognize an absent lun field.
            string[] bootOrder = new string[0];
            string[] hba = new string[0];
            string[] bootDevice = new string[0];
            string[] lun = new string[0];
            string[] tempNetapp = new string[0];
            string[] isNetappFlag = new string[0];

            if (HttpContext.Current.Request["order"] != null)
            {
                bootOrder = SSCUtility.StringSplit(HttpContext.Current.Request["order"]);
            }
            if (HttpContext.Current.Request["isnetapp"] != null)
            {
                isNetappFlag = SSCUtility.StringSplit(HttpContext.Current.Request["isnetapp"]);
            }
            if (HttpContext.Current.Request["hbanumber"] != null)
            {
                hba = SSCUtility.StringSplit(HttpContext.Current.Request["hbanumber"]);
            }
            if (HttpContext.Current.Request["netappip"] != null)
            {
                tempNetapp = SSCUtility.StringSplit(HttpContext.Current.Request["netappip"]);
            }
            if (HttpContext.Current.Request["lun"] != null)
            {
                lun = SSCUtility.StringSplit(HttpContext.Current.Request["lun"]);
            }
            if (HttpContext.Current.Request["bootDevice"] != null)
            {
                bootDevice = SSCUtility.StringSplit(HttpContext.Current.Request["bootDevice"]);
            }

            List<HostDiskInformation> hostLunList = new List<HostDiskInformation>();

            IStorageManager diskArrayManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
            // When no volume list was sent, hostLunList stays empty, and an empty array is still
            // passed to the update call below.
            if (diskVolList != null)
            {
                for (int i = 0; i < diskVolList.Length; i++)
                {
                    // A volume with an empty boot order is left out of the saved list entirely.
                    if (bootOrder[i] != "")
                    {
                        HostDiskInformation hostLun = new HostDiskInformation();

                        hostLun.DiskVolume = new DiskVolume();
                        hostLun.DiskVolume.Identifier = diskVolList[i];
                        // Int32.Parse throws FormatException on non-numeric order text, while the
                        // lun text goes through SSCUtility.ParseStringToInt instead.
                        hostLun.DiskIndex = Int32.Parse(bootOrder[i]);
                        // Only the exact text image marks the boot device; any other value gives
                        // false.
                        if (bootDevice[i] == "image")
                        {
                            hostLun.BootDevice = true;
                        }
                        else
                        {
                            hostLun.BootDevice = false;
                        }

                        // An absent lun field or an empty entry stores -1, the same unset marker
                        // that InitEditDiskValue and the table models turn into blank text.
                        if (lun.Length > 0 && lun[i] != "")
                        {
                            hostLun.Lun = SSCUtility.ParseStringToInt(lun[i]);
                        }
                        else
                        {
                            hostLun.Lun = -1;
                        }

                        // The HBA text is URL-decoded before the comparisons below, so, for
                        // example, a plus sign becomes a space.
                        string hbanumber = HttpUtility.UrlDecode(hba[i]);

                        // When the per-row flag is exactly false, the HBA branch runs, and ALL
                        // becomes an empty HbaNumber; this matches the table models, which show an
                        // empty HbaNumber with cell id ALL. For any other flag value the HBA is
                        // left unset, and the host address comes from the address field, with an
                        // empty entry stored as null.
                        if ("false".Equals(isNetappFlag[i]))
                        {
                            if ("ALL".Equals(hbanumber))
                            {
                                hostLun.HbaNumber = string.Empty;
                            }
                            else
                            {
                                hostLun.HbaNumber = hbanumber;
                            }
                        }
                        else if (!string.IsNullOrEmpty(tempNetapp[i]))
                        {
                            hostLun.HostAddress = tempNetapp[i];
                        }
                        else
                        {
                            hostLun.HostAddress = null;
                        }
                        hostLun.ParentType = profileSource;
                        hostLunList.Add(hostLun);
                    }
                }
            }

            IGroupManager manager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;

            switch (profileSource)
            {
                case ProfileSource.Model:
                case ProfileSource.Group:
                    manager.UpdateServerGroupDiskSetting(targetId, hostLunList.ToArray());
                    break;
                case ProfileSource.Host:
                    manager.UpdateHostDiskSetting(targetId, hostLunList.ToArray());
                    break;
            }

        }

        /// <summary>
        /// create Server group storage table
        /// </summary>
        /// <returns></returns>
        public static SSCTableView InitServerGroupStorageTable(HostDiskInformation[] ldList, int column)
        {
            // Same steps as InitStorageTable, but with the group model, which has no LUN column. A
            // null list leaves the model without rows, but it is still sorted and returned.
            SSCTableView tableView = new SSCTableView();
            ServerGroupStorageTableModel tableModel = new ServerGroupStorageTableModel(column);
            if (ldList != null)
            {
                // Row ids and flags come from the same list, so index i of each array describes
                // ldList[i]. The flags mark rows whose ErrorCode is 2.
                tableModel.SetObjects(ldList, GetRowId(ldList), IsChecked(ldList));
            }
            // Column 0 sorts by disk index, and ErrorCode 2 rows carry int.MaxValue, the largest
            // possible key.
            tableModel.Sort(0, true);
            tableView.tableModel = tableModel;
            return tableView;
        }

        /// <summary>
        /// create system storage table
        /// </summary>
        /// <returns></returns>
        public static SSCTableView InitStorageTable(HostDiskInformation[] ldList, int column)
        {
            // Builds the host storage table with StorageTableModel; the column count is expected
            // to cover cases 0 to 10.
            SSCTableView tableView = new SSCTableView();
            StorageTableModel tableModel = new StorageTableModel(column);

            if (ldList != null)
            {
                tableModel.SetObjects(ldList, GetRowId(ldList), IsChecked(ldList));
            }
            tableModel.Sort(0, true);
            tableView.tableModel = tableModel;
            return tableView;
        }

        /// <summary>
        /// is netapp checked
        /// </summary>
        /// <param name="ldList"></param>
        /// <returns></returns>
        public static bool[] IsChecked(HostDiskInformation[] ldList)
        {
            // Gives one flag per entry, true exactly when ErrorCode is 2. That is the code that
            // blanks the disk index, shows ConnectLun in the LUN column and disables editing in
            // the table models. An empty array gives an empty result.
            bool[] isSelected = new bool[ldList.Length];
            for (int i = 0; i < ldList.Length; i++)
            {
                if (ldList[i].ErrorCode == 2)
                {
                    isSelected[i] = true;
                }
                else
                {
                    isSelected[i] = false;
                }
            }
            return isSelected;
        }

        /// <summary>
        /// get row id
        /// </summary>
        /// <param name="ldList"></param>
        /// <returns></returns>
        public static string[] GetRowId(HostDiskInformation[] ldList)
        {
            // Ids come from each entry's DiskVolume in N format, so every entry needs a non-null
            // DiskVolume, and two entries for the same volume get the same row id.
            string[] rowId = new string[ldList.Length];
            for (int i = 0; i < ldList.Length; i++)
            {
                rowId[i] = ldList[i].DiskVolume.Identifier.ToString("N");
            }
            return rowId;
        }

        /// <summary>
        /// Turns ErrorCode into the status cell: 0 gives a centered none symbol, 1 the boot-device
        /// image and 2 a red tick with its message. 3 gives a warning whose message names the
        /// connected host for Volume-type disks and the connected LUN for others, and 4 a warning
        /// with its own message. Any other code gives a none-symbol number cell.
        /// </summary>
        private static SSCTableCell CreateErrorCodeCell(ZenvoNor.UniversalConnector.HostDiskInformation diskInfo)
        {
            SSCTableCell cell = null;
            int errorcode = diskInfo.ErrorCode;
            switch (errorcode)
            {
                case 0:
                    cell = SSCTableCell.CreateTextCell(Resources.Messages.Symbol_None);
                    cell.css = "center";
                    break;
                case 1:
                    cell = SSCTableCell.CreateImageCell(Resources.Images.Img_BootDevice_True, "");
                    break;
                case 2:
                    cell = SSCTableCell.CreateImageCell(Resources.Images.Img_Tick_Red, Resources.Messages.Text_ErrorCode_2);
                    cell.title = Resources.Messages.Text_ErrorCode_2;
                    break;
                case 3:
                    // For code 3, the message is formatted with a single argument, ConnectHost or
                    // ConnectLun as text. The same text fills both the alt text and the title.
                    if (diskInfo.DiskVolume.Type == DiskVolumeType.Volume)
                    {
                        cell = SSCTableCell.CreateImageCell(Resources.Images.Img_Warning, string.Format(Resources.Messages.Text_ErrorCode_3_NFS, diskInfo.ConnectHost));
                        cell.title = string.Format(Resources.Messages.Text_ErrorCode_3_NFS, diskInfo.ConnectHost);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateImageCell(Resources.Images.Img_Warning, string.Format(Resources.Messages.Text_ErrorCode_3, diskInfo.ConnectLun.ToString()));
                        cell.title = string.Format(Resources.Messages.Text_ErrorCode_3, diskInfo.ConnectLun.ToString());
                    }
                    break;
                case 4:
                    cell = SSCTableCell.CreateImageCell(Resources.Images.Img_Warning, Resources.Messages.Text_ErrorCode_4);
                    cell.title = Resources.Messages.Text_ErrorCode_4;
                    break;
                default:
                    cell = SSCTableCell.CreateNumberCell(Resources.Messages.Symbol_None);
                    break;
            }
            return cell;
        }

        /// <summary>
        /// Host storage Table Model
        /// </summary>
        private class StorageTableModel : SSCTableModel
        {
            public StorageTableModel(int columnCount)
                : base(columnCount)
            {
            }

            /// <summary>
            /// Maps a host disk entry to columns 0 to 10: index, boot mark, LUN, array name, volume
            /// name, shared state, HBA, host address, status, edit action and a trailing flag cell.
            /// ErrorCode 2 changes several columns at once: the index is blank, the LUN comes from
            /// ConnectLun, the HBA is empty and the edit icon is disabled.
            /// </summary>
            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                SSCTableCell cell = new SSCTableCell();
                HostDiskInformation hostDisk = obj as HostDiskInformation;
                switch (column)
                {
                    case 0:
                        // ErrorCode 2 rows get empty text with sort value int.MaxValue, larger
                        // than any real disk index.
                        if (hostDisk.ErrorCode != 2)
                        {
                            cell = SSCTableCell.CreateNumberCell(hostDisk.DiskIndex.ToString());
                            cell.SetSortValue((object)hostDisk.DiskIndex);
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                            cell.SetSortValue((object)int.MaxValue);
                        }
                        break;
                    case 1:
                        if (hostDisk.BootDevice)
                        {
                            cell = SSCTableCell.CreateImageCell(Resources.Images.Img_BootDevice_True, "");
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                        }
                        break;
                    case 2:
                        {
                            string lunText = "";
                            // Normal rows show Lun, and error-2 rows show ConnectLun. In both
                            // cases -1 means unset and leaves the cell empty, so Lun 3 shows 3,
                            // and ErrorCode 2 with ConnectLun -1 shows nothing.
                            if (hostDisk.ErrorCode != 2)
                            {
                                if (hostDisk.Lun != -1)
                                {
                                    lunText = hostDisk.Lun.ToString();
                                }
                            }
                            else if (hostDisk.ConnectLun != -1)
                            {
                                lunText = hostDisk.ConnectLun.ToString();
                            }
                            cell = SSCTableCell.CreateNumberCell(lunText);
                        }
                        break;
                    case 3:
                        {
                            string arrayName = null;
                            string arrayId = null;
                            // The cell id is the array's Guid in the default hyphenated format, or
                            // null when there is no array; in that case the name is empty and no
                            // tooltip is set.
                            if (hostDisk.DiskArray != null)
                            {
                                arrayName = hostDisk.DiskArray.Name;
                                arrayId = hostDisk.DiskArray.Identifier.ToString();
                            }
                            else
                            {
                                arrayName = "";
                            }
                            cell = SSCTableCell.CreateTextCell(arrayName);
                            cell.id = arrayId;
                            if (hostDisk.DiskArray != null)
                            {
                                cell.title = arrayName;
                            }
                        }
                        break;
                    case 4:
                        {
                            string volumeName = null;
                            if (hostDisk.DiskVolume != null)
                            {
                                volumeName = hostDisk.DiskVolume.Name;
                            }
                            else
                            {
                                volumeName = "";
                            }
                            cell = SSCTableCell.CreateTextCell(volumeName);
                            cell.title = volumeName;
                        }
                        break;
                    case 5:
                        {
                            string sharedText = null;
                            if (hostDisk.DiskVolume != null)
                            {
                                if (hostDisk.DiskVolume.SharedFlag)
                                {
                                    sharedText = Resources.Messages.Text_Shared;
                                }
                                else
                                {
                                    sharedText = Resources.Messages.Text_UnShared;
                                }
                            }
                            else
                            {
                                sharedText = "";
                            }
                            cell = SSCTableCell.CreateTextCell(sharedText);
                        }
                        break;
                    case 6:
                        // The HBA is shown only for rows that are neither error 2 nor Volume type.
                        // An empty HbaNumber shows the all label with id ALL, which SaveStorage
                        // maps back to an empty HbaNumber, and the remaining rows show nothing but
                        // still carry id ALL. From this column on, DiskVolume must be non-null.
                        if (hostDisk.ErrorCode != 2 && hostDisk.DiskVolume.Type != DiskVolumeType.Volume)
                        {
                            if (string.IsNullOrEmpty(hostDisk.HbaNumber))
                            {
                                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_All);
                                cell.id = "ALL";
                            }
                            else
                            {
                                cell = SSCTableCell.CreateTextCell(hostDisk.HbaNumber);
                                cell.id = hostDisk.HbaNumber;
                                cell.title = hostDisk.HbaNumber;
                            }
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                            cell.id = "ALL";
                        }
                        break;
                    case 7:
                        // The host address applies only to Volume-type disks. A null address shows
                        // the unknown label and takes the volume's Guid as cell id, while a set
                        // address becomes both text and tooltip.
                        if (hostDisk.DiskVolume.Type == DiskVolumeType.Volume)
                        {
                            if (hostDisk.HostAddress != null)
                            {
                                cell = SSCTableCell.CreateTextCell(hostDisk.HostAddress);
                                cell.title = hostDisk.HostAddress;
                            }
                            else
                            {
                                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Unknown);
                                cell.id = hostDisk.DiskVolume.Identifier.ToString();
                            }
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                        }
                        break;
                    case 8:
                        // The cell id is the numeric code as text, for example 3. It is set after
                        // CreateErrorCodeCell, so it holds for every code.
                        cell = StorageUtility.CreateErrorCodeCell(hostDisk);
                        cell.id = hostDisk.ErrorCode.ToString();
                        break;
                    case 9:
                        // Editable rows get a link that calls the page script editStorage with the
                        // N-format volume id, and error-2 rows get a non-link image with the
                        // cannot-edit text. Both are centered.
                        if (hostDisk.ErrorCode != 2)
                        {
                            cell = SSCTableCell.CreateImageLinkCell("", "javascript:editStorage('" + hostDisk.DiskVolume.Identifier.ToString("N") + "')", Resources.Images.Img_Property, Resources.Messages.Button_Edit);
                        }
                        else
                        {
                            cell = SSCTableCell.CreateImageTextCell("", Resources.Images.Img_Edit_Error, Resources.Messages.Text_Button_CannotEdit);
                        }
                        cell.css = "center";
                        break;
                    case 10:
                        // The text is set to the Boolean true only when the array type equals one
                        // fixed type string exactly, with case counted; otherwise the cell stays
                        // blank.
                        if (hostDisk.DiskArray != null && hostDisk.DiskArray.Type == "NetAppStorage")
                        {
                            cell.text = true;
                        }
                        break;
                }
                return cell;
            }
        }

        /// <summary>
        /// Server group storage Table Model
        /// </summary>
        private class ServerGroupStorageTableModel : SSCTableModel
        {
            public ServerGroupStorageTableModel(int columnCount)
                : base(columnCount)
            {
            }

            /// <summary>
            /// Same mapping as StorageTableModel but without the LUN column, so the array name,
            /// volume name, shared, HBA and address columns each move down by one. The edit action
            /// then comes at 7, before the status at 8, and the type flag is at 9.
            /// </summary>
            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                SSCTableCell cell = new SSCTableCell();
                HostDiskInformation hostDisk = obj as HostDiskInformation;
                switch (column)
                {
                    case 0:
                        if (hostDisk.ErrorCode != 2)
                        {
                            cell = SSCTableCell.CreateNumberCell(hostDisk.DiskIndex.ToString());
                            cell.SetSortValue((object)hostDisk.DiskIndex);
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                            cell.SetSortValue((object)int.MaxValue);
                        }
                        break;
                    case 1:
                        if (hostDisk.BootDevice)
                        {
                            cell = SSCTableCell.CreateImageCell(Resources.Images.Img_BootDevice_True, "");
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                        }
                        break;
                    case 2:
                        {
                            string arrayName = null;
                            string arrayId = null;
                            if (hostDisk.DiskArray != null)
                            {
                                arrayName = hostDisk.DiskArray.Name;
                                arrayId = hostDisk.DiskArray.Identifier.ToString();
                            }
                            else
                            {
                                arrayName = "";
                            }
                            cell = SSCTableCell.CreateTextCell(arrayName);
                            cell.id = arrayId;
                            if (hostDisk.DiskArray != null)
                            {
                                cell.title = arrayName;
                            }
                        }
                        break;
                    case 3:
                        {
                            string volumeName = null;
                            if (hostDisk.DiskVolume != null)
                            {
                                volumeName = hostDisk.DiskVolume.Name;
                            }
                            else
                            {
                                volumeName = "";
                            }
                            cell = SSCTableCell.CreateTextCell(volumeName);
                            cell.title = volumeName;
                        }
                        break;
                    case 4:
                        {
                            string sharedText = null;
                            if (hostDisk.DiskVolume != null)
                            {
                                if (hostDisk.DiskVolume.SharedFlag)
                                {
                                    sharedText = Resources.Messages.Text_Shared;
                                }
                                else
                                {
                                    sharedText = Resources.Messages.Text_UnShared;
                                }
                            }
                            else
                            {
                                sharedText = "";
                            }
                            cell = SSCTableCell.CreateTextCell(sharedText);
                        }
                        break;
                    case 5:
                        if (hostDisk.ErrorCode != 2 && hostDisk.DiskVolume.Type != DiskVolumeType.Volume)
                        {
                            if (string.IsNullOrEmpty(hostDisk.HbaNumber))
                            {
                                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_All);
                                cell.id = "ALL";
                            }
                            else
                            {
                                cell = SSCTableCell.CreateTextCell(hostDisk.HbaNumber);
                                cell.id = hostDisk.HbaNumber;
                                cell.title = hostDisk.HbaNumber;
                            }
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                            cell.id = "ALL";
                        }
                        break;
                    case 6:
                        if (hostDisk.DiskVolume.Type == DiskVolumeType.Volume)
                        {
                            if (hostDisk.HostAddress != null)
                            {
                                cell = SSCTableCell.CreateTextCell(hostDisk.HostAddress);
                                cell.title = hostDisk.HostAddress;
                            }
                            else
                            {
                                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Unknown);
                                cell.id = hostDisk.DiskVolume.Identifier.ToString();
                            }
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                        }
                        break;
                    case 7:
                        if (hostDisk.ErrorCode != 2)
                        {
                            cell = SSCTableCell.CreateImageLinkCell("", "javascript:editStorage('" + hostDisk.DiskVolume.Identifier.ToString("N") + "')", Resources.Images.Img_Property, Resources.Messages.Button_Edit);
                        }
                        else
                        {
                            cell = SSCTableCell.CreateImageTextCell("", Resources.Images.Img_Edit_Error, Resources.Messages.Text_Button_CannotEdit);
                        }
                        cell.css = "center";
                        break;
                    case 8:
                        cell = StorageUtility.CreateErrorCodeCell(hostDisk);
                        cell.id = hostDisk.ErrorCode.ToString();
                        break;
                    case 9:
                        if (hostDisk.DiskArray != null && hostDisk.DiskArray.Type == "NetAppStorage")
                        {
                            cell.text = true;
                        }
                        break;
                }
                return cell;
            }
        }

        #endregion

        #region "5.1 Storage Pool Tag summary table"

        /// <summary>
        /// Fetches tag summaries for the disk array and shows them through a tag model with columns
        /// 0 to 6, limited to maxRow rows; a null result leaves the model empty. The page is handed
        /// to the model because column 2 reads its format string from the page's local resources.
        /// </summary>
        public static SSCTableView InitStoragePoolTagListTable(DiskArray diskArray, SSCPage page, int maxRow, int columnCount)
        {
            IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
            StoragePoolTagSummary[] StoragePoolTagSummaries = manager.EnumerateStoragePoolTagSummary(diskArray);

            SSCTableView tableView = new SSCTableView();
            StoragePooTagListTableModel tableModel = new StoragePooTagListTableModel(page, columnCount);
            if (StoragePoolTagSummaries != null)
            {
                tableModel.SetObjects(StoragePoolTagSummaries);
            }
            tableView = SSCUtility.CreateSSCTableView(tableModel, maxRow);
            return tableView;
        }

        /// <summary>
        /// Maps a StoragePoolTagSummary to its tag name, size, allocated-usage bar, physical size,
        /// consumed-usage bar, largest volume size and links to the summary's disk arrays.
        /// </summary>
        private class StoragePooTagListTableModel : SSCTableModel
        {
            private SSCPage page;

            public StoragePooTagListTableModel(SSCPage page, int columnCount)
                : base(columnCount)
            {
                this.page = page;
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                SSCTableCell cell = new SSCTableCell();
                StoragePoolTagSummary StoragePoolTAG = obj as StoragePoolTagSummary;
                // rate and capInfo start as placeholders and are only read in columns 2 and 4,
                // which set them first.
                float rate = float.Epsilon;
                string capInfo = "";
                switch (column)
                {
                    case 0:
                        cell = SSCTableCell.CreateTextCell(StoragePoolTAG.TagName);
                        cell.SetSortValue(StoragePoolTAG.TagName);
                        break;
                    case 1:
                        cell = SSCTableCell.CreateNumberCell(StorageUtility.GetOptimizedSizeAndUnits(StoragePoolTAG.Size));
                        cell.SetSortValue((object)StoragePoolTAG.Size);
                        break;
                    case 2:
                        rate = SSCUtility.GetRatePercent(StoragePoolTAG.Usage, StoragePoolTAG.Size);
                        capInfo = StorageUtility.GetOptimizedSizeAndUnits(StoragePoolTAG.Usage);

                        // The allocated bar uses a fixed color and the page's Text_Format_F0 local
                        // resource for both labels, so its color does not change with the rate.
                        // The rate itself is the sort value.
                        cell = SSCTableCell.CreateProgressCell(string.Format(page.GetLocalResourceObject("Text_Format_F0").ToString(), rate), 50, capInfo, "#00BFFF", string.Format(page.GetLocalResourceObject("Text_Format_F0").ToString(), rate));
                        cell.SetSortValue((object)rate);

                        break;
                    case 3:
                        cell = SSCTableCell.CreateNumberCell(StorageUtility.GetOptimizedSizeAndUnits(StoragePoolTAG.PhysicalSize));
                        cell.SetSortValue((object)StoragePoolTAG.PhysicalSize);
                        break;
                    case 4:
                        rate = SSCUtility.GetRatePercent(StoragePoolTAG.ConsumedSize, StoragePoolTAG.PhysicalSize);
                        capInfo = StorageUtility.GetOptimizedSizeAndUnits(StoragePoolTAG.ConsumedSize);
                        // The consumed bar goes through CreateProgressCell with Vector.Positive,
                        // so it turns yellow from 60 and red from 80, as in the storage pool info
                        // view.
                        cell = StorageUtility.CreateProgressCell(rate, capInfo, StorageUtility.Vector.Positive);
                        cell.SetSortValue((object)rate);
                        break;
                    case 5:
                        cell = SSCTableCell.CreateNumberCell(StorageUtility.GetOptimizedSizeAndUnits(StoragePoolTAG.MaxVolumeSize));
                        cell.SetSortValue((object)StoragePoolTAG.PhysicalSize);
                        break;
                    case 6:
                        // Creates one link cell per disk array: the name followed by a newline,
                        // pointing at the URL SSCUtility builds from the array's Guid. The cell
                        // array itself is the sort value. DiskArrayList must be non-null, and an
                        // empty list gives an empty container.
                        SSCTableCell[] linkCells = new SSCTableCell[StoragePoolTAG.DiskArrayList.Length];

                        for (int i = 0; i < StoragePoolTAG.DiskArrayList.Length; i++)
                        {
                            DiskArray disk = StoragePoolTAG.DiskArrayList[i];
                            SSCTableCell linkCell = SSCTableCell.CreateLinkCell(disk.Name + "\n", SSCUtility.GetActionSelectedUrlByGuid(disk.Identifier));
                            linkCells[i] = linkCell;
                        }
                        cell.type = "container";
                        cell.cells = linkCells;
                        cell.SetSortValue(linkCells);

                        break;
                }
                return cell;
            }
        }
        #endregion

        #region "5.2 Disk informationDetail Tables"

        /// <summary>
        /// Builds a four-column event table for the target. Null or empty histories leave the model
        /// without rows. No row limit is passed to CreateSSCTableView here, unlike in the storage
        /// tables.
        /// </summary>
        public static SSCTableView InitEventHistoryListTable(Guid targetId, ElementType Type)
        {
            IJobLogManager manager = SSCUtility.GetManagerByType(typeof(IJobLogManager).Name) as IJobLogManager;
            EventHistory[] histories = manager.EnumerateEventHistoryOfTarget(targetId, Type);

            SSCTableView tableView = new SSCTableView();
            EventHistoryTableModel tableModel = new EventHistoryTableModel(4);
            if (histories != null && histories.Length > 0)
            {
                tableModel.SetObjects(histories, GetEventHistoryRowlId(histories));
            }
            tableView = SSCUtility.CreateSSCTableView(tableModel);

            return tableView;
        }


        /// <summary>
        /// </summary>
        /// <param name="eventHistoryList"></param>
        /// <returns></returns>
        private static string[] GetEventHistoryRowlId(EventHistory[] eventHistoryList)
        {
            // Row ids come from SSCUtility.GuidToString applied to each event's Identifier, in
            // event order.
            string[] rowId = new string[eventHistoryList.Length];
            for (int i = 0; i < eventHistoryList.Length; i++)
            {
                rowId[i] = SSCUtility.GuidToString(eventHistoryList[i].Identifier);
            }
            return rowId;
        }

        /// <summary>
        /// Maps severity codes 0 to 11 to localized labels. Any other code, negative or above 11,
        /// returns an empty string.
        /// </summary>
        public static string GetServerityToString(int severity)
        {
            string serverity = "";
            switch (severity)
            {
                case 0:
                    serverity = Resources.Messages.Text_Unknown;
                    break;
                case 1:
                    serverity = Resources.Messages.Text_Other;
                    break;
                case 2:
                    serverity = Resources.Messages.Text_Information;
                    break;
                case 3:
                    serverity = Resources.Messages.Text_DegradedOrWarning;
                    break;
                case 4:
                    serverity = Resources.Messages.Text_Minor;
                    break;
                case 5:
                    serverity = Resources.Messages.Text_Major;
                    break;
                case 6:
                    serverity = Resources.Messages.Text_Critica;
                    break;
                case 7:
                    serverity = Resources.Messages.Text_FatalOrNonRecoverable;
                    break;
                case 8:
                    serverity = Resources.Messages.Text_Success;
                    break;
                case 9:
                    serverity = Resources.Messages.Text_Event_Error;
                    break;
                case 10:
                    serverity = Resources.Messages.Text_SecurityIssue;
                    break;
                case 11:
                    serverity = Resources.Messages.Text_ServiceUnavailable;
                    break;
            }
            return serverity;
        }


        /// <summary>
        /// The four columns are event number, accept date, severity label and message.
        /// </summary>
        private class EventHistoryTableModel : SSCTableModel
        {
            public EventHistoryTableModel(int columnCount)
                : base(columnCount)
            {

            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                SSCTableCell cell = null;
                EventHistory history = obj as EventHistory;
                switch (column)
                {
                    case 0:
                        cell = SSCTableCell.CreateTextCell(history.EventNumber);
                        cell.SetSortValue(history.EventNumber);
                        break;
                    case 1:
                        cell = SSCTableCell.CreateDateTimeCell(history.AcceptDate);
                        // The date's sort key is its Ticks value, a long that follows the date's
                        // time rather than its displayed text.
                        cell.SetSortValue((object)history.AcceptDate.Ticks);
                        break;
                    case 2:
                        cell = SSCTableCell.CreateTextCell(StorageUtility.GetServerityToString(history.Severity));
                        // Severity sorts by its localized label text, not by the numeric code, so
                        // the order follows the label strings of the current language.
                        cell.SetSortValue((object)cell.text);
                        break;
                    case 3:
                        cell = SSCTableCell.CreateTextCell(history.Message);
                        cell.SetSortValue((object)cell.text);
                        break;
                }

                return cell;
            }
        }
        #endregion

        #region Storage utility
        /// <summary>
        /// Direction for CreateProgressCell: Positive uses the rate itself as the level, and the
        /// other member uses 100 minus the rate.
        /// </summary>
        public enum Vector
        {
            Positive,
            Negatice
        }

        /// <summary>
        /// A pending delete wins over every hardware status, so a Ready volume that is being
        /// deleted shows the delete-pending icon. Otherwise Ready, Faulted and Degraded each pick
        /// their own icon, and any other status gets the unknown icon.
        /// </summary>
        public static string GetDiskVolumeIcon(DiskVolume diskVolume)
        {
            //delete pending(as disk volumn "deleting")
            if ((diskVolume.ManagedSubStatus & ZenvoNor.ManagedSubStatus.DeletePending)
                == ZenvoNor.ManagedSubStatus.DeletePending)
            {
                return Resources.Images.Img_DiskVolume_DeletePending;
            }

            //green
            if (diskVolume.HardwareStatus == HardwareStatus.Ready)
            {
                return Resources.Images.Img_DiskVolume;
            }
            //Red
            else if (diskVolume.HardwareStatus == HardwareStatus.Faulted)
            {
                return Resources.Images.Img_DiskVolume_Error;
            }
            //Yellow
            else if (diskVolume.HardwareStatus == HardwareStatus.Degraded)
            {
                return Resources.Images.Img_DiskVolume_Warning;
            }
            //Grey
            return Resources.Images.Img_DiskVolume_Unknown;
        }

        /// <summary>
        /// check whether the disk array is editable
        /// </summary>
        /// <returns></returns>
        public static bool IsEditDiskArray(string diskArrayType, ManufacturerId manufactureId)
        {
            // A null type returns false before ToUpper is called, even when the manufacturer test
            // alone would have made the array editable.
            if (diskArrayType == null)
            {
                return false;
            }

            bool isEdit = false;
            // "NetAppStorage" must match exactly, while the two CLARiiON spellings match
            // case-insensitively. A CALTETIX manufacturer makes any type editable.
            if ("NetAppStorage".Equals(diskArrayType) ||
                string.Equals("CLARIX", diskArrayType.ToUpper()) ||
                string.Equals("CLARIION", diskArrayType.ToUpper()) ||
                manufactureId == ManufacturerId.CALTETIX
                )
            {
                isEdit = true;
            }
            return isEdit;
        }

        /// <summary>
        /// Flags are tested as Normal, then Error, then Warning, so a status with both the Normal
        /// and Error bits shows the normal icon. When none match, the unknown icon is returned.
        /// </summary>
        public static string GetDiskArrayIcon(SummaryStatus summaryStatus)
        {
            if ((summaryStatus & SummaryStatus.Normal) == SummaryStatus.Normal)
            {
                return Resources.Images.Img_DiskArray;
            }
            else if ((summaryStatus & SummaryStatus.Error) == SummaryStatus.Error)
            {
                return Resources.Images.Img_DiskArray_Error;
            }
            else if ((summaryStatus & SummaryStatus.Warning) == SummaryStatus.Warning)
            {
                return Resources.Images.Img_DiskArray_Warning;
            }
            return Resources.Images.Img_DiskArray_Unknown;
        }
        #endregion
    }
}
