using System;
using System.Collections.Generic;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>The collect jobs the machine lists start: of a group of the resource view, of the machines selected.</summary>
    public static partial class SSCUtility
    {
        /// <summary>Collects the information asked for of the machines of the physical group whose id is given; the job's number.</summary>
        public static string CollectGroup(string id, CollectTargetMap collectTarget, CollectPriority priority)
        {
            IPhysicalGroupManager groupManager = GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;
            IMachineManager machineManager = GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            PhysicalGroup group = groupManager.QueryResource(StringToGuid(id));
            TreeNodeItem item = new TreeNodeItem(Guid.Empty, group.Name, group.Identifier, group.Description, group.Type, null);
            return machineManager.CollectGroup(new TreeNodeItem[] { item }, collectTarget, priority);
        }

        /// <summary>Collects the machines of the ids in selected ("," between them); the job's number.</summary>
        public static string CollectResource(string selected)
        {
            IMachineManager machineManager = GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            IVMManager vmManager = GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            List<TreeNodeItem> items = new List<TreeNodeItem>();
            foreach (Machine machine in machineManager.QuerySelectedMachine(selected, false))
            {
                items.Add(new TreeNodeItem(Guid.Empty, machine.Name, machine.Identifier, null, machine.Type, machine.MachineSubType, default(SummaryStatus)));
            }
            return vmManager.CollectResource(items.ToArray());
        }
    }
}
