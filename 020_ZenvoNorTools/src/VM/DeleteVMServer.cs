/*
 * Deletes VM servers that belong to one datacenter. The first parameter names the datacenter in
 * the virtual view and the rest name VM servers inside it. Each name is turned into a server
 * identifier, and all identifiers go to one DeleteVMServers call whose return text is the command
 * result.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.DataAccess;
using System.Globalization;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.VM
{
    [Command("delete vmserver", Help = "COMMANDDeleteVMServer", Description = "TargetDeleteVMServer")]
    [CommandConstants(MinParamNumber=2)]
    class DeleteVMServer : CommandBase
    {
        #region implemented base class
        protected override bool ParseParams(string[] args)
        {
            // A datacenter plus at least one server name is required, and any option fails the
            // parse.
            if (this.CommandParams.Length < 2 || this.OptionParamTable.Count > 0)
            {
                ParameterCheckErrorString = Resource.ParameterNumberError;
                return false;
            }
            return true;
        }

        protected override string Invoke()
        {
            List<Guid> vmsList = new List<Guid>();
            int hitCount = 0;

            TreeNodeItem datacenterNode = Util.Utility.GetTargetTreeNodeItem(ViewType.VirtualView, CommandParams[0], out hitCount);

            if (datacenterNode == null)
            {
                throw new ArgumentException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.NotFound, "GroupName", CommandParams[0]));
            }

            // The node found must be a datacenter; any other PhysicalGroupType raises TypeError,
            // which reports the type found.
            if (datacenterNode.PhysicalGroupType != PhysicalGroupType.Datacenter)
            {
                throw new ArgumentException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.TypeError, CommandParams[0], datacenterNode.PhysicalGroupType));
            }

            List<ZenvoNor.Model.Machine> vmServerTmp = new List<ZenvoNor.Model.Machine>(Context.Instance.Proxy.EnumerateVMServerByDataCenterId(datacenterNode.Guid));

            // Each name is matched case-insensitively against the datacenter's servers, and Find
            // keeps the first match. An unknown name throws NotFound before the delete call.
            for (int i = 1; i < CommandParams.Length; i++)
            {
                ZenvoNor.Model.Machine result = vmServerTmp.Find((ZenvoNor.Model.Machine m) =>
                    {
                        return CommandParams[i].Equals(m.Name, StringComparison.OrdinalIgnoreCase);
                    });
                if (result == null)
                {
                    throw new ArgumentException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.NotFound, "VMServer", CommandParams[i]));
                }

                vmsList.Add(result.Identifier);
            }

            if (vmsList.Count == 0)
            {
                throw new ArgumentException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.NotFound, "VMServer", CommandParams[0]));
            }

            return Context.Instance.Proxy.DeleteVMServers(vmsList.ToArray());
        }
        #endregion
    }
}
