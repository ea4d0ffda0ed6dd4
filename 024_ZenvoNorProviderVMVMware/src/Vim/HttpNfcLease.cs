using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object HttpNfcLease, read and called through its connection.
    /// </summary>
    public partial class HttpNfcLease : ManagedObject
    {
        public static new string CLASS { get { return "HttpNfcLease"; } }

        internal HttpNfcLease(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal HttpNfcLease(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
