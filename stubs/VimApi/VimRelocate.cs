// Stand-in for the vSphere Web Services SDK client (VimApi): a VM's disks and datastores, and its
// move, as the VMware provider (024) asks for it: a migration to another host (and pool), and a
// relocation to another host, pool and datastore (its configuration file, and each disk a
// locator does not keep where it is, go to that datastore: their file paths change). The host it
// goes to must be connected and mount the datastore; a powered-on VM goes to another host only
// when both hosts support vMotion ("capability"). A relocation with a service locator moves the VM
// into another vCenter of the inventory (RelocateToService).
namespace VimApi
{
	using System.Linq;

	public enum VirtualMachineMovePriority { lowPriority, highPriority, defaultPriority }

	public class VirtualMachineRelocateSpecDiskLocator
	{
		public int diskId;
		public ManagedObjectReference datastore;
	}

	public partial class VirtualMachineRelocateSpec
	{
		public VirtualMachineRelocateSpecDiskLocator[] disk;
		public ServiceLocator service;
		public ManagedObjectReference folder;
		public VirtualDeviceConfigSpec[] deviceChange;
	}

	public class ServiceLocatorCredential
	{
	}

	public class ServiceLocatorNamePassword : ServiceLocatorCredential
	{
		public string username;
		public string password;
	}

	/// <summary>Another vCenter a VM is relocated to: its URL, its instance UUID and an account of it.</summary>
	public class ServiceLocator
	{
		public string instanceUuid;
		public string url;
		public ServiceLocatorCredential credential;
		public string sslThumbprint;
	}

	public class VirtualDisk : VirtualDevice
	{
		public long capacityInKB;
	}

	public class VirtualDeviceFileBackingInfo : VirtualDeviceBackingInfo
	{
		public string fileName;
		public ManagedObjectReference datastore;
	}

	public partial class VirtualDiskFlatVer2BackingInfo : VirtualDeviceFileBackingInfo
	{
		public string diskMode;
		public bool thinProvisioned;
	}

	public class VirtualDiskRawDiskMappingVer1BackingInfo : VirtualDeviceFileBackingInfo
	{
		public string lunUuid;
	}


	public partial class VimService
	{
		private static void MoveTo(VimHost vimHost, VimObject vm, ManagedObjectReference host)
		{
			VimObject target = vimHost.Find(host);
			if ((HostSystemConnectionState)target.Properties["runtime.connectionState"] != HostSystemConnectionState.connected)
				throw new VimMethodFault(new InvalidState(), "The host " + target.Properties["name"] + " is not connected.");
			object power, from;
			bool on = vm.Properties.TryGetValue("runtime.powerState", out power) && (VirtualMachinePowerState)power == VirtualMachinePowerState.poweredOn;
			if (on && vm.Properties.TryGetValue("runtime.host", out from) && ((ManagedObjectReference)from).Value != host.Value
				&& !(VMotion(target) && VMotion(vimHost.Find((ManagedObjectReference)from))))
				throw new VimMethodFault(new InvalidState(), "vMotion is not supported between the hosts.");
			vm.Properties["runtime.host"] = host;
		}

		/// <summary>
		/// The move of a VM to another vCenter (the service's endpoint of the inventory, whose
		/// account and instance UUID must be the locator's): it leaves this inventory and stands in
		/// the other one's folder, on its host, pool and datastore, its adapters changed as asked.
		/// </summary>
		private static void RelocateToService(VimHost source, VimObject vm, VirtualMachineRelocateSpec spec)
		{
			VimHost target;
			lock (VimInventory.Hosts)
				VimInventory.Hosts.TryGetValue(new System.Uri(spec.service.url).Host, out target);
			var account = spec.service.credential as ServiceLocatorNamePassword;
			if (target == null || account == null || account.username != target.UserName || account.password != target.Password)
				throw new VimMethodFault(new InvalidLogin(), "Cannot complete login due to an incorrect user name or password.");
			if (spec.service.instanceUuid != target.About.instanceUuid)
				throw new VimMethodFault(new InvalidState(), "The instance UUID of " + spec.service.url + " does not match.");
			lock (target.Objects)
			{
				VimObject host = target.Find(spec.host);
				VimObject ds = spec.datastore == null ? null : target.Find(spec.datastore);
				VimObject folder = target.Find(spec.folder);
				object value;
				if (ds != null && !(host.Properties.TryGetValue("datastore", out value) && ((ManagedObjectReference[])value).Any(d => d.Value == ds.Value)))
					throw new VimMethodFault(new InvalidState(), "The host " + host.Properties["name"] + " cannot access the datastore " + ds.Properties["name"] + ".");
				VimObject moved = target.Add("VirtualMachine", vm.Value);
				foreach (var property in vm.Properties)
					moved.Properties[property.Key] = property.Value;
				moved.Properties["runtime.host"] = spec.host;
				moved.Properties["resourcePool"] = spec.pool;
				moved.Properties["parent"] = spec.folder;
				if (ds != null)
				{
					moved.Properties["datastore"] = new[] { spec.datastore };
					if (moved.Properties.TryGetValue("config.files.vmPathName", out value) && value is string)
						moved.Properties["config.files.vmPathName"] = "[" + ds.Properties["name"] + "]" + ((string)value).Substring(((string)value).IndexOf(']') + 1);
				}
				if (spec.deviceChange != null)
				{
					var devices = (moved.Properties.TryGetValue("config.hardware.device", out value) ? (VirtualDevice[])value : new VirtualDevice[0]).ToList();
					foreach (VirtualDeviceConfigSpec change in spec.deviceChange)
					{
						int i = devices.FindIndex(d => d.key == change.device.key);
						if (i >= 0)
							devices[i] = change.device;
					}
					moved.Properties["config.hardware.device"] = devices.ToArray();
				}
				folder.Properties["childEntity"] = (folder.Properties.TryGetValue("childEntity", out value) ? (ManagedObjectReference[])value : new ManagedObjectReference[0]).Concat(new[] { moved.Ref }).ToArray();
			}
			source.Objects.Remove(vm.Value);
			RemoveFromFolders(source, vm.Value);
		}

