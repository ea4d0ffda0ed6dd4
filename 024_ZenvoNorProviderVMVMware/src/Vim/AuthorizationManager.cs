using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object AuthorizationManager, read and called through its connection.
    /// </summary>
    public partial class AuthorizationManager : ManagedObject
    {
        public static new string CLASS { get { return "AuthorizationManager"; } }

        internal AuthorizationManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal AuthorizationManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
