/*
 * Takes a snapshot with one name on one or more virtual machines, as a single job. The request is
 * validated and the host designators are resolved to host details, passing the virtual machine
 * type. Each host is logged, and the machine IDs go to the client together with a shared parameter
 * set.
 */
using System.Collections.Generic;
using System.Linq;

using ZenvoNor.Common;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Requests.Jobs;
using ZenvoNor.WebConnector.Models.Responses.Jobs;
using ZenvoNor.WebConnector.Models.Validator;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// 仮想マシンのスナップショットを作成するジョブ操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20110902, ApiVersion.v20151201)]
    class CreateSnapshot : ExecuteJobOperationBase
    {
        #region プロパティ

        /// <summary>
        /// 要求を取得または設定します。
        /// </summary>
        /// <value>
        /// 要求
        /// </value>
        public Models.Requests.Jobs.CreateSnapshot Request { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// CreateSnapshot クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public CreateSnapshot(Models.Requests.Jobs.CreateSnapshot req)
        {
            Request = req;
        }

        #endregion

        #region 保護されたメソッド / 非公開なメソッド

        /// <summary>
        /// ジョブの実行部を表します。
        /// </summary>
        /// <returns>実行に成功した際のジョブ ID を返します。</returns>
        /// <exception cref="WebConnector.Base.HttpBadRequestException">要求が不適切である場合にスローされます。</exception>
        protected override string ExecuteJob()
        {
            if (Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            CreateSnapshotValidator.Validate(Request);

            var hostLogic = LogicFactory.Get<IHostLogic>();

            var hosts = hostLogic.EnumerateHostDetailByHostDesignator(Request.Hosts, MachineType.VirtualMachine, true, true);

            foreach (var host in hosts)
            {
                Logger.Info("Host = {0}", host);
            }

            Logger.Info("Snapshot = {0}", Request.Snapshot);

            // There is one machine ID per resolved host, in the order the lookup returned them.
            var machineIds = hosts.Select(e => e.MachineId).ToArray();

            // Only the name is set, and this one Snapshot instance serves every machine in the
            // call.
            var snapshot = new Snapshot
            {
                Name = Request.Snapshot
            };

            return Client.CreateSnapshotWithInfo(machineIds, snapshot, ApiParameter);
        }

        /// <summary>
        /// The field is static, so one dictionary with Sync set to 0 is shared by every instance
        /// and request; changing it would affect all later calls.
        /// </summary>
        private static Dictionary<string, int> ApiParameter = new Dictionary<string, int> { { "Sync", 0 } };

        #endregion
    }
}
