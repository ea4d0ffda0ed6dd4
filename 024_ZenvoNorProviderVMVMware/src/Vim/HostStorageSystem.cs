using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object HostStorageSystem, read and called through its connection.
    /// </summary>
    public partial class HostStorageSystem : ManagedObject
    {
        public static new string CLASS { get { return "HostStorageSystem"; } }

        internal HostStorageSystem(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal HostStorageSystem(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
