// Stand-in for the vSphere Web Services SDK client (VimApi): what the moves of a VM between
// standalone ESX hosts over a shared datastore rest on. Hosts that share a datastore share its
// files (the same VimHost.Files); a VM registered on one of them has its configuration file there,
// so another host can register it from that file while it is still registered on the first.
namespace VimApi
{
	using System.Collections.Generic;

	/// <summary>The information of a datastore that is an NFS share.</summary>
	public class NasDatastoreInfo : DatastoreInfo
	{
	}

	public partial class VimService
	{
		/// <summary>
		/// The configuration file of the path that a VM registered on a host sharing the host's
		/// datastores holds: that VM's settings; null when there is none.
		/// </summary>
		private static Dictionary<string, object> SharedFile(VimHost host, string path)
		{
			List<VimHost> hosts;
			lock (VimInventory.Hosts)
				hosts = new List<VimHost>(VimInventory.Hosts.Values);
			foreach (VimHost other in hosts)
			{
				if (!ReferenceEquals(other.Files, host.Files))
					continue;
				foreach (VimObject vm in new List<VimObject>(other.Objects.Values))
				{
					object file;
					if (vm.Type == "VirtualMachine" && vm.Properties.TryGetValue("config.files.vmPathName", out file) && (string)file == path)
						return new Dictionary<string, object>(vm.Properties);
				}
			}
			return null;
		}
	}
}
