using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object ClusterComputeResource, read and called through its connection.
    /// </summary>
    public partial class ClusterComputeResource : ComputeResourceBase
    {
        public static new string CLASS { get { return "ClusterComputeResource"; } }

        internal ClusterComputeResource(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal ClusterComputeResource(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
