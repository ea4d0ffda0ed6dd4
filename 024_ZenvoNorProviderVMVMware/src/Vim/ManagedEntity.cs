using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// A managed object of the inventory tree (a compute resource, a host, a VM...): one a folder
    /// can hold.
    /// </summary>
    public abstract class ManagedEntity : ManagedObject
    {
        protected ManagedEntity(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }
    }
}
