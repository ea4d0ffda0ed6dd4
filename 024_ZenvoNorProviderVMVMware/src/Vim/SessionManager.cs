/*
 * Exposes the current user session of the VIM SessionManager from its stored properties.
 * RefreshCurrentSession re-reads only that property, so call it before reading CurrentSession when
 * a fresh value is needed.
 */
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object SessionManager, read and called through its connection.
    /// </summary>
    public partial class SessionManager : ManagedObject
    {
        public static new string CLASS { get { return "SessionManager"; } }

        internal SessionManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal SessionManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }

        public const string PROP_CurrentSession = "currentSession";

        /// <summary>
        /// This is a direct cast, not `as`, so a stored value of another type throws
        /// InvalidCastException.
        /// </summary>
        public UserSession CurrentSession { get { return (UserSession)this.GetProperty(PROP_CurrentSession); } }

        internal void RefreshCurrentSession()
        {
            this.Refresh(PROP_CurrentSession);
        }
    }
}
