// Stand-in for the vSphere Web Services SDK client (VimApi): a VM's clone, as the VMware provider
// (024) asks for it. The clone is a new VM of the name given in the folder given: a copy of the
// source's properties and devices, with a UUID of its own, on the host, datastore and pool of the
// relocate spec (the source's where it names none), its configuration file on that datastore,
// powered off unless the spec powers it on. A name the folder holds already is refused
// (DuplicateName). The task's result is the new VM.
namespace VimApi
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public partial class VirtualMachineRelocateSpec
	{
		public ManagedObjectReference datastore;
		public ManagedObjectReference host;
		public ManagedObjectReference pool;
	}

	public class VirtualMachineCloneSpec
	{
		public VirtualMachineRelocateSpec location;
		public bool powerOn;
		public bool template;
		public VirtualMachineConfigSpec config;
	}

	public class DuplicateName : MethodFault
	{
		public string name;
	}

	public class VirtualCdrom : VirtualDevice
	{
	}

	public class VirtualCdromIsoBackingInfo : VirtualDeviceBackingInfo
	{
		public string fileName;
	}

	public class VirtualCdromRemotePassthroughBackingInfo : VirtualDeviceBackingInfo
	{
		public string deviceName;
		public bool exclusive;
	}

	public partial class VimService
	{
		private static int cloneCount;

		public ManagedObjectReference CloneVM_Task(ManagedObjectReference vm, ManagedObjectReference folder, string name, VirtualMachineCloneSpec spec)
		{
			VimHost host = Host;
			VimObject source = host.Find(vm);
			return RunTask("VirtualMachine.clone", folder, f =>
			{
				object children;
				ManagedObjectReference[] list = f.Properties.TryGetValue("childEntity", out children) ? (ManagedObjectReference[])children : new ManagedObjectReference[0];
				if (list.Any(c => host.Objects.ContainsKey(c.Value) && (string)(host.Objects[c.Value].Properties.TryGetValue("name", out children) ? children : null) == name))
					throw new VimMethodFault(new DuplicateName { name = name }, "The name '" + name + "' already exists.");
				string id = "vm-clone-" + System.Threading.Interlocked.Increment(ref cloneCount) + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
				VimObject clone = host.Add("VirtualMachine", id);
				foreach (var property in source.Properties)
					clone.Properties[property.Key] = property.Value;
				clone.Properties.Remove("snapshot");
				clone.Properties.Remove("*guest");
				clone.Properties["name"] = name;
				clone.Properties["config.uuid"] = Guid.NewGuid().ToString();
				object devices;
				if (source.Properties.TryGetValue("config.hardware.device", out devices) && devices is VirtualDevice[])
					clone.Properties["config.hardware.device"] = ((VirtualDevice[])devices).Select(d => (VirtualDevice)d.GetType().GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(d, null)).ToArray();
				object summary;
				if (source.Properties.TryGetValue("summary.config", out summary) && summary is VirtualMachineConfigSummary)
				{
					var config = (VirtualMachineConfigSummary)summary;
					clone.Properties["summary.config"] = new VirtualMachineConfigSummary { name = name, uuid = (string)clone.Properties["config.uuid"], numCpu = config.numCpu, memorySizeMB = config.memorySizeMB };
				}
				VirtualMachineRelocateSpec location = spec == null ? null : spec.location;
				if (location != null && location.host != null)
					clone.Properties["runtime.host"] = location.host;
				if (location != null && location.pool != null)
					clone.Properties["resourcePool"] = location.pool;
				if (location != null && location.datastore != null)
				{
					string dsName = (string)host.Find(location.datastore).Properties["name"];
					clone.Properties["datastore"] = new[] { location.datastore };
					clone.Properties["config.files.vmPathName"] = "[" + dsName + "] " + name + "/" + name + ".vmx";
				}
				clone.Properties["config.template"] = spec != null && spec.template;
				clone.Properties["runtime.powerState"] = spec != null && spec.powerOn ? VirtualMachinePowerState.poweredOn : VirtualMachinePowerState.poweredOff;
				clone.Properties["guest.guestState"] = spec != null && spec.powerOn ? "running" : "notRunning";
				clone.Properties["parent"] = folder;
				f.Properties["childEntity"] = list.Concat(new[] { clone.Ref }).ToArray();
				currentTaskResult = clone.Ref;
			});
		}
	}
}
