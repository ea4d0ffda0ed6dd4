/*
 * Serves JSON for building and saving a restriction group of hosts, branching on the request's
 * "action" value. Every branch except "addVMSGroup" fills one shared Hashtable, which is written
 * out at the end of every request, even when no key was added. "show" produces a breadcrumb and a
 * privilege tree of selectable hosts. "edit" also draws the group's current hosts. "updatetree"
 * and "selectinit" rebuild a tree from client-side selections. Because Hashtable.Add throws on a
 * repeated key, the helpers used by one branch must each add different keys, as the "edit"
 * branch's pair of calls do.
 */
using System;
using System.Collections;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Presentation;
using WebConsole.Web.Util;
using log4net;
using WebConsole.Business;
using System.Collections.Generic;
using System.Web.Profile;

public partial class Operating_Action_AddVMSGroupAction : SSCPage
{

    private static ILog logger = LogManager.GetLogger(typeof(Operating_Action_AddVMSGroupAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        // A missing action matches no case and falls to default, giving an empty result.
        switch (Request["action"])
        {
            case "show":
                InitVMGroup(serializerData);
                break;
            case "edit":
                {
                    InitVMGroup(serializerData);
                    EditGroupTree(serializerData);
                    break;
                }
            case "updatetree":
                AddGroupTree(serializerData);
                break;
            case "addVMSGroup":
                AddVMSGroup();
                break;
            case "selectinit":
                SelectInitTree(serializerData);
                break;
            default:
                break;
        }
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// Adds "type" and the privilege tree on every call, but adds a breadcrumb only when modelid is
    /// non-empty. When type is "group", the breadcrumb omits the model name and the model setting
    /// path. When groupname is absent, the name falls back to the Text_AddVMSGroup resource.
    /// </summary>
    private void InitVMGroup(Hashtable serializerData)
    {
        Guid id = SSCUtility.StringToGuid(Request["id"]);
        Guid modelId = SSCUtility.StringToGuid(Request["modelid"]);

        string groupname = Request["groupname"];
        if (groupname == null)
        {
            groupname = (string)GetGlobalResourceObject("Messages", "Text_AddVMSGroup");
        }
        if (modelId != Guid.Empty)
        {
            IGroupManager groupmanager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
            // Only the non-"group" breadcrumb uses this group's name.
            ZenvoNor.Model.ServerGroup serverGroup = groupmanager.QueryGroupById(modelId);
            string modelearchpatn = WebConsole.Web.Util.RestrictionGroupUtility.ReturnModelSttingStr(modelId, Request["groupid"]);
            if ("group" != Request["type"])
            {
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], serverGroup.Name, modelearchpatn, groupname, "javascript:void(0);"));
            }
            else
            {
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], groupname, "javascript:void(0);"));
            }
        }
        serializerData.Add("type", Request["type"]);
        GenerateSelectTree(serializerData, id, modelId);

    }

    /// <summary>
    /// When a restriction group id is supplied, the 32-digit hex ids of its servers are passed as
    /// the checked items, so those hosts start out checked. Otherwise no checked list is passed.
    /// </summary>
    private void GenerateSelectTree(Hashtable serializerData, Guid groupId, Guid modelId)
    {
        IRestrictionManager restrictionmanager = SSCUtility.GetManagerByType(typeof(IRestrictionManager).Name) as IRestrictionManager;
        List<string> checkHostIdStrList = new List<string>();
        Dictionary<Privilege, bool> dict = null;
        string restrictionGroupIdStr = Request["restrictiongroupid"];
        if (restrictionGroupIdStr != null)
        {
            Guid rGgroupId = SSCUtility.StringToGuid(restrictionGroupIdStr);
            ServerDefinition[] shserverDevinition = restrictionmanager.EnumerateServerDefinitionByRestrictionGroup(rGgroupId);
            foreach (ServerDefinition sd in shserverDevinition)
            {
                checkHostIdStrList.Add(sd.Identifier.ToString("N"));
            }
            dict = RestrictionGroupUtility.GetServerGroupTreeDict(groupId, checkHostIdStrList.ToArray(), modelId);
        }
        else
        {
            dict = RestrictionGroupUtility.GetServerGroupTreeDict(groupId, null, modelId);
        }

        SSCPrivilegeTree pTree = RestrictionGroupUtility.InitPrivilegeTree(dict);
        serializerData.Add("tree", pTree);
    }

    /// <summary>
    /// When both the temporary checked text and an id are present, the tree is rebuilt with those
    /// items checked. When either is missing, it is rebuilt with nothing checked, using whatever id
    /// was sent.
    /// </summary>
    private void SelectInitTree(Hashtable serializerData)
    {

        string checkedItemtext = Request["checkeditemidtemporally"];
        string serverGroupIdStr = Request["id"];
        string modelId = Request["modelid"];
        if (!string.IsNullOrEmpty(checkedItemtext) && !string.IsNullOrEmpty(serverGroupIdStr))
        {
            IRestrictionManager restrictionmanager = SSCUtility.GetManagerByType(typeof(IRestrictionManager).Name) as IRestrictionManager;
            string[] checkedItemArray = RestrictionGroupUtility.checkedItemArray(checkedItemtext);
            // A parsed array of zero or one entries adds no "tree" key at all.
            if (checkedItemArray.Length > 1)
            {
                UpdateServerGroupTree(serializerData, serverGroupIdStr, checkedItemArray, modelId);
            }
        }
        else
        {
            UpdateServerGroupTree(serializerData, serverGroupIdStr, null, modelId);
        }
    }

    private void UpdateServerGroupTree(Hashtable serializerData, string serverGroupIdStr, string[] checkedidArray, string modelId)
    {
        Dictionary<Privilege, bool> dict = RestrictionGroupUtility.GetServerGroupTreeDict(SSCUtility.StringToGuid(serverGroupIdStr), checkedidArray, SSCUtility.StringToGuid(modelId));
        SSCPrivilegeTree pTree = RestrictionGroupUtility.InitPrivilegeTree(dict);
        serializerData.Add("tree", pTree);
    }

    /// <summary>
    /// A null dictionary from the checked text and ids leaves the result empty.
    /// </summary>
    private void AddGroupTree(Hashtable serializerData)
    {
        Guid id = SSCUtility.StringToGuid(Request["id"]);
        Dictionary<string, string> vmtreedict = null;
        string checkedItemtext = Request["checkedItemtext"];
        string checkedItemid = Request["checkedItemid"];
        vmtreedict = RestrictionGroupUtility.GetTreeDict(checkedItemtext, checkedItemid);
        if (vmtreedict != null)
        {
            DrawSelectedTree(serializerData, vmtreedict, id);
        }

    }

    /// <summary>
    /// Adds exactly one key: "selecterror" when no tree could be built for the selection, otherwise
    /// "vmsgrouptree".
    /// </summary>
    private void DrawSelectedTree(Hashtable serializerData, Dictionary<string, string> vmtreedict, Guid groupId)
    {
        SSCTree vmtree = RestrictionGroupUtility.GetRestrictionGroupTree(vmtreedict, groupId);
        if (vmtree == null)
        {
            serializerData.Add("selecterror", "selecterror");
            return;
        }
        serializerData.Add("vmsgrouptree", vmtree);
    }

    /// <summary>
    /// Maps each server in the restriction group from its 32-digit hex id to its host name and
    /// draws that as the selected tree. Dictionary.Add throws if the same server id appears twice.
    /// The "edit" flag is added even when the group has no servers.
    /// </summary>
    private void EditGroupTree(Hashtable serializerData)
    {
        Guid id = SSCUtility.StringToGuid(Request["id"]);
        Dictionary<string, string> vmtreedict = new Dictionary<string, string>();
        string restrictionGroupIdStr = Request["restrictiongroupid"];

        IRestrictionManager restrictionmanager = SSCUtility.GetManagerByType(typeof(IRestrictionManager).Name) as IRestrictionManager;
        //返回vms组名称
        string groupName = Request["groupname"];
        serializerData.Add("groupname", groupName);
        //返回vms组下面的物理机
        ServerDefinition[] shserverDevinition = restrictionmanager.EnumerateServerDefinitionByRestrictionGroup(SSCUtility.StringToGuid(restrictionGroupIdStr));
        // With no servers, no "vmsgrouptree" key is added.
        if (shserverDevinition.Length > 0)
        {
            foreach (ServerDefinition sd in shserverDevinition)
            {
                vmtreedict.Add(sd.Identifier.ToString("N"), sd.HostName);
            }
            if (vmtreedict != null)
            {
                DrawSelectedTree(serializerData, vmtreedict, id);
            }
        }
        serializerData.Add("edit", "edit");
    }

    /// <summary>
    /// Converts the submitted tree ids to Guids and derives the owning server group id from them.
    /// That id is removed so that only host ids are saved with the restriction group.
    /// </summary>
    private void AddVMSGroup()
    {
        string groupname = Request["groupname"];
        string modelid = Request["modelid"];
        string restrictiongroupidstr = Request["restrictiongroupid"];
        Guid[] shieldGroupIdentifierArray = null;
        List<Guid> hostGuidList = new List<Guid>();
        shieldGroupIdentifierArray = SSCUtility.StringToGuidArray(Request["treeItemid"]);
        Guid serverGroupId = RestrictionGroupUtility.GetServerGroupIdByRestrictionGroupHostsId(shieldGroupIdentifierArray);
        IGroupManager groupmanager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        foreach (Guid hostGrouId in shieldGroupIdentifierArray)
        {
            // For example, ids [G, H1, H2], where G is the derived server group id, leave [H1,
            // H2].
            if (hostGrouId != serverGroupId)
            {
                hostGuidList.Add(hostGrouId);
            }
        }
        // If groupname or modelid is missing, nothing is saved and nothing is reported back.
        if (groupname != null && modelid != null)
        {
            IRestrictionManager restrictionmanager = SSCUtility.GetManagerByType(typeof(IRestrictionManager).Name) as IRestrictionManager;
            restrictionmanager.SetRestrictionGroup(SSCUtility.StringToGuid(restrictiongroupidstr), SSCUtility.StringToGuid(modelid), groupname, hostGuidList.ToArray());

        }

    }

}
