using System;
using System.Collections.Generic;
using MireZa.Performance;
using ZenvoNor.Model;
using ZenvoNor.Provider;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// What the report gathers of one resource pool: its summary (capacity, reservations,
    /// consumption), the group it is assigned to, its sub-pools or parent, machine profiles and
    /// performance.
    /// </summary>
    internal class ResourcePoolData : ISysmonTargetData
    {
        public ResourcePoolSummary Summary { get; private set; }

        public Guid Id
        {
            get { return Summary.Id; }
        }

        public string Name
        {
            get { return Summary.Name; }
        }

        /// <summary>
        /// The pool's custom resource in the resource monitor, which bears the pool's name.
        /// </summary>
        public string SysmonTargetPath
        {
            get { return Summary.Name; }
        }

        /// <summary>
        /// The pool's resources (CPU, memory, datastore, ...).
        /// </summary>
        public IList<ResourcePool> Resources
        {
            get { return Summary.Model.ResourcePools; }
        }

        public List<PerformanceDataSeries> Performance { get; set; }

        public ServerGroup AssignedGroup { get; set; }

        public List<ResourcePoolData> SubResourcePools { get; set; }

        public ResourcePoolData ParentResourcePool { get; set; }

        public List<MachineProfile> MachineProfiles { get; set; }

        private ResourcePoolData()
        {
        }

        public static ResourcePoolData New(ResourcePoolSummary summary)
        {
            return new ResourcePoolData { Summary = summary };
        }
    }
}
