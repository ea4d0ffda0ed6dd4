// Stand-in for the vSphere Web Services SDK client (VimApi): the methods on a virtual machine
// or template the VMware provider (024) calls to delete, rename and convert it; each changes
// the inventory host's objects.
namespace VimApi
{
	public class InvalidState : MethodFault
	{
	}

	public partial class VimService
	{
		/// <summary>
		/// Removes the VM from the inventory and from its folder.
		/// </summary>
		public ManagedObjectReference Destroy_Task(ManagedObjectReference entity)
		{
			VimHost host = Host;
			return RunTask("VirtualMachine.destroy", entity, o =>
			{
				host.Objects.Remove(o.Value);
				foreach (VimObject parent in host.Objects.Values)
				{
					object children;
					if (parent.Properties.TryGetValue("childEntity", out children) && children is ManagedObjectReference[])
						parent.Properties["childEntity"] = System.Array.FindAll((ManagedObjectReference[])children, c => c.Value != o.Value);
				}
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
