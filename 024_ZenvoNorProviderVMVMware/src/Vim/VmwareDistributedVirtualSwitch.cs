using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object VmwareDistributedVirtualSwitch, read and called through its connection.
    /// </summary>
    public partial class VmwareDistributedVirtualSwitch : DistributedVirtualSwitch
    {
        public static new string CLASS { get { return "VmwareDistributedVirtualSwitch"; } }

        internal VmwareDistributedVirtualSwitch(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal VmwareDistributedVirtualSwitch(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
