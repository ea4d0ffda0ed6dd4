/*
 * Serves the datastore settings screen. A "show" request reads one datastore's detail through the
 * IVMManager and writes its name, capacity, maximum utilization, default directory, tag and node
 * path as JSON. A "save" request copies the posted form values onto that same detail and hands it
 * back for update. Both paths key off the datastoreId request value.
 */
using System.Collections;
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using WebConsole.Business;
using WebConsole.Web.Util;
using ZenvoNor;
using WebConsole.Serialize;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using log4net;

public partial class Virtual_Action_DatastoreSettingAction : SSCPage, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        String action = Request["action"];
        Guid datastoreId = SSCUtility.StringToGuid(Request["datastoreId"]);
        // A missing action, or any value other than "show" or "save", leaves the response empty.
        if (!string.IsNullOrEmpty(action))
        {
            if (action.Equals("show"))
            {
                initDataStorePage(datastoreId);
            }
            if (action.Equals("save"))
            {
                SaveDatastoreSet(datastoreId);
            }
        }
    }

    private void SaveDatastoreSet(Guid datastoreId)
    {
        IVMManager virtualManager = (IVMManager)SSCUtility.GetManagerByType(typeof(IVMManager).Name);
        DatastoreDetail datastoreDetail = virtualManager.QueryDatastoreDetail(Guid.Empty, datastoreId);
        // Saving always writes capacity, maximum utilization and directory onto Datastore, so a
        // new DiskPartition is attached when the stored detail has none. The tag is kept on the
        // detail itself.
        if (null == datastoreDetail.Datastore)
        {
            datastoreDetail.Datastore = new ZenvoNor.Model.DiskPartition();
        }
        String capacity = Request["capacityvalue"];
        String maxutilization = Request["maxunilization"];
        String tag = Request["tag"];
        String defaultDirectory = Request["defaultDirectoryValue"];

        datastoreDetail.Datastore.Capacity = SSCUtility.ParseStringToInt(capacity);
        datastoreDetail.Datastore.DesiredMax = SSCUtility.ParseStringToInt(maxutilization);
        datastoreDetail.Tag = tag;
        // An empty or missing directory is stored as null, and initDataStorePage turns null or
        // empty back into "" when showing it.
        datastoreDetail.Datastore.DefaultDirectory = string.IsNullOrEmpty(defaultDirectory) ? null : defaultDirectory;

        virtualManager.UpdateDatastoreDetail(datastoreDetail);
    }

    private void initDataStorePage(Guid diskId)
    {
        Hashtable serializerData = new Hashtable();
        IVMManager virtualManager = (IVMManager)SSCUtility.GetManagerByType(typeof(IVMManager).Name);
        DatastoreDetail datastoreDetail = virtualManager.QueryDatastoreDetail(Guid.Empty, diskId);
        // Without a Datastore only the tags key is written, so the client gets no name, capacity
        // or node path.
        if (null != datastoreDetail.Datastore)
        {
            serializerData.Add("nodepath", initNodePath(datastoreDetail.Datastore.Name));
            serializerData.Add("name", datastoreDetail.Datastore.Name);
            serializerData.Add("capacity", datastoreDetail.Datastore.Capacity);
            serializerData.Add("maxutilization", datastoreDetail.Datastore.DesiredMax);
            serializerData.Add("defaultDirectory", string.IsNullOrEmpty(datastoreDetail.Datastore.DefaultDirectory) ? "" : datastoreDetail.Datastore.DefaultDirectory);
        }

        serializerData.Add("tags", datastoreDetail.Tag);
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private SSCMenu initNodePath(String DataStoreName)
    {

        // The path is built from the id request value rather than the datastore id, with the
        // datastore name as its last label.
        return SSCUtility.GetNodepath(Request["id"], DataStoreName, "javascript:return void(0);");

    }

}
