/*
 * Serves the register-disk-volume dialog. The register action moves the checked volumes to Managed
 * status and writes no body. Any other request returns JSON with the breadcrumb, a page-size menu
 * and a table of the array's volumes that are in Discovered status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using log4net;

public partial class Resource_Storage_Action_RegisterDiskVolumeAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Resource_Storage_Action_RegisterDiskVolumeAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        if("register".Equals(Request["action"]))
        {
            this.RegisterDiskVolume(Request["diskvolumelist-checkbox"]);
            return;
        }
        Hashtable serializerData = new Hashtable();
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], Resources.Messages.Text_DiskVolume_Register, "javascript:void(0);"));
        // The stored page-size setting sizes both the table and the page-size menu.
        int rowsNumber = SSCUtility.GetCurrentPageSize(null, "Resource", "Storage.DiskVolume.PageSizes");

        serializerData.Add("rowsdata", SSCUtility.CreatePageSizeSelectComboBox("diskVolumeTableMaxRow", null, "Resource", "Storage.DiskVolume.PageSizes"));
        SSCTableView diskVolumeTableView = this.GetDiskVolumeTableView(rowsNumber);
        serializerData.Add("diskvolumelist", diskVolumeTableView );
        // The same table view that is returned is also saved under the key diskvolumelist.
        SSCUtility.SaveDetailTableView(diskVolumeTableView, "diskvolumelist");

        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private SSCTableView GetDiskVolumeTableView(int rowsNumber)
    {
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        Guid diskArrayId = SSCUtility.StringToGuid(Request["id"]);
        List<DiskVolumeDetail> lstDiskVolumes = storageManager.EnumerateDiskVolumeDetailByDiskArrayId(diskArrayId, ManagedStatus.Discovered);
        
        SSCTableView diskVolumeTableView = new SSCTableView();
        diskVolumeTableView = StorageUtility.InitDiskVolumeListTable(lstDiskVolumes, rowsNumber, 8, Request["id"]);
        
        SSCTableRowSorter rowSorter = new SSCTableRowSorter();
        rowSorter.SetModel(diskVolumeTableView.tableModel);
        IntComparator intComparator = new IntComparator();
        // Column 3 is compared as integers, and the table is then sorted on column 0.
        rowSorter.SetComparator(intComparator, 3);
        diskVolumeTableView.tableModel.SetSorter(rowSorter);

        diskVolumeTableView.tableModel.Sort(0, true);
        return diskVolumeTableView;
    }

    private void RegisterDiskVolume(String selected)
    {
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        // The checked ids from diskvolumelist-checkbox are converted to guids and changed together
        // in a single call.
        Guid[] selectedArray = SSCUtility.StringToGuidArray(selected);
        storageManager.ChangeDiskVolumeManagedStatus(ManagedStatus.Managed, selectedArray);
        
    }
}
