using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object DistributedVirtualPortgroup, read and called through its connection.
    /// </summary>
    public partial class DistributedVirtualPortgroup : Network
    {
        public static new string CLASS { get { return "DistributedVirtualPortgroup"; } }

        internal DistributedVirtualPortgroup(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal DistributedVirtualPortgroup(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
