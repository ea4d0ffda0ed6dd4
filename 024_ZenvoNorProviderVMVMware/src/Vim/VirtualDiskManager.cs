using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object VirtualDiskManager, read and called through its connection.
    /// </summary>
    public partial class VirtualDiskManager : ManagedObject
    {
        public static new string CLASS { get { return "VirtualDiskManager"; } }

        internal VirtualDiskManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal VirtualDiskManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
