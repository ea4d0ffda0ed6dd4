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

        /// <summary>
        /// Registers the VM of a configuration file in this folder on the host: into the pool as a
        /// VM, or as a template when no pool is given.
        /// </summary>
        /// <summary>
        /// The datacenter's root folder of hosts.
        /// </summary>
        internal static Folder GetHostFolder(Datacenter datacenter)
        {
            return datacenter.Conn.CreateFolder((ManagedObjectReference)datacenter.Refresh(Datacenter.PROP_HostFolder));
        }

        /// <summary>
        /// Moves the entities (with what they hold) into this folder.
        /// </summary>
        internal Task MoveIntoFolder(ManagedEntity[] entities)
        {
            ManagedObjectReference[] list = System.Array.ConvertAll(entities, e => e.Self);
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.MoveIntoFolder_Task(this.Self, list)));
        }

        internal Task RegisterVM(ResourcePool pool, HostSystem host, string path)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.RegisterVM_Task(
                this.Self, path, null, pool == null, pool == null ? null : pool.Self, host == null ? null : host.Self)));
        }
    }
}
