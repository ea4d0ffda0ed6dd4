using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object AlarmManager, read and called through its connection.
    /// </summary>
    public partial class AlarmManager : ManagedObject
    {
        public static new string CLASS { get { return "AlarmManager"; } }

        internal AlarmManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal AlarmManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
