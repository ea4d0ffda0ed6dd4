using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// What a standalone host's and a cluster's compute resource share: their hosts.
    /// </summary>
    public abstract class ComputeResourceBase : ManagedEntity
    {
        public const string PROP_Host = "host";

        protected ComputeResourceBase(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }
    }
}
