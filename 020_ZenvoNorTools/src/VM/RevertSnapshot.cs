/*
 * Reverts one virtual machine to a named snapshot. ParseParams runs first and stores the snapshot
 * name and the machine path from the two positional parameters. Invoke then resolves the path in
 * the virtual view and insists that it names exactly one virtual machine. The string returned by
 * the proxy's RevertToSnapshot call becomes the command result.
 */
using System;
using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// Tool to revert snapshot
    /// </summary>
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 2)]
    [Command("revert snapshot", Alias = "snapshot revert")]
    [Command("snapshotrevert", Alias = "snapshot revert")]
    [Command("snapshot revert", Help = "COMMANDRevertSnapshot", Description = "TargetRevertSnapshot")]
    internal class RevertSnapshot : CommandBase
    {
        #region variant

        /// <summary>
        /// Snapshot name
        /// </summary>
        private string snapshotName = string.Empty;

        /// <summary>
        /// Path of the virtual machine
        /// </summary>
        private string path = string.Empty;

        #endregion

        #region ParseParams

        /// <summary>
        /// To judge the contents of the input that its valid/invalid
        /// </summary>
        /// <param name="args">input parameters</param>
        /// <returns>structure with the results of the request</returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();
            // Both parameters are positional, with index 0 the snapshot name and index 1 the path,
            // so exactly two are needed before either field is set.
            if (CommandParams.Length != 2) 
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Resource.ParameterNumberError);
                return false;
            }

            //Snapshot name
            if (string.IsNullOrEmpty(CommandParams[0]))
            {
                // An empty string still passes the count check, so each parameter is tested on its
                // own to name the one that is missing.
                ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotOmissible, "SnapshotName");
                return false;
            }
            this.snapshotName = CommandParams[0];

            // path
            if (string.IsNullOrEmpty(CommandParams[1]))
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotOmissible, "Path");
                return false;
            }
            this.path = CommandParams[1];
            Logger.CompleteMessage();
            return true;
        }

        #endregion

        #region Invoke method

        /// <summary>
        /// make a request to the server
        /// </summary>
        /// <returns>result of the request</returns> 
        protected override string Invoke()
        {
            Logger.StartMessage(); 
            var proxy = Context.Instance.Proxy;
            int count = 0;
            // The lookup reports a match count alongside the node. A null node is treated as not
            // found, and a count above one as an ambiguous path.
            TreeNodeItem item = Utility.GetTargetTreeNodeItem(ViewType.VirtualView, path, out count);
            if (item == null) 
            {
                throw new ArgumentException(Utility.EditErrorMessage(Resource.NotFound, "Path", path));
            }
            if (count > 1) {
                throw new ArgumentException(Utility.EditErrorMessage(Resource.DuplicateSpecify, "Path", path));
            }
            // MachineType is tested as a flag set, so a node whose type includes the
            // VirtualMachine bit passes even if other bits are also set.
            if ((item.MachineType & MachineType.VirtualMachine) != MachineType.VirtualMachine) {
                throw new ArgumentException(Utility.EditErrorMessage(Resource.NotVirtualMachine, "Path", path));
            }

            Logger.CompleteMessage(); 
            return proxy.RevertToSnapshot(item.Guid, this.snapshotName);
        }
        #endregion
    }
}
