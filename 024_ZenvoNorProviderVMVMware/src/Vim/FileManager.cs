using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object FileManager, read and called through its connection.
    /// </summary>
    public partial class FileManager : ManagedObject
    {
        public static new string CLASS { get { return "FileManager"; } }

        internal FileManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal FileManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
