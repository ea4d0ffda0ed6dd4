// Stand-in for the vSphere Web Services SDK client (VimApi): a host's network system (an object
// of type HostNetworkSystem whose "host" is the host it configures), as the VMware provider (024)
// calls it: a virtual switch added on physical NICs no other switch uses, and a port group added
// on a switch, each changing the host's "config.network"; a port group's name becomes a network
// of the host ("network") that a VM's NIC can be on.
namespace VimApi
{
	using System.Linq;

	public partial class VimService
	{
		private static HostNetworkInfo NetworkOf(VimHost host, ManagedObjectReference networkSystem, out VimObject hostSystem)
		{
			hostSystem = host.Find((ManagedObjectReference)host.Find(networkSystem).Properties["host"]);
			object value;
			if (!hostSystem.Properties.TryGetValue("config.network", out value) || value == null)
				hostSystem.Properties["config.network"] = value = new HostNetworkInfo();
			return (HostNetworkInfo)value;
		}

		public void AddVirtualSwitch(ManagedObjectReference networkSystem, string vswitchName, HostVirtualSwitchSpec spec)
		{
			VimHost host = Host;
			lock (host.Objects)
			{
				VimObject hostSystem;
				HostNetworkInfo info = NetworkOf(host, networkSystem, out hostSystem);
				HostVirtualSwitch[] switches = info.vswitch ?? new HostVirtualSwitch[0];
				if (switches.Any(s => s.name == vswitchName))
					throw new VimFault("AlreadyExists " + vswitchName);
				HostVirtualSwitchBondBridge bond = spec == null ? null : spec.bridge as HostVirtualSwitchBondBridge;
				HostVirtualSwitchSimpleBridge simple = spec == null ? null : spec.bridge as HostVirtualSwitchSimpleBridge;
				string[] nics = bond != null ? bond.nicDevice ?? new string[0] : simple != null ? new[] { simple.nicDevice } : new string[0];
				PhysicalNic[] pnics = info.pnic ?? new PhysicalNic[0];
				foreach (string nic in nics)
				{
					PhysicalNic pnic = pnics.FirstOrDefault(p => p.device == nic);
					if (pnic == null)
						throw new VimFault("NotFound " + nic);
					if (switches.Any(s => (s.pnic ?? new string[0]).Contains(pnic.key)))
						throw new VimFault("ResourceInUse " + nic);
				}
				info.vswitch = switches.Concat(new[]
				{
					new HostVirtualSwitch { name = vswitchName, key = "key-vim.host.VirtualSwitch-" + vswitchName, portgroup = new string[0], spec = spec,
						pnic = nics.Select(n => pnics.First(p => p.device == n).key).ToArray() },
				}).ToArray();
			}
		}

		public void AddPortGroup(ManagedObjectReference networkSystem, HostPortGroupSpec portgrp)
		{
			VimHost host = Host;
			lock (host.Objects)
			{
				VimObject hostSystem;
				HostNetworkInfo info = NetworkOf(host, networkSystem, out hostSystem);
				HostVirtualSwitch vswitch = (info.vswitch ?? new HostVirtualSwitch[0]).FirstOrDefault(s => s.name == portgrp.vswitchName);
				if (vswitch == null)
					throw new VimFault("NotFound " + portgrp.vswitchName);
				if ((info.portgroup ?? new HostPortGroup[0]).Any(p => p.spec != null && p.spec.name == portgrp.name))
					throw new VimFault("AlreadyExists " + portgrp.name);
				string key = "key-vim.host.PortGroup-" + portgrp.name;
				info.portgroup = (info.portgroup ?? new HostPortGroup[0]).Concat(new[] { new HostPortGroup { key = key, vswitch = vswitch.key, spec = portgrp, port = new HostPortGroupPort[0] } }).ToArray();
				vswitch.portgroup = (vswitch.portgroup ?? new string[0]).Concat(new[] { key }).ToArray();
				VimObject network = host.Add("Network", "network-" + hostSystem.Value + "-" + portgrp.name, "name", portgrp.name);
				object networks;
				hostSystem.Properties["network"] = (hostSystem.Properties.TryGetValue("network", out networks) ? (ManagedObjectReference[])networks : new ManagedObjectReference[0])
					.Concat(new[] { network.Ref }).ToArray();
			}
		}
	}
}
