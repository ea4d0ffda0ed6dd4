/*
 * Declares lookups keyed by a HostDesignator or a machine: resolving a VM server, its datacenter,
 * and the virtual view paths of machines and datacenters. All but two members take a Transaction
 * session; GetVMServerByVirtualViewPath comes both with and without one.
 */
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Exceptions;
using ZenvoNor.WebConnector.Models.Requests.Hosts;
using ZenvoNor.WebConnector.Models.Responses.VirtualViewPaths;
using ZenvoNor.WebConnector.Models.Responses.Hosts;
using mod = ZenvoNor.Model;
using ZenvoNor.WebConnector.Logics.Impl.v20130406;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.AssetWrapper;
using ZenvoNor.WebConnector.Base.AuditableExtensions;


namespace ZenvoNor.WebConnector.Logics
{
    public interface IVirtualViewLogic : ILogic
    {
        /// <summary>
        /// Returns the HostModels detail, whereas GetVMServerByVirtualViewPath returns the bare
        /// mod.Machine for the same designator.
        /// </summary>
        HostModels GetVMServerDetailByVirtualViewPath(HostDesignator virtualViewPath);

        /// <summary>
        /// VMServerの実体を取得する
        /// </summary>
        mod.Machine GetVMServerByVirtualViewPath(HostDesignator virtualViewPath);

        /// <summary>
        /// VMServerの実体を取得する
        /// </summary>
        mod.Machine GetVMServerByVirtualViewPath(Transaction session, HostDesignator virtualViewPath);

        /// <summary>
        /// 指定のVMServerからData Centerを取得する
        /// </summary>
        mod.PhysicalGroup GetDatacenter(Transaction session, mod.Machine vms);

        /// <summary>
        /// 指定のホストのVirtualViewPathを取得する
        /// </summary>
        string GetMachineVirtualViewPath(Transaction session, mod.Machine machine);

        /// <summary>
        /// 指定のData CenterのVirtualViewPathを取得する
        /// </summary>
        string GetDatacenterVirtualViewPath(Transaction session, mod.PhysicalGroup datacenter);
    }
}
