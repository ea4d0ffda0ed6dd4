using System.Collections.Generic;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// One snapshot of a VM's snapshot tree: its node (name, description, time taken), its path of
    /// names from the first snapshot, whether it is the current one, and the snapshot object.
    /// </summary>
    internal class VirtualMachineSnapshotObject
    {
        private VirtualMachineSnapshotObject(Connection con, VirtualMachineSnapshotTree tree, string path, bool current)
        {
            this.Tree = tree;
            this.Path = path;
            this.IsCurrent = current;
            this.Snapshot = con.CreateVirtualMachineSnapshot(tree.snapshot);
        }

        internal VirtualMachineSnapshotTree Tree { get; private set; }

        internal string Path { get; private set; }

        internal bool IsCurrent { get; private set; }

        internal VirtualMachineSnapshot Snapshot { get; private set; }

        internal string Name { get { return this.Tree.name; } }

        /// <summary>The VM's power state when the snapshot was taken.</summary>
        internal VirtualMachinePowerState PowerState { get { return this.Tree.state; } }

        /// <summary>
        /// Every snapshot of the tree, each before those taken after it; null when there is none.
        /// </summary>
        internal static VirtualMachineSnapshotObject[] CreateSnapshotObject(Connection con, VirtualMachineSnapshotInfo info)
        {
            if (info == null || info.rootSnapshotList == null || info.rootSnapshotList.Length == 0)
            {
                return null;
            }
            List<VirtualMachineSnapshotObject> list = new List<VirtualMachineSnapshotObject>();
            Add(con, info, info.rootSnapshotList, null, list);
            return list.ToArray();
        }

        private static void Add(Connection con, VirtualMachineSnapshotInfo info, VirtualMachineSnapshotTree[] nodes, string parentPath, List<VirtualMachineSnapshotObject> list)
        {
            foreach (VirtualMachineSnapshotTree node in nodes ?? new VirtualMachineSnapshotTree[0])
            {
                string path = parentPath == null ? node.name : parentPath + "/" + node.name;
                bool current = info.currentSnapshot != null && info.currentSnapshot.Value == node.snapshot.Value;
                list.Add(new VirtualMachineSnapshotObject(con, node, path, current));
                Add(con, info, node.childSnapshotList, path, list);
            }
        }

        /// <summary>
        /// The VM's snapshot of the name, as last read (RefreshSnapshot); an OperationException
        /// when it has none.
        /// </summary>
        internal static VirtualMachineSnapshotObject FindByName(Connection con, VirtualMachine vm, string name)
        {
            vm.RefreshSnapshot();
            foreach (VirtualMachineSnapshotObject obj in CreateSnapshotObject(con, vm.Snapshot) ?? new VirtualMachineSnapshotObject[0])
            {
                if (obj.Tree.name == name)
                {
                    return obj;
                }
            }
            throw new OperationException(string.Format(Resource.SnapshotNotFound, vm.Name, name));
        }

        /// <summary>
        /// The VM must have no snapshot of the name.
        /// </summary>
        internal static void CheckDuplicateName(Connection con, VirtualMachine vm, string name)
        {
            vm.RefreshSnapshot();
            foreach (VirtualMachineSnapshotObject obj in CreateSnapshotObject(con, vm.Snapshot) ?? new VirtualMachineSnapshotObject[0])
            {
                if (obj.Tree.name == name)
                {
                    throw new DuplicateNameException(string.Format(Resource.SnapshotNameDuplicated, vm.Name, name));
                }
            }
        }
    }
}
