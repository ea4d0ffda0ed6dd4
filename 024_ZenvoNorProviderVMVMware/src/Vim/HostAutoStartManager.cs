using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object HostAutoStartManager, read and called through its connection.
    /// </summary>
    public partial class HostAutoStartManager : ManagedObject
    {
        public static new string CLASS { get { return "HostAutoStartManager"; } }

        internal HostAutoStartManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal HostAutoStartManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
