/*
 * Serves VM server operations for the web API. It resolves a VM server from a host designator or a
 * manager name, builds host system detail and list responses in three response versions, and
 * checks whether a VM may move between two VM servers. Each public versioned method fetches the
 * matching HostSystemDetailLogic from the logic factory and passes it to a shared generic method.
 * That method does the lookup and casts the converter's output to the requested response type.
 * Migration validation compares manager types first. Except for VMware, it then compares
 * datacenters inside one CMDB transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenvoNor.WebConnector.Base;
using ZenvoNor.VMOperator;
using ZenvoNor.Common;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// Web API の VMS 操作に関するロジッククラス
    /// </summary>
    public partial class VmsLogic
        : LogicBase, IVmsLogic, ILogic
    {
        /// <summary>
        /// hostsystem パラメータで指定された物理サーバのサーバ定義を返します。
        /// </summary>
        /// <param name="hostSystem">VMサーバのフルパスまたはUUID。</param>
        /// <returns>VMサーバのサーバ定義。</returns>
        public Machine GetVMServer(string hostSystem)
        {
            // A valid host designator is resolved through the host logic. Any other string is
            // treated as a manager name, and the result is converted to the UC model.
            if (HostDesignator.IsValid(hostSystem))
            {
                var logic = this.LogicFactory.Get<IHostLogic>();
                // Only the Machine part of the resolved host model is returned.
                return logic.GetVMServerByHostDesignator(hostSystem).Machine;
            }
            else
            {
                var logic = this.LogicFactory.Get<IManagerLogic>();
                return logic.GetVMServerByManagerName(hostSystem).ToUcModel();
            }
        }

        /// <summary>
        /// IURI-[URI:物理サーバ( /hosts/{(path)|uuid} )] の 物理サーバの詳細情報を返します。
        /// </summary>
        /// <param name="hostSystem">VMサーバのフルパスまたはUUID。</param>
        /// <returns>VMサーバの情報。</returns>
        public Models.Responses.HostSystems.v20121020.HostSystemDetail GetHostSystem(string hostSystem)
        {
            // The three versioned entry points differ only in the converter they fetch and the
            // type they cast to.
            var conv = this.LogicFactory.Get<Impl.v20121020.HostSystemDetailLogic>();
            return GetHostSystem<Models.Responses.HostSystems.v20121020.HostSystemDetail>(hostSystem, conv);
        }

        /// <summary>
        /// IURI-[URI:物理サーバ( /hosts/{(path)|uuid} )] の 物理サーバの詳細情報を返します。
        /// </summary>
        /// <param name="hostSystem">VMサーバのフルパスまたはUUID。</param>
        /// <returns>VMサーバの情報。</returns>
        public Models.Responses.HostSystems.v20131013.HostSystemDetail GetHostSystem2(string hostSystem)
        {
            // This follows the same flow as GetHostSystem, using the v20131013 converter.
            var conv = this.LogicFactory.Get<Impl.v20131013.HostSystemDetailLogic>();
            return GetHostSystem<Models.Responses.HostSystems.v20131013.HostSystemDetail>(hostSystem, conv);
        }

        /// <summary>
        /// IURI-[URI:物理サーバ( /hosts/{(path)|uuid} )] の 物理サーバの詳細情報を返します。
        /// </summary>
        /// <param name="hostSystem">VMサーバのフルパスまたはUUID。</param>
        /// <returns>VMサーバの情報。</returns>
        public Models.Responses.HostSystems.v20140410.HostSystemDetail GetHostSystem3(string hostSystem)
        {
            // This follows the same flow, using the v20140410 converter and response type.
            var conv = this.LogicFactory.Get<Impl.v20140410.HostSystemDetailLogic>();
            return GetHostSystem<Models.Responses.HostSystems.v20140410.HostSystemDetail> (hostSystem, conv);
        }

        /// <summary>
        /// IURI-[URI:物理サーバ( /hosts/{(path)|uuid} )] の 物理サーバの詳細情報を返します。
        /// </summary>
        /// <param name="hostSystem">VMサーバのフルパスまたはUUID。</param>
        /// <returns>VMサーバの情報。</returns>
        internal T GetHostSystem<T>(string hostSystem, Impl.v20121020.HostSystemDetailLogic conv) where T : Models.Responses.HostSystems.v20121020.HostSystemDetailBase
        {
            // The designator is resolved directly here; unlike GetVMServer, there is no
            // manager-name fallback.
            var logic = this.LogicFactory.Get<IHostLogic>();
            var vms = logic.GetVMServerByHostDesignator(hostSystem);
            // The cast to T succeeds only if the converter returns a T. A converter paired with a
            // different response type throws InvalidCastException here.
            return (T)conv.CreateHostSystemDetailFromCmdbModel(vms);
        }

        /// <summary>
        /// IURI-[URI:物理サーバ ( /hosts ) ] の 登録されている物理サーバの一覧を返します。
        /// </summary>
        /// <returns>VMサーバ一覧。</returns>
        public Models.Responses.HostSystems.v20121020.HostSystems EnumerateHostSystemList()
        {
            var conv = this.LogicFactory.Get<Impl.v20121020.HostSystemDetailLogic>();
            // Each list version pairs its collection type with the detail type that its converter
            // produces.
            return this.EnumerateHostSystemList<Models.Responses.HostSystems.v20121020.HostSystems, Models.Responses.HostSystems.v20121020.HostSystemDetail>(conv);
        }

        /// <summary>
        /// IURI-[URI:物理サーバ ( /hosts ) ] の 登録されている物理サーバの一覧を返します。
        /// </summary>
        /// <returns>VMサーバ一覧。</returns>
        public Models.Responses.HostSystems.v20131013.HostSystems EnumerateHostSystemList2()
        {
            var conv = this.LogicFactory.Get<Impl.v20131013.HostSystemDetailLogic>();
            return this.EnumerateHostSystemList<Models.Responses.HostSystems.v20131013.HostSystems, Models.Responses.HostSystems.v20131013.HostSystemDetail>(conv);
        }

        /// <summary>
        /// IURI-[URI:物理サーバ ( /hosts ) ] の 登録されている物理サーバの一覧を返します。
        /// </summary>
        /// <returns>VMサーバ一覧。</returns>
        public Models.Responses.HostSystems.v20140410.HostSystems EnumerateHostSystemList3()
        {
            var conv = this.LogicFactory.Get<Impl.v20140410.HostSystemDetailLogic>();
            return this.EnumerateHostSystemList<Models.Responses.HostSystems.v20140410.HostSystems, Models.Responses.HostSystems.v20140410.HostSystemDetail>(conv);
        }

        /// <summary>
        /// IURI-[URI:物理サーバ ( /hosts ) ] の 登録されている物理サーバの一覧を返します。
        /// </summary>
        /// <returns>VMサーバ一覧。</returns>
        internal T EnumerateHostSystemList<T, E>(Impl.v20121020.HostSystemDetailLogic conv)
            where T : List<E>, new()
            where E : Models.Responses.HostSystems.v20121020.HostSystemDetailBase
        {
            // The found VM servers are ordered by machine name before conversion. Cast<E> then
            // throws if the converter yields anything other than E.
            return SearchVMServers()
                .OrderBy(e => e.Machine.Name)
                .Select(e => conv.CreateHostSystemDetailFromCmdbModel(e))
                .Cast<E>()
                .ToCollection<T, E>();
        }

        /// <summary>
        /// IURI-[URI:物理サーバ ( /hosts ) ] の 登録されている物理サーバの要素を作成します。
        /// </summary>
        internal Models.Responses.HostSystems.v20121020.HostSystemSimple ConvertVMServerSimple(HostModels vms)
        {
            var logic = this.LogicFactory.Get<IHostLogic>();
            // The simple element carries the host's full path, its UUID as a string, its status
            // from the host logic, and its execute status in lower case.
            return new Models.Responses.HostSystems.v20121020.HostSystemSimple
                {
                    Path = logic.GetHostFullPath(vms.ServerDefinition),
                    UUID = vms.Machine.Uuid.ToString(),
                    Status = logic.GetHostStatus(vms.Machine),
                    ExecuteStatus = vms.Machine.ExecuteStatus.ToLowerString(),
                };
        }

        /// <summary>
        /// ホストビュー上の物理サーバの一覧を返します。
        /// </summary>
        /// <returns>物理サーバ情報一覧。</returns>
        public IEnumerable<HostModels> EnumerateVMDetail(Machine vms)
        {
            var logic = this.LogicFactory.Get<IHostLogic>();
            // The VMs under the given VM server are enumerated first, then expanded into host
            // detail models by the host logic.
            var vmSystems = this.EnumerateVM(vms);
            return logic.EnumerateHostDetail(vmSystems);
        }

        /// <summary>
        /// VM の移動ができるか判断するバリデーションを行います。
        /// </summary>
        public void ValidateVMMigration(Machine srcVms, Machine destVms)
        {
            // Both machines are mapped to their virtual manager type so they can be compared.
            var srcMgrType = srcVms.Type.ToVirtualManagerType();
            var destMgrType = destVms.Type.ToVirtualManagerType();

            // A move between different manager types is rejected before any CMDB access.
            if (srcMgrType != destMgrType)
            {
                throw new HttpInterVirtualManagerMigrationNotSupportedException(srcMgrType, destMgrType);
            }
            // Both types are equal at this point, so VMware moves pass without any datacenter
            // check.
            if (srcMgrType == MachineType.VMware)
            {
                return;
            }

            // One transaction covers both datacenter lookups and both path lookups.
            using (var trx = Cmdb.Default.GetTransaction())
            {
                var logic = this.LogicFactory.Get<IVirtualViewLogic>();
                var srcPhysGroup = logic.GetDatacenter(trx, srcVms);
                var destPhysGroup = logic.GetDatacenter(trx, destVms);

                // An equal datacenter identifier means the move stays inside one datacenter and is
                // allowed.
                if (srcPhysGroup.Identifier == destPhysGroup.Identifier)
                {
                    return;
                }

                // Paths are read only on the failure route, where they feed the log and the
                // exception message.
                var srcDcPath = logic.GetDatacenterVirtualViewPath(trx, srcPhysGroup);
                var destDcPath = logic.GetDatacenterVirtualViewPath(trx, destPhysGroup);

                // Both datacenters are logged with path and identifier before the exception is
                // thrown.
                this.Logger.Error("Inter datacenter migration not supported");
                this.Logger.Error("  Source Datacenter:      {0} ({1})", srcDcPath, srcPhysGroup.Identifier);
                this.Logger.Error("  Destination Datacenter: {0} ({1})", destDcPath, destPhysGroup.Identifier);
                throw new HttpInterDatacenterMigrationNotSupportedException(srcDcPath, destDcPath);
            }
        }
    }
}
