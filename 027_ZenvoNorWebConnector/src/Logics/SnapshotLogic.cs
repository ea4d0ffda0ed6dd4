/*
 * Turns a VM's or machine template's snapshots into response models. The snapshots come from the
 * client by machine identifier. Machines that are not VMs, and KVM machines, yield an empty list
 * without a client call. Each snapshot's parent name is taken from its path, split with '/' for
 * VMware machines and '\' otherwise. Lookup by name returns the first exact match or throws
 * HttpSnapshotNotFoundException.
 */
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Responses.Hosts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    ///     Logic: スナップショット Interface
    /// </summary>
    public interface ISnapshotLogic : ILogic
    {
        /// <summary>
        ///     指定した名前のスナップショット情報を取得する．
        /// </summary>
        /// <param name="machine">スナップショットを取得する VM もしくは MachineTemplate</param>
        /// <param name="snapshotName">検索するスナップショット名</param>
        /// <returns>スナップショット情報．見つからない場合は、例外を返します．</returns>
        Models.Responses.Hosts.Snapshot GetSnapshotByName(Model.Machine machine, string snapshotName);

        /// <summary>
        ///     指定した VM もしくは MachineTemplate のスナップショット一覧を取得する。
        /// </summary>
        /// <param name="machine">VM もしくは MachineTemplate</param>
        /// <returns>スナップショット一覧</returns>
        Models.Responses.Hosts.Snapshots GetSnapshots(Model.Machine machine);
    }

    public class SnapshotLogic : LogicBase, ISnapshotLogic
    {
        /// <summary>
        ///     指定した VM もしくは MachineTemplate のスナップショット一覧を取得する。
        /// </summary>
        /// <param name="machine">スナップショットを取得する VM もしくは MachineTemplate</param>
        /// <returns>スナップショット一覧</returns>
        public Models.Responses.Hosts.Snapshots GetSnapshots(Model.Machine machine)
        {
            // The separator is computed once per machine and reused for every snapshot.
            char[] separator = GetPathSeparator(machine);
            var target = new Models.Responses.Hosts.Snapshots();

            foreach (Model.Snapshot snapshot in EnumerateSnapshot(machine))
            {
                target.Add(Convert(snapshot, separator));
            }

            return target;
        }

        /// <summary>
        ///     指定した名前のスナップショット情報を取得する．
        /// </summary>
        /// <param name="machine">スナップショットを取得する VM もしくは MachineTemplate</param>
        /// <param name="snapshotName">検索するスナップショット名</param>
        /// <returns>スナップショット情報．見つからない場合は、例外を返します．</returns>
        public Models.Responses.Hosts.Snapshot GetSnapshotByName(Model.Machine machine, string snapshotName)
        {
            // Uses exact, case-sensitive string equality and takes the first match. For a machine
            // with no snapshots, such as a non-VM or KVM machine, this always throws.
            var snapshot = EnumerateSnapshot(machine).Where(e => (e.Name == snapshotName)).FirstOrDefault();

            if (snapshot == null)
            {
                throw new HttpSnapshotNotFoundException(snapshotName);
            }

            return Convert(snapshot, GetPathSeparator(machine));
        }

        #region internal functions

        internal IEnumerable<Model.Snapshot> EnumerateSnapshot(Model.Machine machine)
        {
            if (!machine.IsVM() || machine.IsKvm())
            {
                return new Model.Snapshot[]{};
            }

            return Client.EnumerateSnapshotByMachineId(machine.Identifier);
        }


        /// <summary>
        /// CreateTime is formatted with ToRfc3339String, and the parent comes from the snapshot's
        /// path.
        /// </summary>
        internal Models.Responses.Hosts.Snapshot Convert(Model.Snapshot snapshot, char[] separator)
        {
            return new Models.Responses.Hosts.Snapshot
            {
                Name = snapshot.Name,
                Parent = GetParentName(snapshot.Path, separator),
                CreateTime = snapshot.CreateTime.ToRfc3339String(),
                Current = snapshot.Current
            };
        }

        /// <summary>
        /// The parent is the second-to-last segment of the path. For example, "a/b/c" with '/'
        /// gives "b". Empty segments are dropped, so "/a/" gives only "a" and returns null, as does
        /// a null or empty path.
        /// </summary>
        internal string GetParentName(string path, char[] separator)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            string[] spaths = path.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            if (spaths.Length < 2)
            {
                return null;
            }

            return spaths[spaths.Length - 2];
        }

        internal char[] GetPathSeparator(Model.Machine machine)
        {
            // Machines whose Type has the VMware flag use forward slashes; every other type uses
            // backslashes.
            if (machine.Type.IsSet(MachineType.VMware))
            {
                return new char[] { '/' };
            }
            return new char[] { '\\' };
        }
        #endregion

    }
}
