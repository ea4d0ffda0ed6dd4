using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object ResourcePool, read and called through its connection.
    /// </summary>
    public partial class ResourcePool : ManagedObject
    {
        public static new string CLASS { get { return "ResourcePool"; } }

        internal ResourcePool(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal ResourcePool(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
