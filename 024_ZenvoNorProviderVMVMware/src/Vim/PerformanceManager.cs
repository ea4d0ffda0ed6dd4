using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object PerformanceManager, read and called through its connection.
    /// </summary>
    public partial class PerformanceManager : ManagedObject
    {
        public static new string CLASS { get { return "PerformanceManager"; } }

        internal PerformanceManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal PerformanceManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
