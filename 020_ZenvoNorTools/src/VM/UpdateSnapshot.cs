/*
 * Implements the "snapshot update" command, which renames a snapshot of a VM or VM server, changes
 * its description, or both. ParseParams checks that the VM and snapshot names are present,
 * requires at least one of -newname and -description, and stores the joined option text with
 * flags. Invoke resolves the machine through the virtual view, finds the snapshot by name ignoring
 * case, copies the new values onto it, and sends it to the proxy under its old name.
 */
using System;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Storage;
using ZenvoNor.Tools.Util;
namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// update snapshot command
    /// </summary>
    [CommandAttribute("snapshot update", Help = "COMMANDUpdateSnapshot", Description = "TargetUpdateSnapshot")]
    [CommandAttribute("snapshotupdate", Alias = "snapshot update")]
    [CommandConstantsAttribute(MinParamNumber = 2, MaxParamNumber = 6, Options = new[] { OPT_NEWNAME, OPT_DESCRIPTION })]
    [CommandAttribute("update snapshot", Alias = "snapshot update")]
    class UpdateSnapshot : CommandBase
    {
        // Positions in CommandParams: the VM name comes first and the snapshot name second.
        private const int PRM_VM = 0;
        private const int PRM_SNAPSHOTNAME = 1;
        private const string OPT_NEWNAME = "-newname";
        private const string OPT_DESCRIPTION = "-description";
        private string strVM = string.Empty;
        private string strSnapshotName = string.Empty;
        private string strName = string.Empty;
        private string strDescription = string.Empty;
        // Set only when the option is present, so an option that is not given leaves that property
        // unchanged on the snapshot.
        private bool bOptName = false;
        private bool bOptDescription = false;

        /// <summary>
        /// Parse Parameter
        /// </summary>
        /// <param name="args">Parameter List</param>
        /// <returns>Whether Parsing success</returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            // The length check runs first and stops the index access when no positional parameter
            // was given.
            if (CommandParams.Length <= 0 || string.IsNullOrEmpty(CommandParams[PRM_VM]))
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Properties.Resource.NotOmissible, "VM");
                return false;
            }
            if (CommandParams.Length <= 1 || string.IsNullOrEmpty(CommandParams[PRM_SNAPSHOTNAME]))
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Properties.Resource.NotOmissible, "SnapshotName");
                return false;
            }
            // An option given with no words is rejected, even though the other option may be
            // present.
            if (OptionParamTable.ContainsKey(OPT_NEWNAME) && OptionParamTable[OPT_NEWNAME].Length <= 0)
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Properties.Resource.OptionError, OPT_NEWNAME);
                return false;
            }
            if (OptionParamTable.ContainsKey(OPT_DESCRIPTION) && OptionParamTable[OPT_DESCRIPTION].Length <= 0)
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Properties.Resource.OptionError, OPT_DESCRIPTION);
                return false;
            }
            if (!OptionParamTable.ContainsKey(OPT_NEWNAME) && !OptionParamTable.ContainsKey(OPT_DESCRIPTION))
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Properties.Resource.SpecifiedError, OPT_NEWNAME,OPT_DESCRIPTION);
                return false;
            }

            strVM = CommandParams[PRM_VM];
            strSnapshotName = CommandParams[PRM_SNAPSHOTNAME];
            if (OptionParamTable.ContainsKey(OPT_NEWNAME))
            {
                // Option words are joined with single spaces, so "-newname daily backup" gives the
                // name "daily backup".
                strName = string.Join(" ", OptionParamTable[OPT_NEWNAME]);
                bOptName = true;
            }
            if (OptionParamTable.ContainsKey(OPT_DESCRIPTION))
            {
                strDescription = string.Join(" ", OptionParamTable[OPT_DESCRIPTION]);
                bOptDescription = true;
            }

            Logger.CompleteMessage();
            return true;
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>return null.</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();

            var proxy = Context.Instance.Proxy;
            int hitNum = 0;
            // hitNum is set to the number of nodes in the virtual view that match the name. Null
            // means no match, and more than 1 means the name is ambiguous.
            TreeNodeItem treeNodeItem = Utility.GetTargetTreeNodeItem(ZenvoNor.DataAccess.ViewType.VirtualView, strVM, out hitNum);
            if (treeNodeItem == null)
            {
                throw new System.ArgumentException(Utility.EditErrorMessage(Properties.Resource.NotFound, "VM", strVM));
            }
            if (hitNum > 1)
            {
                throw new System.ArgumentException(Utility.EditErrorMessage(Properties.Resource.NotFoundOrDuplicate, "VM", strVM));
            }
            // The node must carry the VMServer flag or the VirtualMachine flag; either one is
            // enough.
            if ((treeNodeItem.MachineType & MachineType.VMServer) != MachineType.VMServer &&
                (treeNodeItem.MachineType & MachineType.VirtualMachine) != MachineType.VirtualMachine)
            {
                throw new System.ArgumentException(string.Format(Properties.Resource.NotVMSorVM, "VM", strVM));
            }

            ZenvoNor.Model.Machine machine = new ZenvoNor.Model.Machine();
            machine = proxy.QueryMachine(treeNodeItem.Guid);
            if (machine == null)
            {
                throw new System.ArgumentException(Utility.EditErrorMessage(Properties.Resource.NotFound, "VM", strVM));
            }

            Snapshot snapshot = new Snapshot();
            Snapshot[] snapshots = proxy.EnumerateSnapshotByMachineId(machine.Identifier);
            bool bFoundFlag = false;
            foreach (Snapshot ss in snapshots)
            {
                // The name match ignores case under the current culture, and the loop stops at the
                // first match.
                if (strSnapshotName.Equals(ss.Name,System.StringComparison.CurrentCultureIgnoreCase))
                {
                    snapshot = ss;
                    if (bOptName)
                    {
                        // Only the properties whose options were given are changed on the fetched
                        // snapshot; other fields keep their current values.
                        snapshot.Name = strName;
                    }
                    if (bOptDescription)
                    {
                        snapshot.Description = strDescription;
                    }
                    bFoundFlag = true;
                    break;
                }
            }
            if (!bFoundFlag)
            {
                throw new System.ArgumentException(Utility.EditErrorMessage(Properties.Resource.NotFound, "SnapshotName", strSnapshotName));
            }

            // The original snapshot name is passed as the key, because snapshot.Name may already
            // hold the new name.
            var result = proxy.UpdateSnapshot(machine.Identifier, strSnapshotName, snapshot);
            Logger.CompleteMessage();
            return result;
        }
    }
}
