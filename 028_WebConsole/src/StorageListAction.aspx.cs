/*
 * Serves the storage list screen as a JSON endpoint: Page_Load reads the "action" request
 * parameter, optionally carries out an operation (release, share, unshare, collect, or tag and
 * IOPS edits), and writes a Hashtable serialized by JsonSerializer to the response. The full
 * response holds four table views (pool tags, disk volumes, storage pools, disk arrays) plus a
 * summary table. The list views are saved through SSCUtility so that the "regularlyupdate" action
 * can rebuild them later with the same page size. Page fields act as per-request accumulators: the
 * list builders fill counts, totals and a per-array size dictionary, and the disk array model and
 * the summary table read them afterwards. For that reason the pool list must be built before those
 * two.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebConsole.Serialize;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Web.Util;
using System.Collections.Generic;
using WebConsole.Serialize.JSON;
using WebConsole.Web.DataModel;
using WebConsole.Web.Properties;
using log4net;

// Page for StorageList 

public partial class Resource_Storage_Action_StorageListAction : SSCPage
{
    #region Class

    /// <summary>
    /// Totals for one disk array, summed over all the storage pools that reference it.
    /// InitStoragePoolListTable creates one per array id and adds each later pool's figures into
    /// it, so the fields are mutable rather than fixed at construction.
    /// </summary>
    private class StorageInfo
    {
        /// <summary>
        /// Four parallel totals. Size and Usage feed the allocated-usage percentage, and
        /// Physicalsize and Consumedsize feed the real-usage percentage, so each pair must describe
        /// the same set of pools.
        /// </summary>
        public Int64 Size = 0;
        public Int64 Usage = 0;
        public Int64 Physicalsize = 0;
        public Int64 Consumedsize = 0;

        public StorageInfo(Int64 size, Int64 usage, Int64 physicalsize, Int64 consumedsize)
        {
            this.Size = size;
            this.Usage = usage;
            this.Physicalsize = physicalsize;
            this.Consumedsize = consumedsize;
        }
    }

    /// <summary>
    /// Snapshot of the page's accumulator fields, taken once every list has been built. It is the
    /// single object rendered by BaseInfoTableModel, and the model shows each field in its own row.
    /// </summary>
    private class BaseInfo
    {
        public int daCount = 0;
        public int spCount = 0;
        public int dvCount = 0;
        public int allDvCount = 0;
        public Int64 Size = 0;
        public Int64 Usage = 0;
        public Int64 Physicalsize = 0;
        public Int64 Consumedsize = 0;
        /// <summary>
        /// Set when at least one individual pool reaches 60 or 80 percent real usage; the page
        /// totals play no part. Both can be true at once, and in that case ConvertToRows shows only
        /// the 80 percent warning.
        /// </summary>
        public Boolean IsExist_Over60 = false;
        public Boolean IsExist_Over80 = false;

        /// <summary>
        /// Parameter order differs from the field order: alldvcount comes last, after the two
        /// flags. A caller must match this order, as InitBaseInfoTable does, or the counts shift
        /// silently because several parameters share a type.
        /// </summary>
        public BaseInfo(int da, int sp, int dv, Int64 size, Int64 usage, Int64 physicalsize, Int64 consumedsize, Boolean isExist_Over60, Boolean isExist_Over80, int alldvcount)
        {
            this.daCount = da;
            this.spCount = sp;
            this.dvCount = dv;
            this.Size = size;
            this.Usage = usage;
            this.Physicalsize = physicalsize;
            this.Consumedsize = consumedsize;
            this.IsExist_Over60 = isExist_Over60;
            this.IsExist_Over80 = isExist_Over80;
            this.allDvCount = alldvcount;
        }
    }

    /// <summary>
    /// Renders the summary panel as a two-column key/value table. It is an object model rather than
    /// a column model, so it builds whole rows from one BaseInfo object instead of cells per column
    /// index.
    /// </summary>
    private class BaseInfoTableModel : WebConsole.Serialize.SSCObjectTableModel
    {
        /// <summary>
        /// Kept only to resolve the page-local "Text_Format_F0" resource used to format the
        /// percentage labels.
        /// </summary>
        private Resource_Storage_Action_StorageListAction page;
        public BaseInfoTableModel(Resource_Storage_Action_StorageListAction page)
            : base()
        {
            this.page = page;
        }

        /// <summary>
        /// Builds up to eight rows in a fixed order: disk array count, pool count, volume counts,
        /// total size, allocated usage, physical size, real usage, and an optional capacity
        /// warning. The 50% widths set on the first row's cells size both columns of the table.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(Object obj)
        {
           
            // Holds a percentage from GetRatePercent. It is reused first for Usage against Size
            // and then for Consumedsize against Physicalsize.
            var per = Single.Epsilon;
            string size = "";

            // Any object other than a BaseInfo, null included, falls through to the empty row
            // array at the end.
            if (obj is BaseInfo)
            {
                var info = obj as BaseInfo;

                List<SSCTableCell> cells = new List<SSCTableCell>();



                var labelDiskArray = WebConsole.Serialize.SSCTableCell.CreateTextCell(Resources.Messages.Text_DiskArrayNumber);

                labelDiskArray.width = "50%";
                cells.Add(labelDiskArray);

                var contentDiskArray = WebConsole.Serialize.SSCTableCell.CreateTextCell(info.daCount.ToString());
                contentDiskArray.width = "50%";
                cells.Add(contentDiskArray);

                var diskArrayRow = WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(cells);




                var labelPool = WebConsole.Serialize.SSCTableCell.CreateTextCell(Resources.Messages.Text_StoragePoolNumber);

               
                cells.Add(labelPool);

                var contentPool = WebConsole.Serialize.SSCTableCell.CreateTextCell(info.spCount.ToString());
                
                cells.Add(contentPool);

                // The same cells list is passed to every row; CreateSSCTableRow takes the cells
                // added since the row before and empties the list.
                var poolRow = WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(cells);


                var labelDisk = WebConsole.Serialize.SSCTableCell.CreateTextCell(Resources.Messages.Text_DiskVolumeNumber+"("+Resources.Messages.Text_ManagedStatus+")");
                cells.Add(labelDisk);

                // Shows the total count first and the managed count in parentheses. For example,
                // managed arrays reporting 12 volumes in AllDiskVolumeCount with 9 managed volumes
                // enumerated give "12(9)".
                var contentDisk = WebConsole.Serialize.SSCTableCell.CreateTextCell(info.allDvCount.ToString()+"("+ info.dvCount.ToString()+")");
                cells.Add(contentDisk);

                var diskRow = WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(cells);


                var labelSize = WebConsole.Serialize.SSCTableCell.CreateTextCell(Resources.Messages.Text_LimitSize);
                cells.Add(labelSize);

                var contentSize = WebConsole.Serialize.SSCTableCell.CreateTextCell(WebConsole.Web.Util.StorageUtility.GetOptimizedSizeAndUnits(info.Size));
                cells.Add(contentSize);

                var sizeRow = WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(cells);
                

                var labelUsage = WebConsole.Serialize.SSCTableCell.CreateTextCell(Resources.Messages.Text_AllocatedSize);
                cells.Add(labelUsage);

                // Allocated usage is measured against the logical Size total, while the real-usage
                // row further down measures Consumedsize against Physicalsize. The two bars
                // therefore use different denominators.
                per = WebConsole.Web.Util.SSCUtility.GetRatePercent(info.Usage, info.Size);
                size = WebConsole.Web.Util.StorageUtility.GetOptimizedSizeAndUnits(info.Usage);

                // The same formatted percentage string serves as both the bar label and the
                // tooltip text. Only the middle arguments carry the sized amount and the fixed
                // colour.
                var contentUsage = WebConsole.Serialize.SSCTableCell.CreateProgressCell(string.Format(page.GetLocalResourceObject("Text_Format_F0").ToString(), per), 50, size,"#00BFFF",string.Format(page.GetLocalResourceObject("Text_Format_F0").ToString(), per));
                cells.Add(contentUsage);


                var usageRow = WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(cells);



                var labelPhysicalSize = WebConsole.Serialize.SSCTableCell.CreateTextCell(Resources.Messages.Text_PhysicsVolume);
               cells.Add(labelPhysicalSize);

                var contentPhysicalSize = WebConsole.Serialize.SSCTableCell.CreateTextCell(WebConsole.Web.Util.StorageUtility.GetOptimizedSizeAndUnits(info.Physicalsize));
                cells.Add(contentPhysicalSize);

                var physicalSizeRow = WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(cells);




                var labelConsumedSize = WebConsole.Serialize.SSCTableCell.CreateTextCell(Resources.Messages.Text_RealUsage);
                cells.Add(labelConsumedSize);

                // Uses the page-wide totals, so this bar can stay below 60 even when the warning
                // row appears. The warning flags come from individual pools: one pool at 85 of 100
                // next to an empty pool of 100 gives 42.5 overall but still sets IsExist_Over80.
                per = WebConsole.Web.Util.SSCUtility.GetRatePercent(info.Consumedsize, info.Physicalsize);
                size = WebConsole.Web.Util.StorageUtility.GetOptimizedSizeAndUnits(info.Consumedsize);

                // Real usage goes through StorageUtility.CreateProgressCell with Vector.Positive,
                // unlike the allocated bar above, which sets its colour directly.
                var contentConsumedSize = WebConsole.Web.Util.StorageUtility.CreateProgressCell(per, size, StorageUtility.Vector.Positive);


                cells.Add(contentConsumedSize);

                var consumedSizeRow = WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(cells);

               //capacity warning
                if (info.IsExist_Over60 == true || info.IsExist_Over80 == true)
                {
                    // A single-cell row spanning both columns, added only when at least one pool
                    // crossed a threshold.
                    var capacity_warning=new SSCTableRow(1);
                    SSCTableCell warning;
                    // The 80 percent check comes first, so a pool at 85 shows only the error icon
                    // and text, even though it also set the 60 percent flag.
                    if (info.IsExist_Over80 == true)
                    {
                        warning = SSCTableCell.CreateImageTextCell((String)page.GetGlobalResourceObject("Messages", "Text_Warning_Capacity_Over80"),
                          Resources.Images.Img_Resource_Error, "");
                    }
                    else
                    {

                        warning = SSCTableCell.CreateImageTextCell((String)page.GetGlobalResourceObject("Messages", "Text_Warning_Capacity_Over60"),
                                                  Resources.Images.Img_Resource_Warning, "");

                    }
                    warning.colSpan = "2";
                    capacity_warning.cells = new SSCTableCell[] { warning };
                    // The warning row is appended last, after the seven data rows. The order here
                    // is the display order.
                    return new SSCTableRow[] { diskArrayRow, poolRow, diskRow, sizeRow, usageRow, physicalSizeRow, consumedSizeRow, capacity_warning };


                }


                return new SSCTableRow[] { diskArrayRow, poolRow, diskRow, sizeRow, usageRow, physicalSizeRow, consumedSizeRow};


            }

            // Reached only when obj is not a BaseInfo. An empty array renders as an empty table
            // rather than failing.
            return new SSCTableRow[] { };
                
           
                    
                
            


        }
   
    }
    /// <summary>
    /// Column model for the disk array list: name link, serial number, type, then four size
    /// columns. The size columns come from the shared per-array totals and not from the
    /// DiskArrayDetail itself.
    /// </summary>
    private class DiskArrayListTableModel : WebConsole.Serialize.SSCTableModel
    {
        
        private Resource_Storage_Action_StorageListAction page;
        /// <summary>
        /// This is the page's own dictionary, passed by reference. It is empty until
        /// InitStoragePoolListTable has run, so arrays read before the pool list is built show
        /// blank size columns.
        /// </summary>
        private Dictionary<Guid, StorageInfo> diskArrayIdAndSize;
        /// <summary>
        /// Must match the number of case labels 0 to 6 in ConvertToCell; the base constructor
        /// receives it as the column count.
        /// </summary>
        public const int COLUMN_COUNT = 7;

        public DiskArrayListTableModel(Resource_Storage_Action_StorageListAction page, Dictionary<Guid, StorageInfo> sizeList)
            : base(COLUMN_COUNT)
        {
            this.page = page;
            this.diskArrayIdAndSize = sizeList;
        }

        /// <summary>
        /// Casts without a type check. Each case reads from diskArray, so the model must only be
        /// given DiskArrayDetail objects, as InitDiskArrayListTable does.
        /// </summary>
        public override SSCTableCell ConvertToCell(Object obj, int column)
        {
            WebConsole.Serialize.SSCTableCell cell = new WebConsole.Serialize.SSCTableCell();
            var diskArray = obj as DiskArrayDetail;
            var per = Single.Epsilon;
            string size = "";


            switch (column)
            {
                case 0:
                    // The name cell links to the array's own page through its Guid and uses an
                    // icon chosen from SummaryStatus. The name also serves as the tooltip.
                    cell = WebConsole.Serialize.SSCTableCell.CreateImageLinkCell(diskArray.Name, WebConsole.Web.Util.SSCUtility.GetActionSelectedUrlByGuid(diskArray.Identifier), StorageUtility.GetDiskArrayIcon(diskArray.SummaryStatus),diskArray.Name);
                    cell.SetSortValue(diskArray.Name);
                    break;
                case 1:
                    cell.type = "text";
                    cell.text = diskArray.SerialNumber;
                    cell.SetSortValue(diskArray.SerialNumber);
                    break;
                case 2:
                    cell.type = "text";
                    cell.text = diskArray.Type;
                    cell.SetSortValue(diskArray.Type);
                    break;

                case 3:
                    cell.type = "number";
                    // An array with no pools has no dictionary entry. Each size column then shows
                    // an empty cell whose sort value is the type's MinValue, so these rows sort
                    // together as the smallest values.
                    if (diskArrayIdAndSize.ContainsKey(diskArray.Identifier))
                    {
                        cell.text = WebConsole.Web.Util.StorageUtility.GetOptimizedSizeAndUnits(diskArrayIdAndSize[diskArray.Identifier].Size);
                        cell.SetSortValue(diskArrayIdAndSize[diskArray.Identifier].Size);
                    }
                    else
                    {
                        cell.text = "";
                        cell.SetSortValue( Int64.MinValue);
                    }
                    break;
                // Allocated-usage bar for one array, computed from the pool-summed Usage and Size.
                // The percentage itself becomes the sort value, so sorting follows the ratio
                // rather than the displayed size.
                case 4:
                    if (diskArrayIdAndSize.ContainsKey(diskArray.Identifier))
                    {
                        per = WebConsole.Web.Util.SSCUtility.GetRatePercent(diskArrayIdAndSize[diskArray.Identifier].Usage, diskArrayIdAndSize[diskArray.Identifier].Size);
                        size = WebConsole.Web.Util.StorageUtility.GetOptimizedSizeAndUnits(diskArrayIdAndSize[diskArray.Identifier].Usage);


                        cell = SSCTableCell.CreateProgressCell(string.Format(page.GetLocalResourceObject("Text_Format_F0").ToString(), per), 50, size,"#00BFFF",string.Format(page.GetLocalResourceObject("Text_Format_F0").ToString(), per));
                        cell.SetSortValue(per);
                    }
                    else
                    {
                        // A progress cell is never created without totals. The plain text cell
                        // keeps the column sortable, with Single.MinValue matching the float sort
                        // values of the other rows.
                        cell.type = "text";
                        cell.text = "";
                        cell.SetSortValue(Single.MinValue);
                    }
                        
                    break;
                case 5:
                    cell.type = "number";
                    if (diskArrayIdAndSize.ContainsKey(diskArray.Identifier) )
                    {
                        cell.text = WebConsole.Web.Util.StorageUtility.GetOptimizedSizeAndUnits(diskArrayIdAndSize[diskArray.Identifier].Physicalsize);
                        cell.SetSortValue(diskArrayIdAndSize[diskArray.Identifier].Physicalsize);
                    }
                    else
                    {
                        cell.text = "";
                        cell.SetSortValue(Int64.MinValue);
                    }
                    break;
                // The type is first set to text so that the fallback cell in the else branch is
                // valid. When totals exist, the whole cell is replaced by a progress cell.
                case 6:
                    cell.type = "text";

                    if (diskArrayIdAndSize.ContainsKey(diskArray.Identifier) )
                    {
                        per = WebConsole.Web.Util.SSCUtility.GetRatePercent(diskArrayIdAndSize[diskArray.Identifier].Consumedsize, diskArrayIdAndSize[diskArray.Identifier].Physicalsize);
                        size = WebConsole.Web.Util.StorageUtility.GetOptimizedSizeAndUnits(diskArrayIdAndSize[diskArray.Identifier].Consumedsize);


                        // Uses the same real-usage bar style as the summary table, so the array
                        // and summary figures look alike.
                        cell = WebConsole.Web.Util.StorageUtility.CreateProgressCell(per, size,StorageUtility.Vector.Positive);
                        cell.SetSortValue(per);
                 
                    }
                    else
                    {
                        cell.text = "";
                        cell.SetSortValue(Single.MinValue);
                    }
                    break;
                default:
                    //do nothing
                    break;
            }
            return cell;
        }
    }
    /// <summary>
    /// Column model for the storage pool list. Unlike the disk array model, every figure comes
    /// straight from the StoragePool object, so it does not depend on the shared dictionary.
    /// </summary>
    private class StoragePoolListTableModel : WebConsole.Serialize.SSCTableModel
    {
        private IStorageManager storageManager;
        private Resource_Storage_Action_StorageListAction page;
        /// <summary>
        /// Eleven columns, matching case labels 0 to 10 in ConvertToCell.
        /// </summary>
        public const int COLUMN_COUNT = 11;

        public StoragePoolListTableModel(Resource_Storage_Action_StorageListAction page)
            : base(COLUMN_COUNT)
        {
            this.page = page;
            storageManager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        }

        public override WebConsole.Serialize.SSCTableCell ConvertToCell(Object obj, int column)
        {
            WebConsole.Serialize.SSCTableCell cell = new WebConsole.Serialize.SSCTableCell();
            var pool = obj as StoragePool;
            var per = Single.Epsilon;
            string size = "";

            switch (column)
            {
                case 0:
                    cell.type = "text";
                    cell.text = pool.Name;
                    cell.SetSortValue(pool.Name);
                    break;
                case 1:
                    cell.type = "text";
                    cell.text = pool.RaidType;
                    cell.SetSortValue(pool.RaidType);
                    break;
                case 2:
                    cell.type = "text";
                    cell.text = pool.DiskStandardType;
                    cell.SetSortValue(pool.DiskStandardType);
                    break;
                case 3:
                    cell.type = "number";
                    cell.text = WebConsole.Web.Util.StorageUtility.GetOptimizedSizeAndUnits(pool.Size);
                    cell.SetSortValue(pool.Size);
                    break;
                case 4:
                    // Column 4 shows Usage against Size and column 6 shows ConsumedSize against
                    // PhysicalSize. Both sort by the percentage, not by the size text.
                    per = WebConsole.Web.Util.SSCUtility.GetRatePercent(pool.Usage, pool.Size);
                    size = WebConsole.Web.Util.StorageUtility.GetOptimizedSizeAndUnits(pool.Usage);
                    cell = WebConsole.Serialize.SSCTableCell.CreateProgressCell(string.Format(page.GetLocalResourceObject("Text_Format_F0").ToString(), per), 50, size, "#00BFFF", string.Format(page.GetLocalResourceObject("Text_Format_F0").ToString(), per));
                    cell.SetSortValue(per);
                    break;
                case 5:
                    cell.type = "number";
                    cell.text = WebConsole.Web.Util.StorageUtility.GetOptimizedSizeAndUnits(pool.PhysicalSize);
                    cell.SetSortValue(pool.PhysicalSize);
                    break;
                case 6:
                    // A pool whose ratio here is 60 or more is also what sets the page's warning
                    // flags in InitStoragePoolListTable.
                    per = WebConsole.Web.Util.SSCUtility.GetRatePercent(pool.ConsumedSize, pool.PhysicalSize);
                    size = WebConsole.Web.Util.StorageUtility.GetOptimizedSizeAndUnits(pool.ConsumedSize);
                    cell = WebConsole.Web.Util.StorageUtility.CreateProgressCell(per, size, StorageUtility.Vector.Positive);
                    cell.SetSortValue(per);
                    break;
                case 7:
                    cell.type = "number";
                    cell.text = pool.DiskVolumeCount.ToString();
                    cell.SetSortValue(pool.DiskVolumeCount);
                    break;
                case 8:
                    // Links to the owning disk array's page using DiskArrayId, so the link works
                    // even when DiskArrayName is empty.
                    cell = SSCTableCell.CreateLinkCell(pool.DiskArrayName, SSCUtility.GetActionSelectedUrlByGuid(pool.DiskArrayId));
                    cell.SetSortValue(pool.DiskArrayName);
                    break;
                case 9:
                    // The tag is passed as both text and second argument, as the volume list does
                    // for its text cells.
                    cell = WebConsole.Serialize.SSCTableCell.CreateTextCell(pool.Tag,pool.Tag);
                    cell.SetSortValue(pool.Tag);
                    break;
                // An action column without a sort value. The pool id in the "N" format (32 hex
                // digits, no hyphens) is embedded in the editStoragePool script call, and the
                // client sends it back as storagepoolid to the editstoragepool action.
                case 10:
                    cell.type = "image";
                    cell.onclick = "javascript:editStoragePool('" + pool.Identifier.ToString("N") + "')";
                    cell.src = Resources.Images.Img_Property;
                    cell.alt = Resources.Messages.Text_Property;
                    break;
                default:
                    //do nothing
                    break;
            }


            return cell;

        }

    }
    /// <summary>
    /// Column model for the disk volume list. It needs the request's parent id to build the
    /// detail-view script, and a Guid-to-name map to show each volume's array name.
    /// </summary>
    private class DiskVolumeListTableModel : WebConsole.Serialize.SSCTableModel
    {
        private IStorageManager storageManager;
        private string parentId;
        /// <summary>
        /// Replaced in the constructor by the map from InitDiskVolumeListTable. The initializer
        /// only matters if a null is passed, and in that case column 2 would fail.
        /// </summary>
        private Dictionary<Guid, String> diskArrayIdAndName = new Dictionary<Guid, String>();

        /// <summary>
        /// The column count comes from the caller: InitDiskVolumeListTable passes 10, matching case
        /// labels 0 to 9.
        /// </summary>
        public DiskVolumeListTableModel(int columnCount, string parentId, Dictionary<Guid, String> diskArrayIdAndName)
            : base(columnCount)
        {
            storageManager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;

            this.parentId = parentId;
            this.diskArrayIdAndName = diskArrayIdAndName;
        }

        private static string EncodeScriptString(string value)
        {
            return HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
        }

        public override WebConsole.Serialize.SSCTableCell ConvertToCell(Object obj, int column)
        {
            WebConsole.Serialize.SSCTableCell cell = new WebConsole.Serialize.SSCTableCell();
            var diskVolume = obj as DiskVolumeDetail;
            switch (column)
            {
                case 0:
                    // parentId comes straight from the "id" request parameter, the only free text
                    // in the script. The Guids are in the "N" format and need no escaping.
                    var encodedParentId = EncodeScriptString(parentId);
                    // Builds one openSettingView call that gives the same action, volume id, array
                    // id and parent id to both the view and its action page, so the detail page
                    // can load the volume and navigate back.
                    var actionUrl = "javascript:openSettingView('Resource/Storage/DiskVolumeDetail.aspx','Resource/Storage/Action/DiskVolumeDetailAction.aspx',"
                                                + "{parameters:{action : 'show',id :'" + diskVolume.Identifier.ToString("N") + "',diskarrayid:'" + diskVolume.DiskArrayId.ToString("N") + "',parentId:'" + encodedParentId + "'},"
                        + "actionParameters:{action : 'show',id :'" + diskVolume.Identifier.ToString("N") + "',diskarrayid:'" + diskVolume.DiskArrayId.ToString("N") + "',parentId:'" + encodedParentId + "'}"
                        + "})";
                    var iconPath = WebConsole.Web.Util.StorageUtility.GetDiskVolumeIcon(diskVolume);
                    var tooltip = WebConsole.Web.Util.SSCUtility.GetResourceTooltip(diskVolume);

                    cell = WebConsole.Serialize.SSCTableCell.CreateImageLinkCell(diskVolume.Name, actionUrl, iconPath, tooltip);
                    cell.SetSortValue(diskVolume.Name);

                    break;
                case 1:
                    // Appends the extended id in parentheses only when one is present. For
                    // example, UniqueId "600A" with ExtendedUniqueId "7" shows and sorts as
                    // "600A(7)".
                    string value = diskVolume.UniqueId;
                    if (!string.IsNullOrEmpty(diskVolume.ExtendedUniqueId) )
                    {
                        value = value + "(" + diskVolume.ExtendedUniqueId + ")";
                    }
                    cell = WebConsole.Serialize.SSCTableCell.CreateTextCell(value,value);
                    cell.SetSortValue(value);
                    break;
                case 2:
                    // The name comes from the map of all enumerated arrays. A volume whose array
                    // is missing gets an empty link text, but its href is still built from
                    // DiskArrayId.
                    var diskArrayName = diskArrayIdAndName.ContainsKey(diskVolume.DiskArrayId) ? diskArrayIdAndName[diskVolume.DiskArrayId] : string.Empty;
                    cell.type = "link";
                    cell.text = diskArrayName;
                    cell.href = WebConsole.Web.Util.SSCUtility.GetActionSelectedUrlByGuid(diskVolume.DiskArrayId);
                    cell.SetSortValue(diskArrayName);
                    break;
                case 3:
                    var poolName = diskVolume.StoragePoolName;
                    cell = WebConsole.Serialize.SSCTableCell.CreateTextCell(poolName,poolName);
                    cell.SetSortValue(poolName);
                    break;
                case 4:
                    cell.type = "number";
                    cell.text = diskVolume.Number.ToString();
                    cell.SetSortValue(diskVolume.Number);
                    break;
                case 5:
                    cell.type = "text";
                    // Shows localized shared or unshared text. The sort value is the raw flag as a
                    // string ("True" or "False"), so the order does not depend on the display
                    // language.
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
                case 6:
                    // HostUsedFlag is an optional extended parameter. Only the exact string "1"
                    // means in use; any other value counts as unused, and a missing key or
                    // dictionary gives an empty cell.
                    if (diskVolume.ExtendedParameters != null && diskVolume.ExtendedParameters.ContainsKey("HostUsedFlag") )
                    {
                        // Sorting uses the raw flag value, so "0" and "1" stay grouped even though
                        // several raw values can share the same "unused" label.
                        if (diskVolume.ExtendedParameters["HostUsedFlag"].Equals("1"))
                        {
                            cell = WebConsole.Serialize.SSCTableCell.CreateTextCell(Resources.Messages.Text_InUse);
                        }
                        else
                        {
                            cell = WebConsole.Serialize.SSCTableCell.CreateTextCell(Resources.Messages.Text_Unused);
                        }
                        cell.SetSortValue(diskVolume.ExtendedParameters["HostUsedFlag"]);
                    }
                    else
                    {
                        cell = WebConsole.Serialize.SSCTableCell.CreateTextCell("");
                        cell.SetSortValue("");
                    }
                    break;
                // The size sort value is the raw number, so "900 MB" sorts below "1 GB" regardless
                // of the unit text built by GetOptimizedSizeAndUnits.
                case 7:
                    cell.type = "number";
                    cell.text = WebConsole.Web.Util.StorageUtility.GetOptimizedSizeAndUnits(diskVolume.Size);
                    cell.SetSortValue(diskVolume.Size);
                    break;
                case 8:
                    cell.type = "text";
                    cell.text = diskVolume.Tag;
                    cell.title = diskVolume.Tag;
                    cell.SetSortValue(diskVolume.Tag);
                    break;
                case 9:
                    cell.type = "image";
                    cell.onclick = "javascript:editDiskVolume('" + diskVolume.Identifier.ToString("N") + "')";
                    cell.src = Resources.Images.Img_Property;
                    cell.alt = Resources.Messages.Text_Property;
                    break;
                default:
                    //do nothing
                    break;
            }
            return cell;

        }



    }
    #endregion
    /// <summary>
    /// Logging the message debug.
    /// </summary>
    private static ILog logger = LogManager.GetLogger(typeof(Resource_Storage_Action_StorageListAction).Name);

    /// <summary>
    /// Per-request accumulators. InitDiskArrayListTable sets daCount and allDvCount,
    /// InitStoragePoolListTable sets spCount, the four totals, the flags and the dictionary, and
    /// InitDiskVolumeListTable sets dvCount. They add up across calls, so each builder should run
    /// once per request before InitBaseInfoTable reads them.
    /// </summary>
    private int daCount = 0;
    private int spCount = 0;
    private int dvCount = 0;
    private Int64 size = 0;
    private Int64 usage = 0;
    private Int64 physicalsize = 0;
    private Int64 consumedsize = 0;
    private int allDvCount = 0;
    /// <summary>
    /// Raised by any single pool at 60 or 80 percent real usage and never cleared within the
    /// request.
    /// </summary>
    private Boolean isExist_Over60 = false;
    private Boolean isExist_Over80 = false;
    /// <summary>
    /// Keyed by disk array id. Filled only by InitStoragePoolListTable, and read by
    /// DiskArrayListTableModel through the same reference.
    /// </summary>
    private Dictionary<Guid, StorageInfo> diskArrayIdAndSize = new Dictionary<Guid, StorageInfo>();


    /// <summary>
    /// Every action that breaks out of the switch goes on to build and return the full set of
    /// tables. The edit and regular-update actions return early after writing their own smaller
    /// JSON.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        var result = new Hashtable();
        var updateData = new Hashtable();
        string action = Request["action"];


        switch (action)
        {
            // Rebuilds each list only when its stored page has rows (see RegularlyUpdate). The
            // storage pool list is updated before the disk array list, so the shared size
            // dictionary is filled by the time the array cells read it.
            case "regularlyupdate":
                updateData.Add("diskvolumelist",RegularlyUpdate("diskvolumelisttable"));
                updateData.Add("storagepoollist", RegularlyUpdate("storagepoollisttable"));
                updateData.Add("diskarraylist", RegularlyUpdate("diskarraylisttable"));
                Response.Write(JsonSerializer.GetInstance().ToJson(updateData));
                return;
            // Only the initial show adds the node path and the four page-size combo boxes. Each
            // combo box is seeded with the page size the request asked for.
            case "show":
                result.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));

                //page number combox of StoragePoolTag list 
                result.Add("displayCountCombBoxStoragePoolTag", SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBoxStoragePoolTag", Request["displayCountCombBoxStoragePoolTag"], "Resource", "Storage.List.StoragePoolTag.PageSizes"));
                //page number combox of disk volume list
                result.Add("displayCountCombBox", SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBox", Request["maxRow"], "Resource", "Storage.List.PageSizes"));
                //page number combox of disk array list
                result.Add("displayCountCombBoxDiskArray", SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBoxDiskArray", Request["DiskArraymaxRow"], "Resource", "Storage.List.DiskArray.PageSizes"));
                //page number combox of storage pool list
                result.Add("displayCountCombBoxStoragePool", SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBoxStoragePool", Request["StoragePoolmaxRow"], "Resource", "Storage.List.StoragePool.PageSizes"));


                break;

            // Operations that change data break rather than return. The response after a release,
            // collect, share or unshare is therefore the full rebuilt set of tables, which
            // reflects the change.
            case "release":
                ReleaseDiskVolume();
                break;
            case "collectstorage":
                CollectStorage();
                break;
            // The "selected" parameter is converted to Guids in one call here, while the release
            // action splits and converts the ids one by one.
            case "share":
                Guid[] selectedids = SSCUtility.StringToGuidArray(Request["selected"]);
                StorageUtility.ShareDiskVolume(selectedids);
                break;
            case "unshare":
                Guid[] selectedIds1 = SSCUtility.StringToGuidArray(Request["selected"]);
                StorageUtility.UnShareDiskVolume(selectedIds1);
                break;
            // The edit actions only read data and return the form data plus an IOPS flag. The tag
            // actions save changes and return the one rebuilt list that changed.
            case "editstoragepool":
                initStoragePoolEditPage();
                return;
            case "editdiskvolume":
                initDiskVolumeEditPage();
                return;
            case "editstoragepooltag":
                UpdateStoragePoolTag();
                return;
            case "editdiskvolumetag":
                UpdateDiskVolumeTag();
                return;
            default:
                //do nothing
                break;
        }
        // Each list's page size is resolved from its own request parameter against a configured
        // size list, so an absent or unknown value still gives a usable row count.
        int stpooltagmaxRow = SSCUtility.GetCurrentPageSize(Request["displayCountCombBoxStoragePoolTag"], "Resource", "Storage.List.StoragePoolTag.PageSizes");
        int dvmaxRow = SSCUtility.GetCurrentPageSize(Request["maxRow"], "Resource", "Storage.List.PageSizes");
        int damaxRow = SSCUtility.GetCurrentPageSize(Request["DiskArraymaxRow"], "Resource", "Storage.Detail.DiskArray.PageSizes");
        int spmaxRow = SSCUtility.GetCurrentPageSize(Request["StoragePoolmaxRow"], "Resource", "Storage.Detail.StoragePool.PageSizes");


        // Order matters. The pool list fills spCount, the totals, the flags and the per-array
        // dictionary before the disk array list reads the dictionary, and all four must finish
        // before InitBaseInfoTable takes its snapshot.
        SSCTableView tagStoragePoolListView = CreateStoragePoolTagListView(stpooltagmaxRow);
        SSCTableView diskVolumeListView = CreateDiskVolumeListView(dvmaxRow);
        SSCTableView storagePoolListView = CreateStoragePoolListView(spmaxRow);
        SSCTableView ssctableview = CreateDiskArrayListView(damaxRow);

        // The keys are the element names the client uses for each table, and RegularlyUpdate reads
        // the same names back from storage.
        result.Add("storagepooltaglisttable", tagStoragePoolListView);
        result.Add("diskvolumelisttable", diskVolumeListView);
        result.Add("storagepoollisttable", storagePoolListView);
        result.Add("diskarraylisttable", ssctableview);
        result.Add("baseinformationtable", InitBaseInfoTable());

        // Stores the views just sent, so a later "regularlyupdate" request can fetch their current
        // page rows and maxRows by the same names.
        SSCUtility.SaveDetailTableView(tagStoragePoolListView, "stroagepooltaglisttable", true);
        SSCUtility.SaveDetailTableView(diskVolumeListView, "diskvolumelisttable", true);
        SSCUtility.SaveDetailTableView(storagePoolListView, "storagepoollisttable", true);
        SSCUtility.SaveDetailTableView(ssctableview, "diskarraylisttable", true);

        Response.Write(JsonSerializer.GetInstance().ToJson(result));
    }

    #region Update

    /// <summary>
    /// Saves the pool tag first, then sends an IOPS update only for CALTETIX arrays that use the
    /// IOPS capability, and only when a submitted IOPS value differs from the stored one. Ends by
    /// returning the rebuilt pool list.
    /// </summary>
    private void UpdateStoragePoolTag()
    {
        // Responds with only the rebuilt pool list, under the same key Page_Load uses, so the
        // client can swap just that table.
        var result = new Hashtable();
        string tag = Request["tag"];

        Guid sid = SSCUtility.StringToGuid(Request["targetId"]);

        //UPdate storagepool
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        // The tag is saved before any IOPS check, so it is stored even when no IOPS update
        // follows.
        storageManager.SetTagByStoragePoolId(sid, tag);

        // The pool is reloaded after the tag change and its owning array is looked up by
        // DiskArrayId. The manufacturer and the capability flags of that array decide whether IOPS
        // settings apply.
        StoragePool storagePool = storageManager.GetStoragePoolForResource(sid);
        DiskArray diskarray = storageManager.QueryDiskArray(storagePool.DiskArrayId);

        bool flag = true;
        ManufacturerId manufacturerid = ManufacturerId.Unknown;
        // A manufacturer string that does not parse to a ManufacturerId counts as Unknown, so such
        // arrays never get an IOPS update.
        if (!Enum.TryParse(diskarray.Manufacturer, out manufacturerid))
        {
            manufacturerid = ManufacturerId.Unknown;
        }

        StorageProfile storageProfile = new StorageProfile();
        if (manufacturerid == ManufacturerId.CALTETIX && (diskarray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS)
        {

            if (storageProfile.ExtendedParameters == null)
            {
                storageProfile.ExtendedParameters = new Dictionary<string, string>();
            }
            storageProfile.PoolId = storagePool.PoolId;
            storageProfile.TargetGuid = diskarray.Identifier;

            storageProfile.ExtendedParameters.Add("IOPS", "UPDATE");
            // Empty numeric fields become "0" before they are compared with the stored values. For
            // example, an empty iopslimit matches a pool whose LimitDefault is 0. The two enable
            // flags and the threshold are kept exactly as submitted.
            string iopsguid = Request["iopsguid"] == "" ? "0" : Request["iopsguid"];
            storageProfile.ExtendedParameters.Add("IOPSGuide", iopsguid);
            storageProfile.ExtendedParameters.Add("LimitEnable", Request["iopslimitenable"]);
            storageProfile.ExtendedParameters.Add("ReservationEnable", Request["iopsreservationenable"]);
            storageProfile.ExtendedParameters.Add("ReservationControlThreshold", Request["iopsthreshold"]);
            string limit = Request["iopslimit"] == "" ? "0" : Request["iopslimit"];
            storageProfile.ExtendedParameters.Add("LimitDefault", limit);
            string reservation = Request["iopsreservation"] == "" ? "0" : Request["iopsreservation"];
            storageProfile.ExtendedParameters.Add("ReservationDefault", reservation);
            storageProfile.ExtendedParameters.Add("StoragePoolIdentifier", SSCUtility.GuidToString(storagePool.Identifier));
            // The flag is reset so that an update is sent unless all six submitted strings equal
            // the pool's current values as text. A single mismatch, such as "500" against a stored
            // 400, leaves it false.
            flag = false;
            if (storageProfile.ExtendedParameters["IOPSGuide"].Equals(storagePool.IOPSGuide.ToString()))
            {
                if (storageProfile.ExtendedParameters["LimitEnable"].Equals(storagePool.LimitEnable.ToString()))
                {
                    if (storageProfile.ExtendedParameters["ReservationEnable"].Equals(storagePool.ReservationEnable.ToString()))
                    {
                        if (storageProfile.ExtendedParameters["ReservationControlThreshold"].Equals(storagePool.ReservationControlThreshold.ToString()))
                        {
                            if (storageProfile.ExtendedParameters["LimitDefault"].Equals(storagePool.LimitDefault.ToString()))
                            {
                                if (storageProfile.ExtendedParameters["ReservationDefault"].Equals(storagePool.ReservationDefault.ToString()))
                                {
                                    flag = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        // For a non-IOPS array the flag stays true, and only the tag change is kept.
        if (flag == false)
        {
            storageManager.UpdateStoragePool(storageProfile);
        }
 
        // Rebuilding the pool list recalculates the page totals and the dictionary, but only the
        // pool table is sent back.
        int stpoolmaxRow = SSCUtility.GetCurrentPageSize(Request["StoragePoolmaxRow"], "Resource", "Storage.Detail.StoragePool.PageSizes");

        SSCTableView storagePoolListView = CreateStoragePoolListView(stpoolmaxRow);


        SSCUtility.SaveDetailTableView(storagePoolListView, "storagepoollisttable", true);
        result.Add("storagepoollisttable", storagePoolListView);
        Response.Write(JsonSerializer.GetInstance().ToJson(result));
    }

    /// <summary>
    /// Saves the volume tag, then sends one UpdateDiskVolume call covering a rename, a resize or an
    /// IOPS change, but only when the submitted values differ from the stored volume. It responds
    /// with the rebuilt disk volume list alone.
    /// </summary>
    private void UpdateDiskVolumeTag()
    {
        var result = new Hashtable();
        string tag = Request["tag"];

        Guid sid = SSCUtility.StringToGuid(Request["targetId"]);

        //UPdate storage
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        // The tag is saved on its own first, so it is stored even when nothing else changed.
        storageManager.SetTagByDiskVolumeId(sid, tag);

        DiskVolumeDetail diskvolume = storageManager.GetDiskVolumeDetail(sid);
        DiskArrayDetail diskArray = storageManager.GetDiskArrayDetail(diskvolume.DiskArrayId);

        // The profile always carries the old name and size as extended parameters, along with the
        // volume number, so the manager can identify the volume even when Name and Size are being
        // changed.
        StorageProfile StorageProfile = new StorageProfile();
        if (StorageProfile.ExtendedParameters == null)
        {
            StorageProfile.ExtendedParameters = new Dictionary<string, string>();
        }
        StorageProfile.ExtendedParameters.Add("OldVolumeName", diskvolume.Name);
        StorageProfile.ExtendedParameters.Add("OldVolumeSize", diskvolume.Size.ToString());
        StorageProfile.Number = diskvolume.Number;
        // Named the other way round: true means the name and size are unchanged and no update is
        // needed on their account. It starts false, so a volume without an array always sends an
        // update.
        bool isModifiedBuildIn = false;


        // Without an array the profile keeps the current name and size, and because the flag above
        // stays false, the update is sent with the existing values.
        if (diskArray != null)
        {

            StorageProfile.TargetGuid = diskArray.Identifier;
            // The array type string chooses what the form may change. The first four types allow a
            // rename only, SMI-S allows a rename and a resize, and any other type allows neither.
            switch (diskArray.Type)
            {
                // Size is copied from the stored volume, so only the submitted name can differ.
                case "iStorage":
                case "CaltetixStorage":
                case "CLARiX":
                case "CLARiiON":
                    StorageProfile.Name = Request["volumename"];
                    StorageProfile.Size = diskvolume.Size;
                    isModifiedBuildIn = diskvolume.Name.Equals(StorageProfile.Name);
                    break;
                case "SMI-S":
                    StorageProfile.Name = Request["volumename"];
                    // The submitted size is multiplied by 1024 before it is compared with the
                    // stored Size. For example, 20 becomes 20480, and only a stored Size of 20480
                    // together with the same name counts as unchanged.
                    StorageProfile.Size = SSCUtility.ParseStringToInt(Request["volumesize"]) * 1024;
                    isModifiedBuildIn = diskvolume.Name.Equals(StorageProfile.Name) && diskvolume.Size == StorageProfile.Size;
                    break;
                // Other array types never cause an update through name or size; only an IOPS
                // change can trigger one.
                default:
                    isModifiedBuildIn = true;
                    break;
            }
        }
        else
        {

            StorageProfile.Name = diskvolume.Name;
            StorageProfile.Size = diskvolume.Size;
        }

        ManufacturerId manufacturerid=ManufacturerId.Unknown;
        // A missing array or a manufacturer string that does not parse both count as Unknown. The
        // short-circuit keeps the capability check below from running without an array.
        if (diskArray == null || !Enum.TryParse(diskArray.Manufacturer, out manufacturerid))
        {
            manufacturerid=ManufacturerId.Unknown;
        }
        bool isModifiedIOPS = true;
        // The IOPS fields are read only for arrays that also get the IOPS form in
        // initDiskVolumeEditPage, so the form and the update use the same condition.
        if (manufacturerid == ManufacturerId.CALTETIX && (diskArray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS)
        {

            // Empty limit or reservation values become 0 before they are compared with the stored
            // volume values.
            int iopsLimit = Request["iopslimit"] == "" ? 0 : SSCUtility.ParseStringToInt(Request["iopslimit"]);
            int iopsReservation = Request["iopsreservation"] == "" ? 0 : SSCUtility.ParseStringToInt(Request["iopsreservation"]);
            string iopsrecord = Request["iopsrecord"];

            // An IOPS update is added only when at least one of the limit, the reservation or the
            // report setting differs from the stored volume. All three are compared as strings.
            if (!(iopsLimit.ToString().Equals(diskvolume.Limit.ToString())
                && iopsReservation.ToString().Equals(diskvolume.Reservation.ToString())
                && iopsrecord.Equals(diskvolume.LimitReport.ToString())))
            {
                isModifiedIOPS = false;
                StorageProfile.ExtendedParameters.Add("IOPS", "UPDATE");
                StorageProfile.Limit = iopsLimit;
                StorageProfile.Reservation = iopsReservation;
                StorageProfile.ExtendedParameters.Add("LimitReport", iopsrecord);
            }
        }
        // A single call carries both kinds of change. It is sent when either the name and size or
        // the IOPS settings differ, and skipped when neither does.
        if (isModifiedBuildIn == false || isModifiedIOPS == false)
        {
            storageManager.UpdateDiskVolume(StorageProfile);
        }
        // The volume list is rebuilt from the "maxRow" page size, the same parameter Page_Load
        // uses for this table.
        int dvmaxRow = SSCUtility.GetCurrentPageSize(Request["maxRow"], "Resource", "Storage.List.PageSizes");

        SSCTableView diskVolumeListView = CreateDiskVolumeListView(dvmaxRow);

        result.Add("diskvolumelisttable", diskVolumeListView);

        SSCUtility.SaveDetailTableView(diskVolumeListView, "diskvolumelisttable", true);
        Response.Write(JsonSerializer.GetInstance().ToJson(result));
    }
    #endregion

    #region Edit

    private void initStoragePoolEditPage()
    {
        var result = new Hashtable();


        Guid sid = SSCUtility.StringToGuid(Request["storagepoolid"]);
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        StoragePool storagePool = storageManager.GetStoragePoolForResource(sid);
        DiskArray diskarray = storageManager.QueryDiskArray(storagePool.DiskArrayId);

        // The IOPS fields are offered only for CALTETIX arrays that use the IOPS capability; a
        // manufacturer string that does not parse counts as Unknown.
        bool isIOPS=false;
        ManufacturerId manufacturerid = ManufacturerId.Unknown;
        if (!Enum.TryParse(diskarray.Manufacturer, out manufacturerid))
        {
            manufacturerid = ManufacturerId.Unknown;
        }
        if (manufacturerid == ManufacturerId.CALTETIX && (diskarray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS)
        {
            isIOPS = true;
        }

        // The pool's form data and the IOPS flag go back together, so the client can show or hide
        // the IOPS fields to match.
        result.Add("storagepoolordiskvolumeinfo", StorageUtility.initStoragePoolInfo(storagePool,isIOPS));

        result.Add("iopsflag", isIOPS);

        Response.Write(JsonSerializer.GetInstance().ToJson(result));
    }

    /// <summary>
    /// Applies the same IOPS rule as the pool editor, but to the array that owns the volume. The
    /// rule matches the one in UpdateDiskVolumeTag, so the fields shown here are the ones the
    /// update later reads.
    /// </summary>
    private void initDiskVolumeEditPage()
    {
        var result = new Hashtable();

        Guid sid = SSCUtility.StringToGuid(Request["diskvolumeid"]);
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        DiskVolumeDetail diskVolume = storageManager.GetDiskVolumeDetail(sid);

        // QueryDiskArray is called with the volume's DiskArrayId and its Manufacturer is read
        // right away, so the volume's array must exist for the edit page to load.
        DiskArray diskarray = storageManager.QueryDiskArray(diskVolume.DiskArrayId);
        bool isIOPS = false;
        ManufacturerId manufacturerid = ManufacturerId.Unknown;
        if (!Enum.TryParse(diskarray.Manufacturer, out manufacturerid))
        {
            manufacturerid = ManufacturerId.Unknown;
        }
        if (manufacturerid == ManufacturerId.CALTETIX && (diskarray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS)
        {
            isIOPS = true;
        }
        result.Add("storagepoolordiskvolumeinfo", StorageUtility.initDiskVolumeInfo(diskVolume,isIOPS));

        result.Add("iopsflag", isIOPS);
        Response.Write(JsonSerializer.GetInstance().ToJson(result));
    }

    #endregion

    #region Creat TableView

    /// <summary>
    /// Builds the volume table, then fits a row sorter whose IntComparator applies only to column
    /// 4. The volume number therefore sorts numerically, while the other columns keep the sorter's
    /// default comparison. The table starts sorted by the name column.
    /// </summary>
    private SSCTableView CreateDiskVolumeListView(int maxRow)
    {
        SSCTableView view = InitDiskVolumeListTable(maxRow);
        SSCTableRowSorter sorter = new SSCTableRowSorter();
        sorter.SetModel(view.tableModel);
        IntComparator comparator = new IntComparator();
        sorter.SetComparator(comparator, 4);
        view.tableModel.SetSorter(sorter);
        // The comparator must be attached before this Sort call; otherwise the first sort would
        // run without it.
        view.tableModel.Sort(0, true);
        return view;
    }

    /// <summary>
    /// Asks the storage manager to start storage collection. Page_Load then goes on to return the
    /// rebuilt tables.
    /// </summary>
    private string CollectStorage()
    {
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        return storageManager.CollectStorage();

    }
    /// <summary>
    /// Splits the "selected" parameter with SSCUtility.StringSplit. Empty entries may remain, and
    /// the caller skips them.
    /// </summary>
    private string[] GetSelectedId(string selected)
    {
        string[] ids = null;

        ids = SSCUtility.StringSplit(selected);

        return ids;
    }

    /// <summary>
    /// Changes the selected volumes' status from managed to Discovered in one call. The volume list
    /// built right after enumerates only Managed volumes, so released volumes drop out of the
    /// response.
    /// </summary>
    private void ReleaseDiskVolume()
    {
        string[] ids = GetSelectedId(Request["selected"]);
        List<Guid> diskvolumeids = new List<Guid>();
        foreach (string id in ids)
        {
            // Skips empty fragments, such as those left by a trailing separator, so they never
            // reach StringToGuid.
            if (!String.IsNullOrEmpty(id))
            {
                Guid diskvolumeid = SSCUtility.StringToGuid(id);
                diskvolumeids.Add(diskvolumeid);
            }
        }
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        storageManager.ChangeDiskVolumeManagedStatus(ZenvoNor.ManagedStatus.Discovered, diskvolumeids.ToArray());
    }


    /// <summary>
    /// Must run after all four list builders, because it copies the page's accumulator fields at
    /// that moment. Page_Load calls it last for this reason.
    /// </summary>
    private SSCObjectTableView InitBaseInfoTable()
    {
        BaseInfoTableModel model = new BaseInfoTableModel(this);
        model.SetObject(new BaseInfo(daCount, spCount, dvCount, size, usage,physicalsize,consumedsize,isExist_Over60,isExist_Over80,allDvCount));
        return new SSCObjectTableView { tableModel = model };
    }

    /// <summary>
    /// Delegates the pool tag table to StorageUtility with this page and a column count of 7, sorts
    /// it by the first column, and saves it under its own table name.
    /// </summary>
    SSCTableView CreateStoragePoolTagListView(int maxRow)
    {
        SSCTableView view = StorageUtility.InitStoragePoolTagListTable(null, this, maxRow,7);
       
        view.tableModel.Sort(0, true);
        SSCUtility.SaveDetailTableView(view, "storagepooltaglisttable");
        return view;
    }

    /// <summary>
    /// Sorted by the name column. The size columns read the shared dictionary, so a pool list built
    /// earlier in the same request is needed for them to show values.
    /// </summary>
    private SSCTableView CreateDiskArrayListView(int maxRow)
    {

        SSCTableView view = InitDiskArrayListTable(maxRow);

        view.tableModel.Sort(0, true);
        return view;
    }
    /// <summary>
    /// Lists only managed arrays. daCount and allDvCount come from this list, while the size
    /// columns come from the pool totals.
    /// </summary>
    private SSCTableView InitDiskArrayListTable(int maxRow)
    {

        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;

        List<DiskArrayDetail> diskArrayList = storageManager.EnumerateDiskArrayDetailByManageStatus(ManagedStatus.Managed);
        daCount = diskArrayList.Count;
        foreach (DiskArrayDetail da in diskArrayList)
        {
            // Sums each managed array's AllDiskVolumeCount, which the summary shows next to
            // dvCount. For example, arrays reporting 5 and 7 give 12.
            allDvCount = allDvCount + da.AllDiskVolumeCount;
        }

        SSCTableView view = new SSCTableView();
        DiskArrayListTableModel model = new DiskArrayListTableModel(this, diskArrayIdAndSize);
        model.SetObjects(diskArrayList.ToArray(), setRowId(diskArrayList));
        view = SSCUtility.CreateSSCTableView(model, maxRow);

        return view;
    }


    /// <summary>
    /// Row ids run parallel to the objects array, so index i of one matches index i of the other.
    /// They use the "N" Guid format, the same format as the ids embedded in the cells' scripts.
    /// </summary>
    private string[] setRowId(List<DiskArrayDetail>  arrayList)
    {
        string[] rowIds = new string[arrayList.Count];
        for (int index = 0; index < arrayList.Count; index++)
        {   
            rowIds[index] = arrayList[index].Identifier.ToString("N");
            
        }

        return rowIds;
    }
    /// <summary>
    /// A sorter is created and bound to the model but not installed, and the view is then sorted by
    /// the pool name column through the model.
    /// </summary>
    private SSCTableView CreateStoragePoolListView(int maxRow)
    {
        SSCTableView view = InitStoragePoolListTable(maxRow);
        SSCTableRowSorter sorter = new SSCTableRowSorter();
      
        sorter.SetModel(view.tableModel);
        view.tableModel.Sort(0, true);
        return view;
    }
    /// <summary>
    /// Besides building the pool table, this is where the page totals, the warning flags and the
    /// per-array dictionary are filled, which is why callers run it before the disk array list and
    /// the summary.
    /// </summary>
    private SSCTableView InitStoragePoolListTable(int maxRow)
    {
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;

        // Called with a null array id. Every pool it returns is counted, summed and grouped by its
        // DiskArrayId.
        List<StoragePool> poolList = storageManager.EnumerateStoragePoolForResourceByDiskArrayId(null);

        spCount = poolList.Count;

        foreach (StoragePool storagepool in poolList)
        {
            Int64 eachsize = storagepool.Size;
            Int64 eachusage = storagepool.Usage;
            Int64 eachphysicalsize = storagepool.PhysicalSize;
            Int64 eachconsumedsize = storagepool.ConsumedSize;

            // Totals add across all pools. For example, pools of sizes 100 and 300 give a size of
            // 400, and the summary later shows Usage against that total.
            size += eachsize;
            usage += eachusage;
            physicalsize += eachphysicalsize;
            consumedsize += eachconsumedsize;

            // The thresholds are checked per pool on real usage. For example, a ratio of 72 sets
            // the 60 percent flag but not the 80 percent one, and a later pool at 85 also sets the
            // 80 percent flag.
            Single per_physicalsize_consumedsize = SSCUtility.GetRatePercent(eachconsumedsize, eachphysicalsize);
            if (per_physicalsize_consumedsize >= 60.0)
            {
                isExist_Over60 = true;
            }
            if (per_physicalsize_consumedsize >= 80.0)
            {
                isExist_Over80 = true;
            }

            // The first pool of an array creates its entry and later pools add to it. Two pools of
            // sizes 100 and 50 on one array leave a Size of 150 there.
            if (diskArrayIdAndSize.ContainsKey(storagepool.DiskArrayId))
            {
                diskArrayIdAndSize[storagepool.DiskArrayId].Size += eachsize;
                diskArrayIdAndSize[storagepool.DiskArrayId].Usage += eachusage;
                diskArrayIdAndSize[storagepool.DiskArrayId].Physicalsize += eachphysicalsize;
                diskArrayIdAndSize[storagepool.DiskArrayId].Consumedsize += eachconsumedsize;
            }
            else
            {
                diskArrayIdAndSize[storagepool.DiskArrayId] = new StorageInfo(eachsize, eachusage, eachphysicalsize, eachconsumedsize);
            }
        }

        SSCTableView view = new SSCTableView();
        StoragePoolListTableModel model = new StoragePoolListTableModel(this);
        // Row ids are pool Guids in the "N" format, matching the ids embedded in the
        // editStoragePool script.
        model.SetObjects(poolList.ToArray(), setRowId(poolList));
        view = SSCUtility.CreateSSCTableView(model, maxRow);

        return view;
    }

    private string[] setRowId(List<StoragePool> poolList)
    {
        string[] rowIds = new string[poolList.Count];
        for (int index = 0; index < poolList.Count; index++)
        {
            rowIds[index] = poolList[index].Identifier.ToString("N");
        }

        return rowIds;
    }
    
    /// <summary>
    /// Enumerates all arrays, with no status filter, to build the id-to-name map. From each array
    /// it collects only the Managed volumes, so dvCount counts managed volumes across all arrays.
    /// </summary>
    private SSCTableView InitDiskVolumeListTable(int maxRow)
    {

        DiskArrayCollection diskArrayList = new DiskArrayCollection();

        List<DiskVolumeDetail> diskVolumeeList = new List<DiskVolumeDetail>();
        Dictionary<Guid, String> diskArrayIdAndName = new Dictionary<Guid, String>();

        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        diskArrayList = storageManager.EnumerateDiskArray();
        foreach (DiskArray disk in diskArrayList)
        {
            diskArrayIdAndName[disk.Identifier] = disk.Name;
            // Volumes are appended array by array. The Name sort applied later sets the order
            // shown to the user.
            diskVolumeeList.AddRange(storageManager.EnumerateDiskVolumeDetailByDiskArrayId(disk.Identifier, ManagedStatus.Managed));

           
        }
        dvCount = diskVolumeeList.Count;

        SSCTableView view = new SSCTableView();
        // The request's "id" becomes the parent id written into each volume's detail-view script,
        // and 10 is the column count for cases 0 to 9.
        DiskVolumeListTableModel model = new DiskVolumeListTableModel(10,Request["id"], diskArrayIdAndName);
        model.SetObjects(diskVolumeeList.ToArray(), setRowId(diskVolumeeList));
        view = SSCUtility.CreateSSCTableView(model, maxRow);

        return view;
    }

    private string[] setRowId(List<DiskVolumeDetail> diskVolumeeList)
    {
        string[] rowIds = new string[diskVolumeeList.Count];
        for (int index= 0; index < diskVolumeeList.Count; index++)
        {
            rowIds[index] = diskVolumeeList[index].Identifier.ToString("N");
        }

        return rowIds;
    } 
    #endregion





    #region Regularly Update

    /// <summary>
    /// Refreshes one stored list. It takes the rows of the current page and the saved view, then
    /// rebuilds the list with the same page size. If no rows are stored, the view is not rebuilt
    /// and null is passed on.
    /// </summary>
    private Hashtable RegularlyUpdate(string tableName)
    {
        SSCTableRow[] rows = SSCUtility.GetCurrentPageRows(tableName);
        SSCTableView oldtableview = SSCUtility.GetDetailTableView(tableName);
        SSCTableView newtableview = null;
        if (rows != null && rows.Length > 0)
        {
            // Any name other than the two checked here rebuilds the disk array list. Page_Load
            // only passes the three known table names.
            if (tableName == "diskvolumelisttable")
            {
                newtableview = CreateDiskVolumeListView(oldtableview.maxRows);
            }
            else if (tableName == "storagepoollisttable")
            {
                newtableview = CreateStoragePoolListView(oldtableview.maxRows);
            }
            else
            {
                newtableview = CreateDiskArrayListView(oldtableview.maxRows);
            }
        }
        // The table name, the new view (which may be null) and the previous rows all go to
        // SSCUtility.GetAutoUpdateInfo, which forms the Hashtable sent back to the client for this
        // table.
        return SSCUtility.GetAutoUpdateInfo(tableName, newtableview, rows);
    }
    #endregion
}
