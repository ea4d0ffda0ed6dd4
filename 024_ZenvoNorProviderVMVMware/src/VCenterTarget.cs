/*
 * Represents events aimed at the vCenter server itself rather than a host or VM. The identifier is
 * built from the monitor's manager identifier and URL, and both UUID lookups always return
 * Guid.Empty.
 */
using System;
using VimApi;
using ZenvoNor;
using ZenvoNor.Core;

namespace ZenvoNor.Provider.VM.VMware
{
    class VCenterTarget : VMwareEventTargetBase
    {
        string clusterName = string.Empty;

        internal string ClusterName
        {
            get { return this.clusterName; }
        }

        internal VCenterTarget(Event item)
        {
            if (item.computeResource != null)
            {
                // The name is kept only when the compute resource reference has the cluster class
                // type; otherwise ClusterName stays empty.
                if (item.computeResource.computeResource.type == ClusterComputeResource.CLASS)
                {
                    this.clusterName = item.computeResource.name;
                }
            }
        }

        internal override ITargetIdentifier CreateTargetIdentifier(VMwareEventMonitorBase monitor)
        {
            return new Target(monitor.Manager.Identifier, monitor.Url.ToString());
        }

        internal override Guid GetTargetUuid(Connection conn)
        {
            return Guid.Empty;
        }

        internal override Guid GetTargetInstanceUuid(Connection conn)
        {
            return Guid.Empty;
        }

        public override string ToString()
        {
            return "vCenter Target";
        }

    }
}
