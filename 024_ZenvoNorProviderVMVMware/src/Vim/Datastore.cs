using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object Datastore, read and called through its connection.
    /// </summary>
    public partial class Datastore : ManagedObject
    {
        public static new string CLASS { get { return "Datastore"; } }

        internal Datastore(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal Datastore(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
