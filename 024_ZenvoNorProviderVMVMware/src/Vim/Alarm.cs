using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object Alarm, read and called through its connection.
    /// </summary>
    public partial class Alarm : ManagedObject
    {
        public static new string CLASS { get { return "Alarm"; } }

        internal Alarm(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal Alarm(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
