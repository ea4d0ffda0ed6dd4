// Stand-in for the vSphere Web Services SDK client (VimApi): a host's reboot, as the VMware
// provider (024) asks for it. A host that is not connected, or that runs a powered-on VM, is
// refused (InvalidState); otherwise it goes down: its vCenter sees it not responding, and its own
// service (the inventory's endpoint of the host's name, when there is one) does not answer, for
// VimHost.RebootSeconds; then it is connected again.
namespace VimApi
{
	using System;
	using System.Linq;

	public class HostCapability
	{
		public bool rebootSupported;
		public bool shutdownSupported;
		public bool vmotionSupported;
		public bool vmotionWithStorageVMotionSupported;
	}

	public class AutoStartPowerInfo
	{
		public ManagedObjectReference key;
		public int startOrder;
		public int startDelay;
		public string waitForHeartbeat;
		public string startAction;
		public int stopDelay;
		public string stopAction;
	}

	public partial class VimHost
	{
		/// <summary>How long a reboot keeps the host down, in seconds.</summary>
		public static int RebootSeconds = 2;

		/// <summary>Until when the host's own service does not answer (a reboot).</summary>
		public DateTime DownUntil;
	}

	public partial class VimService
	{
		public ManagedObjectReference RebootHost_Task(ManagedObjectReference host, bool force)
		{
			VimHost vimHost = Host;
			return RunTask("HostSystem.reboot", host, o =>
			{
				if ((HostSystemConnectionState)o.Properties["runtime.connectionState"] != HostSystemConnectionState.connected)
					throw new VimMethodFault(new InvalidState(), "The operation is not allowed in the current connection state of the host.");
				bool running = vimHost.Objects.Values.Any(vm => vm.Type == "VirtualMachine" && vm.Properties.ContainsKey("runtime.host")
					&& ((ManagedObjectReference)vm.Properties["runtime.host"]).Value == o.Value
					&& vm.Properties.ContainsKey("runtime.powerState") && (VirtualMachinePowerState)vm.Properties["runtime.powerState"] == VirtualMachinePowerState.poweredOn);
				if (running && !force)
					throw new VimMethodFault(new InvalidState(), "The host has powered-on virtual machines.");
				o.Properties["runtime.connectionState"] = HostSystemConnectionState.notResponding;
				VimHost endpoint;
				lock (VimInventory.Hosts)
					VimInventory.Hosts.TryGetValue((string)o.Properties["name"], out endpoint);
				DateTime until = DateTime.Now.AddSeconds(VimHost.RebootSeconds);
				if (endpoint != null)
					endpoint.DownUntil = until;
				vimHost.DownUntil = vimHost == endpoint ? until : vimHost.DownUntil;
				new System.Threading.Timer(state =>
				{
					lock (vimHost.Objects)
						o.Properties["runtime.connectionState"] = HostSystemConnectionState.connected;
				}, null, VimHost.RebootSeconds * 1000, System.Threading.Timeout.Infinite);
			});
		}
	}
}
