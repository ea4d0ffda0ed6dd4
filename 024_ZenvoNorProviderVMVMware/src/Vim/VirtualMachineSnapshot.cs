using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object VirtualMachineSnapshot, read and called through its connection.
    /// </summary>
    public partial class VirtualMachineSnapshot : ManagedObject
    {
        public static new string CLASS { get { return "VirtualMachineSnapshot"; } }

        internal VirtualMachineSnapshot(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal VirtualMachineSnapshot(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }

        /// <summary>
        /// Removes the snapshot and, with removeChildren, the snapshots taken after it from it.
        /// </summary>
        internal Task RemoveSnapshot(bool removeChildren)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.RemoveSnapshot_Task(this.Self, removeChildren)));
        }

        /// <summary>
        /// Takes the VM back to the snapshot, on the host given (null: its own).
        /// </summary>
        internal Task RevertToSnapshot(ManagedObjectReference host, bool suppressPowerOn)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.RevertToSnapshot_Task(this.Self, host, suppressPowerOn)));
        }

        internal void RenameSnapshot(string name, string description)
        {
            this.InvokeMethod(() => this.Conn.VimService.RenameSnapshot(this.Self, name, description));
        }
    }
}
