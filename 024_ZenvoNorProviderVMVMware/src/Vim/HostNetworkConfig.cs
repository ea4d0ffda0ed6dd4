using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    public partial class HostSystem
    {
        public const string PROP_NetworkSystem = "configManager.networkSystem";

        /// <summary>The host's network system, which changes its switches and port groups.</summary>
        internal HostNetworkSystem GetNetworkSystem()
        {
            return this.Conn.CreateHostNetworkSystem((ManagedObjectReference)this.Refresh(PROP_NetworkSystem));
        }

        /// <summary>
        /// Reads the host again as its record is made from it: its name, state and hardware, with
        /// network its switches and port groups, with datastores its datastores.
        /// </summary>
        internal void Scan(bool network, bool datastores)
        {
            this.Refresh(new string[] { PROP_Name, PROP_ConnectionState, PROP_HardwareSummary });
            if (network)
            {
                this.Refresh(PROP_NetworkInfo);
            }
            if (datastores)
            {
                this.Refresh("datastore");
            }
        }
    }

    public partial class HostNetworkSystem
    {
        internal void AddVirtualSwitch(string name, HostVirtualSwitchSpec spec)
        {
            this.InvokeMethod(() => this.Conn.VimService.AddVirtualSwitch(this.Self, name, spec));
        }

        internal void AddPortGroup(HostPortGroupSpec spec)
        {
            this.InvokeMethod(() => this.Conn.VimService.AddPortGroup(this.Self, spec));
        }
    }

    /// <summary>What of a host its record is made with (its switches as read by Scan).</summary>
    public class HostSystemCollectData
    {
    }

    public static partial class VMwareHostMachine
    {
        /// <summary>
        /// The host's record as last read (Scan): its name and state and, with withSwitches, its
        /// virtual switches under its VM server manager.
        /// </summary>
        public static VMServerMachineStructure Convert(HostSystem host, Model.Manager vmServerManager, bool withSwitches, HostSystemCollectData collectData)
        {
            var machine = new VMServerMachineStructure(new Model.Machine
            {
                Name = host.Name,
                Type = MachineType.VmServer,
                PowerStatus = host.ConnectionState == HostSystemConnectionState.connected ? PowerStatus.On : PowerStatus.Unknown,
                OperatingSystemStatus = ConvertOSS(host.ConnectionState),
            });
            machine.VMServerManager = new VMServerManagerStructure(vmServerManager);
            HostNetworkInfo network = host.NetworkInfo;
            if (withSwitches && network != null)
            {
                foreach (HostVirtualSwitch vswitch in network.vswitch ?? new HostVirtualSwitch[0])
                {
                    machine.VMServerManager.VirtualSwitchCollection.Add(new VMServerSwitchStructure(new Model.NetworkDevice
                    {
                        Name = vswitch.name,
                        Type = NetworkDeviceType.VirtualSwitch,
                    }));
                }
            }
            return machine;
        }
    }
}
