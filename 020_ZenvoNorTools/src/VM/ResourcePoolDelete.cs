using System;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// Tool to delete resource pool
    /// </summary>    
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 2)]
    [Command("delete-resource-pool", Alias = "resourcepool delete")]
    [Command("delete resourcepool", Alias = "resourcepool delete")]
    [Command("resourcepool delete", Help = "COMMANDResourcePoolDelete", Description = "TargetResourcePoolDelete")]

    class ResourcePoolDelete : CommandBase
    {

        #region Invoke method

        /// <summary>
        /// make a request to the server
        /// </summary>
        /// <returns>structure with the results of the request</returns> 
        protected override string Invoke()
        {
            Logger.StartMessage();
            string resourcePoolName = string.Empty;
            Guid resourcePoolId = Guid.Empty;

            // With one parameter the name alone is looked up across all groups; with two, the
            // first parameter is the management group path and the second the pool name.
            if (CommandParams.Length == 1) {
                resourcePoolName = CommandParams[0];
                resourcePoolId = GetResourcePoolCompoundId(resourcePoolName);
            } else if (CommandParams.Length > 1) {
                resourcePoolName = CommandParams[1];
                resourcePoolId = GetResourcePoolCompoundId(CommandParams[0], resourcePoolName);
            }

            // An empty identifier means no pool matched, so the request is refused before any
            // delete call reaches the server.
            if (resourcePoolId == Guid.Empty) {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "ResourcePoolName", resourcePoolName));
            }

            // Only the single resolved pool is sent, even though the server call takes an array.
            Context.Instance.Proxy.DeleteResourcePool(new Guid[] { resourcePoolId });

            Logger.CompleteMessage();
            return null;
        }

        /// <summary>
        /// get resource pool compound from proxy, when resource pool name is unique.
        /// </summary>
        /// <param name="resourcePoolName">resource pool name</param>
        /// <returns>id list of resource pool compound</returns>
        private Guid GetResourcePoolCompoundId(string resourcePoolName)
        {
            // When several pools share the name, the first key returned is taken; the order
            // depends on the server's dictionary.
            var resourcePoolCompondIdList = Context.Instance.Proxy.GetResourcePoolByName(resourcePoolName);

            // Returns on the first key, so an empty result falls through to Guid.Empty.
            foreach (var item in resourcePoolCompondIdList.Keys) {
                return item.Identifier;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// get resource pool compound from proxy, when resource pool name is duplicated over and over the mana groups.
        /// </summary>
        /// <param name="groupPath">management group.</param>
        /// <param name="resourcePoolName">resource pool name</param>
        /// <returns>id list of resource pool compound</returns>
        private Guid GetResourcePoolCompoundId(string groupPath, string resourcePoolName)
        {
            int count;
            TreeNodeItem groupItem = Utility.GetTargetTreeNodeItem(ViewType.GroupView, groupPath, out count);

            if (groupItem == null) {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Path", groupPath));
            }
            // Only general management groups may hold resource pools; any other group type is
            // reported as a type error.
            if (groupItem.GroupType != ServerGroupType.General) {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "Path", groupItem.GroupType.ToString()));
            }
            // The group must contain at least one VM server subgroup, otherwise the path is
            // rejected.
            if (!CheckVMServerGroup(groupItem.Guid)) {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Path", CommandParams[0]));
            }

            var resourcePoolCompondList = Context.Instance.Proxy.GetResourcePool(groupItem.Guid);

            if (resourcePoolCompondList.Count <= 0) {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.ResourcePoolNotFound, groupPath));
            }

            ResourcePoolCompound poolCompound = null;
            // Top-level pools are compared by name ignoring case under the current culture; after
            // the loop poolCompound holds the last pool enumerated.
            foreach (var item in resourcePoolCompondList.Keys) {
                poolCompound = item;

                if (string.Equals(item.Name, resourcePoolName, System.StringComparison.CurrentCultureIgnoreCase)) {
                    return item.Identifier;
                }
            }

            // Cannot be null here because an empty list was already rejected above; kept as a
            // guard.
            if (poolCompound == null) {
                return Guid.Empty;
            }
            // Sub-pools are searched under every top-level pool of the group.
            foreach (var topPool in resourcePoolCompondList.Keys) {
                var subResourcePoolCompondList = Context.Instance.Proxy.EnumerateSubResourcePool(topPool.Identifier);

                foreach (var item in subResourcePoolCompondList.Keys) {
                    if (string.Equals(item.Name, resourcePoolName, System.StringComparison.CurrentCultureIgnoreCase)) {
                        return item.Identifier;
                    }
                }
            }

            // Reaching here means neither a top-level pool nor a sub-pool of any of them
            // matched the name.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound2, "ResourcePoolName", resourcePoolName, groupPath));
        }

        /// <summary>
        /// Determine whether the management group contains the VMServer group.
        /// </summary>
        /// <param name="id">management group id</param>
        /// <returns>true : contains / false : not contains</returns>
        private bool CheckVMServerGroup(Guid id)
        {
            // Only direct subgroups are checked, so a VM server group nested deeper is not found.
            var serverGroupList = Context.Instance.Proxy.EnumerateSubgroup(id);
            
            foreach (var item in serverGroupList) {
                if (item.Type == ServerGroupType.VMServer) {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
