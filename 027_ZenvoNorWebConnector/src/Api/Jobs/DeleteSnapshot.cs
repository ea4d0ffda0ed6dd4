/*
 * Deletes named snapshots, or all of them, from one virtual machine and returns the string from
 * the client call. The request is validated and the host designator is resolved to a VM. The
 * machine's existing snapshot names are then read, so that names that are not present are skipped
 * with a warning instead of being sent on. When nothing is left to delete, the HTTP status is set
 * to No Content and null is returned, and no client call is made.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Hosts;
using Requests = ZenvoNor.WebConnector.Models.Requests.Jobs;
using Validator = ZenvoNor.WebConnector.Models.Validator.DeleteSnapshotValidator;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    [SupportedVersion(ApiVersion.v20110902, ApiVersion.v20151201)]
    internal class DeleteSnapshot : ExecuteJobOperationBase
    {
        /// <summary>Get/Set the DeleteSnapshot request</summary>
        public Requests.DeleteSnapshot Request { get; set; }

        /// <summary>
        /// Only stores the request; a null body is rejected when the job runs, not here.
        /// </summary>
        public DeleteSnapshot(Requests.DeleteSnapshot req)
        {
            this.Request = req;
        }

        protected override string ExecuteJob()
        {
            if (Request == null) throw new HttpBadRequestException("Missing request body.");

            Validator.Validate(Request);

            var hostLogic = LogicFactory.Get<IHostLogic>();
            var snapshotLogic = LogicFactory.Get<ISnapshotLogic>();

            var host = hostLogic.GetVMByHostDesignator(Request.Host);

            Logger.Info("Host = {0}", host);
            Logger.Info("DeleteAll = {0}", Request.DeleteAll);

            // Snapshots are keyed by name; snapshots on one machine that share a name are grouped
            // under one key.
            var snaphots = snapshotLogic.GetSnapshots(host.Machine).GroupBy(e => e.Name).ToDictionary(g => g.Key);
            if (snaphots.IsEmpty())
            {
                // 存在しない場合は No Content を返す
                Logger.Warn("Skip delete snapshot: snapshot not exists.");
                HttpStatusCode = System.Net.HttpStatusCode.NoContent;
                return null;
            }
            else
            {
                // Delete-all is used only when no names are given. If names are listed, DeleteAll
                // has no effect and only those names are considered. In the delete-all case a null
                // list is passed to the client in place of names.
                if (Request.Snapshots.IsEmpty() && Request.DeleteAll)
                {
                    return Client.DeleteSnapshot(host.MachineId, null);
                }
                else
                {
                    var deleteTarget = new List<string>();
                    foreach (var snapshot in Request.Snapshots)
                    {
                        if (!snaphots.ContainsKey(snapshot))
                        {
                            Logger.Warn("Skip delete snapshot: snapshot not found: {0}", snapshot);
                        }
                        else
                        {
                            deleteTarget.Add(snapshot);
                        }
                    }
                    // Example: the machine has snapshots A and B and the request names C. C is
                    // skipped, the list stays empty, and this branch returns No Content. The same
                    // happens when Snapshots is empty and DeleteAll is false.
                    if (deleteTarget.IsEmpty())
                    {
                        // 削除対象となるスナップショットが存在しない場合は No Content を返す
                        Logger.Warn("Skip delete snapshot: snapshot already deleted.");
                        HttpStatusCode = System.Net.HttpStatusCode.NoContent;
                        return null;
                    }
                    foreach (var snapshot in deleteTarget)
                    {
                        Logger.Info("Delete snapshot: {0}", snapshot);
                    }
                    return Client.DeleteSnapshot(host.MachineId, deleteTarget.ToArray());
                }
            }
        }
    }
}
