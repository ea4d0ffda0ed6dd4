/*
 * Handles the snapshot take and edit forms, choosing the step by the "action" parameter.
 * "showfortake" and "showforedit" write JSON with a node path and a VM list box, and the edit form
 * also gets the snapshot's name and description. "take" and "edit" call IVMManager to create or
 * update a snapshot and write nothing. InitPageNodePath and InitVMList read the action again
 * themselves, so they follow the same branch as Page_Load.
 */
using System;
using System.Collections;

using ZenvoNor.DataAccess;
using ZenvoNor.Model;

using WebConsole.Business;
using WebConsole.Web.Model;
using WebConsole.Web.Util;

using WebConsole.Serialize;

using Resources;
using Machine = ZenvoNor.Model.Machine;

public partial class Virtual_Action_SnapshotSettingAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        String action = Request["action"];
        // An unknown or missing action does nothing and leaves the response empty.
        switch (action)
        {
            case "showfortake":
                InitPageforTakeSnapshot();
                break;
            case "showforedit":
                InitPageforEditSnapshot();
                break;
            case "take":
                TakeSnapshot();
                break;
            case "edit":
                UpdateSnapshot();
                break;
            default:
                break;
        }
    }
    #region init methods
    private void InitPageforTakeSnapshot()
    {
        Hashtable responseData = new Hashtable();
        InitPageNodePath(responseData);
        InitVMList(responseData);

        Response.Write(JsonSerializer.GetInstance().ToJson(responseData));
    }

    private void InitPageNodePath(Hashtable responseData)
    {
        String action = Request["action"];
        SSCMenu nodepath = null;

        switch (action)
        {
            case "showfortake":
                nodepath = SSCUtility.GetNodepath(Request["id"], Messages.MenuItem_TakeSnapshot, null);
                break;
            case "showforedit":
                // In edit mode the snapshot's own name is the last node-path label.
                nodepath = SSCUtility.GetNodepath(Request["id"], Request["snapshotname"], null);
                break;
            default:
                break;
        }
        responseData.Add("nodepath", nodepath);
    }

    private void InitPageforEditSnapshot()
    {
        Hashtable responseData = new Hashtable();
        InitPageNodePath(responseData);
        InitSnapshotName(responseData);
        InitSnapshotDescrption(responseData);
        InitVMList(responseData);

        Response.Write(JsonSerializer.GetInstance().ToJson(responseData));
    }

    private void InitSnapshotName(Hashtable responseData)
    {
        String snapshotName = Request["snapshotname"];
        responseData.Add("snapshotname", snapshotName);
    }

    private void InitSnapshotDescrption(Hashtable responseData)
    {
        String snapshotName = Request["snapshotname"];
        Guid machineId = SSCUtility.StringToGuid(Request["id"]);
        IVMManager vmManager = (SSCUtility.GetManagerByType(typeof(IVMManager).Name)) as IVMManager;
        // Looked up by machine id and snapshot name, so the description shown is the stored one.
        Snapshot snapshot = vmManager.QuerySnapshot(machineId, snapshotName);
        responseData.Add("description", snapshot.Description);
    }
    #endregion
    #region create vm list method
    private void InitVMList(Hashtable responseData)
    {
        String action = Request["action"];
        SSCMenu vmlistbox = null;
        switch (action)
        {
            case "showfortake":
                // Taking a snapshot can target several VMs from "vmidlist"; editing lists only the
                // single machine in "id".
                Guid[] vmidlist = SSCUtility.StringToGuidArray(Request["vmidlist"]);
                vmlistbox = CreateVMListBox(vmidlist);
                break;
            case "showforedit":
                Guid machineId = SSCUtility.StringToGuid(Request["id"]);
                vmlistbox = CreateVMListBox(new Guid[] { machineId });
                break;
            default:
                break;
        }
        responseData.Add("vmlist", vmlistbox);
    }
    private SSCMenu CreateVMListBox(Guid[] vmIdList)
    {
        SSCMenu vmListBox = new SSCMenu();
        vmListBox.id = "vmlistbox";
        IVMManager vmManager = (SSCUtility.GetManagerByType(typeof(IVMManager).Name)) as IVMManager;

        MachineDetailCollection machineDetailCollection = vmManager.QueryMachines(vmIdList);
        // Copies each detail's Machine into an array so they can be sorted by the "Name" property.
        Machine[] machines = new Machine[machineDetailCollection.Count];
        for(int k = 0; k < machineDetailCollection.Count; k++)
        {
            machines[k] = machineDetailCollection[k].Machine;
        }

        SSCUtility.Sort(machines, "Name", false);

        foreach (Machine machine in machines)
        {
            SSCMenuItem virtualMachineItem = new SSCMenuItem();
            virtualMachineItem.name = machine.Name;
            virtualMachineItem.action = "javascript:void(0)";
            // The item id is the machine name, not its Guid.
            virtualMachineItem.id = machine.Name;
            vmListBox.Add(virtualMachineItem);
        }

        return vmListBox;
    }
    #endregion
    #region methods for snapshot action

    private void TakeSnapshot()
    {
        Guid[] machineIdList = SSCUtility.StringToGuidArray(Request["vmidlist"]);
        Snapshot snapshot = new Snapshot();
        snapshot.Name = Request["snapshotname"];
        snapshot.Description = Request["description"];
        IVMManager vmManager = (SSCUtility.GetManagerByType(typeof(IVMManager).Name)) as IVMManager;
        // One snapshot object, with the same name and description, is passed for every machine in
        // the list.
        vmManager.CreateSnapshot(machineIdList, snapshot);
    }

    private void UpdateSnapshot()
    {
        Guid machineId = SSCUtility.StringToGuid(Request["id"]);
        String oldsnapshotName = Request["oldname"];
        IVMManager vmManager = (SSCUtility.GetManagerByType(typeof(IVMManager).Name)) as IVMManager;
        // Fetched by the old name so a rename can find it; fields not set from the request keep
        // their stored values, and the old name is passed again to UpdateSnapshot.
        Snapshot snapshot = vmManager.QuerySnapshot(machineId, oldsnapshotName);
        snapshot.Name = Request["snapshotname"];
        snapshot.Description = Request["description"];
        vmManager.UpdateSnapshot(machineId, oldsnapshotName, snapshot);
    }
    #endregion
}
