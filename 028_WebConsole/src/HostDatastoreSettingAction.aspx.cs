/*
 * Serves JSON for a host's datastore settings. Page_Load branches on the "action" request value to
 * do one of four things: find the host behind a machine, load one setting for editing, save an
 * edited setting, or delete settings by disk name. Every branch then adds the host's datastore
 * list and its id to the same Hashtable, which is written to the response as JSON. All three
 * setting helpers go through the IVMManager with the ServerDefinition element type, so the host id
 * is always the server definition id.
 */
using System;
using System.Collections;
using System.Web;
using log4net;
using ZenvoNor;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using Resources;
using System.Web.UI.WebControls;

public partial class Operating_Action_GroupTabAction_HostDatastoreSettingAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Operating_Action_GroupTabAction_HostDatastoreSettingAction).Name);
    protected void Page_Load(object sender, EventArgs e)
    {
        // Stays Guid.Empty when the action matches no case; the datastore list and id below are
        // then built for Guid.Empty.
        Guid hostId = Guid.Empty;
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            // This request carries a machine id rather than a host id, so the host is found
            // through the machine's server definition, and that definition's Identifier becomes
            // hostId.
            case "showForDatastore":
                Guid machineId = SSCUtility.StringToGuid(Request["machineId"]);
                IMachineManager machineMgr = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
                ServerDefinition serverdifinition = machineMgr.GetServerDefinitionByMachineId(machineId);
                hostId = serverdifinition.Identifier;

                // The localized format string receives the host name to build the breadcrumb text.
                // "nodepath" is added only in this branch, so the Hashtable never gets a duplicate
                // key.
                string nodePath = string.Format(GetLocalResourceObject("Text_Path_Host_Datastore_Setting").ToString(), serverdifinition.HostName);
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], nodePath, "javascript:return void(0);"));
                break;
            case "openSettingPage":
                // The other three actions take the host id straight from the "id" request value.
                hostId = SSCUtility.StringToGuid(Request["id"]);
                initDatastoreSettingPage(hostId, serializerData);
                break;

            case "submitSetting":
                hostId = SSCUtility.StringToGuid(Request["id"]);
                UpdateSetting(hostId);
                break;
            case "destorySetting":
                hostId = SSCUtility.StringToGuid(Request["id"]);
                DestorySetting(hostId);
                break;
        }
        // Runs after every branch, so a save or delete response also carries the refreshed list
        // for the same host.
        serializerData.Add("datastorelist", StorageUtility.InitVMFSInfoTable(hostId, ElementType.ServerDefinition, ProfileSource.Host));
        serializerData.Add("hostId", SSCUtility.GuidToString(hostId));
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));

    }

    /// <summary>
    /// Fills the edit form. The setting named by the URL-decoded "diskname" value is queried for
    /// this host, and its name, candidate flag and a priority combo box built from its Priority are
    /// added to the JSON under fixed keys.
    /// </summary>
    private void initDatastoreSettingPage(Guid targetId, Hashtable serializerData)
    {
        IVMManager vmMgr = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        DatastoreSetting settings = vmMgr.QueryDatastoreSetting(HttpUtility.UrlDecode(Request["diskname"]), targetId, ElementType.ServerDefinition);

        serializerData.Add("datastorename", settings.Name);
        serializerData.Add("source", StorageUtility.GetDatastoreSettingSource(ProfileSource.Host));
        serializerData.Add("destinationvmset", settings.CandidateFlag);
        serializerData.Add("priorityList", StorageUtility.CreatePriorityCombox(settings.Priority));

    }

    private void UpdateSetting(Guid targetId)
    {
        // The three form values are passed in this fixed order (name, priority, destination flag)
        // to StorageUtility.GetDatastoreSettings, which builds one DatastoreSetting from them.
        string[] datastoreSetting = { Request["datastoreName"], Request["priority"], Request["destinationvmset"] };
        DatastoreSetting settings = StorageUtility.GetDatastoreSettings(targetId, datastoreSetting, ElementType.ServerDefinition,
            ProfileSource.Host);
        IVMManager vmMgr = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        // The update call takes an array, so the single setting is wrapped in a one-element array.
        vmMgr.UpdateDatastoreSetting(ElementType.ServerDefinition, targetId, new DatastoreSetting[] { settings });
    }

    private void DestorySetting(Guid targetId)
    {
        IVMManager vmMgr = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        // Several disk names arrive in one request value. Each piece is URL-decoded in place so
        // the delete call receives plain names.
        string[] disknames = SSCUtility.StringSplit(Request["disknames"]);
        for (int i = 0; i < disknames.Length; i++)
        {
            disknames[i] = HttpUtility.UrlDecode(disknames[i]);
        }
        vmMgr.DeleteDatastoreSetting(disknames, targetId, ElementType.ServerDefinition);
    }
}
