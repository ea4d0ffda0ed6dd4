/*
 * Creates a private VLAN on a network device from five positional values: device name, path,
 * primary id, secondary id and private VLAN type. ParseParams stores them as strings in inherited
 * fields and calls the base ParseParams. Invoke then reads privateVlanFind, privateVlan, the
 * parsed ids and switchId, none of which this class assigns. It refuses to create a pair that
 * already exists and returns the proxy's result string.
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
    /// The privateVLAN create sub-command.
    /// <list type="table">
    /// <listheader><term>Action (Alias)</term><description>In command line options</description></listheader>
    /// <item><term>privatevlan create (create privatevlan)</term><description>No</description></item>
    /// </list>
    /// </summary>
    [Command("privatevlan create",
        Help = "COMMANDPrivateVLANCreate", Description = "TargetPrivateVLANCreate")]
    [Command("create privatevlan", Alias = "privatevlan create")]
    [CommandConstants(MinParamNumber = 5, MaxParamNumber = 5)]
    internal class PrivateVLANCreate : PortGroupCommand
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
            // stringPrivateVlanId has two slots: index 0 for the primary id and 1 for the
            // secondary. The array is allocated before the checks, so an early failure leaves it
            // partly filled.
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

            //The privateVlanType
            if (string.IsNullOrEmpty(CommandParams[4]))
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.NotOmissible, "PrivateVlanType");
                return false;
            }
            // The type is kept as raw text; this method does not check its value.
            stringPrivateVlanType = CommandParams[4];
            Logger.CompleteMessage();
            // All five values are stored before the base parse runs.
            return base.ParseParams(args);
        }

        /// <summary>
        /// Performs privateVlan create command.
        /// </summary>
        /// <returns>Null.</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();
            //Check for vlanId.
            if (privateVlanFind)
            {
                // privateVlanFind set means the primary/secondary pair already exists. The message
                // shows the parsed numbers, e.g. "100,101", rather than the raw text.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined,
                    "PrivateVLAN ID", privatePrimaryId.ToString() + "," + privateSecondaryId.ToString()));
            }
            // privateVlan is passed as it stands, together with switchId.
            string result = Context.Instance.Proxy.CreatePrivateVlan(privateVlan, switchId);
            Logger.CompleteMessage();
            return result;
        }
    }
}
