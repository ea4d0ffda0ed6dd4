using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object OvfManager, read and called through its connection.
    /// </summary>
    public partial class OvfManager : ManagedObject
    {
        public static new string CLASS { get { return "OvfManager"; } }

        internal OvfManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal OvfManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
