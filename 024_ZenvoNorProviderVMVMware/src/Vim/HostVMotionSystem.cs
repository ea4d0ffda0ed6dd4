using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object HostVMotionSystem, read and called through its connection.
    /// </summary>
    public partial class HostVMotionSystem : ManagedObject
    {
        public static new string CLASS { get { return "HostVMotionSystem"; } }

        internal HostVMotionSystem(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal HostVMotionSystem(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }
    }
}
