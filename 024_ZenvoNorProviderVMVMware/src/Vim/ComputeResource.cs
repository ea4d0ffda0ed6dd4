using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object ComputeResource, read and called through its connection.
    /// </summary>
    public partial class ComputeResource : ComputeResourceBase
    {
        public static new string CLASS { get { return "ComputeResource"; } }

        internal ComputeResource(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal ComputeResource(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
