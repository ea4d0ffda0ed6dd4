// Stand-in for the vSphere Web Services SDK client (VimApi): what the VMware provider (024) asks
// when it configures a VM for its guest's customization: the kinds of SCSI controllers, a VM's
// cores per socket ("config.hardware.numCoresPerSocket", set by a reconfiguration), and the
// inflation of a thin disk (its backing no longer thin on every VM that has it; FileNotFound for a
// disk the host does not have).
namespace VimApi
{
	using System.Linq;

	public class VirtualLsiLogicController : VirtualSCSIController
	{
	}

	public class VirtualBusLogicController : VirtualSCSIController
	{
	}

	public class ParaVirtualSCSIController : VirtualSCSIController
	{
	}

	public partial class VirtualMachineConfigSpec
	{
		public int numCoresPerSocket;
	}

	public partial class VimService
	{
		public ManagedObjectReference InflateVirtualDisk_Task(ManagedObjectReference diskManager, string name, ManagedObjectReference datacenter)
		{
			return FileTask("VirtualDiskManager.inflateVirtualDisk", "virtualDiskManager", h =>
			{
				if (!h.FileExists(name))
					throw new VimMethodFault(new FileNotFound { file = name }, "The file " + name + " was not found.");
				object value;
				foreach (VimObject vm in h.Objects.Values.Where(o => o.Type == "VirtualMachine").ToList())
				{
					var devices = vm.Properties.TryGetValue("config.hardware.device", out value) ? value as VirtualDevice[] : null;
					foreach (var backing in (devices ?? new VirtualDevice[0]).Select(d => d.backing).OfType<VirtualDiskFlatVer2BackingInfo>().Where(b => b.fileName == name))
						backing.thinProvisioned = false;
				}
			});
		}
	}
}
