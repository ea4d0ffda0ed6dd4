using System;
using VimApi;
using ZenvoNor.Core;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// What a vCenter event is about: its VM, else its host, else the vCenter itself.
    /// </summary>
    internal abstract class VMwareEventTargetBase
    {
        internal static VMwareEventTargetBase Create(Event item)
        {
            if (item.vm != null)
            {
                return new VirtualMachineTarget(item);
            }
            if (item.host != null)
            {
                return new HostSystemTarget(item);
            }
            return new VCenterTarget(item);
        }

        /// <summary>The target as the core's resource events name it.</summary>
        internal abstract ITargetIdentifier CreateTargetIdentifier(VMwareEventMonitorBase monitor);

        internal abstract Guid GetTargetUuid(Connection conn);

        internal abstract Guid GetTargetInstanceUuid(Connection conn);
    }
}
