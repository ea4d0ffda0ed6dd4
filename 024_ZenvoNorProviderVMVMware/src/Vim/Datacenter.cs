using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object Datacenter, read and called through its connection.
    /// </summary>
    public partial class Datacenter : ManagedObject
    {
        public static new string CLASS { get { return "Datacenter"; } }

        internal Datacenter(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal Datacenter(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }

        public const string PROP_HostFolder = "hostFolder";
        public const string PROP_VmFolder = "vmFolder";
        public const string PROP_NetworkFolder = "networkFolder";
        public const string PROP_Datastores = "datastore";
    }
}
