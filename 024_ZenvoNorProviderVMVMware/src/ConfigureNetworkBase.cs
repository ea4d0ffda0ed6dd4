using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Base of the configuration of a VM server's network: the virtual switch of the network
    /// device made on the host when the host has none of its name (on the first of the host's
    /// physical NICs that no switch uses), then a virtual machine port group of each network
    /// profile's name on it unless the host has a port group of that name; then what the derived
    /// class writes to the configuration DB (WriteCMDB). The derived class gives the connection to
    /// the host (GetConnection).
    /// </summary>
    public abstract class ConfigureNetworkBase : EntityOperation, IConfigureNetwork
    {
        protected Connection conn;
        protected HostSystem targetHost;

        private readonly Manager vmServerManager;
        private readonly Machine vmServerMachine;
        private readonly NetworkDevice networkDevice;
        private readonly PhysicalGroup datacenter;
        private readonly IList<NetworkProfile> networkProfiles;

        protected ConfigureNetworkBase(Manager manager, Manager vmServerManager, Machine vmServerMachine, NetworkDevice networkDevice,
            PhysicalGroup datacenter, IList<NetworkProfile> networkProfiles, int timeout)
            : base(manager, timeout)
        {
            this.vmServerManager = vmServerManager;
            this.vmServerMachine = vmServerMachine;
            this.networkDevice = networkDevice;
            this.datacenter = datacenter;
            this.networkProfiles = networkProfiles ?? new NetworkProfile[0];
        }

        public Manager VmServerManager { get { return this.vmServerManager; } }

        /// <summary>The VM server whose network is configured.</summary>
        public Machine Machine { get { return this.vmServerMachine; } }

        public NetworkDevice NetworkDevice { get { return this.networkDevice; } }

        public PhysicalGroup Datacenter { get { return this.datacenter; } }

        public IList<NetworkProfile> NetworkProfiles { get { return this.networkProfiles; } }

        protected abstract void GetConnection();

        protected abstract void WriteCMDB();

        protected override void WorkerImpl()
        {
            if (this.vmServerMachine == null || this.networkDevice == null || string.IsNullOrEmpty(this.networkDevice.Name))
            {
                throw new ArgumentException(Resource.InternalError);
            }
            VMwareOperation.Trace.Log("called : " + this.vmServerMachine.Name + " " + this.networkDevice.Name);
            this.GetConnection();
            this.targetHost = this.FindHostSystem(this.conn, this.vmServerMachine);
            if (!IsHostConnected(this.targetHost))
            {
                throw new InvalidVMServerException(string.Format(Resource.VMServerNotConnected, this.vmServerMachine.Name));
            }
            this.ProgressPercentage = 10;

            HostNetworkSystem networkSystem = this.targetHost.GetNetworkSystem();
            this.targetHost.Refresh(HostSystem.PROP_NetworkInfo);
            HostNetworkInfo network = this.targetHost.NetworkInfo ?? new HostNetworkInfo();
            HostNetworkInfoManager info = new HostNetworkInfoManager(network);
            string switchName = this.networkDevice.Name;
            if (!(network.vswitch ?? new HostVirtualSwitch[0]).Any(s => s.name == switchName))
            {
                string nic = info.GetFreePhysicalNics().FirstOrDefault();
                networkSystem.AddVirtualSwitch(switchName, new HostVirtualSwitchSpec
                {
                    numPorts = 128,
                    bridge = nic == null ? null : new HostVirtualSwitchBondBridge { nicDevice = new[] { nic } },
                });
                this.NotifyMessage(Resource.VirtualSwitchAdded, switchName, nic ?? "-", this.vmServerMachine.Name);
            }
            this.ProgressPercentage = 40;

            foreach (NetworkProfile profile in this.networkProfiles.Where(p => p != null && !string.IsNullOrEmpty(p.Name)))
            {
                if (info.IsPortGroupNameInUse(profile.Name))
                {
                    continue;
                }
                networkSystem.AddPortGroup(new HostPortGroupSpec { name = profile.Name, vswitchName = switchName });
                this.NotifyMessage(Resource.PortGroupAdded, profile.Name, switchName);
            }
            this.ProgressPercentage = 80;

            DateTime start = DateTime.Now;
            lock (VMwareMutex.Machine)
            {
                this.ExtendTimeout(start);
                this.WriteCMDB();
            }
            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + this.vmServerMachine.Name);
        }
    }
}
