using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object HostSystem, read and called through its connection.
    /// </summary>
    public partial class HostSystem : ManagedObject
    {
        public static new string CLASS { get { return "HostSystem"; } }

        internal HostSystem(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal HostSystem(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }

        public const string PROP_Name = "name";
        public const string PROP_ConnectionState = "runtime.connectionState";

        public string Name { get { return (string)this.GetProperty(PROP_Name); } }

        public HostSystemConnectionState ConnectionState
        {
            get
            {
                object state = this.GetProperty(PROP_ConnectionState);
                return state == null ? HostSystemConnectionState.disconnected : (HostSystemConnectionState)state;
            }
        }
    }
}
