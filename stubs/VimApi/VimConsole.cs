// Stand-in for the vSphere Web Services SDK client (VimApi): what a VM's console is opened with,
// as the VMware provider (024) asks for it: a host's configuration (its product, "config"), a
// console ticket of a powered-on VM (its host's name, port 902, its configuration file), and a
// clone ticket of the session (a new one each time, kept by the inventory host as valid).
namespace VimApi
{
	using System;
	using System.Collections.Generic;

	public class HostConfigInfo
	{
		public AboutInfo product;
	}

	public class VirtualMachineMksTicket
	{
		public string ticket;
		public string cfgFile;
		public string host;
		public int port;
		public bool portSpecified;
		public string sslThumbprint;
	}

	public partial class VimHost
	{
		/// <summary>The clone tickets handed out, each good for one log-in.</summary>
		public HashSet<string> CloneTickets = new HashSet<string>();
	}

	public partial class VimService
	{
		public VirtualMachineMksTicket AcquireMksTicket(ManagedObjectReference vm)
		{
			VimHost host = Host;
			lock (host.Objects)
			{
				VimObject obj = host.Find(vm);
				if ((VirtualMachinePowerState)obj.Properties["runtime.powerState"] != VirtualMachinePowerState.poweredOn)
					throw new VimMethodFaultException(new InvalidPowerState { existingState = (VirtualMachinePowerState)obj.Properties["runtime.powerState"] }, "The virtual machine is not powered on.");
				object esx, path;
				string hostName = obj.Properties.TryGetValue("runtime.host", out esx) && esx != null ? (string)host.Find((ManagedObjectReference)esx).Properties["name"] : new Uri(Url).Host;
				return new VirtualMachineMksTicket
				{
					ticket = Guid.NewGuid().ToString("N"),
					cfgFile = obj.Properties.TryGetValue("config.files.vmPathName", out path) ? (string)path : null,
					host = hostName,
					port = 902,
					portSpecified = true,
				};
			}
		}

		public string AcquireCloneTicket(ManagedObjectReference sessionManager)
		{
			VimHost host = Host;
			string ticket = "cst-" + Guid.NewGuid().ToString("N");
			lock (host.CloneTickets)
				host.CloneTickets.Add(ticket);
			return ticket;
		}
	}
}
