/*
 * Exposes, as managed object references, the authentication, file and process managers of the
 * guest operations VIM object. Each reference is read by property name from the object's stored
 * properties.
 */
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

        /// <summary>
        /// These strings are the keys passed to GetProperty and must match the VIM property names
        /// exactly.
        /// </summary>
        public const string PROP_AuthManager = "authManager";
        public const string PROP_FileManager = "fileManager";
        public const string PROP_ProcessManager = "processManager";

        /// <summary>
        /// Because of `as`, any value that is not a ManagedObjectReference, null included, comes
        /// back as null and throws nothing.
        /// </summary>
        internal ManagedObjectReference AuthManager { get { return this.GetProperty(PROP_AuthManager) as ManagedObjectReference; } }

        internal ManagedObjectReference FileManager { get { return this.GetProperty(PROP_FileManager) as ManagedObjectReference; } }

        internal ManagedObjectReference ProcessManager { get { return this.GetProperty(PROP_ProcessManager) as ManagedObjectReference; } }
    }
}
