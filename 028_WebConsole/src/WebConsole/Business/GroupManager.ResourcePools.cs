/*
 * Fetches a group's resource pools, each with its estimated allocations, from the management
 * service client, turning a service FaultException into an SSCException.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using WebConsole.Web.Util;
using ZenvoNor.Model;

namespace WebConsole.Business
{
    /// <summary>The resource pools assigned to a group (a category's resource pool tab).</summary>
    public partial class GroupManager
    {
        public Dictionary<ResourcePoolCompound, EstimatedAllocation[]> EnumerateResourcePoolwithEstimated(Guid groupId)
        {
            try
            {
                return WcfClient.EnumerateResourcePoolwithEstimated(groupId);
            }
            catch (FaultException e)
            {
                // Only FaultException is wrapped; any other exception passes through unchanged.
                throw new SSCException(e);
            }
        }
    }
}
