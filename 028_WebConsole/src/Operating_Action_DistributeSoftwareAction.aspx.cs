/*
 * Serves the AJAX calls of a software distribution dialog, choosing the work by the action request
 * parameter; unknown actions write nothing. showpage and softwarefilter send a software list table
 * and a type combo box, and showpage also adds a navigation path. saveselectedoption loads command
 * options for the selected software into a session dictionary under "commandOption".
 * getcommandoption, editcommandoption and submit all read that dictionary, so saveselectedoption
 * has to run first in a session. editcommandoption and submit change state or start distribution
 * without writing a response body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

public partial class Operating_Action_DistributeSoftwareAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "showpage":
                InitPage(serializerData);
                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                break;
            case "saveselectedoption":
                SaveOptionOfSelsectedSoftware(serializerData);
                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                break;
            case "getcommandoption":
                GetCommandOption(serializerData);
                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                break;
            case "editcommandoption":
                Guid softwareId = Guid.Empty;
                SoftwareCommandOptionDetail softwareCommandOptionDetail = new SoftwareCommandOptionDetail();
                // EditSoftwareImageDetailList fills the new detail object from the request and
                // sets softwareId through its ref parameter; the result then replaces the entry
                // kept in the session.
                ScenarioUtility.EditSoftwareImageDetailList(softwareCommandOptionDetail, ref softwareId);
                EditSoftwareImageDetailListOfSession(softwareId, softwareCommandOptionDetail);
                break;
            case "submit":
                DistributeSoftware();
                break;
            case "softwarefilter":
                InitSoftwareListTable(serializerData);
                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                break;
        }
    }

    private void InitPage(Hashtable serializerData)
    {
        InitSoftwareListTable(serializerData);
        // Coming from a disk volume, the path gains a step that links back to that volume's detail
        // view; otherwise the path is rooted at the group id.
        if (Request["from"] == "diskvolume")
        {
            DiskVolume diskVolume = GetdiskVolume(SSCUtility.StringToGuid(Request["id"]));
            // Both ids are escaped before being spliced into the single-quoted arguments of the
            // script URL below.
            string id = ToScriptStringArgument(Request["id"]);
            string parentId = ToScriptStringArgument(Request["parentId"]);
            string url = "javascript:openSettingView('Resource/Storage/DiskVolumeDetail.aspx','Resource/Storage/Action/DiskVolumeDetailAction.aspx',{parameters:{action : 'show',id :'"
                + id + "',parentId:'" + parentId + "'},actionParameters:{action : 'show',id :'" + id + "',parentId:'" + parentId + "'}})";
            serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["parentId"], diskVolume.Name, url, (string)GetLocalResourceObject("DistributeCaption"), "javascript:return void(0);"));
        }
        else
        {
            serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["groupid"], (string)GetLocalResourceObject("DistributeCaption"), "javascript:return void(0);"));
        }
    }

    /// <summary>
    /// JavaScript-escapes the value and then percent-encodes the result so it can sit inside a
    /// quoted script string within a link. A null value becomes an empty string, and a value such
    /// as a b becomes a%20b.
    /// </summary>
    private static string ToScriptStringArgument(string value)
    {
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(value ?? string.Empty));
    }

    private DiskVolume GetdiskVolume(Guid diskVolumeIdentifier)
    {
        IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        return manager.QueryDiskVolume(diskVolumeIdentifier);
    }

    private void InitSoftwareListTable(Hashtable serializerData)
    {
        string representType = Request["type"];
        if (string.IsNullOrEmpty(representType))
        {
            representType = "0";//avoid do nothing when group by all of software
        }

        // The type parameter, defaulted to "0" above, is converted to a SoftwareGroupType before
        // filtering.
        SoftwareGroupType type = (SoftwareGroupType)SSCUtility.ConvertStringToEnum(typeof(SoftwareGroupType), representType);
        // An empty Guid list is passed as the second argument, so the filter works from the type
        // alone.
        SoftwareDetail[] softwares = ScenarioUtility.SoftwareFilter(type, new List<Guid>());
        serializerData.Add("softwaretable", ScenarioUtility.InitExternalSoftwaresTableForDeploy(softwares));
        serializerData.Add("softwareTypeComboBox", ScenarioUtility.CreateSoftwareTypeComboBox(representType, "softwareTypeComboBox"));
    }

    private void SaveOptionOfSelsectedSoftware(Hashtable serializerData)
    {
        IScenarioManager scenarioManager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
        // Options come back keyed by software id and replace any dictionary already stored under
        // "commandOption" for this session.
        Dictionary<Guid, SoftwareCommandOptionDetail> allSoftwareCommandOption = scenarioManager.EnumerateOptionBySoftwareIds(SSCUtility.StringToGuidArray(Request["selected"]));

        SSCUtility.SaveDetailViewDataToSession("commandOption", allSoftwareCommandOption);
        // The confirm table sent back here is built from an empty array, so it carries no software
        // rows.
        SoftwareDetail[] softwares = new SoftwareDetail[] { };
        serializerData.Add("softwareconfirmtable", ScenarioUtility.InitExternalSoftwaresTableForDeploy(softwares));
    }

    private void GetCommandOption(Hashtable serializerData)
    {
        string softwareIdtarget = Request["softwareId"];
        Guid softwareTargetId = SSCUtility.StringToGuid(softwareIdtarget);
        Dictionary<Guid, SoftwareCommandOptionDetail> allSoftwareCommandOption = SSCUtility.GetDetailViewDataFromSession("commandOption") as Dictionary<Guid, SoftwareCommandOptionDetail>;
        SoftwareCommandOptionDetail softwareCommandOptionDetail = new SoftwareCommandOptionDetail();
        // An id with no stored entry gets a fresh default SoftwareCommandOptionDetail, so the
        // options table can still be built.
        if (allSoftwareCommandOption.ContainsKey(softwareTargetId))
        {
            softwareCommandOptionDetail = allSoftwareCommandOption[softwareTargetId];
        }

        ScenarioUtility.InitCommandOptionTable(softwareTargetId, softwareCommandOptionDetail, serializerData);
    }

    private void EditSoftwareImageDetailListOfSession(Guid softwareId, SoftwareCommandOptionDetail softwareCommandOptionDetail)
    {
        Dictionary<Guid, SoftwareCommandOptionDetail> allSoftwareCommandOption = SSCUtility.GetDetailViewDataFromSession("commandOption") as Dictionary<Guid, SoftwareCommandOptionDetail>;
        // Only software already in the dictionary is updated and an unknown id is ignored; the
        // whole dictionary is written back to the session either way.
        if (allSoftwareCommandOption.ContainsKey(softwareId))
        {
            allSoftwareCommandOption[softwareId] = softwareCommandOptionDetail;
        }

        SSCUtility.SaveDetailViewDataToSession("commandOption", allSoftwareCommandOption);
    }

    private void DistributeSoftware()
    {
        Dictionary<Guid, SoftwareCommandOptionDetail> allSoftwareCommandOption = SSCUtility.GetDetailViewDataFromSession("commandOption") as Dictionary<Guid, SoftwareCommandOptionDetail>;
        IScenarioManager scenarioManager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
        // With an empty selection nothing is distributed, and the request still ends without a
        // response body.
        if (!String.IsNullOrEmpty(Request["selected"]))
        {
            List<Guid> selectedMachineIds = null;
            // Only an isMachine value of exactly lowercase "true" treats the selection as machine
            // ids; anything else hands it to GroupUitlity to resolve as a group selection.
            if ("true".Equals(Request["isMachine"]))
            {
                selectedMachineIds = this.GetSelectedMachineIds(Request["selected"]);
            }
            else
            {
                selectedMachineIds = GroupUitlity.GetSelectedMachineId(Request["selected"]);
            }

            scenarioManager.DistributeSoftwareWithOption(selectedMachineIds.ToArray(), allSoftwareCommandOption, null);
        }
    }

    //group里边的机器并且选中
    private List<Guid> GetSelectedMachineIds(string targetIds)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;

        Guid[] vmsIds = SSCUtility.StringToGuidArray(targetIds);
        List<Guid> retGuids = new List<Guid>();

        foreach (Guid id in vmsIds)
        {
            Machine machine = machineManager.QueryMachine(id);
            // Ids the manager cannot find are dropped, so the returned list can be shorter than
            // the selection, while repeated ids stay repeated.
            if (machine != null)
            {
                retGuids.Add(machine.Identifier);
            }
        }

        return retGuids;
    }
}
