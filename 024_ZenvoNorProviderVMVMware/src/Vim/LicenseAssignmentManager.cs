using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object LicenseAssignmentManager, read and called through its connection.
    /// </summary>
    public partial class LicenseAssignmentManager : ManagedObject
    {
        public static new string CLASS { get { return "LicenseAssignmentManager"; } }

        internal LicenseAssignmentManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal LicenseAssignmentManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
