using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object ServiceInstance, read and called through its connection.
    /// </summary>
    public partial class ServiceInstance : ManagedObject
    {
        public static new string CLASS { get { return "ServiceInstance"; } }

        internal ServiceInstance(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal ServiceInstance(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
