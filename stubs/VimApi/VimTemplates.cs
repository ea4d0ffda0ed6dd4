// Stand-in for the vSphere Web Services SDK client (VimApi): the methods on a virtual machine
// or template the VMware provider (024) calls to delete, rename, convert, unregister and register
// it; each changes the inventory host's objects (and its datastores' configuration files).
namespace VimApi
{
	public class InvalidState : MethodFault
	{
	}

	public class NotFound : MethodFault
	{
	}

	public partial class VimService
	{
		private static int vmCount;

		private static void RemoveFromFolders(VimHost host, string value)
		{
			foreach (VimObject parent in host.Objects.Values)
			{
				object children;
				if (parent.Properties.TryGetValue("childEntity", out children) && children is ManagedObjectReference[])
					parent.Properties["childEntity"] = System.Array.FindAll((ManagedObjectReference[])children, c => c.Value != value);
			}
		}

		/// <summary>
		/// Takes the VM out of the inventory; its configuration file stays on the datastore.
		/// </summary>
		public void UnregisterVM(ManagedObjectReference vm)
		{
			VimHost host = Host;
			lock (host.Objects)
			{
				VimObject obj = host.Find(vm);
				object path;
				if (obj.Properties.TryGetValue("config.files.vmPathName", out path))
					host.Files[(string)path] = new System.Collections.Generic.Dictionary<string, object>(obj.Properties);
				host.Objects.Remove(obj.Value);
				RemoveFromFolders(host, obj.Value);
			}
		}

		/// <summary>
		/// Adds the VM of a configuration file to the folder, on the host (and in the pool) given; a
		/// path with no file fails with NotFound.
		/// </summary>
		public ManagedObjectReference RegisterVM_Task(ManagedObjectReference folder, string path, string name, bool asTemplate, ManagedObjectReference pool, ManagedObjectReference host)
		{
			VimHost vimHost = Host;
			return RunTask("Folder.registerVm", folder, f =>
			{
				System.Collections.Generic.Dictionary<string, object> file;
				if (!vimHost.Files.TryGetValue(path, out file) && (file = SharedFile(vimHost, path)) == null)
					throw new VimMethodFault(new NotFound(), "File " + path + " was not found");
				VimObject vm = vimHost.Add("VirtualMachine", "vm-" + System.Threading.Interlocked.Increment(ref vmCount) + "-" + System.Guid.NewGuid().ToString("N").Substring(0, 8));
				foreach (var property in file)
					vm.Properties[property.Key] = property.Value;
				if (name != null)
					vm.Properties["name"] = name;
				vm.Properties["config.template"] = asTemplate;
				vm.Properties["runtime.host"] = host;
				vm.Properties["resourcePool"] = pool;
				object children;
				f.Properties.TryGetValue("childEntity", out children);
				var list = new System.Collections.Generic.List<ManagedObjectReference>(children as ManagedObjectReference[] ?? new ManagedObjectReference[0]);
				list.Add(vm.Ref);
				f.Properties["childEntity"] = list.ToArray();
				vimHost.Files.Remove(path);
				currentTaskResult = vm.Ref;
			});
		}

		/// <summary>
		/// Removes the entity (a VM; a host or a compute resource with its hosts, RemoveHost) from
		/// the inventory and from its folder.
		/// </summary>
		public ManagedObjectReference Destroy_Task(ManagedObjectReference entity)
		{
			VimHost host = Host;
			return RunTask(entity.type + ".destroy", entity, o =>
			{
				object hosts;
				if (o.Type == "HostSystem")
					RemoveHost(host, o);
				else if (o.Properties.TryGetValue("host", out hosts) && hosts is ManagedObjectReference[])
					foreach (ManagedObjectReference h in (ManagedObjectReference[])hosts)
						RemoveHost(host, host.Find(h));
				host.Objects.Remove(o.Value);
				RemoveFromFolders(host, o.Value);
			});
		}

		public ManagedObjectReference Rename_Task(ManagedObjectReference entity, string newName)
		{
			return RunTask("VirtualMachine.rename", entity, o => o.Properties["name"] = newName);
		}

		public void MarkAsTemplate(ManagedObjectReference vm)
		{
			SetTemplate(vm, true);
		}

		public void MarkAsVirtualMachine(ManagedObjectReference vm, ManagedObjectReference pool, ManagedObjectReference host)
		{
			SetTemplate(vm, false);
			lock (Host.Objects)
				Host.Find(vm).Properties["resourcePool"] = pool;
		}

		/// <summary>
		/// A powered-on VM cannot become a template, nor a VM that is not a template a VM.
		/// </summary>
		private void SetTemplate(ManagedObjectReference vm, bool template)
		{
			VimObject obj = Host.Find(vm);
			lock (Host.Objects)
			{
				object current;
				bool isTemplate = obj.Properties.TryGetValue("config.template", out current) && (bool)current;
				object power;
				if (isTemplate == template || (template && obj.Properties.TryGetValue("runtime.powerState", out power) && (VirtualMachinePowerState)power == VirtualMachinePowerState.poweredOn))
					throw new VimFault("InvalidState");
				obj.Properties["config.template"] = template;
			}
		}
	}
}
