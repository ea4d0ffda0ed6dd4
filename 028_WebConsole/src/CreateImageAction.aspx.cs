/*
 * Serves the JSON requests behind the create-image page of a template, choosing the work from the
 * "action" request value. "Create" loads the template, its machine, the VM server and datastore
 * lists and, for linked clones, the snapshots; "updatevmfslist" reloads the datastore list for
 * another VM server; "createimage" reads the form and passes a new ScenarioImage to the VM
 * manager. Each handler fills one shared Hashtable, and Page_Load serializes that table once at
 * the end. The create step only writes and adds no keys.
 */
using System;
using System.Collections;
using System.Web;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.WebServiceProxy;
using Resources;
using WebConsole.Business;
using WebConsole.Business.Util;
using WebConsole.Plugins;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using log4net;

public partial class Virtual_Action_CreateImageAction : SSCPage
{
    /// <summary>
    /// Runs for every request; an unknown or missing action matches no case and falls through to
    /// writing the still empty table.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        string action = Request["action"];
        Hashtable serialize = new Hashtable();
        switch (action)
        {
            case "Create":
                InitImagePage(serialize);
                break;
            case "createimage":
                Createimage(serialize);
                break;
            case "updatevmfslist":
                UpdateVmfsComboxByVmServer(serialize);
                break;
        }
        // Written after the switch, so every action produces a response, including "createimage",
        // which sends the empty table.
        Response.Write(JsonSerializer.GetInstance().ToJson(serialize));
    }

    /// <summary>
    /// Called when the user picks another VM server; the list goes under the same "VMFSList" key
    /// that InitImagePage fills for the initial server.
    /// </summary>
    private void UpdateVmfsComboxByVmServer(Hashtable serializer)
    {
        Guid vmserveridentifier = SSCUtility.StringToGuid(Request["vmserveridentifier"]);
        serializer.Add("VMFSList", MachineUtility.GetVmfsListCombox(vmserveridentifier));
    }


    /// <summary>
    /// Builds the image from the submitted form fields and hands it to the VM manager; nothing is
    /// added to the serializer.
    /// </summary>
    private void Createimage(Hashtable serializer)
    {
        Guid templateId = SSCUtility.StringToGuid(Request["templateId"]);
        IScenarioManager scenarioManager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
        SoftwareDetail softwareDetail = scenarioManager.GetSoftwareDetailBySoftwareId(templateId);

        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;

        ScenarioImage scenarioImage = new ScenarioImage();
        scenarioImage.Name = Request["imagename"];
        // The password is touched only when both "update" and "updatepassword" are exactly "true";
        // otherwise MasterMachinePassword keeps its default.
        if ("true".Equals(Request["update"]) && "true".Equals(Request["updatepassword"]))
        {
            // An empty or absent password is stored as string.Empty, so the user can clear a
            // password that was set before.
            if (!string.IsNullOrEmpty(Request["password"]))
            {
                scenarioImage.MasterMachinePassword = Request["password"];
            }
            else
            {
                scenarioImage.MasterMachinePassword = string.Empty;
            }
        }

        string snapshotName = "";
        // Only templates whose Type has the LinkedClone bit take a snapshot name; for any other
        // type an empty string is stored even if the form sent one.
        if ((softwareDetail.Type & ScenarioType.LinkedClone) == ScenarioType.LinkedClone)
        {
            snapshotName = Request["snapshotName"];
        }

        scenarioImage.SnapshotName = snapshotName;

        // Only the exact string "true" turns VM mode on; any other value, or no value, turns it
        // off.
        if ("true".Equals(Request["vmmode"]))
        {
            scenarioImage.VmMode = true;
        }
        else
        {
            scenarioImage.VmMode = false;
        }

        // The Guid constructor throws if this field is null or not in a Guid format.
        Guid vmserverListComoboxValue = new Guid(Request["vmserverlistcombox"]);
        Guid vmfsListComboxValue = SSCUtility.StringToGuid(Request["vmfslistcombox"]);
        scenarioImage.FixedReplicaFlag = false;
        if (!string.IsNullOrEmpty(Request["fixedreplica"]))
        {
            // bool.Parse takes "true" or "false" in any letter case and throws on other non-empty
            // text.
            scenarioImage.FixedReplicaFlag = bool.Parse(Request["fixedreplica"]);
        }

        bool defaultimagecheckbox = false;
        // Any non-empty value counts as checked, so even the text "false" sets this to true.
        if (!string.IsNullOrEmpty(Request["defaultimagecheckbox"]))
        {
            defaultimagecheckbox = true;
        }

        // The machine id comes from the stored template, not from the request.
        vmManager.AddeImage(templateId, scenarioImage, vmfsListComboxValue, vmserverListComoboxValue, softwareDetail.MachineId, defaultimagecheckbox);
    }

    /// <summary>
    /// Fills the table the create-image form starts from: the template name and type, the node
    /// path, the VM name, and the image defaults taken from the template's machine.
    /// </summary>
    private void InitImagePage(Hashtable serializer)
    {
        Guid templateId = SSCUtility.StringToGuid(Request["templateId"]);
        IScenarioManager scenarioManager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
        SoftwareDetail softwareDetail = scenarioManager.GetSoftwareDetailBySoftwareId(templateId);
        serializer.Add("TemplateName", softwareDetail.Name);
        serializer.Add("TemplateType", ScenarioUtility.GetSoftwareType(softwareDetail.Type));
        InitNodaPath(serializer, softwareDetail);
        serializer.Add("VMName", softwareDetail.MachineName);
        // A template with no machine (Guid.Empty) skips all machine and VM server keys; linked
        // clones then get an empty snapshot table.
        if (softwareDetail.MachineId != Guid.Empty)
        {
            IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            string imageName = vmManager.GetDefaultImageName(softwareDetail.MachineId, softwareDetail.Identifier);
            serializer.Add("ImageName", imageName);
            IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            ZenvoNor.Model.Machine machine = machineManager.QueryMachine(softwareDetail.MachineId);
            if ((softwareDetail.Type & ScenarioType.LinkedClone) == ScenarioType.LinkedClone)
            {
                // Keys such as "hasfixedreplica", "isKVM" and "hasSetPassword" are only added when
                // true, so the page has to treat a missing key as false. For example, a
                // linked-clone template on a VMware machine gets both "hasfixedreplica" and
                // "snapshotlist".
                if ((MachineType.VMware & (machine.Type)) == MachineType.VMware || (MachineType.HyperV & (machine.Type)) == MachineType.HyperV)
                {
                    serializer.Add("hasfixedreplica", true);
                }
            }

            if ((MachineType.Kvm & (machine.Type)) == MachineType.Kvm)
            {
                serializer.Add("isKVM", true);
            }
            if ((softwareDetail.Type & ScenarioType.LinkedClone) == ScenarioType.LinkedClone)
            {
                serializer.Add("snapshotlist", CreateSnapshotListTableView(machine.Identifier));
            }

            serializer.Add("VMLocation", machine.Location);
            // Both combo lists are built from the identifier of the VM server that hosts the
            // template's machine.
            MachineDetail VMServermachine = vmManager.GetVMServerMachineByVMMachineId(machine.Identifier);
            serializer.Add("VMSName", VMServermachine.Machine.Name);

            serializer.Add("VMServerList", MachineUtility.GetVmServerListCombox(VMServermachine.Machine.Identifier));
            serializer.Add("VMFSList", MachineUtility.GetVmfsListCombox(VMServermachine.Machine.Identifier));

        }
        else if ((softwareDetail.Type & ScenarioType.LinkedClone) == ScenarioType.LinkedClone)
        {
            // Builds the snapshot table from an empty array with the same second argument, so the
            // page gets an empty table for the "snapshotlist" key.
            Snapshot[] snapshotList = new Snapshot[0];
            serializer.Add("snapshotlist", MachineUtility.InitSnapshotListTable(snapshotList, 3));
        }

        // Only flags that a password exists; the password itself is not sent to the page.
        if (softwareDetail.ScenarioImage != null && !string.IsNullOrEmpty(softwareDetail.ScenarioImage.MasterMachinePassword))
        {
            serializer.Add("hasSetPassword", true);
        }
    }

    /// <summary>
    /// Adds the current perspective name and a breadcrumb path. The perspective manager comes from
    /// the session, so the session must hold one under "perspectiveManager".
    /// </summary>
    private void InitNodaPath(Hashtable serializer, SoftwareDetail templateDetail)
    {
        IPerspectiveManager perspectiveManager = Session["perspectiveManager"] as IPerspectiveManager;
        IPerspective perspective = perspectiveManager.CurrentPerspective;
        string viewName = perspective.Name;
        serializer.Add("viewName", viewName);
        if ("Resource".Equals(viewName))
        {
            // "N" formats the Guid as 32 hex digits with no hyphens.
            serializer.Add("NodePath", SSCUtility.GetNodepath(templateDetail.Identifier.ToString("N"), Messages.MenuItem_CreateImage, "javascript:return void(0);"));
        }
        else
        {
            // HttpUtility.JavaScriptStringEncode escapes quotes and control characters so the
            // value can sit inside the single-quoted strings of the script below.
            string encodedParentId = HttpUtility.JavaScriptStringEncode(Request["parentid"]);
            // The breadcrumb link reopens the template detail view, with the same id and parent id
            // for both the page and its action request.
            string script1 = "javascript:openSettingView('Resource/Software/TemplateDetail.aspx', 'Resource/Software/Action/TemplateDetailAction.aspx',{ parameters :" +
            " { 'action':'show', 'id':'" + templateDetail.Identifier.ToString("N") +
            "','parentid':'" + encodedParentId + "'},actionParameters:" +
            " {'action':'show', 'id':'" + templateDetail.Identifier.ToString("N") +
            "','parentid':'" + encodedParentId + "'} });";
            serializer.Add("NodePath", SSCUtility.GetNodepath(Request["parentid"], templateDetail.Name, script1, Messages.MenuItem_CreateImage, "javascript:return void(0);"));

        }


    }
    /// <summary>
    /// Lists the snapshots of the given virtual machine in the same table format that InitImagePage
    /// uses for an empty list.
    /// </summary>
    private SSCTableView CreateSnapshotListTableView(Guid vmMachineIdentifier)
    {
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        Snapshot[] snapshotList = vmManager.EnumerateSnapshotByMachineId(vmMachineIdentifier);
        return MachineUtility.InitSnapshotListTable(snapshotList, 3);
    }
}
