using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object GuestFileManager, read and called through its connection.
    /// </summary>
    public partial class GuestFileManager : ManagedObject
    {
        public static new string CLASS { get { return "GuestFileManager"; } }

        internal GuestFileManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal GuestFileManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
