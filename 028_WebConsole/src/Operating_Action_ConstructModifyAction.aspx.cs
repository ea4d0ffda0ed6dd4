/*
 * Answers AJAX requests for changing the configuration of running machines in a group, selected by
 * the "action" request value. For "constructchange" it returns the node path, a list box of
 * machines for the given host definition ids, those machine ids, a PFC presence flag and whether
 * the group is VM-type. For "constructsubmit" it combines request flags into a ModifyMachineType
 * and applies it to the posted machine ids. Any non-empty action gets a JSON response, and a
 * submit gets an empty table.
 */
using System;
using System.Collections;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;
using log4net;
using System.Collections.Generic;
using WebConsole.Business;

public partial class Operating_Action_ConstructModifyAction : SSCPage
{
    /// <summary>
    /// Reassigned on every Page_Load before use.
    /// </summary>
    private IGroupManager groupManager;

    protected new void Page_Load(object sender, EventArgs e)
    {
        string action = Request["action"];
        Hashtable outHashTable = new Hashtable();

        groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;

        // A missing or empty action writes nothing at all.
        if (!string.IsNullOrEmpty(action))
        {
            switch (action)
            {
                case "constructchange":
                    // The same groupid is used twice: parsed to a Guid for the VM check and passed
                    // raw to build the node path.
                    Guid groupid = SSCUtility.StringToGuid(Request["groupid"]);
                    //パス
                    SSCMenu nodepath = SSCUtility.GetNodepath(Request["groupid"], (string)GetLocalResourceObject("Text_Construct_Link"));
                    //ノードリストを戻す。
                    outHashTable.Add("nodepath", nodepath);

                    string hostId = Request["hostid"];
                    // Filled by GetMachineNameListByHostId in the same order as the list box
                    // items, so the client can pair them by position.
                    List<Guid> machineIds = new List<Guid>();
                    //ホスト名リスト
                    SSCMenu machinelistbox = GetMachineNameListByHostId(hostId, ref machineIds);
                    outHashTable.Add("machinelist", machinelistbox);
                    outHashTable.Add("machineIds", machineIds);
                    outHashTable.Add("pfcexsit", NetworkUtility.IsPFCExist());
                    //VM台数変更を表示させるかのフラグ
                    outHashTable.Add("vmmodeltype", isVMGroup(groupid));
                    break;
                case "constructsubmit":
                    ModifyMachineType modifyType = GetModifyMachineType();
                    Guid[] machineid = SSCUtility.StringToGuidArray(Request["machineid"]);
                    // No result is added, so the response after a submit is the empty table.
                    groupManager.ModifyRunningMachine(machineid, modifyType);
                    break;
                default:
                    break;
            }

            Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(outHashTable));
        }
    }

    /// <summary>
    /// 指定のグループIDのグループがVMのリージョンであるかの判定。
    /// </summary>
    /// <param name="groupId">対象のグループID</param>
    /// <returns>VMのリージョンであるかのフラグ</returns>
    private bool isVMGroup(Guid groupId)
    {
        bool isVMGroup = false;

        IGroupManager IGroupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        ServerGroupCollection sgc = IGroupManager.EnumerateSubGroup(groupId);

        // Only the first subgroup's type decides; a null or empty collection gives false.
        if (sgc != null && sgc.Count > 0 && sgc[0].Type.Equals(ServerGroupType.VM))
        {
            isVMGroup = true;
        }
        return isVMGroup;
    }

    /// <summary>
    /// 画面表示からモデルの変更情報を取得する。
    /// </summary>
    /// <returns>モデルの変更情報</returns>
    private ModifyMachineType GetModifyMachineType()
    {
        // Every flag is tested independently, and any non-empty value counts as checked, even
        // "false"; storage and shutdown present give Storage|Shutdown.
        ModifyMachineType modifyType = ModifyMachineType.None;
        if (!string.IsNullOrEmpty(Request["storage"]))
        {
            modifyType = ModifyMachineType.Storage;
        }

        if (!string.IsNullOrEmpty(Request["network"]))
        {
            modifyType |= ModifyMachineType.Network;
        }

        if (!string.IsNullOrEmpty(Request["pflow"]))
        {
            modifyType |= ModifyMachineType.VirtualTenantNetwork;
        }

        if (!string.IsNullOrEmpty(Request["virtualnetwork"]))
        {
            modifyType |= ModifyMachineType.VirtualNetwork;
        }

        if (!string.IsNullOrEmpty(Request["loadbalancer"]))
        {
            modifyType |= ModifyMachineType.LoadBalancer;
        }

        if (!string.IsNullOrEmpty(Request["shutdown"]))
        {
            modifyType |= ModifyMachineType.Shutdown;
        }

        return modifyType;
    }

    /// <summary>
    /// ホストのDefinitionIdからホスト名のリストを取得する。
    /// </summary>
    /// <param name="hostId">ホストのDefinitionId</param>
    /// <param name="machineIds">ホストのマシンIDリスト</param>
    /// <returns>ホスト名のリスト</returns>
    private SSCMenu GetMachineNameListByHostId(string hostId, ref List<Guid> machineIds)
    {
        SSCMenu machinelistbox = new SSCMenu();
        machinelistbox.id = "machinelistbox";

        Guid[] hosts = SSCUtility.StringToGuidArray(hostId);
        IGroupManager IGroupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;

        // Definitions with no machine are skipped, so the list can be shorter than the posted ids.
        foreach (Guid hosid in hosts)
        {
            Machine m = IGroupManager.GetMachineOfServerDefinition(hosid);
            if (m != null)
            {
                SSCMenuItem machine = new SSCMenuItem();
                machine.id = m.Identifier.ToString();
                machine.name = m.Name;
                machinelistbox.Add(machine);
                machineIds.Add(m.Identifier);
            }
        }
        return machinelistbox;
    }

    /// <summary>
    /// ホストのDefinitionIdからMachineを取得する。
    /// </summary>
    /// <param name="hosid">ホストのDefinitionId</param>
    /// <returns>Machine</returns>
    private Machine GetMachineByServerDefinitionId(Guid hosid)
    {
        // Resolves the machine through IMachineManager instead of IGroupManager.
        IMachineManager IGroupManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        return IGroupManager.GetMachineByServerDefinitionId(hosid);
    }
}
