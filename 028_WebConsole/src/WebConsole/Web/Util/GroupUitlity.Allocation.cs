using System;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    public static partial class GroupUitlity
    {
        /// <summary>
        /// Adds the resource pools assigned to the group (a VM model) to the menu, each item's id the
        /// pool's and its value that id and the pool's name; the one given selected.
        /// </summary>
        public static SSCMenu GetResourcePoolInfor(Guid groupId, Guid selectedPoolId, SSCMenu menu)
        {
            IGroupManager manager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
            List<ResourcePoolCompound> pools = new List<ResourcePoolCompound>(manager.EnumerateResourcePoolwithEstimated(groupId).Keys);
            pools.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase));
            foreach (ResourcePoolCompound pool in pools)
            {
                menu.Add(new SSCMenuItem { id = SSCUtility.GuidToString(pool.Identifier), action = SSCUtility.GuidToString(pool.Identifier) + pool.Name, name = pool.Name, selected = pool.Identifier == selectedPoolId });
            }
            return menu;
        }
    }
}
