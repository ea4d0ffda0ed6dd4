// Stand-in for the vSphere Web Services SDK client (VimApi): a new VM made from a configuration
// spec, and the files of the datastores, as the VMware provider (024) asks for them. CreateVM_Task
// makes the VM in the folder given (a name the folder holds already is refused, DuplicateName), on
// the host and pool given, its configuration file on the spec's datastore, with the spec's CPUs,
// memory, guest OS, firmware and devices (each a key of its own, a NIC a MAC address of its own, a
// disk the spec creates a file of its own in the VM's folder). A host's datastore files are those it
// was given or that a method made (VimHost.DatastoreFiles), and those of the VMs it holds: their
// configuration files, the NVRAM files beside them and their disks; hosts that share their datastores
// (the same VimHost.Files) see each other's. The file manager copies and
// deletes them, the virtual disk manager copies and deletes disks (FileNotFound for a file that is
// not there, FileAlreadyExists for a copy onto one that is, unless forced). A reconfiguration sets the
// VM's boot order and firmware.
namespace VimApi
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public partial class VirtualDevice
	{
		public int controllerKey;
		public bool controllerKeySpecified;
		public int? unitNumber;
	}

	public partial class VirtualMachineConfigSpec
	{
		public string guestId;
		public string firmware;
		public VirtualMachineFileInfo files;
		public VirtualMachineBootOptions bootOptions;
	}

	public class VirtualMachineFileInfo
	{
		public string vmPathName;
	}

	public class VirtualMachineBootOptions
	{
		public VirtualMachineBootOptionsBootableDevice[] bootOrder;
	}

	public class VirtualMachineBootOptionsBootableDevice
	{
	}

	public class VirtualMachineBootOptionsBootableEthernetDevice : VirtualMachineBootOptionsBootableDevice
	{
		public int deviceKey;
	}

	public class VirtualMachineBootOptionsBootableDiskDevice : VirtualMachineBootOptionsBootableDevice
	{
		public int deviceKey;
	}

	public class VirtualDiskSpec
	{
		public string diskType;
		public string adapterType;
	}

	public class InvalidArgument : MethodFault
	{
	}

	public class FileNotFound : MethodFault
	{
		public string file;
	}

	public partial class VimHost
	{
		/// <summary>Files of the host's datastores by path ("[ds1] vm/vm.vmdk"), besides those of its VMs.</summary>
		public HashSet<string> DatastoreFiles = new HashSet<string>();

		/// <summary>Whether the file is on the host's datastores: its own or one of a VM it holds, or so on a host that shares them (the same Files).</summary>
		internal bool FileExists(string path)
		{
			List<VimHost> sharing;
			lock (VimInventory.Hosts)
				sharing = VimInventory.Hosts.Values.Where(h => h != this && ReferenceEquals(h.Files, Files)).Distinct().ToList();
			return HoldsFile(path) || sharing.Any(h => h.HoldsFile(path));
		}

		private bool HoldsFile(string path)
		{
			if (DatastoreFiles.Contains(path))
				return true;
			object value;
			foreach (VimObject vm in Objects.Values.Where(o => o.Type == "VirtualMachine").ToList())
			{
				string config = vm.Properties.TryGetValue("config.files.vmPathName", out value) ? value as string : null;
				if (config != null && (config == path || System.IO.Path.ChangeExtension(config, ".nvram") == path))
					return true;
				var devices = vm.Properties.TryGetValue("config.hardware.device", out value) ? value as VirtualDevice[] : null;
				if ((devices ?? new VirtualDevice[0]).Select(d => d.backing).OfType<VirtualDeviceFileBackingInfo>().Any(b => b.fileName == path))
					return true;
			}
			return false;
		}
	}

	public partial class VimService
	{
		private static int createCount;

		partial void ReconfigureOptions(VimObject vm, VirtualMachineConfigSpec spec)
		{
			if (spec.bootOptions != null)
			{
				object value;
				var devices = (vm.Properties.TryGetValue("config.hardware.device", out value) ? value as VirtualDevice[] : null) ?? new VirtualDevice[0];
				foreach (var device in (spec.bootOptions.bootOrder ?? new VirtualMachineBootOptionsBootableDevice[0]))
				{
					int key = device is VirtualMachineBootOptionsBootableEthernetDevice ? ((VirtualMachineBootOptionsBootableEthernetDevice)device).deviceKey
						: device is VirtualMachineBootOptionsBootableDiskDevice ? ((VirtualMachineBootOptionsBootableDiskDevice)device).deviceKey : -1;
					if (!devices.Any(d => d.key == key))
						throw new VimMethodFault(new InvalidArgument(), "The boot device " + key + " is not a device of the VM.");
				}
				vm.Properties["config.bootOptions"] = spec.bootOptions;
			}
			if (spec.firmware != null)
				vm.Properties["config.firmware"] = spec.firmware;
			if (spec.numCoresPerSocket > 0)
				vm.Properties["config.hardware.numCoresPerSocket"] = spec.numCoresPerSocket;
		}

		public ManagedObjectReference CreateVM_Task(ManagedObjectReference folder, VirtualMachineConfigSpec config, ManagedObjectReference pool, ManagedObjectReference host)
		{
			VimHost inventory = Host;
			return RunTask("Folder.createVm", folder, f =>
			{
				object value;
				ManagedObjectReference[] children = f.Properties.TryGetValue("childEntity", out value) ? (ManagedObjectReference[])value : new ManagedObjectReference[0];
				if (children.Any(c => inventory.Objects.ContainsKey(c.Value) && inventory.Objects[c.Value].Properties.TryGetValue("name", out value) && (string)value == config.name))
					throw new VimMethodFault(new DuplicateName { name = config.name }, "The name '" + config.name + "' already exists.");
				string path = config.files == null ? null : config.files.vmPathName;
				if (path == null || !path.StartsWith("[") || !path.Contains("]"))
					throw new VimMethodFault(new InvalidArgument(), "The spec names no datastore for the VM's files.");
				string dsName = path.Substring(1, path.IndexOf(']') - 1);
				if (path.TrimEnd().EndsWith("]"))
					path = "[" + dsName + "] " + config.name + "/" + config.name + ".vmx";
				if (inventory.FileExists(path))
					throw new VimMethodFault(new FileAlreadyExists(), "The file " + path + " already exists.");
				VimObject ds = inventory.Objects.Values.FirstOrDefault(o => o.Type == "Datastore" && o.Properties.TryGetValue("name", out value) && (string)value == dsName);
				string folderPath = path.Substring(0, path.LastIndexOf('/') + 1);

				string id = "vm-new-" + System.Threading.Interlocked.Increment(ref createCount) + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
				var devices = new List<VirtualDevice>();
				var created = new List<string> { path };
				foreach (VirtualDeviceConfigSpec change in (config.deviceChange ?? new VirtualDeviceConfigSpec[0]).Where(c => c.operation == VirtualDeviceConfigSpecOperation.add))
				{
					VirtualDevice device = change.device;
					if (device.key <= 0 || devices.Any(d => d.key == device.key))
						device.key = devices.Select(d => d.key).DefaultIfEmpty(3999).Max() + 1;
					var card = device as VirtualEthernetCard;
					if (card != null && string.IsNullOrEmpty(card.macAddress))
						card.macAddress = string.Format("00:50:56:{0:x2}:{1:x2}:{2:x2}", 0x20 | ((createCount >> 16) & 0x1f), (createCount >> 8) & 0xff, (createCount * 7 + devices.Count) & 0xff);
					var backing = device.backing as VirtualDeviceFileBackingInfo;
					if (device is VirtualDisk && backing != null && change.fileOperationSpecified && change.fileOperation == VirtualDeviceConfigSpecFileOperation.create)
					{
						if (string.IsNullOrEmpty(backing.fileName) || backing.fileName.TrimEnd().EndsWith("]"))
						{
							int n = devices.OfType<VirtualDisk>().Count();
							backing.fileName = folderPath + config.name + (n == 0 ? "" : "_" + n) + ".vmdk";
						}
						if (inventory.FileExists(backing.fileName) || created.Contains(backing.fileName))
							throw new VimMethodFault(new FileAlreadyExists(), "The file " + backing.fileName + " already exists.");
						created.Add(backing.fileName);
						if (backing.datastore == null && ds != null)
							backing.datastore = ds.Ref;
					}
					else if (device is VirtualDisk && backing != null && !inventory.FileExists(backing.fileName))
						throw new VimMethodFault(new FileNotFound { file = backing.fileName }, "The file " + backing.fileName + " was not found.");
					devices.Add(device);
				}
				VimObject vm = inventory.Add("VirtualMachine", id, "name", config.name, "config.uuid", Guid.NewGuid().ToString(),
					"runtime.powerState", VirtualMachinePowerState.poweredOff, "guest.guestState", "notRunning", "parent", folder,
					"config.files.vmPathName", path, "config.template", false, "config.guestId", config.guestId, "config.firmware", config.firmware ?? "bios",
					"config.hardware.device", devices.ToArray(),
					"summary.config", new VirtualMachineConfigSummary { name = config.name, numCpu = config.numCPUsSpecified ? config.numCPUs : 1, memorySizeMB = config.memoryMBSpecified ? (int)config.memoryMB : 0 });
				((VirtualMachineConfigSummary)vm.Properties["summary.config"]).uuid = (string)vm.Properties["config.uuid"];
				if (host != null)
					vm.Properties["runtime.host"] = host;
				if (pool != null)
					vm.Properties["resourcePool"] = pool;
				if (ds != null)
					vm.Properties["datastore"] = new[] { ds.Ref };
				foreach (string file in created)
					inventory.DatastoreFiles.Add(file);
				f.Properties["childEntity"] = children.Concat(new[] { vm.Ref }).ToArray();
				currentTaskResult = vm.Ref;
			});
		}

		private ManagedObjectReference FileTask(string name, string type, Action<VimHost> change)
		{
			VimHost inventory = Host;
			lock (inventory.Objects)
			{
				if (!inventory.Objects.ContainsKey(type))
					inventory.Add(type, type);
			}
			return RunTask(name, new ManagedObjectReference { type = type, Value = type }, o => change(inventory));
		}

		private static void Copy(VimHost inventory, string source, string destination, bool force)
		{
			if (!inventory.FileExists(source))
				throw new VimMethodFault(new FileNotFound { file = source }, "The file " + source + " was not found.");
			if (!force && inventory.FileExists(destination))
				throw new VimMethodFault(new FileAlreadyExists(), "The file " + destination + " already exists.");
			inventory.DatastoreFiles.Add(destination);
		}

		public ManagedObjectReference CopyDatastoreFile_Task(ManagedObjectReference fileManager, string sourceName, ManagedObjectReference sourceDatacenter, string destinationName, ManagedObjectReference destinationDatacenter, bool force)
		{
			return FileTask("FileManager.copyFile", "FileManager", h => Copy(h, sourceName, destinationName, force));
		}

		/// <summary>Deletes the file, or the folder with every file in it.</summary>
		public ManagedObjectReference DeleteDatastoreFile_Task(ManagedObjectReference fileManager, string name, ManagedObjectReference datacenter)
		{
			return FileTask("FileManager.deleteFile", "FileManager", h =>
			{
				string folder = name.TrimEnd('/') + "/";
				if (h.DatastoreFiles.RemoveWhere(p => p == name || p.StartsWith(folder)) == 0)
					throw new VimMethodFault(new FileNotFound { file = name }, "The file " + name + " was not found.");
			});
		}

		public ManagedObjectReference CopyVirtualDisk_Task(ManagedObjectReference diskManager, string sourceName, ManagedObjectReference sourceDatacenter, string destName, ManagedObjectReference destDatacenter, VirtualDiskSpec destSpec, bool force)
		{
			return FileTask("VirtualDiskManager.copyVirtualDisk", "virtualDiskManager", h => Copy(h, sourceName, destName, force));
		}

		public ManagedObjectReference DeleteVirtualDisk_Task(ManagedObjectReference diskManager, string name, ManagedObjectReference datacenter)
		{
			return FileTask("VirtualDiskManager.deleteVirtualDisk", "virtualDiskManager", h =>
			{
				if (!h.DatastoreFiles.Remove(name))
					throw new VimMethodFault(new FileNotFound { file = name }, "The file " + name + " was not found.");
			});
		}
	}
}

