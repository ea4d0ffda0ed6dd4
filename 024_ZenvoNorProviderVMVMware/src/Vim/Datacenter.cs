using System.Linq;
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

        public string Name { get { return (string)this.GetProperty("name"); } }

        internal string RefreshName()
        {
            return (string)this.Refresh("name");
        }

        /// <summary>
        /// The manager's datacenter of the name; null when it has none.
        /// </summary>
        internal static Datacenter FindByName(Connection con, string name)
        {
            foreach (ObjectContent oc in con.RetrieveDatacenter(new string[] { "name" }))
            {
                Datacenter datacenter = con.CreateDatacenter(oc);
                if (datacenter.Name == name)
                {
                    return datacenter;
                }
            }
            return null;
        }

        /// <summary>
        /// The datacenter an entity (a host, a VM) is in, up its parents.
        /// </summary>
        internal static Datacenter GetParentDatacenter(ManagedObject entity)
        {
            ManagedObjectReference parent = entity.Refresh("parent") as ManagedObjectReference;
            while (parent != null && parent.type != CLASS)
            {
                parent = entity.Conn.RetrieveProperties(parent, new string[] { "parent" })
                    .SelectMany(oc => oc.propSet ?? new DynamicProperty[0]).Select(p => p.val).OfType<ManagedObjectReference>().FirstOrDefault();
            }
            if (parent == null)
            {
                throw new OperationException(string.Format(Resource.DatacenterNotFound, entity.Self.Value));
            }
            return entity.Conn.CreateDatacenter(parent);
        }

        /// <summary>
        /// The datacenter's root folder of VMs.
        /// </summary>
        internal Folder GetVmRootFolder()
        {
            return this.Conn.CreateFolder((ManagedObjectReference)this.Refresh(PROP_VmFolder));
        }
    }
}
