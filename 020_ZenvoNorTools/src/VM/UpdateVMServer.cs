/*
 * Implements the "update vmserver" command, which sets the capacity of one VM server. ParseParams
 * takes exactly one positional name and a required -capacity value from 1 to 100000. Invoke
 * resolves the name to a single VM-server node in the virtual view, loads that machine, sets its
 * Capacity and saves it through the proxy.
 */
using System;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// update vmserver command
    /// </summary>
    [CommandAttribute("vmserverupdate", Alias = "update vmserver")]
    [CommandConstantsAttribute(MinParamNumber = 3, MaxParamNumber = 3, Options = new[] { OPT_CAPACITY })]
    [CommandAttribute("vmserver update", Alias = "update vmserver")]
    [CommandAttribute("update vmserver", Help = "COMMANDUpdateVMServer", Description = "TargetUpdateVMServer")]
    class UpdateVMServer : CommandBase
    {
        private const int PRM_VMSERVER = 0;
        private const string OPT_CAPACITY = "-capacity";
        private string strVMServer = "";
        // Filled only by ParseParams and always within 1 to 100000 once parsing succeeds.
        private int nCapacity = 0;

        /// <summary>
        /// Parse Parameter
        /// </summary>
        /// <param name="args">Parameter List</param>
        /// <returns>Whether Parsing success</returns>
        protected override bool ParseParams(string[] args)
        {
            if (CommandParams.Length != 1)
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Properties.Resource.ParameterNumberError);
                return false;
            }

            // An option given with no value gets OptionError here, before the check below for an
            // option that was not given at all.
            if (OptionParamTable.ContainsKey(OPT_CAPACITY) && OptionParamTable[OPT_CAPACITY].Length == 0)
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Properties.Resource.OptionError, OPT_CAPACITY);
                return false;
            }

            strVMServer = CommandParams[PRM_VMSERVER];
            if (!OptionParamTable.ContainsKey(OPT_CAPACITY))
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Properties.Resource.NotOmissible, OPT_CAPACITY);
                return false;
            }
            // Only the first value is read; any later words after -capacity are not used.
            if (!int.TryParse(OptionParamTable[OPT_CAPACITY][0], out nCapacity))
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Properties.Resource.FormatError, OPT_CAPACITY, OptionParamTable[OPT_CAPACITY][0]);
                return false;
            }
            // Both ends are allowed: 1 and 100000 pass, while 0 or 100001 gives ValueOver with the
            // allowed range.
            if (nCapacity < 1 || nCapacity > 100000)
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Properties.Resource.ValueOver, OPT_CAPACITY, "1", "100000");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>return null.</returns>
        protected override string Invoke()
        {
            ZenvoNor.Model.Machine machine = new ZenvoNor.Model.Machine();
            int hitNum = 0;
            ZenvoNor.DataAccess.TreeNodeItem treeNodeItem = Utility.GetTargetTreeNodeItem(ZenvoNor.DataAccess.ViewType.VirtualView, strVMServer, out hitNum);
            if (treeNodeItem == null)
            {
                throw new System.ArgumentException(Utility.EditErrorMessage(Properties.Resource.NotFound, "VMServer", strVMServer));
            }
            if (hitNum > 1)
            {
                throw new System.ArgumentException(Utility.EditErrorMessage(Properties.Resource.NotFoundOrDuplicate, "VMServer", strVMServer));
            }
            // Unlike snapshot update, a node with only the VirtualMachine flag is rejected here;
            // the VMServer flag is required.
            if ((treeNodeItem.MachineType & MachineType.VMServer) != MachineType.VMServer)
            {
                throw new System.ArgumentException(string.Format(Properties.Resource.NotVMSorVM, "VMServer", strVMServer));
            }
            machine = Context.Instance.Proxy.QueryMachine(treeNodeItem.Guid);
            if (machine == null)
            {
                throw new System.ArgumentException(string.Format(Properties.Resource.NotVMSorVM, "VMServer", strVMServer));
            }
            // Only Capacity is changed; the rest of the machine is sent back as QueryMachine
            // returned it.
            machine.Capacity = nCapacity;
            Context.Instance.Proxy.UpdateMachine(machine);
            return null;
        }
    }
}
