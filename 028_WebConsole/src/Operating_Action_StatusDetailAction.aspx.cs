using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

/// <summary>
/// A machine's hardware status detail (Operating/StatusDetail.aspx, opened by the "(Status detail)" link beside
/// the hardware status of a machine's or VM's page, openStatusDetailPage): the machine's name and hardware
/// status and the state of each of its parts that the management server keeps (IMachineManager's
/// EnumerateHardwarePartsStatus). A machine the server does not hold answers its fault.
/// </summary>
public partial class Operating_Action_StatusDetailAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "show":
                IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
                Guid machineId = SSCUtility.StringToGuid(Request["id"]);
                Machine machine = manager.QueryMachine(machineId);
                if (machine == null)
                {
                    throw new SSCWebException("Machine was not found: " + Request["id"]);
                }
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], Resources.Messages.Link_StatusDetail));
                serializerData.Add("machinename", machine.Name);
                serializerData.Add("hardwarestatus", MachineUtility.GetHardwareStatusOfMachine(machine.HardwareStatus));
                List<SSCTableCell[]> parts = new List<SSCTableCell[]>();
                foreach (HardwarePartsStatus part in manager.EnumerateHardwarePartsStatus(machineId))
                {
                    parts.Add(new SSCTableCell[] { SSCTableCell.CreateTextCell(part.PartsName), SSCTableCell.CreateTextCell(part.Status.ToString()) });
                }
                CellsTableModel model = new CellsTableModel(2);
                model.SetObjects(parts.ToArray());
                serializerData.Add("partslist", SSCUtility.CreateSSCTableView(model));
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private class CellsTableModel : SSCTableModel
    {
        public CellsTableModel(int columnCount)
            : base(columnCount)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            return ((SSCTableCell[])obj)[column];
        }
    }
}
