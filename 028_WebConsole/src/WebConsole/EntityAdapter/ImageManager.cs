using Resources;
using ZenvoNor;

namespace WebConsole.EntityAdapter
{
    /// <summary>The images of the things the pages list (Resources.Images).</summary>
    public static class ImageManager
    {
        /// <summary>A VMware, Hyper-V, Xen or KVM manager's image; any other manager's is the management server's.</summary>
        public static string GetImageByManagerType(ManagerType type)
        {
            switch (type)
            {
                case ManagerType.VirtualCenter:
                case ManagerType.Esx:
                case ManagerType.StandaloneEsxManager:
                case ManagerType.Gsx:
                case ManagerType.VMware:
                    return Images.Img_Vmware;
                case ManagerType.HyperVManager:
                case ManagerType.HyperVCluster:
                case ManagerType.HyperVHost:
                    return Images.Img_HyperV;
                case ManagerType.XenManager:
                case ManagerType.XenHost:
                    return Images.Img_Xen;
                case ManagerType.KvmManager:
                case ManagerType.KvmHost:
                    return Images.Img_Kvm;
                default:
                    return Images.Img_ManagementServer;
            }
        }
    }
}
