// Stand-in for the vSphere Web Services SDK client (VimApi): a VM's device controllers and its
// snapshot tree, as the VMware provider (024) reads them from the inventory's VM properties
// ("config.hardware.device", "snapshot"), and the snapshot methods: take one (under the current
// snapshot, keeping the VM's power state), remove one (its children move up) or all, rename one,
// revert to one (it becomes current and the VM takes its power state again).
namespace VimApi
{
	using System.Collections.Generic;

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
		public string description;
		public System.DateTime createTime;
		public VirtualMachinePowerState state;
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

		private static int snapshotCount;

		public ManagedObjectReference CreateSnapshot_Task(ManagedObjectReference vm, string name, string description, bool memory, bool quiesce)
		{
			// The memory and quiesce arguments are ignored here: no memory state is saved and no
			// guest quiescing is done. The snapshot records the VM's current power state either
			// way.
			return RunTask("VirtualMachine.createSnapshot", vm, o =>
			{
				object value;
				VirtualMachineSnapshotInfo info = o.Properties.TryGetValue("snapshot", out value) ? value as VirtualMachineSnapshotInfo : null;
				info = info ?? new VirtualMachineSnapshotInfo { rootSnapshotList = new VirtualMachineSnapshotTree[0] };
				string id = "snapshot-" + System.Threading.Interlocked.Increment(ref snapshotCount);
				Host.Add("VirtualMachineSnapshot", id, "vm", vm, "config", SnapshotConfig(o));
				VirtualMachineSnapshotTree node = new VirtualMachineSnapshotTree { snapshot = new ManagedObjectReference { type = "VirtualMachineSnapshot", Value = id }, name = name, description = description, createTime = System.DateTime.Now, state = (VirtualMachinePowerState)o.Properties["runtime.powerState"], childSnapshotList = new VirtualMachineSnapshotTree[0] };
				VirtualMachineSnapshotTree current = Find(info.rootSnapshotList, info.currentSnapshot);
				if (current == null)
					info.rootSnapshotList = Append(info.rootSnapshotList, node);
				else
					current.childSnapshotList = Append(current.childSnapshotList, node);
				info.currentSnapshot = node.snapshot;
				o.Properties["snapshot"] = info;
			});
		}

		public ManagedObjectReference RemoveSnapshot_Task(ManagedObjectReference snapshot, bool removeChildren)
		{
			return RunTask("VirtualMachineSnapshot.remove", SnapshotVM(snapshot), o =>
			{
				VirtualMachineSnapshotInfo info = (VirtualMachineSnapshotInfo)o.Properties["snapshot"];
				info.rootSnapshotList = Remove(info.rootSnapshotList, snapshot, removeChildren);
				// Removing the current snapshot leaves no current snapshot here, so the next
				// snapshot becomes a root. In vSphere the removed snapshot's parent becomes
				// current.
				if (info.currentSnapshot != null && info.currentSnapshot.Value == snapshot.Value)
					info.currentSnapshot = null;
				lock (Host.Objects)
					Host.Objects.Remove(snapshot.Value);
			});
		}

		public void RenameSnapshot(ManagedObjectReference snapshot, string name, string description)
		{
			VimObject vm = Host.Find(SnapshotVM(snapshot));
			VirtualMachineSnapshotTree node = Find(((VirtualMachineSnapshotInfo)vm.Properties["snapshot"]).rootSnapshotList, snapshot);
			if (name != null)
				node.name = name;
			if (description != null)
				node.description = description;
		}

		public ManagedObjectReference RevertToSnapshot_Task(ManagedObjectReference snapshot, ManagedObjectReference host, bool suppressPowerOn)
		{
			// The host argument is ignored here; in vSphere it names the host the VM should run on
			// after the revert.
			return RunTask("VirtualMachineSnapshot.revert", SnapshotVM(snapshot), o =>
			{
				VirtualMachineSnapshotInfo info = (VirtualMachineSnapshotInfo)o.Properties["snapshot"];
				VirtualMachineSnapshotTree node = Find(info.rootSnapshotList, snapshot);
				info.currentSnapshot = node.snapshot;
				o.Properties["runtime.powerState"] = suppressPowerOn && node.state == VirtualMachinePowerState.poweredOn ? VirtualMachinePowerState.poweredOff : node.state;
			});
		}

		private ManagedObjectReference SnapshotVM(ManagedObjectReference snapshot)
		{
			return (ManagedObjectReference)Host.Find(snapshot).Properties["vm"];
		}

		private static VirtualMachineSnapshotTree Find(VirtualMachineSnapshotTree[] nodes, ManagedObjectReference snapshot)
		{
			foreach (VirtualMachineSnapshotTree node in nodes ?? new VirtualMachineSnapshotTree[0])
			{
				if (snapshot != null && node.snapshot.Value == snapshot.Value)
					return node;
				VirtualMachineSnapshotTree found = Find(node.childSnapshotList, snapshot);
				if (found != null)
					return found;
			}
			return null;
		}

		private static VirtualMachineSnapshotTree[] Remove(VirtualMachineSnapshotTree[] nodes, ManagedObjectReference snapshot, bool removeChildren)
		{
			List<VirtualMachineSnapshotTree> kept = new List<VirtualMachineSnapshotTree>();
			foreach (VirtualMachineSnapshotTree node in nodes ?? new VirtualMachineSnapshotTree[0])
			{
				if (node.snapshot.Value == snapshot.Value)
				{
					if (!removeChildren)
						kept.AddRange(node.childSnapshotList ?? new VirtualMachineSnapshotTree[0]);
					continue;
				}
				node.childSnapshotList = Remove(node.childSnapshotList, snapshot, removeChildren);
				kept.Add(node);
			}
			return kept.ToArray();
		}

		private static VirtualMachineSnapshotTree[] Append(VirtualMachineSnapshotTree[] nodes, VirtualMachineSnapshotTree node)
		{
			List<VirtualMachineSnapshotTree> list = new List<VirtualMachineSnapshotTree>(nodes ?? new VirtualMachineSnapshotTree[0]);
			list.Add(node);
			return list.ToArray();
		}
	}
}
