using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object GuestOperationsManager, read and called through its connection.
    /// </summary>
    public partial class GuestOperationsManager : ManagedObject
    {
        public static new string CLASS { get { return "GuestOperationsManager"; } }

        internal GuestOperationsManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal GuestOperationsManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
