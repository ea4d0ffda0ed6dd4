using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object GuestProcessManager, read and called through its connection.
    /// </summary>
    public partial class GuestProcessManager : ManagedObject
    {
        public static new string CLASS { get { return "GuestProcessManager"; } }

        internal GuestProcessManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal GuestProcessManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
