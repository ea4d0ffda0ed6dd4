/*
 * Adds group-tab operations to GroupManager. Four of them forward one WcfClient call each and turn
 * a FaultException into an SSCException, while EnumerateSubGroupByType filters the result of
 * EnumerateSubGroup locally. Other exceptions pass through unchanged, and no state is kept between
 * calls.
 */
using System;
using System.ServiceModel;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Business
{
    /// <summary>The operations of a group's general tab: releasing machines, the pool groups of a machine, sub groups by type, the hosts' tags.</summary>
    public partial class GroupManager
    {
        /// <summary>
        /// Always sends true as the last ReleaseResource argument, so callers cannot choose that
        /// flag. The other three flags and the identifier list go through as given.
        /// </summary>
        public string DeleteMachineToPoolGroup(Guid serverGroupIdentifier, Guid[] machineIdentifierList, bool poolFlag, bool isForceRelease, bool isLogicalMachineRelease)
        {
            try
            {
                return WcfClient.ReleaseResource(serverGroupIdentifier, machineIdentifierList, poolFlag, isForceRelease, isLogicalMachineRelease, true);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string GetMachinePrimaryMacAddress(Guid machineIdentifier)
        {
            try
            {
                return WcfClient.GetMachinePrimaryMacAddress(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ServerGroupCollection EnumeratePoolGroupOfMachine(Guid machineIdentifier)
        {
            try
            {
                return WcfClient.EnumeratePoolGroupByMachineId(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Builds a new collection on every call, so the result is never null. It is empty when no
        /// sub group has the wanted type.
        /// </summary>
        public ServerGroupCollection EnumerateSubGroupByType(Guid serverGroupIdentifier, ServerGroupType type)
        {
            ServerGroupCollection groups = new ServerGroupCollection();
            // A null from EnumerateSubGroup counts as no sub groups, and an SSCException from it
            // is not caught here. Example: three sub groups whose types are X, Y, X, asked for X,
            // give the first and third in their original order.
            foreach (ServerGroup group in EnumerateSubGroup(serverGroupIdentifier) ?? new ServerGroupCollection())
            {
                if (group.Type == type)
                {
                    groups.Add(group);
                }
            }
            return groups;
        }

        public TagCloudCluster GetOperationTagCloudClusterByServerGroupId(Guid serverGroupIdentifier)
        {
            try
            {
                // Sends a new default TagCloudSpec and an empty history array, so the caller
                // supplies only the group identifier.
                return WcfClient.GetOperationTagCloudClusterByServerGroupId(new TagCloudSpec(), serverGroupIdentifier, new TagCloudHistory[0]);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
