/*
 * Maps host definition ids to their machines' ids and passes them to
 * GetMachineNameByMachineIdTypeSscApp, which gives the names.
 */
using System;
using System.Collections.Generic;
using WebConsole.Business;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    public static partial class MachineUtility
    {
        /// <summary>GetMachineNameByMachineIdTypeSscApp for the machines of the hosts (their definitions' ids).</summary>
        public static string GetMachineNameByTypeSscApp(string[] hostIds)
        {
            IGroupManager manager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
            List<string> machineIds = new List<string>();
            // A null result counts as no hosts. Null hosts and hosts with an empty machine id are
            // skipped, so the result may cover fewer hosts than were asked for.
            foreach (ServerDefinition host in manager.QueryHosts(SSCUtility.StringArrayToGuidArray(hostIds)) ?? new ServerDefinition[0])
            {
                if (host != null && host.MachineId != Guid.Empty)
                {
                    machineIds.Add(host.MachineId.ToString());
                }
            }
            return GetMachineNameByMachineIdTypeSscApp(machineIds.ToArray());
        }
    }
}
