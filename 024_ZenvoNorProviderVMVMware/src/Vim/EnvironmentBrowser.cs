using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object EnvironmentBrowser, read and called through its connection.
    /// </summary>
    public partial class EnvironmentBrowser : ManagedObject
    {
        public static new string CLASS { get { return "EnvironmentBrowser"; } }

        internal EnvironmentBrowser(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal EnvironmentBrowser(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
