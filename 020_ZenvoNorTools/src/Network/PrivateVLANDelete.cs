/*
 * Deletes one private VLAN, identified by its primary and secondary ids, from a network device at
 * a path. ParseParams reads four positional values (device name, path and the two ids) into
 * inherited fields before calling the base ParseParams. Invoke requires privateVlanFind, which
 * this class does not set, then deletes privateVlan's identifier on switchId. It returns the
 * proxy's result string.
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
    /// The privateVLAN delete sub-command.
    /// <list type="table">
    /// <listheader><term>Action (Alias)</term><description>In command line options</description></listheader>
    /// <item><term>privatevlan delete (delete privatevlan)</term><description>No</description></item>
    /// </list>
    /// </summary>
    [Command("privatevlan delete",
        Help = "COMMANDPrivateVLANDelete", Description = "TargetPrivateVLANDelete")]
    [Command("delete privatevlan", Alias = "privatevlan delete")]
    [CommandConstants(MinParamNumber = 4, MaxParamNumber = 4)]
    internal class PrivateVLANDelete : PortGroupCommand
    {
        /// <summary>
        /// Analyzes input strings.
        /// </summary>
        /// <param name="args">The command input strings.</param>
        /// <returns>A value that indicates the success or failure of it.</returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            // The network device name.
            if (string.IsNullOrEmpty(CommandParams[0]))
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.NotOmissible, "NetworkDeviceName");
                return false;
            }
            networkDeviceName = CommandParams[0];

            // The path.
            if (string.IsNullOrEmpty(CommandParams[1]))
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.NotOmissible, "Path");
                return false;
            }
            path = CommandParams[1];

            //The privateVlanId
            stringPrivateVlanId = new String[2];
            // Index 0 holds the primary id and 1 the secondary, the same order in which Invoke's
            // error message joins them.
            if (string.IsNullOrEmpty(CommandParams[2]))
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.NotOmissible, "PrimaryID");
                return false;
            }
            stringPrivateVlanId[0] = CommandParams[2];

            if (string.IsNullOrEmpty(CommandParams[3]))
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.NotOmissible, "SecondaryId");
                return false;
            }
            stringPrivateVlanId[1] = CommandParams[3];

            // No private VLAN type is read here, so four positional values are enough.
            Logger.CompleteMessage();
            return base.ParseParams(args);
        }

        /// <summary>
        /// Performs privatevlan delete command.
        /// </summary>
        /// <returns>Null.</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();
            // Check for vlanId.
            if (!privateVlanFind)
            {
                // This message quotes the ids exactly as typed, e.g. "100,101", not as parsed
                // numbers.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound,
                    "Private VLAN", stringPrivateVlanId[0] + "," + stringPrivateVlanId[1]));
            }

            // DeletePrivateVlan takes an array of identifiers; this command always sends one.
            Guid[] arrays = { privateVlan.Identifier };
            var result = Context.Instance.Proxy.DeletePrivateVlan(arrays, switchId);
            Logger.CompleteMessage();
            return result;
        }
    }
}
