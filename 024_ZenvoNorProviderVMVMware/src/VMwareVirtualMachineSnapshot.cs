using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// A VM's snapshot as the model holds it.
    /// </summary>
    internal class VMwareVirtualMachineSnapshot
    {
        private VMwareVirtualMachineSnapshot(Snapshot model)
        {
            this.Model = model;
        }

        public Snapshot Model { get; private set; }

        /// <summary>
        /// The snapshot's name, description, time taken, path of names and whether it is current.
        /// </summary>
        internal static VMwareVirtualMachineSnapshot Convert(Machine vm, VirtualMachineSnapshotObject snapshot)
        {
            return new VMwareVirtualMachineSnapshot(new Snapshot
            {
                Name = snapshot.Tree.name,
                Description = snapshot.Tree.description,
                CreateTime = snapshot.Tree.createTime,
                Current = snapshot.IsCurrent,
                Path = snapshot.Path,
            });
        }
    }
}
