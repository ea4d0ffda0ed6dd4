/*
 * Deletes snapshots of one virtual machine, either the named ones or, with -all, all of them.
 * ParseParams fills path and targetSnapshotNameList, leaving the list null under -all. Invoke
 * resolves the path in the virtual view and checks that it names exactly one virtual machine. It
 * then passes the list to the client's DeleteSnapshot, whose return text becomes the command
 * result.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.DataAccess;
using System.Globalization;
using System.IO;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
    [CommandConstants(MinParamNumber=2, Options=new string[] { "-all" })]
    [Command("snapshot delete", Help = "COMMANDDeleteSnapshot", Description = "TargetDeleteSnapshot")]
    [Command("snapshotdelete", Alias = "snapshot delete")]
    [Command("delete snapshot", Alias = "snapshot delete")]
    class DeleteSnapshot : CommandBase
    {
        #region Field
        private CultureInfo culture = CultureInfo.CurrentCulture;
        private string path = string.Empty;
        private bool isAll;
        private string[] targetSnapshotNameList;
        #endregion
        #region implemented base class

        protected override bool ParseParams(string[] args)
        {
            List<string> snapshotNameList = new List<string>();
            Logger.StartMessage();

            // -all only needs to be present; its values are not read.
            if (OptionParamTable.ContainsKey("-all"))
            {
                isAll = true;
                targetSnapshotNameList = null;
            }

            // With -all, exactly one parameter, the VM path, is allowed. Without it, the path plus
            // at least one snapshot name is required: "vmPath snapA snapB" gives path "vmPath" and
            // the list [snapA, snapB].
            if (isAll && CommandParams.Length != 1)
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Resource.ParameterNumberError);
                return false;
            }

            if (!isAll && CommandParams.Length < 2)
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Resource.ParameterNumberError);
                return false;
            }


            if (string.IsNullOrEmpty(CommandParams[0]))
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotOmissible, "Path");
                return false;
            }
            path = CommandParams[0];

            if (!isAll)
            {
                // An empty snapshot name fails the whole parse with NotOmissible instead of being
                // skipped.
                for (int i = 1; i < CommandParams.Length; i++)
                {
                    if (string.IsNullOrEmpty(CommandParams[i]))
                    {
                        ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotOmissible, "SnapshotName");
                        return false;
                    }
                    snapshotNameList.Add(CommandParams[i]);
                }

                targetSnapshotNameList = snapshotNameList.ToArray();
            }

            Logger.CompleteMessage();
            return true;
        }

        protected override string Invoke()
        {
            UniversalConnectorServerClient client = Context.Instance.Proxy;
            int hitCount = 0;
            Logger.StartMessage();

            TreeNodeItem node = Utility.GetTargetTreeNodeItem(ViewType.VirtualView, path, out hitCount);

            if (node == null)
            {
                throw new ArgumentException(Utility.EditErrorMessage(Resource.NotFound, "Path", path));
            }
            // A hitCount above 1 means the path matched several nodes, which is rejected as
            // ambiguous.
            if (hitCount > 1)
            {
                throw new ArgumentException(Utility.EditErrorMessage(Resource.DuplicateSpecify, "Path", path));
            }
            // MachineType is tested as a bit mask, so the node passes as long as the
            // VirtualMachine flag is among its flags.
            if ((node.MachineType & MachineType.VirtualMachine) != MachineType.VirtualMachine)
            {
                throw new ArgumentException(Utility.EditErrorMessage(Resource.NotVirtualMachine, "Path", path));
            }

            Logger.CompleteMessage();

            return client.DeleteSnapshot(node.Guid, this.targetSnapshotNameList);
        }
        #endregion
    }
}
