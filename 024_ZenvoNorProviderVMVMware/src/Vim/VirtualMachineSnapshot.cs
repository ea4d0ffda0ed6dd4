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
    }
}
