using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object Task, read and called through its connection.
    /// </summary>
    public partial class Task : ManagedObject
    {
        public static new string CLASS { get { return "Task"; } }

        internal Task(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal Task(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }

        public const string PROP_Info = "info";

        /// <summary>
        /// The task's state as the server holds it now.
        /// </summary>
        public TaskInfo Info { get { return (TaskInfo)this.Refresh(PROP_Info); } }
    }
}
