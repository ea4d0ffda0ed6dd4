// Stand-in for the vSphere Web Services SDK client (VimApi): what the VMware provider (024) reads
// and calls when it fails a VM over to another host: a host's connection information as its
// vCenter knows it (its connection state, maintenance mode and name), its configuration managers
// ("configManager": the auto-start manager, whose "config" ReconfigureAutostart changes, each VM's
// entry replaced or added), a cluster's HA settings ("configurationEx"), a VM's connection state
// and disabled methods, and its reload from its configuration (refused for a VM the inventory no
// longer holds).
namespace VimApi
{
	using System.Collections.Generic;
	using System.Linq;

	public partial class HostListSummary
	{
		public HostRuntimeInfo runtime;
		public HostConfigSummary config;
	}

	public class HostRuntimeInfo
	{
		public HostSystemConnectionState connectionState;
		public bool inMaintenanceMode;
	}

	public class HostConfigSummary
	{
		public string name;
	}

	public class HostConfigManager
	{
		public ManagedObjectReference autoStartManager;
	}

	public class AutoStartDefaults
	{
		public bool enabled;
		public int startDelay;
		public int stopDelay;
	}

	public class HostAutoStartManagerConfig
	{
		public AutoStartDefaults defaults;
		public AutoStartPowerInfo[] powerInfo;
	}

	public class ClusterConfigInfoEx
	{
		public ClusterDasConfigInfo dasConfig;
	}

	public class ClusterDasConfigInfo
	{
		public bool enabled;
		public string hostMonitoring;
	}

	public enum ClusterDasConfigInfoServiceStateType { disabled, enabled }

	public enum VirtualMachineConnectionState { connected, disconnected, orphaned, inaccessible, invalid }

	public partial class VimService
	{
		/// <summary>The host's connection information as this service (its vCenter) knows the host.</summary>
		public HostConnectInfo QueryHostConnectionInfo(ManagedObjectReference host)
		{
			VimHost inventory = Host;
			lock (inventory.Objects)
			{
				VimObject obj = inventory.Find(host);
				object value;
				return new HostConnectInfo
				{
					host = new HostListSummary
					{
						host = host,
						runtime = new HostRuntimeInfo
						{
							connectionState = obj.Properties.TryGetValue("runtime.connectionState", out value) ? (HostSystemConnectionState)value : HostSystemConnectionState.disconnected,
							inMaintenanceMode = obj.Properties.TryGetValue("runtime.inMaintenanceMode", out value) && value is bool && (bool)value,
						},
						config = new HostConfigSummary { name = obj.Properties.TryGetValue("name", out value) ? value as string : null },
					},
				};
			}
		}

		/// <summary>Sets the auto-start defaults given and each VM's entry of the spec (replacing the VM's own).</summary>
		public void ReconfigureAutostart(ManagedObjectReference autoStartManager, HostAutoStartManagerConfig spec)
		{
			VimHost inventory = Host;
			lock (inventory.Objects)
			{
				VimObject manager = inventory.Find(autoStartManager);
				object value;
				HostAutoStartManagerConfig config = (manager.Properties.TryGetValue("config", out value) ? value as HostAutoStartManagerConfig : null) ?? new HostAutoStartManagerConfig();
				List<AutoStartPowerInfo> entries = (config.powerInfo ?? new AutoStartPowerInfo[0]).ToList();
				foreach (AutoStartPowerInfo info in spec.powerInfo ?? new AutoStartPowerInfo[0])
				{
					inventory.Find(info.key);
					entries.RemoveAll(e => e.key.Value == info.key.Value);
					entries.Add(info);
				}
				manager.Properties["config"] = new HostAutoStartManagerConfig { defaults = spec.defaults ?? config.defaults, powerInfo = entries.ToArray() };
			}
		}

		/// <summary>Reloads the VM from its configuration file.</summary>
		public void Reload(ManagedObjectReference vm)
		{
			VimHost inventory = Host;
			lock (inventory.Objects)
			{
				inventory.Find(vm);
			}
		}
	}
}
