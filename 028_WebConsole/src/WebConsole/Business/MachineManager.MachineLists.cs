/*
 * Adds machine-list queries to the machine manager. One is a local filter over QueryMachines for a
 * selection string; the others are service calls for smart-group lists and tag clouds. The
 * tag-cloud methods always send a fresh default TagCloudSpec and an empty TagCloudHistory array,
 * so no earlier cloud state is passed along.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Business
{
    /// <summary>The machine lists of the resource view (all managed machines, a rack or user group, a smart group) with their tag clouds, and the machines selected in them.</summary>
    public partial interface IMachineManager
    {
        List<Machine> QuerySelectedMachine(string selected, bool onlyManaged);
        MachineDetail[] EnumerateMachineDetailBySmartGroupIdAndManagedStatus(Guid smartGroupId, ManagedStatus managedStatus);
        TagCloudCluster GetTagCloudClusterByManagedStatus(ManagedStatus managedStatus);
        TagCloudCluster GetTagCloudClusterByPhysicalGroupId(Guid physicalGroupId);
        TagCloudCluster GetTagCloudClusterBySmartGroupIdAndManagedStatus(Guid smartGroupId, ManagedStatus managedStatus);
    }

    public partial class MachineManager
    {
        /// <summary>The machines of the ids in selected ("," between them); with onlyManaged, only those managed.</summary>
        public List<Machine> QuerySelectedMachine(string selected, bool onlyManaged)
        {
            // A new list is built on each call, so the result is never null and is empty when
            // nothing matches.
            List<Machine> machines = new List<Machine>();
            // The ?? turns a null QueryMachines result into an empty collection, so the loop runs
            // zero times. A service fault there still surfaces as an SSCException.
            foreach (MachineDetail detail in QueryMachines(SSCUtility.StringToGuidArray(selected)) ?? new MachineDetailCollection())
            {
                // Skips entries without a Machine. With onlyManaged false every such Machine is
                // kept; with true, only those whose status is ManagedStatus.Managed. Example:
                // three ids, one of them unmanaged, with onlyManaged true gives two machines.
                if (detail.Machine != null && (!onlyManaged || detail.Machine.ManagedStatus == ManagedStatus.Managed))
                {
                    machines.Add(detail.Machine);
                }
            }
            return machines;
        }

        /// <summary>
        /// Filters by both smart group and managed status on the service side.
        /// </summary>
        public MachineDetail[] EnumerateMachineDetailBySmartGroupIdAndManagedStatus(Guid smartGroupId, ManagedStatus managedStatus)
        {
            try
            {
                return WcfClient.EnumerateMachineDetailBySmartGroupIdAndManagedStatus(smartGroupId, managedStatus);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public TagCloudCluster GetTagCloudClusterByManagedStatus(ManagedStatus managedStatus)
        {
            try
            {
                return WcfClient.GetTagCloudClusterByManagedStatus(new TagCloudSpec(), managedStatus, new TagCloudHistory[0]);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public TagCloudCluster GetTagCloudClusterByPhysicalGroupId(Guid physicalGroupId)
        {
            try
            {
                // Passes no ManagedStatus, unlike the other two tag-cloud calls.
                return WcfClient.GetTagCloudClusterByPhysicalGroupId(new TagCloudSpec(), physicalGroupId, new TagCloudHistory[0]);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public TagCloudCluster GetTagCloudClusterBySmartGroupIdAndManagedStatus(Guid smartGroupId, ManagedStatus managedStatus)
        {
            try
            {
                return WcfClient.GetTagCloudClusterBySmartGroupIdAndManagedStatus(new TagCloudSpec(), smartGroupId, managedStatus, new TagCloudHistory[0]);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
