using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object HostDatastoreSystem, read and called through its connection.
    /// </summary>
    public partial class HostDatastoreSystem : ManagedObject
    {
        public static new string CLASS { get { return "HostDatastoreSystem"; } }

        internal HostDatastoreSystem(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal HostDatastoreSystem(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
