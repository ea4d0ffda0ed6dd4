/*
 * Extends the host target with the virtual machine named by an event. It adds the VM name to the
 * target identifier and resolves UUIDs from the VM instead of the host. Datacenter and host fields
 * come from the base constructor, and each lookup builds a new VirtualMachine wrapper on the given
 * connection.
 */
using System;
using VimApi;
using ZenvoNor;
using ZenvoNor.Core;

namespace ZenvoNor.Provider.VM.VMware
{
    class VirtualMachineTarget : HostSystemTarget
    {
        ManagedObjectReference vmRef = null;
        string vmName = null;

        internal string VmName
        {
            get { return this.vmName; }
        }

        internal VirtualMachineTarget(Event item)
            : base(item)
        {
            if (item.vm != null)
            {
                this.vmRef = item.vm.vm;
                this.vmName = item.vm.name;
            }
        }

        internal override ITargetIdentifier CreateTargetIdentifier(VMwareEventMonitorBase monitor)
        {
            Guid uuid = this.GetTargetUuid(monitor.Conn);
            return new Target(monitor.Url.ToString(), this.DatacenterName, this.HostName, this.VmName, uuid);
        }

        /// <summary>
        /// Replaces the host UUID with the VM's. Any exception, including a UUID string the Guid
        /// constructor can't parse, yields Guid.Empty, as does an event without a VM.
        /// </summary>
        internal override Guid GetTargetUuid(Connection conn)
        {
            if (this.vmRef != null)
            {
                try
                {
                    VirtualMachine vm = this.GetVm(conn);
                    vm.RefreshUuid();
                    return new Guid(vm.Uuid);
                }
                catch { }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Follows the same pattern as GetTargetUuid, but refreshes and parses the instance UUID
        /// instead.
        /// </summary>
        internal override Guid GetTargetInstanceUuid(Connection conn)
        {
            if (this.vmRef != null)
            {
                try
                {
                    VirtualMachine vm = this.GetVm(conn);
                    vm.RefreshInstanceUuid();
                    return new Guid(vm.InstanceUuid);
                }
                catch { }
            }
            return Guid.Empty;
        }

        internal VirtualMachine GetVm(Connection conn)
        {
            if (this.vmRef != null)
            {
                return new VirtualMachine(conn, this.vmRef);
            }
            return null;
        }

        /// <summary>
        /// Finds the host through the VM's own host reference rather than the host reference stored
        /// from the event; returns null when the event named no VM.
        /// </summary>
        internal HostSystem GetAssociateHost(Connection conn)
        {
            VirtualMachine vm = this.GetVm(conn);
            if (vm == null)
            {
                return null;
            }
            return new HostSystem(conn, vm.RefreshHost());
        }

        public override string ToString()
        {
            return string.Format("DC[{0}] HOST[{1}] VM[{2}]", this.DatacenterName, this.HostName, this.VmName);
        }

    }
}
