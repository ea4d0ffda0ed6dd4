using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object HostNetworkSystem, read and called through its connection.
    /// </summary>
    public partial class HostNetworkSystem : ManagedObject
    {
        public static new string CLASS { get { return "HostNetworkSystem"; } }

        internal HostNetworkSystem(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal HostNetworkSystem(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
