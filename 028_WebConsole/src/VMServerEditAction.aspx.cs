/*
 * Loads the VM server named by the "id" parameter and logs and throws SSCWebException when the id
 * is empty or no machine is found. "show" writes JSON with the name, capacity and total allocated
 * cost, and "editvmserver" stores a new capacity from the request.
 */
using System;
using System.Collections;

using ZenvoNor.Model;

using WebConsole.Business;
using WebConsole.Web.Util;
using WebConsole.Serialize;

using log4net;

using Resources;

public partial class Virtual_Action_VMServerEditAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Virtual_Action_VMServerEditAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        Guid vmServerId = SSCUtility.StringToGuid(Request["id"]);
        Guid emptyGuid = Guid.Empty;
        // An empty id is rejected before any lookup is made.
        if (emptyGuid.Equals(vmServerId))
        {
            logger.Error("Can not get the specified VM Server.");
            throw new SSCWebException(Messages.Msg_Error_NoExsit);
        }

        IMachineManager machineManager = (SSCUtility.GetManagerByType(typeof(IMachineManager).Name)) as IMachineManager;

        MachineDetail machineDetail = machineManager.GetMachineDetailByMachineId(vmServerId);
        Machine machine = machineDetail.Machine;

        if (machine == null)
        {
            logger.Error("Can not get the specified VM Server.");
            throw new SSCWebException(Messages.Msg_Error_NoExsit);
        }

        String action = Request["action"];
        switch (action)
        {
            case "show":
                Hashtable responseData = new Hashtable();
                String nodePathText = (String)GetLocalResourceObject("Text_VMServerEdit");
                responseData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], nodePathText, "javascript:return void(0);"));
                responseData.Add("vmservername", machine.Name);
                responseData.Add("capacityvalue", machine.Capacity);
                // int.Parse throws if the returned amount is not an integer string.
                responseData.Add("vmsTotalCost", int.Parse(MachineUtility.GetVMSMachineUsedAmount(machineDetail)));//Calculate the total allocated cost of this machine
                Response.Write(JsonSerializer.GetInstance().ToJson(responseData));
                break;
            case "editvmserver":
                // int.Parse throws on a missing or non-numeric value, before the machine is
                // changed.
                int capacity = int.Parse(Request["capacityvalue"]);
                // Update the capacity of the machine
                machine.Capacity = capacity;
                machineManager.UpdateMachine(machine);
                break;
            default:
                break;
        }
    }
}