		private static bool VMotion(VimObject host)
		{
			object capability;
			return host.Properties.TryGetValue("capability", out capability) && capability is HostCapability && ((HostCapability)capability).vmotionSupported;
		}

		public ManagedObjectReference MigrateVM_Task(ManagedObjectReference vm, ManagedObjectReference pool, ManagedObjectReference host, VirtualMachineMovePriority priority, VirtualMachinePowerState state, bool stateSpecified)
		{
			VimHost vimHost = Host;
			return RunTask("VirtualMachine.migrate", vm, o =>
			{
				if (host != null)
					MoveTo(vimHost, o, host);
				if (pool != null)
					o.Properties["resourcePool"] = pool;
			});
		}

		public ManagedObjectReference RelocateVM_Task(ManagedObjectReference vm, VirtualMachineRelocateSpec spec)
		{
			VimHost vimHost = Host;
			if (spec.service != null)
				return RunTask("VirtualMachine.relocate", vm, o => RelocateToService(vimHost, o, spec));
			return RunTask("VirtualMachine.relocate", vm, o =>
			{
				object value;
				ManagedObjectReference host = spec.host ?? (o.Properties.TryGetValue("runtime.host", out value) ? (ManagedObjectReference)value : null);
				if (spec.datastore != null)
				{
					VimObject ds = vimHost.Find(spec.datastore);
					VimObject target = vimHost.Find(host);
					if (!(target.Properties.TryGetValue("datastore", out value) && ((ManagedObjectReference[])value).Any(d => d.Value == ds.Value)))
						throw new VimMethodFault(new InvalidState(), "The host " + target.Properties["name"] + " cannot access the datastore " + ds.Properties["name"] + ".");
					string name = (string)ds.Properties["name"];
					if (o.Properties.TryGetValue("config.files.vmPathName", out value) && value is string)
						o.Properties["config.files.vmPathName"] = "[" + name + "]" + ((string)value).Substring(((string)value).IndexOf(']') + 1);
					var stores = new System.Collections.Generic.List<ManagedObjectReference> { spec.datastore };
					foreach (VirtualDisk disk in (o.Properties.TryGetValue("config.hardware.device", out value) ? value as VirtualDevice[] : null ?? new VirtualDevice[0]).OfType<VirtualDisk>())
					{
						var file = disk.backing as VirtualDeviceFileBackingInfo;
						VirtualMachineRelocateSpecDiskLocator keep = (spec.disk ?? new VirtualMachineRelocateSpecDiskLocator[0]).FirstOrDefault(l => l.diskId == disk.key);
						ManagedObjectReference to = keep != null ? keep.datastore : spec.datastore;
						if (file != null && to != null)
						{
							file.fileName = "[" + vimHost.Find(to).Properties["name"] + "]" + (file.fileName ?? "").Substring((file.fileName ?? "").IndexOf(']') + 1);
							file.datastore = to;
							if (!stores.Any(s => s.Value == to.Value))
								stores.Add(to);
						}
					}
					o.Properties["datastore"] = stores.ToArray();
				}
				if (spec.host != null)
					MoveTo(vimHost, o, spec.host);
				if (spec.pool != null)
					o.Properties["resourcePool"] = spec.pool;
			});
		}
	}
}
