// Stand-in for the vSphere Web Services SDK client (VimApi): a host's network (its virtual
// switches, port groups, physical and virtual NICs, its proxies of distributed switches,
// "config.network"), the datastores' mounts, and the removal of a host from
// its vCenter as the VMware provider (024) asks for it: a host disconnected (DisconnectHost_Task),
// and a host or a standalone host's compute resource destroyed (Destroy_Task, VimTemplates.cs):
// a connected host that is not in maintenance mode ("runtime.inMaintenanceMode") is refused
// (InvalidState); else the host leaves the inventory with the VMs registered on it.
namespace VimApi
{
	using System.Linq;

	public class HostProxySwitch
	{
		public string dvsUuid;
		public string dvsName;
		public string key;
	}

	public class HostNetworkInfo
	{
		public HostVirtualSwitch[] vswitch;
		public HostPortGroup[] portgroup;
		public PhysicalNic[] pnic;
		public HostVirtualNic[] vnic;
		public HostProxySwitch[] proxySwitch;
	}

	public class HostVirtualSwitchBridge
	{
	}

	public class HostVirtualSwitchBondBridge : HostVirtualSwitchBridge
	{
		public string[] nicDevice;
	}

	public class HostVirtualSwitchSimpleBridge : HostVirtualSwitchBridge
	{
		public string nicDevice;
	}

	public class HostVirtualSwitchSpec
	{
		public int numPorts;
		public HostVirtualSwitchBridge bridge;
	}

	public class HostVirtualSwitch
	{
		public string name;
		public string key;
		public string[] portgroup;
		public string[] pnic;
		public HostVirtualSwitchSpec spec;
	}

	public enum PortGroupType { host, systemManagement, virtualMachine, unknown }

	public class HostPortGroupSpec
	{
		public string name;
		public int vlanId;
		public string vswitchName;
	}

	public class HostPortGroupPort
	{
		public string key;
		public string[] mac;
		public string type;
	}

	public class HostPortGroup
	{
		public string key;
		public HostPortGroupPort[] port;
		public string vswitch;
		public HostPortGroupSpec spec;
	}

	public class PhysicalNic
	{
		public string key;
		public string device;
		public string mac;
	}

	public class HostVirtualNicSpec
	{
		public string mac;
		public string portgroup;
	}

	public class HostVirtualNic
	{
		public string device;
		public string key;
		public string portgroup;
		public string port;
		public HostVirtualNicSpec spec;
	}

	public partial class DatastoreHostMount
	{
		public ManagedObjectReference key;
	}

	public class DatastoreInfo
	{
		public string name;
		public string url;
	}

	public partial class VimService
	{
		public ManagedObjectReference DisconnectHost_Task(ManagedObjectReference host)
		{
			return RunTask("HostSystem.disconnect", host, o => o.Properties["runtime.connectionState"] = HostSystemConnectionState.disconnected);
		}

		/// <summary>
		/// Takes a host out of the inventory (it must be disconnected, or in maintenance mode),
		/// with the VMs registered on it, out of its compute resource's hosts.
		/// </summary>
		private static void RemoveHost(VimHost vimHost, VimObject host)
		{
			object value;
			bool maintenance = host.Properties.TryGetValue("runtime.inMaintenanceMode", out value) && value is bool && (bool)value;
			if ((HostSystemConnectionState)host.Properties["runtime.connectionState"] == HostSystemConnectionState.connected && !maintenance)
				throw new VimMethodFault(new InvalidState(), "The host " + host.Properties["name"] + " is not in maintenance mode.");
			foreach (VimObject vm in vimHost.Objects.Values.Where(o => o.Type == "VirtualMachine" && o.Properties.TryGetValue("runtime.host", out value)
				&& value is ManagedObjectReference && ((ManagedObjectReference)value).Value == host.Value).ToList())
			{
				vimHost.Objects.Remove(vm.Value);
				RemoveFromFolders(vimHost, vm.Value);
			}
			foreach (VimObject cr in vimHost.Objects.Values.Where(o => o.Properties.TryGetValue("host", out value) && value is ManagedObjectReference[]))
				cr.Properties["host"] = ((ManagedObjectReference[])cr.Properties["host"]).Where(h => h.Value != host.Value).ToArray();
			vimHost.Objects.Remove(host.Value);
		}
	}
}
