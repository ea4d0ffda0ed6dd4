using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object HostDatastoreBrowser, read and called through its connection.
    /// </summary>
    public partial class HostDatastoreBrowser : ManagedObject
    {
        public static new string CLASS { get { return "HostDatastoreBrowser"; } }

        internal HostDatastoreBrowser(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal HostDatastoreBrowser(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
