// Stand-in for System.Management's ManagementScope and ConnectionOptions: a connection to a WMI
// namespace of the ManagementInventory, refused as WMI refuses it (host unreachable, namespace
// missing, access denied).
using System.Runtime.InteropServices;

namespace System.Management
{
    public enum ImpersonationLevel { Default, Anonymous, Identify, Impersonate, Delegate }

    public enum AuthenticationLevel { Unchanged = -1, Default = 0, None, Connect, Call, Packet, PacketIntegrity, PacketPrivacy }

    public class ConnectionOptions
    {
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// A new instance here starts with Impersonation and Authentication both at Default. In
        /// System.Management the defaults are Impersonate and Unchanged.
        /// </summary>
        public ImpersonationLevel Impersonation { get; set; }
        public AuthenticationLevel Authentication { get; set; }
    }

    public class ManagementScope
    {
        public ManagementScope(string path, ConnectionOptions options)
        {
            Path = new ManagementPath(path);
            Options = options ?? new ConnectionOptions();
        }

        public ManagementPath Path { get; private set; }
        public ConnectionOptions Options { get; private set; }
        public bool IsConnected { get { return Namespace != null; } }
        internal WmiNamespace Namespace { get; private set; }

        public void Connect()
        {
            WmiNamespace ns = ManagementInventory.Find(Path.Path);
            if (ns == null || ns.Down)
            {
                string host = Path.Server == "" ? "." : Path.Server;
                if (ns != null || !ManagementInventory.HostExists(host))
                {
                    throw new COMException("The RPC server is unavailable.", unchecked((int)0x800706BA));
                }
                throw new ManagementException(ManagementStatus.InvalidNamespace);
            }
            if (!string.Equals(ns.UserName, Options.Username, StringComparison.OrdinalIgnoreCase) || ns.Password != Options.Password)
            {
                throw new UnauthorizedAccessException("Access is denied.");
            }
            Namespace = ns;
        }
    }
}
