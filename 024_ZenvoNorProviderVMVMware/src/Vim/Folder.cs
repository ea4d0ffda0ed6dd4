using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object Folder, read and called through its connection.
    /// </summary>
    public partial class Folder : ManagedObject
    {
        public static new string CLASS { get { return "Folder"; } }

        internal Folder(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal Folder(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }

        public const string PROP_ChildEntity = "childEntity";
    }
}
