using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object GuestAuthManager, read and called through its connection.
    /// </summary>
    public partial class GuestAuthManager : ManagedObject
    {
        public static new string CLASS { get { return "GuestAuthManager"; } }

        internal GuestAuthManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal GuestAuthManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
