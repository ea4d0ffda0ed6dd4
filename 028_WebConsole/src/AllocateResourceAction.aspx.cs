/*
 * Answers a page's requests for allocating a virtual machine to one or more selected hosts, and
 * each call writes a Hashtable as JSON keyed by client control names. The "action" parameter picks
 * one branch: build the whole initial form, refresh the dependent lists after the model, resource
 * pool or VM server changes, or submit. The lists form a chain: the VM model gives the resource
 * pools, and the model and pool together with the first selected host (by HostName) give the VM
 * servers. Those servers give the datastores, device paths and import-file types. On submit,
 * Execute reads the posted form fields and calls one of three IVMManager creation methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ZenvoNor.Model;
using ZenvoNor;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

public partial class Operating_Action_AllocateResourceAction : SSCPage
{     
    /// <summary>
    /// Dispatches on Request["action"]; an action value that matches no branch writes nothing to
    /// the response.
    /// </summary>
    protected void Page_Load(Object sender, EventArgs e)
    {
        if (Request["action"].Equals("showpage"))
        {
            InitPage();
            return;
        }
        else if (Request["action"].Equals("changevms"))
        {
            // A VM server change keeps the server list and recalculates only the datastores, the
            // device paths and the import-file types.
            Hashtable tableCollection = new Hashtable();
            Guid modelId = SSCUtility.StringToGuid(Request["modelId"]);
            MachineCollection machines = GetVMServerList(modelId);
            tableCollection.Add("vmfscombobox", InitVMFSList(machines));
            tableCollection.Add("devicepath", GetDevicePathListItem(modelId));
            SSCMenu importFileMenu = null;
            // "vmserverlist_blank" is the action of the auto-select item built in
            // InitVMServerList. With a concrete server the import types come from that server;
            // with auto-select they come from the model and the chosen pool.
            if (!"vmserverlist_blank".Equals(Request["vmsId"]))
            {
                importFileMenu = MachineUtility.GetVMTypeListCombox(SSCUtility.StringToGuid(Request["vmsId"]), "importfile");
            }
            else
            {
                importFileMenu = GetImportFileTypeMenu(modelId, SSCUtility.StringToGuid(Request["resourcepoolId"]));
            }
            // When the menu has no item list, the "importfiletype" key is left out of the JSON
            // entirely.
            if (importFileMenu.menuitems != null)
            {
                tableCollection.Add("importfiletype", importFileMenu);
            }
            Response.Write(JsonSerializer.GetInstance().ToJson(tableCollection));
            return;
        }
        else if (Request["action"].Equals("changemodel"))
        {
            // A model change rebuilds every list below the model: resource pools, import types,
            // servers, datastores and device paths.
            Hashtable tableCollection = new Hashtable();
            Guid modelId = SSCUtility.StringToGuid(Request["modelId"]);
            tableCollection.Add("resourcepoolcombobox", GetResourcePoolInfor(modelId));
            // Guid.Empty matches the auto-select pool item that GetResourcePoolInfor puts first,
            // so the import types are not filtered by a pool.
            SSCMenu importFileMenu = GetImportFileTypeMenu(modelId, Guid.Empty);
            if (importFileMenu.menuitems != null)
            {
                tableCollection.Add("importfiletype", importFileMenu);
            }
            MachineCollection machines = GetVMServerList(modelId);           
            tableCollection.Add("vmservercombobox", InitVMServerList(machines));
            tableCollection.Add("vmfscombobox", InitVMFSList(machines));
            tableCollection.Add("devicepath", GetDevicePathListItem(modelId));
            Response.Write(JsonSerializer.GetInstance().ToJson(tableCollection));
            return;
        }
        else if (Request["action"].Equals("changeresourcepool"))
        {
            // The chosen pool id reaches GetVMServerList and GetDevicePathListItem through
            // Request["resourcepoolId"], so the server list is rebuilt for that pool.
            Hashtable tableCollection = new Hashtable();
            Guid modelId = SSCUtility.StringToGuid(Request["modelId"]);
            MachineCollection machines = GetVMServerList(modelId);
            tableCollection.Add("vmservercombobox", InitVMServerList(machines));
            tableCollection.Add("vmfscombobox", InitVMFSList(machines));
            tableCollection.Add("devicepath", GetDevicePathListItem(modelId));
            SSCMenu importFileMenu = GetImportFileTypeMenu(modelId, SSCUtility.StringToGuid(Request["resourcepoolId"]));
            if (importFileMenu.menuitems != null)
            {
                tableCollection.Add("importfiletype", importFileMenu);
            }
            Response.Write(JsonSerializer.GetInstance().ToJson(tableCollection));
            return;
        }
        else if (Request["action"].Equals("submit"))
        {
            // Execute adds a "ticket" entry only on the import path; otherwise an empty table is
            // serialized.
            Hashtable tableCollection = new Hashtable();
            Execute(tableCollection);
            Response.Write(JsonSerializer.GetInstance().ToJson(tableCollection));
        } 
    }  

    /// <summary>
    /// Loads the model group by id and asks MachineUtility for the "importfile" combo of that
    /// model, filtered by the given pool.
    /// </summary>
    private SSCMenu GetImportFileTypeMenu(Guid modelId, Guid resourcepoolId)
    {
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        ServerGroup model = groupManager.QueryGroupById(modelId);
        return MachineUtility.GetVMTypeListCombox(model, resourcepoolId, "importfile");
    }

    /// <summary>
    /// The host id is passed only when exactly one host is selected. For example, "hostid" holding
    /// two ids gives Guid.Empty, so the device paths are not tied to a host.
    /// </summary>
    private List<SSCMenuItem> GetDevicePathListItem(Guid modelId)
    {
        Guid[] hostIdentifiers = SSCUtility.StringToGuidArray(Request["hostid"]);
        Guid hostId = Guid.Empty;
        if (hostIdentifiers != null && hostIdentifiers.Length == 1)
        {
            hostId = hostIdentifiers[0];
        }
        Guid resourcepoolId = SSCUtility.StringToGuid(Request["resourcepoolId"]);
        Guid vmsId = Guid.Empty;
        // An absent or empty "vmsId" leaves Guid.Empty; any other value is converted as given.
        if (!string.IsNullOrEmpty(Request["vmsId"]))
        {
            vmsId = SSCUtility.StringToGuid(Request["vmsId"]);
        }
        return MachineProfileUtility.GetDevicePathListItemForDatastore(hostId, modelId, resourcepoolId, vmsId);
    }

    /// <summary>
    /// Resolves the requested host ids to host definitions through the group manager.
    /// </summary>
    private ServerDefinition[] GetSelectedHosts(Guid[] hostIdentifiers)
    {
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        ServerDefinition[] servers = groupManager.QueryHosts(hostIdentifiers);
        return servers;
    }
    /// <summary>
    /// Builds the complete initial form. The model used for every dependent list is the first entry
    /// of the model menu, and the pool is treated as auto-select (Guid.Empty) for the import types.
    /// </summary>
    private void InitPage()
    {
        Hashtable tableCollection = new Hashtable();
        Guid groupId = SSCUtility.StringToGuid(Request["id"]);
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        ServerGroup group = new ServerGroup();
        if (groupId != Guid.Empty)
        {
            group = groupManager.QueryGroupById(groupId);
        }
        tableCollection.Add("expectedosnamecombobox", HostProfileUtility.initOSNameByType(ZenvoNor.OperatingSystemType.None, 0));
        SSCMenu menu = InitVMModelList();
        tableCollection.Add("vmmodelcombobox", menu);
        // InitVMModelList adds the non-container groups in name order and the "not assigning" item
        // last. The first item is therefore the alphabetically first VM model, or the "not
        // assigning" item when there is no such model.
        Guid modelId = SSCUtility.StringToGuid(menu.menuitems[0].id);

        tableCollection.Add("resourcepoolcombobox", GetResourcePoolInfor(modelId));
        MachineCollection machines = GetVMServerList(modelId);
        tableCollection.Add("vmservercombobox", InitVMServerList(machines));
        tableCollection.Add("vmfscombobox", InitVMFSList(machines));
        tableCollection.Add("devicepath", GetDevicePathListItem(modelId));
        SSCMenu importFileMenu = GetImportFileTypeMenu(modelId, Guid.Empty);
        if (importFileMenu.menuitems != null)
        {
            tableCollection.Add("importfiletype", importFileMenu);
        }
        // The model combo is flagged as hidden when the current group has exactly one VM
        // sub-group.
        if (GetVMSubGroup().Count == 1)
        {
            tableCollection.Add("hidemodelcombobox", true);
        }

        // The names array is sized by the requested ids and filled in the order the hosts are
        // returned, then sorted before it is sent.
        Guid[] hostIdentifiers = SSCUtility.StringToGuidArray(Request["hostid"]);
        string[] hostNames = new string[hostIdentifiers.Length];
        ServerDefinition[] selectedHosts = GetSelectedHosts(hostIdentifiers);
        for (int index = 0; index < selectedHosts.Length; index++)
        {
            hostNames[index] = selectedHosts[index].HostName;
        }
        Array.Sort(hostNames);
        tableCollection.Add("host", hostNames);
        tableCollection.Add("nodepath", SSCUtility.GetNodepath(
               Request["id"],
               Resources.Messages.MenuItem_AllocateResource,
               "javascript:return void(0);"));
        
        Response.Write(JsonSerializer.GetInstance().ToJson(tableCollection));
    }

    /// <summary>
    /// The pool combo starts with an auto-select item whose id is Guid.Empty and whose action is
    /// that id string followed by the localized text. GroupUitlity then adds the model's pools to
    /// the same menu.
    /// </summary>
    private SSCMenu GetResourcePoolInfor(Guid modelId)
    {
        SSCMenu menu = new SSCMenu();
        menu.id = "resourcepoollistcombox";
        menu.name = "resourcepoollistcombox";
        SSCMenuItem item = new SSCMenuItem();
        item.id = SSCUtility.GuidToString(Guid.Empty);
        item.action = SSCUtility.GuidToString(Guid.Empty) + Resources.Messages.Text_AutoSelect;
        item.name = Resources.Messages.Text_AutoSelect;
        menu.Add(item);
        menu = GroupUitlity.GetResourcePoolInfor(modelId,Guid.Empty,menu);
        return menu;
    }

    /// <summary>
    /// The first matching flag wins. A non-empty "vmimport" imports a file and returns a transfer
    /// ticket. A non-empty "installosmanually" creates an empty machine with an OS type and driver
    /// ISOs. Otherwise a plain virtual machine is created.
    /// </summary>
    private void Execute(Hashtable ticket)
    {
        Machine vm = new Machine();
        vm.Type = MachineType.VirtualMachine;
        Guid vmModelId = SSCUtility.StringToGuid(Request["vmmodellist"]);
        Guid vmsId = Guid.Empty;
        Guid fileSytemId = Guid.Empty;
        Guid[] hostIdentifiers = SSCUtility.StringToGuidArray(Request["hostid"]);
        Guid resourcepoolId = SSCUtility.StringToGuid(Request["resourcepoolId"]);
        // The name is taken from the form only for a single host; with several hosts vm.Name stays
        // unset.
        if (hostIdentifiers != null && hostIdentifiers.Length ==1)
        {
            vm.Name = Request["vmname"];            
        }
        string vmsIdStr = Request["vmserverlist"];
        if (!string.IsNullOrEmpty(vmsIdStr))
        {
            vmsId = SSCUtility.StringToGuid(vmsIdStr);
        }
        string fileSytemStr = Request["vmfslist"];
        if (!string.IsNullOrEmpty(fileSytemStr))
        {
            fileSytemId = SSCUtility.StringToGuid(fileSytemStr); 
        }

        int virtualMachineFormatType = 0;
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        List<DatastoreFile> files = new List<DatastoreFile>();
        if (!string.IsNullOrEmpty(Request["vmimport"]) )
        {
            VirtualMachineFormat virtualMachineFormat = MachineUtility.GetVMFormatByType(Request["importfile"]);
            FileContents[] fileContents = MachineUtility.GetFileContentsByType(virtualMachineFormat);
            // The ticket is obtained before the import, passed to ImportVirtualMachineToGroup, and
            // returned to the client under "ticket".
            string ticketString = vmManager.GetTicketForFileTransfer();
            vmManager.ImportVirtualMachineToGroup(vm, vmModelId, vmsId
                , fileSytemId, hostIdentifiers, resourcepoolId,null, fileContents, virtualMachineFormat.Type, ticketString);
            ticket.Add("ticket", ticketString);           
            return;
        }
        else if (!string.IsNullOrEmpty(Request["installosmanually"]))
        {
            
            // The posted OS value is parsed to an int and passed as the format type of the empty
            // machine.
            virtualMachineFormatType = SSCUtility.ParseStringToInt(Request["osNameValule"]);
            if (!string.IsNullOrEmpty(Request["driverListCombobx"]))
            {
                // In each driver entry, the first 32 characters become the file identifier and the
                // rest is the URL-encoded file name. For example, 32 id characters followed by
                // "drv%20x.iso" give the name "drv x.iso". Nothing after the 32 characters leaves
                // Name unset.
                string [] driverFiles =  SSCUtility.StringSplit(Request["driverListCombobx"]);
                for (int i = 0; i < driverFiles.Length; i++)
                {
                    DatastoreFile driverFile = new DatastoreFile();
                    driverFile.Identifier = SSCUtility.StringToGuid(driverFiles[i].Substring(0, 32));
                    driverFile.Type = DatastoreFileType.IsoImage;
                    if (!string.IsNullOrEmpty(driverFiles[i].Substring(32)))
                    {
                        driverFile.Name = HttpUtility.UrlDecode(driverFiles[i].Substring(32));
                    }

                    files.Add(driverFile);
                }
            }
            vmManager.CreateEmptyMachineToGroup(vm, vmModelId, vmsId
                    , fileSytemId, hostIdentifiers, resourcepoolId, virtualMachineFormatType, files.ToArray());

            return;
        }
        vmManager.CreateVirtualMachine(vm, vmModelId, vmsId
            , fileSytemId, hostIdentifiers,resourcepoolId);

    }

    /// <summary>
    /// Container groups do not become menu items. Instead, the identifier of the last container in
    /// name order becomes both id and action of the closing "not assigning" item. Ordinary items
    /// use the "D" form of the Guid as id and the "N" form plus the name as action.
    /// </summary>
    private SSCMenu InitVMModelList()
    {
        ServerGroupCollection groupCollection = GetVMSubGroup();
        ServerGroup[] groups = groupCollection.ToArray();
        SSCUtility.Sort(groups, "Name", false);
        SSCMenu menu = new SSCMenu();
        menu.id = "vmmodellist";
        menu.name = "vmmodellist";
        string action = string.Empty;
        foreach (ServerGroup group in groups)
        {
            if (group.SubType == ServerGroupSubType.Container)
            {
                action = SSCUtility.GuidToString(group.Identifier);                
            }
            else
            {
                SSCMenuItem item = new SSCMenuItem();
                item.action = group.Identifier.ToString("N") + group.Name;
                item.name = group.Name;
                item.id = group.Identifier.ToString();
                menu.Add(item);     
            }
            
        }
        //无在线的虚拟机模型的选项
        {
            // This item is added even when no container exists; its id and action are then the
            // empty string.
            SSCMenuItem item = new SSCMenuItem();
            item.action = action;
            item.name = Resources.Messages.Text_Not_Assigning;
            item.id = action;
            menu.Add(item);
        }
        return menu;
    }

    /// <summary>
    /// The first item is auto-select, with action "vmserverlist_blank", which the changevms branch
    /// and InitVMFSList test for. Servers follow sorted by name, each with its identifier string as
    /// both action and id. A null list yields only the auto-select item.
    /// </summary>
    private SSCMenu InitVMServerList(MachineCollection serverList)
    {
        SSCMenu menu = new SSCMenu();
        menu.id = "vmserverlist";
        menu.name = "vmserverlist";
        SSCMenuItem item = new SSCMenuItem();
        item.action = "vmserverlist_blank"; //自动选择的情况
        item.name = Resources.Messages.Text_AutoSelect;
        item.id = "vmfslist"; //(如果是自动选择的情况，则没有相应的下拉框显示)
        menu.Add(item);
        if (serverList == null)
        {
            return menu;
        }
        Machine[] servers = serverList.ToArray();
        SSCUtility.Sort(servers, "Name", false);
        foreach (Machine machine in servers)
        {
            item = new SSCMenuItem();
            item.action = machine.Identifier.ToString();
            item.name = machine.Name;
            item.id = machine.Identifier.ToString();
            menu.Add(item);
        }
        return menu;
    }

    private SSCMenu InitVMFSList(MachineCollection serverList)
    {
        // The datastore source depends on Request["vmsId"], not on a parameter: auto-select merges
        // the datastores of serverList, and a concrete server id lists only that server's
        // datastores.
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        SSCMenu menu = new SSCMenu();
        menu.id = "vmfslist";
        menu.name = "vmfslist";
        SSCMenuItem item = new SSCMenuItem();
        item.action = "vmfslist_blank"; //自动选择的情况
        item.name = Resources.Messages.Text_AutoSelect;
        item.id = "vmfslist"; //(如果是自动选择的情况，则没有相应的下拉框显示)
        menu.Add(item);
        DiskPartitionCollection filesystems= new DiskPartitionCollection();
        // For a missing or auto-select server, the datastores of all candidate servers are merged,
        // and a datastore shared by several servers is listed once, by its identifier. A null
        // serverList contributes no datastores.
        if (Request["vmsId"] == null || "vmserverlist_blank".Equals(Request["vmsId"]))
        {
            List<Guid> PartitionGuids = new List<Guid>();
            if (serverList != null)
            {
                foreach (Machine vs in serverList)
                {
                    DiskPartitionCollection pars = vmManager.EnumerateDataStoreByMachineId(vs.Identifier);
                    if (pars != null && pars.Count > 0)
                    {
                        foreach (DiskPartition par in pars)
                        {
                            if (!PartitionGuids.Contains(par.Identifier))
                            {
                                PartitionGuids.Add(par.Identifier);
                                filesystems.Add(par);
                            }
                        }
                    }                
                }
            }
        }
        else {
            // With an explicit server, serverList is ignored and only that server's datastores are
            // listed.
            filesystems = vmManager.EnumerateDataStoreByMachineId(SSCUtility.StringToGuid(Request["vmsId"]));
        }
        
        // A null or empty datastore list leaves only the auto-select item.
        if (filesystems != null && filesystems.Count > 0)
        {
            DiskPartition[] filesystem = filesystems.ToArray();
            SSCUtility.Sort(filesystem, "Name", false);
            foreach (DiskPartition fs in filesystem)
            {
                item = new SSCMenuItem();
                item.action = fs.Identifier.ToString();
                // The default directory is appended directly to the name; for example, "ds1" with
                // "/vms" shows "ds1/vms", and without a directory only "ds1" is shown.
                item.name = fs.Name + (string.IsNullOrEmpty(fs.DefaultDirectory)?"":fs.DefaultDirectory);
                item.id = fs.Identifier.ToString();
                menu.Add(item);
            }
        }
        return menu;
    }
    /// <summary>
    /// 获取机器列表，按排序后选中目标设备的第一个主机获取虚拟机模型下的虚拟化服务器。
    /// </summary>
    /// <param name="modelId"></param>  
    /// <returns></returns>
    private MachineCollection GetVMServerList(Guid modelId)
    {
        // An absent "resourcepoolId" means Guid.Empty, so servers are not filtered by pool. The
        // hosts are sorted by HostName, and only the first host's identifier is used for the
        // query.
        Guid[] hostIdentifiers = SSCUtility.StringToGuidArray(Request["hostid"]);
        Guid resourcepoolId = Guid.Empty;
        if (Request["resourcepoolId"] != null)
        {
            resourcepoolId = SSCUtility.StringToGuid(Request["resourcepoolId"]);
        }
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        ServerDefinition[] selectedHosts = GetSelectedHosts(hostIdentifiers);
        SSCUtility.Sort(selectedHosts, "HostName", false);
        MachineCollection machines = groupManager.EnumerateVMServerOfVMModel(selectedHosts[0].Identifier, modelId, resourcepoolId);
        return machines;
    }
    /// <summary>
    /// 获取虚拟机模型组
    /// </summary>
    /// <returns></returns>
    private ServerGroupCollection GetVMSubGroup()
    {
        ServerGroupCollection groupCollection = null;
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // The page's "id" is the parent group. InitPage reaches this method twice, through
        // InitVMModelList and through the count check, so the sub-groups are queried twice.
        Guid currentGroup = SSCUtility.StringToGuid(Request["id"]);       
        // 获取其下的所有类型为VM的组
        groupCollection = groupManager.EnumerateSubGroupByType(currentGroup, ServerGroupType.VM);
        return groupCollection;
    }

    /// <summary>
    /// Hides the inherited Profile with a typed view of Context.Profile.
    /// </summary>
    protected new DefaultProfile Profile
    {
        get
        {
            return ((DefaultProfile)(this.Context.Profile));
        }
    }
    /// <summary>
    /// Hides the inherited ApplicationInstance with a typed view of the application object.
    /// </summary>
    new protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
