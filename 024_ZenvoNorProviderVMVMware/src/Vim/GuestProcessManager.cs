/*
 * Passes the guest program start, environment read and process list calls of the VIM API to the
 * connection's VimService. Each call sends this manager's reference, the VM's reference and the
 * guest credentials. These calls use InvokeMethod directly and have no FileAlreadyExists
 * translation of the kind GuestFileManager has.
 */
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object GuestProcessManager, read and called through its connection.
    /// </summary>
    public partial class GuestProcessManager : ManagedObject
    {
        public static new string CLASS { get { return "GuestProcessManager"; } }

        internal GuestProcessManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal GuestProcessManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }

        /// <summary>
        /// The returned long comes back unchanged from the service.
        /// </summary>
        internal long StartProgramInGuest(VirtualMachine vm, GuestAuthentication auth, GuestProgramSpec spec)
        {
            return this.InvokeMethod(() => this.Conn.VimService.StartProgramInGuest(this.Self, vm.Self, auth, spec));
        }

        internal string[] ReadEnvironmentVariableInGuest(VirtualMachine vm, GuestAuthentication auth, string[] names)
        {
            return this.InvokeMethod(() => this.Conn.VimService.ReadEnvironmentVariableInGuest(this.Self, vm.Self, auth, names));
        }

        /// <summary>
        /// pids goes to the service as the caller gives it.
        /// </summary>
        internal GuestProcessInfo[] ListProcessesInGuest(VirtualMachine vm, GuestAuthentication auth, long[] pids)
        {
            return this.InvokeMethod(() => this.Conn.VimService.ListProcessesInGuest(this.Self, vm.Self, auth, pids));
        }
    }
}
