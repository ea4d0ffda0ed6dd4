/*
 * Deletes hosts named by designators, removing their virtual machines as one job. Each designator
 * is checked in request order. Unknown, unassigned and still-being-created hosts are skipped with
 * a warning, and hosts without a machine lose only their definition, at once. A machine that is
 * not a virtual machine aborts the request, and the remaining hosts are collected. When nothing is
 * left to hand to the client, the answer is 204 No Content with no job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using ZenvoNor.Common;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Requests.Jobs;
using ZenvoNor.WebConnector.Models.Validator;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// ホストを削除するジョブ操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20110902, ApiVersion.v20151201)]
    class DeleteHost : ExecuteJobOperationBase
    {
        #region プロパティ

        /// <summary>
        /// 要求を取得または設定します。
        /// </summary>
        /// <value>
        /// 要求
        /// </value>
        public Models.Requests.Jobs.DeleteHost Request { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// DeleteHost クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public DeleteHost(Models.Requests.Jobs.DeleteHost req)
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

            DeleteHostValidator.Validate(Request);

            var hostLogic = LogicFactory.Get<IHostLogic>();

            var desigs = HostDesignator.Create(Request.Hosts);
            // The result is keyed by designator, which the loop below uses to match each requested
            // host.
            var hosts = hostLogic.SearchHostDetailByHostDesignator(desigs);

            if (hosts.IsEmpty())
            {
                Logger.Warn("Skip delete host: hosts not found: {0}", Request.Hosts.Join(", "));

                HttpStatusCode = HttpStatusCode.NoContent;

                return null;
            }

            var infos = new List<HostModels>();

            foreach (var desig in desigs)
            {
                if (!hosts.ContainsKey(desig))
                {
                    Logger.Warn("Skip delete host: host not found: {0}", desig);

                    continue;
                }

                var info = hosts[desig];

                // 割当済みであることが前提。
                if (!info.IsHostAssigned)
                {
                    Logger.Warn("Skip delete host: host not assigned: {0}", desig);

                    continue;
                }

                if (!info.IsMachineAssigned)
                {
                    if (info.IsCreatingVM)
                    {
                        Logger.Warn("Skip delete host: VM creating: {0}", info);

                        continue;
                    }

                    // Only the definition exists, so it is deleted directly rather than by the
                    // job, and the host is not added to infos.
                    Logger.Trace("Delete host definition: {0}", info);

                    hostLogic.DeleteHostDefinition(info.ServerDefinition);

                    continue;
                }

                if (info.Machine.Type.IsNotSet(MachineType.VirtualMachine))
                {
                    // Throwing here ends the request, but definitions already deleted earlier in
                    // the loop stay deleted.
                    throw new HttpInvalidMachineTypeException(desig.Designator, MachineType.VirtualMachine, info.Machine.Type);
                }

                infos.Add(info);
            }

            // For example, with hosts a (not found), b (definition only) and c (virtual machine),
            // b's definition is deleted and only c is passed on. With only a and b, the answer is
            // 204 even though b was deleted.
            if (infos.IsEmpty())
            {
                Logger.Warn("Skip delete host: no deletable host: {0}", Request.Hosts.Join(", "));

                HttpStatusCode = HttpStatusCode.NoContent;

                return null;
            }

            foreach (var info in infos)
            {
                Logger.Info("Delete host: {0}", info);
            }

            // Guid.Empty and the DeleteDisk flag go through unchanged, together with the host IDs
            // of all collected hosts.
            return Client.DeleteRunningVirtualMachines(Guid.Empty, infos.Select(e => e.HostId).ToArray(), Request.DeleteDisk);
        }

        #endregion
    }
}
