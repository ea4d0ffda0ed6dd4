/*
 * Captures the datacenter and host named by a vSphere event and turns them into a target
 * identifier for the monitor. The constructor copies references and names from the event.
 * CreateTargetIdentifier then asks the server, through the monitor's connection, for the host UUID
 * and pairs it with the monitor URL and the two names.
 */
using System;
using VimApi;
using ZenvoNor;
using ZenvoNor.Core;

namespace ZenvoNor.Provider.VM.VMware
{
    class HostSystemTarget : VMwareEventTargetBase
    {
        ManagedObjectReference datacenterRef = null;
        string datacenterName = null;

        ManagedObjectReference hostRef = null;
        string hostName = null;

        internal string DatacenterName
        {
            get { return this.datacenterName; }
        }

        internal string HostName
        {
            get { return this.hostName; }
        }

        /// <summary>
        /// Either part may be absent from the event; its reference and name then stay null, and
        /// ToString prints that part as empty brackets.
        /// </summary>
        internal HostSystemTarget(Event item)
        {
            if (item.datacenter != null)
            {
                this.datacenterRef = item.datacenter.datacenter;
                this.datacenterName = item.datacenter.name;
            }

            if (item.host != null)
            {
                this.hostRef = item.host.host;
                this.hostName = item.host.name;
            }

        }

        internal override ITargetIdentifier CreateTargetIdentifier(VMwareEventMonitorBase monitor)
        {
            Guid uuid = this.GetTargetUuid(monitor.Conn);
            return new Target(monitor.Url.ToString(), this.DatacenterName, this.HostName, uuid);
        }

        /// <summary>
        /// Any exception while building the host wrapper or reading its UUID is swallowed, so a
        /// failed lookup and an event without a host both yield Guid.Empty.
        /// </summary>
        internal override Guid GetTargetUuid(Connection conn)
        {
            if (this.hostRef != null)
            {
                try
                {
                    HostSystem host = this.GetHost(conn);
                    host.RefreshHardware();
                    return host.GetUuid();
                }
                catch { }
            }
            return Guid.Empty;
        }

        internal override Guid GetTargetInstanceUuid(Connection conn)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Builds a new HostSystem wrapper on the given connection at each call; returns null when
        /// the event named no host.
        /// </summary>
        internal HostSystem GetHost(Connection conn)
        {
            if (this.hostRef != null)
            {
                return new HostSystem(conn, this.hostRef);
            }
            return null;
        }

        public override string ToString()
        {
            return string.Format("DC[{0}] HOST[{1}]", this.DatacenterName, this.HostName);
        }

    }
}
