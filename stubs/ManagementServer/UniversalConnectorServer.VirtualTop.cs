// Part of the management-server stand-in: the virtual view's top (the web console's Virtual summary).
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static readonly ManagerType[] VirtualManagerTypes =
        {
            ManagerType.VirtualCenter, ManagerType.StandaloneEsxManager, ManagerType.HyperVManager,
            ManagerType.HyperVCluster, ManagerType.XenManager, ManagerType.KvmManager,
        };

        /// <summary>The registered managers of virtual machine servers (vCenter, standalone ESXi, Hyper-V, Xen, KVM).</summary>
        public ManagerCollection EnumerateVirtualTop()
        {
            ManagerCollection managers = new ManagerCollection();
            managers.AddRange(EnumerateManager().Where(m => VirtualManagerTypes.Contains(m.Type)));
            return managers;
        }
    }
}
