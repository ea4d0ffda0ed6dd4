using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object DistributedVirtualSwitch, read and called through its connection.
    /// </summary>
    public partial class DistributedVirtualSwitch : DistributedVirtualSwitchBase
    {
        public static new string CLASS { get { return "DistributedVirtualSwitch"; } }

        internal DistributedVirtualSwitch(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal DistributedVirtualSwitch(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
