/*
 * Deletes one port group: an ordinary VLAN on a switch, or a VXLAN when -vxlan is given.
 * ParseParams reads the port group name, network device name and path from the first three
 * positional values into inherited fields. It then hands off to ParseParamsVxlan or the base
 * ParseParams, depending on -vxlan. Invoke reads inherited lookup results (vlanFind, vxlan,
 * deviceVlan, switchId) that this class never assigns, so it needs them filled before it runs. It
 * returns whatever string the proxy's delete call returns.
 */
using System;
using System.Globalization;
using System.IO;
using ZenvoNor.Tools.Util;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Model;
using ZenvoNor.Common;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// The portgroup delete sub-command.
    /// <list type="table">
    /// <listheader><term>Action (Alias)</term><description>In command line options</description></listheader>
    /// <item><term>portgroup delete (delete portgroup)</term><description>Yes (-vxlan)</description></item>
    /// </list>
    /// </summary>
    [Command("portgroup delete",
        Help = "COMMANDPortGroupDelete", Description = "TargetPortGroupDelete")]
    [Command("delete portgroup", Alias = "portgroup delete")]
    [CommandConstants(MinParamNumber = 3, MaxParamNumber = 4,
        Options = new string[] { OPTION_VXLAN })]
    internal class PortGroupDelete : PortGroupCommand
    {
        private const string OPTION_VXLAN = "-vxlan";

        /// <summary>
        /// Analyzes input strings.
        /// </summary>
        /// <param name="args">The command input strings.</param>
        /// <returns>A value that indicates the success or failure of it.</returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            // The port group name.
            if (string.IsNullOrEmpty(CommandParams[0]))
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.NotOmissible, "PortGroupName");
                return false;
            }
            portGroupName = CommandParams[0];

            // The network device name.
            if (string.IsNullOrEmpty(CommandParams[1]))
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.NotOmissible, "NetworkDeviceName");
                return false;
            }
            networkDeviceName = CommandParams[1];

            // The Path.
            if (string.IsNullOrEmpty(CommandParams[2]))
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.NotOmissible, "Path");
                return false;
            }
            path = CommandParams[2];
            Logger.CompleteMessage();
            // Invoke repeats the same -vxlan test, so parsing and execution always take matching
            // branches.
            return (OptionParamTable.ContainsKey(OPTION_VXLAN) ? ParseParamsVxlan() : base.ParseParams(args));
        }

        /// <summary>
        /// Performs portgroup delete command.
        /// </summary>
        /// <returns>Null.</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();
            //Check for Vlan.
            if (!vlanFind)
            {
                // vlanFind is checked before the VXLAN/VLAN branch, so a missing port group is
                // reported as not found on the VXLAN path too.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound,
                    "PortGroupName", portGroupName));
            }

            string result;
            if (OptionParamTable.ContainsKey(OPTION_VXLAN))
            {
                result = Context.Instance.Proxy.DeleteVxlan(vxlan.Identifier);
            }
            else
            {
                // Masking off PortGroupOnvSwitch leaves only the other type flags. A group whose
                // type is exactly PortGroupOnvSwitch masks to zero and may be deleted. Any other
                // flag set, alone or together with it, makes the result positive and the delete is
                // refused.
                if ((deviceVlan.PortGroupType & (~PortGroupType.PortGroupOnvSwitch)) > 0)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotDelete,
                    "NetworkType"));
                }

                // DeleteVLAN takes an array of identifiers; this command always sends exactly one,
                // together with the inherited switchId.
                Guid[] arrays = { deviceVlan.Identifier };
                result = Context.Instance.Proxy.DeleteVLAN(arrays, switchId);
            }
            Logger.CompleteMessage();
            return result;
        }
    }
}
