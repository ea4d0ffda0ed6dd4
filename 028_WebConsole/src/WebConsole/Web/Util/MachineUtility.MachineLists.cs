using System;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>What the machine lists of the resource view check and show of the machines and groups they list.</summary>
    public static partial class MachineUtility
    {
        /// <summary>
        /// Whether the machines may all be put to the maintenance status asked for: none of them is
        /// in maintenance already when On is asked for, and all of them are when Off is.
        /// </summary>
        public static bool ValidateSelectedMachineStatus(Guid[] machineIdList, MaintenanceStatus status)
        {
            IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            foreach (Guid machineId in machineIdList)
            {
                Machine machine = machineManager.QueryMachine(machineId);
                if ((status == MaintenanceStatus.On && machine.MaintenanceStatus == MaintenanceStatus.On) ||
                    (status == MaintenanceStatus.Off && machine.MaintenanceStatus != MaintenanceStatus.On))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The kind of the physical group as its page names it: Rack, UserSetting or SmartGroup.</summary>
        public static string GetPhysicalGroupStringType(PhysicalGroup group)
        {
            return group.Type.ToString();
        }
    }
}
