using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object LicenseManager, read and called through its connection.
    /// </summary>
    public partial class LicenseManager : ManagedObject
    {
        public static new string CLASS { get { return "LicenseManager"; } }

        internal LicenseManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal LicenseManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