namespace VimApi
{
	public enum GuestOsDescriptorFirmwareType { bios, efi }

	public class VirtualMachineConfigInfo
	{
		public string name;
		public string uuid;
		public string guestId;
		public string firmware;
		public VirtualMachineFileInfo files;
		public VirtualHardware hardware;
	}

	public class VirtualHardware
	{
		public int numCPU;
		public int memoryMB;
		public VirtualDevice[] device;
	}
}

namespace VimApi
{
	using System.Linq;

	public partial class VimService
	{
		/// <summary>The VM's configuration as a snapshot keeps it (its devices copied).</summary>
		private static VirtualMachineConfigInfo SnapshotConfig(VimObject vm)
		{
			object value;
			var summary = vm.Properties.TryGetValue("summary.config", out value) ? value as VirtualMachineConfigSummary : null;
			var devices = (vm.Properties.TryGetValue("config.hardware.device", out value) ? value as VirtualDevice[] : null) ?? new VirtualDevice[0];
			return new VirtualMachineConfigInfo
			{
				name = vm.Properties.TryGetValue("name", out value) ? value as string : null,
				guestId = vm.Properties.TryGetValue("config.guestId", out value) ? value as string : null,
				firmware = vm.Properties.TryGetValue("config.firmware", out value) ? value as string : null,
				files = new VirtualMachineFileInfo { vmPathName = vm.Properties.TryGetValue("config.files.vmPathName", out value) ? value as string : null },
				hardware = new VirtualHardware
				{
					numCPU = summary == null ? 1 : summary.numCpu,
					memoryMB = summary == null ? 0 : summary.memorySizeMB,
					device = devices.Select(d => (VirtualDevice)d.GetType().GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(d, null)).ToArray(),
				},
			};
		}
	}
}
