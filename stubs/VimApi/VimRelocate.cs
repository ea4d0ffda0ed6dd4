// Stand-in for the vSphere Web Services SDK client (VimApi): a VM's disks and datastores, and its
// move, as the VMware provider (024) asks for it: a migration to another host (and pool), and a
// relocation to another host, pool and datastore (its configuration file, and each disk a
// locator does not keep where it is, go to that datastore: their file paths change). The host it
// goes to must be connected and mount the datastore; a powered-on VM goes to another host only
// when both hosts support vMotion ("capability").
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

	public class VirtualDiskFlatVer2BackingInfo : VirtualDeviceFileBackingInfo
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
