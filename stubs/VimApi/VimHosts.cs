// Stand-in for the vSphere Web Services SDK client (VimApi): the reconnection of a host to its
// vCenter that the VMware provider (024) asks for. A host that does not respond stays so; given an
// account, it must be the host's own (the account of the host's endpoint in VimInventory, when it
// has one); the host is then connected. And the move of entities (a host's compute resource)
// into another folder (another datacenter's host folder).
namespace VimApi
{
	public class HostConnectSpec
	{
		public string userName;
		public string password;
	}

	public class HostConnectFault : MethodFault
	{
	}

	public class InvalidLogin : MethodFault
	{
	}

	public partial class VimService
	{
		public ManagedObjectReference ReconnectHost_Task(ManagedObjectReference host, HostConnectSpec cnxSpec)
		{
			return RunTask("HostSystem.reconnect", host, o =>
			{
				if ((HostSystemConnectionState)o.Properties["runtime.connectionState"] == HostSystemConnectionState.notResponding)
					throw new VimMethodFault(new HostConnectFault(), "Cannot contact the specified host (" + o.Properties["name"] + ").");
				VimHost endpoint;
				lock (VimInventory.Hosts)
					VimInventory.Hosts.TryGetValue((string)o.Properties["name"], out endpoint);
				if (cnxSpec != null && endpoint != null && (endpoint.UserName != cnxSpec.userName || endpoint.Password != cnxSpec.password))
					throw new VimMethodFault(new InvalidLogin(), "Cannot complete login due to an incorrect user name or password.");
				o.Properties["runtime.connectionState"] = HostSystemConnectionState.connected;
			});
		}
		public ManagedObjectReference MoveIntoFolder_Task(ManagedObjectReference folder, ManagedObjectReference[] list)
		{
			VimHost host = Host;
			return RunTask("Folder.moveInto", folder, to =>
			{
				foreach (ManagedObjectReference entity in list)
				{
					VimObject obj = host.Find(entity);
					object parent;
					if (obj.Properties.TryGetValue("parent", out parent) && parent is ManagedObjectReference)
					{
						VimObject from = host.Find((ManagedObjectReference)parent);
						from.Properties["childEntity"] = System.Array.FindAll((ManagedObjectReference[])from.Properties["childEntity"], c => c.Value != entity.Value);
					}
					object children;
					ManagedObjectReference[] list2 = to.Properties.TryGetValue("childEntity", out children) ? (ManagedObjectReference[])children : new ManagedObjectReference[0];
					System.Array.Resize(ref list2, list2.Length + 1);
					list2[list2.Length - 1] = entity;
					to.Properties["childEntity"] = list2;
					obj.Properties["parent"] = folder;
				}
			});
		}
	}
}
