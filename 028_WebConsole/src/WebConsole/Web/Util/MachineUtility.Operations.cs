using System;
using System.Collections.Generic;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

namespace WebConsole.Web.Util
{
    /// <summary>Operations on the machines a page's request names.</summary>
    public static partial class MachineUtility
    {
        /// <summary>Collects the machines named (ids joined as the pages send them) again, through IMachineManager.</summary>
        public static string RefreshMachine(string machineIds, CollectTargetMap collectTarget, CollectPriority priority, bool isSync)
        {
            IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            return manager.RefreshMachine(SSCUtility.StringToGuidArray(machineIds), collectTarget, priority, isSync);
        }

        /// <summary>
        /// The names, joined by ", ", of those of the machines that run the management server's
        /// own application (sub type SSC), which the pages warn of before acting on them; empty when none does.
        /// </summary>
        public static string GetMachineNameByMachineIdTypeSscApp(string[] machineIds)
        {
            IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            List<string> names = new List<string>();
            foreach (MachineDetail detail in manager.QueryMachines(Array.ConvertAll(machineIds ?? new string[0], SSCUtility.StringToGuid)) ?? new MachineDetailCollection())
            {
                if (detail.Machine != null && (detail.Machine.MachineSubType & MachineSubType.SSC) != 0)
                {
                    names.Add(detail.Machine.Name);
                }
            }
            return string.Join(", ", names.ToArray());
        }
    }
}
