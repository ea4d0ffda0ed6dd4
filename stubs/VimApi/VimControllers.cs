// Stand-in for the vSphere Web Services SDK client (VimApi): a VM's device controllers and its
// snapshot tree, as the VMware provider (024) reads them from the inventory's VM properties
// ("config.hardware.device", "snapshot"), and the removal of all of a VM's snapshots.
namespace VimApi
{
	public class VirtualController : VirtualDevice
	{
		public int busNumber;
	}

	public class VirtualIDEController : VirtualController
	{
	}

	public class VirtualPCIController : VirtualController
	{
	}

	public class VirtualSATAController : VirtualController
	{
	}

	public class VirtualSCSIController : VirtualController
	{
	}

	public class VirtualMachineSnapshotTree
	{
		public ManagedObjectReference snapshot;
		public string name;
		public VirtualMachineSnapshotTree[] childSnapshotList;
	}

	public class VirtualMachineSnapshotInfo
	{
		public ManagedObjectReference currentSnapshot;
		public VirtualMachineSnapshotTree[] rootSnapshotList;
	}

	public partial class VimService
	{
		public ManagedObjectReference RemoveAllSnapshots_Task(ManagedObjectReference vm)
		{
			return RunTask("VirtualMachine.removeAllSnapshots", vm, o => o.Properties["snapshot"] = null);
		}
	}
}
