/*
 * Sends a home position setting with a keyword for a server or virtual machine node. ParseParams
 * demands a -key option with exactly one value and one to three positional parameters. Invoke
 * loads the whole group-view tree once and resolves the first parameter to a node. When given, the
 * second parameter becomes a reserved source host and the third a VMServer host. All ids and the
 * keyword then go to the proxy, with omitted optional ids sent as Guid.Empty.
 */
using System;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// VMクラスのHomePosition設定クラスです。
    /// </summary>
    [CommandConstants(MinParamNumber = 3, MaxParamNumber = 5, Options = new string[] { "-key" })]
    [Command("vmop set-position", Help = "COMMANDSetHomePosition", Description = "TargetSetHomePosition")]
    internal class SetHomePosition : CommandBase
    {
        #region private variants

        /// <summary>
        /// the keyword passed with the home position.
        /// </summary>
        private string keyword;

        #endregion

        #region CheckParmsMethod

        /// <summary>
        /// Check command params.
        /// </summary>
        /// <param name="args">commad params</param>
        /// <returns>true : no problem/false : has problems</returns>
        protected override bool ParseParams(string[] args)
        {
            // The positions are the target path, an optional source host and an optional host
            // path, so one to three are accepted.
            if (CommandParams.Length < 1 
                || CommandParams.Length > 3)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // -key
            if (OptionParamTable.ContainsKey("-key"))
            {
                // -key is mandatory. A missing -key fails with InvalidValueError, while a bare
                // -key or one with more than one value fails with IllegalValueError.
                if (OptionParamTable["-key"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-key");
                    return false;
                }

                keyword = OptionParamTable["-key"][0];
            }
            else
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", "-key");
                return false;
            }

            return true;
        }

        #endregion

        #region InvokeMethod

        /// <summary>
        /// Invoke method
        /// </summary>
        protected override string Invoke()
        {
            string path = CommandParams[0].Replace('/', '\\');

            Guid hardwareId;
            Guid hostId;
            Guid vmId = Guid.Empty;

            Guid hostReserved = Guid.Empty;
            Guid dsReserved = Guid.Empty;

            // The tree is fetched once and shared by every lookup below, so all of them work on
            // the same copy of the group view.
            TreeNodeItem[] managementTree = Context.Instance.Proxy.EnumerateTreeNodeItemAll(ViewType.GroupView);

            var item = VmOperationUtility.SelectGroupNode(managementTree, path);
            hardwareId = item.Guid;

            // For a VM node, the parent is taken as its host and the node's own id becomes vmId.
            // For any other node, the node itself is the host and vmId stays Guid.Empty.
            // hardwareId is the node id in both cases.
            if (item.GroupType == ServerGroupType.VM)
            {
                hostId = item.ParentId;
                vmId = hardwareId;
            }
            else
            {
                hostId = hardwareId;
            }

            if (CommandParams.Length > 1)
            {
                hostReserved = VmOperationUtility.GetSourceHostId(managementTree, CommandParams[1], hostId, vmId);
            }

            if (CommandParams.Length > 2)
            {
                string dsPath = CommandParams[2];
                // Unlike the second parameter, this path must resolve to a host in a VMServer
                // group, checked by ValidateHostType. Its Identifier becomes dsReserved.
                ServerDefinition ds = VmOperationUtility.GetHost(VmOperationUtility.ParsePath(dsPath), managementTree);
                if (ds == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "HostName", dsPath));
                }

                VmOperationUtility.ValidateHostType(ds, ServerGroupType.VMServer, managementTree);

                dsReserved = ds.Identifier;
            }

            Context.Instance.Proxy.SetHomePosition(hardwareId, hostReserved, dsReserved, keyword);

            return null;
        }
        #endregion
    }
}
