using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object Network, read and called through its connection.
    /// </summary>
    public partial class Network : ManagedObject
    {
        public static new string CLASS { get { return "Network"; } }

        internal Network(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal Network(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
