// Stand-in for the vSphere Web Services SDK client (VimApi): a VM's reconfiguration of its
// hardware, as the VMware provider (024) asks for it: its CPUs and memory (while it is powered
// off, or on with CPU and memory hot add enabled, "config.cpuHotAddEnabled" and
// "config.memoryHotAddEnabled": InvalidPowerState otherwise; the VM's "summary.config" changes), and the devices
// it adds (a new key and, for a network adapter, a MAC address of its own) and removes.
namespace VimApi
{
	using System.Collections.Generic;
	using System.Linq;

	public enum VirtualDeviceConfigSpecOperation { add, remove, edit }

	public enum VirtualDeviceConfigSpecFileOperation { create, destroy, replace }

	public partial class VirtualMachineConfigSpec
	{
		public string name;
		public int numCPUs;
		public bool numCPUsSpecified;
		public long memoryMB;
		public bool memoryMBSpecified;
		public VirtualDeviceConfigSpec[] deviceChange;
		public OptionValue[] extraConfig;
	}

	public class VirtualDeviceConfigSpec
	{
		public VirtualDeviceConfigSpecOperation operation;
		public bool operationSpecified = true;
		public VirtualDeviceConfigSpecFileOperation fileOperation;
		public bool fileOperationSpecified;
		public VirtualDevice device;
	}

	public class VirtualVmxnet3 : VirtualEthernetCard
	{
	}

	public class VirtualE1000 : VirtualEthernetCard
	{
	}

	public partial class VimService
	{
		private static int macCount;

		private static bool HotAdd(VimObject vm, string setting)
		{
			object value;
			return vm.Properties.TryGetValue(setting, out value) && value is bool && (bool)value;
		}

		/// <summary>
		/// This method never reads a device change's fileOperation. vSphere creates the backing
		/// file for create and deletes it for destroy.
		/// </summary>
		partial void ReconfigureHardware(VimObject vm, VirtualMachineConfigSpec spec)
		{
			object value;
			VirtualMachineConfigSummary config = vm.Properties.TryGetValue("summary.config", out value) && value != null
				? (VirtualMachineConfigSummary)value : new VirtualMachineConfigSummary { name = (string)vm.Properties["name"] };
			if (spec.numCPUsSpecified || spec.memoryMBSpecified)
			{
				VirtualMachinePowerState state = vm.Properties.TryGetValue("runtime.powerState", out value) ? (VirtualMachinePowerState)value : VirtualMachinePowerState.poweredOff;
				// With hot add enabled, this stub lets a powered-on VM also lower its CPUs or
				// memory. vSphere refuses a memory decrease while powered on, and lowering CPUs
				// needs CPU hot remove.
				bool hotAdd = (!spec.numCPUsSpecified || HotAdd(vm, "config.cpuHotAddEnabled")) && (!spec.memoryMBSpecified || HotAdd(vm, "config.memoryHotAddEnabled"));
				if (state != VirtualMachinePowerState.poweredOff && !(state == VirtualMachinePowerState.poweredOn && hotAdd))
					throw new VimMethodFault(new InvalidPowerState { existingState = state, requestedState = VirtualMachinePowerState.poweredOff, requestedStateSpecified = true }, "The attempted operation cannot be performed in the current state (" + state + ").");
				if (spec.numCPUsSpecified)
					config.numCpu = spec.numCPUs;
				if (spec.memoryMBSpecified)
					config.memorySizeMB = (int)spec.memoryMB;
				vm.Properties["summary.config"] = config;
			}
			if (spec.deviceChange != null)
			{
				List<VirtualDevice> devices = (vm.Properties.TryGetValue("config.hardware.device", out value) ? value as VirtualDevice[] : null)?.ToList() ?? new List<VirtualDevice>();
				foreach (VirtualDeviceConfigSpec change in spec.deviceChange)
				{
					if (change.operation == VirtualDeviceConfigSpecOperation.add)
					{
						change.device.key = devices.Select(d => d.key).DefaultIfEmpty(3999).Max() + 1;
						VirtualEthernetCard card = change.device as VirtualEthernetCard;
						if (card != null && string.IsNullOrEmpty(card.macAddress))
							card.macAddress = string.Format("00:50:56:{0:x2}:{1:x2}:{2:x2}", (System.Threading.Interlocked.Increment(ref macCount) >> 16) & 0x3f, (macCount >> 8) & 0xff, macCount & 0xff);
						devices.Add(change.device);
					}
					else if (change.operation == VirtualDeviceConfigSpecOperation.remove)
					{
						if (devices.RemoveAll(d => d.key == change.device.key) == 0)
							throw new VimMethodFault(new NotFound(), "The device " + change.device.key + " was not found.");
					}
					else
					{
						int i = devices.FindIndex(d => d.key == change.device.key);
						if (i < 0)
							throw new VimMethodFault(new NotFound(), "The device " + change.device.key + " was not found.");
						devices[i] = change.device;
					}
				}
				vm.Properties["config.hardware.device"] = devices.ToArray();
			}
		}
	}
}
