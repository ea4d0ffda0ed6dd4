/*
 * Updates an existing port group's VLAN settings and, optionally, its traffic-shaping (band
 * control) policy. ParseParams takes exactly three positional values (port group, network device,
 * path) and reads -vlan into the inherited type and id strings. It parses -bandcontrol into flags
 * and three long values, then calls the base ParseParams. Invoke checks inherited lookup results
 * such as vlanFind, deviceVlan, vlanType, primaryId and switchType, and copies the new VLAN type
 * and ids onto deviceVlan. It turns band-control values into a TrafficShapingPolicy and sends both
 * through UpdateVLAN; without -bandcontrol the policy argument is null.
 */
using System;
using System.Globalization;
using System.IO;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using ZenvoNor.UniversalConnector;
using System.Text;
using ZenvoNor.Common;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// The portgroup update sub-command.
    /// <list type="table">
    /// <listheader><term>Action (Alias)</term><description>In command line options</description></listheader>
    /// <item><term>portgroup update (update portgroup)</term><description>No</description></item>
    /// </list>
    /// </summary>
    [Command("portgroup update",
        Help = "COMMANDPortGroupUpdate", Description = "TargetPortGroupUpdate")]
    [Command("update portgroup", Alias = "portgroup update")]
    [CommandConstants(MinParamNumber = 5, MaxParamNumber = 13,
        Options = new string[] { keyVlan, keyBandControl })]
    internal class PortGroupUpdate : PortGroupCommand
    {
        // Constant identification symbol.
        private const string keyVlan = "-vlan";
        // Option values are lowered with ToLower before comparison, so these keywords and the type
        // values in/out match in any case.
        private const string keyBandControl = "-bandcontrol";
        private const string on = "on";
        private const string off = "off";
        private const string ave = "ave";
        private const string peak = "peak";
        private const string burst = "burstsize";
        private const string typeSign = "type";
        private const string inSign = "in";
        private const string outSign = "out";
        // Set once -bandcontrol passes its value-count check; Invoke builds a policy only when
        // this is true.
        private bool isSpecifyBndCtrl;
        // on sets it and off clears it. It decides whether ave, peak and burstsize are all
        // required (on) or all forbidden (off).
        private bool isBandControl;
        // long.MinValue marks a value that was not given, so the checks below can tell an omitted
        // key from one given as 0 or a negative number.
        private long averageBandwidth = long.MinValue;
        private long peakBandwidth = long.MinValue;
        private long burstSize = long.MinValue;
        // Keeps its default value unless type=in or type=out is given. Invoke compares it against
        // TrafficShapingType.Default.
        private TrafficShapingType controlType;
        private TrafficShapingPolicy traffic;
        // The raw "key=value" texts. They are quoted in error messages and, once non-null, mark a
        // key as already given.
        private string aveString;
        private string peakString;
        private string burstString;

        /// <summary>
        /// Analyzes input strings.
        /// </summary>
        /// <param name="args">The command input strings.</param>
        /// <returns>A value that indicates the success or failure of it.</returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();
            // Exactly three positional values are required; any other count fails with the
            // parameter-number error before any field is set.
            if (CommandParams.Length != 3)
            {
                // Parameter number error.
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }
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

            // The path.
            if (string.IsNullOrEmpty(CommandParams[2]))
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.NotOmissible, "Path");
                return false;
            }
            path = CommandParams[2];

            if (OptionParamTable.ContainsKey(keyVlan))
            {
                // -vlan takes one to three values: the type alone, the type and one VLAN id, or
                // the type with a primary and a secondary id. With only the type, stringVlanId is
                // left as it was.
                if (OptionParamTable[keyVlan].Length < 1 || OptionParamTable[keyVlan].Length > 3)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError,
                        "Option", keyVlan);
                    return false;
                }
                else
                {
                    // VlanType.
                    if (string.IsNullOrEmpty(OptionParamTable[keyVlan][0]))
                    {
                        ParameterCheckErrorString = string.Format(
                            CultureInfo.CurrentCulture, Resource.NotOmissible, "VLANType");
                        return false;
                    }
                    stringVlanType = OptionParamTable[keyVlan][0];

                    // Set VlanId string.
                    if (OptionParamTable[keyVlan].Length == 2)
                    {
                        stringVlanId = new String[1];
                        stringVlanId[0] = OptionParamTable[keyVlan][1];
                    }

                    // Set PrivateVlanId string.
                    if (OptionParamTable[keyVlan].Length == 3)
                    {
                        stringVlanId = new String[2];
                        stringVlanId[0] = OptionParamTable[keyVlan][1];
                        stringVlanId[1] = OptionParamTable[keyVlan][2];
                    }
                }
            }

            if (OptionParamTable.ContainsKey(keyBandControl))
            {
                if (OptionParamTable[keyBandControl].Length < 1 ||
                    OptionParamTable[keyBandControl].Length > 5)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError,
                        "Option", keyBandControl);
                    return false;
                }
                else
                {
                    // set specifyflag
                    isSpecifyBndCtrl = true;
                    // The first -bandcontrol value must be on or off. For example, "-bandcontrol
                    // on ave=100 peak=200 burstsize=10" sets isBandControl, and the loop below
                    // then parses the three key=value pairs.
                    switch (OptionParamTable[keyBandControl][0].ToLower())
                    {
                        case on:
                            isBandControl = true;
                            break;
                        case off:
                            isBandControl = false;
                            break;
                        default:
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, keyBandControl, OptionParamTable[keyBandControl][0]);
                            return false;
                    }

                    for (int index = 1; index < OptionParamTable[keyBandControl].Length; index++)
                    {
                        // Each later value must split on '=' into exactly two parts. "ave" and
                        // "ave=1=2" fail with a format error, as does an unknown key.
                        string[] token = OptionParamTable[keyBandControl][index].Split('=');
                        if (token.Length != 2)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                Resource.FormatError, "Option", keyBandControl);
                            return false;
                        }
                        bool result = true;

                        switch (token[0].ToLower())
                        {
                            case ave:
                                // A non-null raw string means the key was already seen, so "ave=1
                                // ave=2" is reported as a duplicate.
                                if (aveString != null)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, keyBandControl, token[0]);
                                    return false;
                                }
                                aveString = OptionParamTable[keyBandControl][index];
                                // A value that is not a valid long leaves result false and is
                                // reported as an illegal value after the switch.
                                result = long.TryParse(token[1], out averageBandwidth);
                                break;
                            case peak:
                                if (peakString != null)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, keyBandControl, token[0]);
                                    return false;
                                }

                                peakString = OptionParamTable[keyBandControl][index];
                                result = long.TryParse(token[1], out peakBandwidth);
                                break;
                            case burst:
                                if (burstString != null)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, keyBandControl, token[0]);
                                    return false;
                                }
                                burstString = OptionParamTable[keyBandControl][index];
                                result = long.TryParse(token[1], out burstSize);
                                break;
                            case typeSign:
                                // type accepts only in or out; the error names the key as typed
                                // rather than the rejected value.
                                switch (token[1].ToLower())
                                {
                                    case inSign:
                                        controlType = TrafficShapingType.In;
                                        break;
                                    case outSign:
                                        controlType = TrafficShapingType.Out;
                                        break;
                                    default:
                                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                            Resource.InvalidValueError, keyBandControl, token[0]);
                                        return false;
                                }
                                break;
                            default:
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                    Resource.FormatError, "Option", keyBandControl);
                                return false;
                        }
                        if (!result)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, keyBandControl, token[0]);
                            return false;
                        }
                    }

                    if (isBandControl)
                    {
                        // check bandcontrol param
                        // check value(ave, peak ,burst)
                        if ((averageBandwidth == long.MinValue) ||
                            (peakBandwidth == long.MinValue) ||
                            (burstSize == long.MinValue))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible,
                                (averageBandwidth == long.MinValue ? " ave" : string.Empty) +
                                (peakBandwidth == long.MinValue ? " peak" : string.Empty) +
                                (burstSize == long.MinValue ? " burstsize" : string.Empty));
                            return false;
                        }
                        // check 0 .-
                        if (averageBandwidth < 1 || peakBandwidth < 1 || burstSize < 1)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                Resource.NotSpecify,
                                (averageBandwidth < 1 ? " " + aveString : string.Empty) +
                                (peakBandwidth < 1 ? " " + peakString : string.Empty) +
                                (burstSize < 1 ? " " + burstString : string.Empty));
                            return false;
                        }
                        //check ave peak
                        if (peakBandwidth < averageBandwidth)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                Resource.ComparisonError, ave, peak);
                            return false;
                        }
                    }
                    else
                    {
                        // bindctrl off
                        if (averageBandwidth > long.MinValue ||
                            peakBandwidth > long.MinValue ||
                            burstSize > long.MinValue)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                Resource.NotSpecify,
                                (averageBandwidth > long.MinValue ? " ave" : string.Empty) +
                                (peakBandwidth > long.MinValue ? " peak" : string.Empty) +
                                (burstSize > long.MinValue ? " burstsize" : string.Empty));
                            return false;
                        }
                    }
                }
            }
            Logger.CompleteMessage();
            // Reached only when every option check above passed.
            return base.ParseParams(args);
        }
        /// <summary>
        /// Performs portgroup update command.
        /// </summary>
        /// <returns>Null.</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();
            // Get the parameters.
            // Vlan check.
            if (!vlanFind)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound,
                    "PortGroupName", portGroupName));
            }

            // A private VLAN requested on a switch flagged as unmatched is rejected before
            // deviceVlan is changed.
            if (isUnmatchPrivateVlanSwitch)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.NotCreate, "switch", "private VLAN"));
            }

            // Masking off PortGroupOnvSwitch leaves the other type flags; if any of them is set,
            // the update is refused.
            if ((deviceVlan.PortGroupType & (~PortGroupType.PortGroupOnvSwitch)) > 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotUpdate,
                    "NetworkType"));
            }

            if (vlanType == VlanType.Private && !privateVlanIdFind)
            {
                // For a private VLAN both ids must name an existing private VLAN pair; the error
                // shows them as "primary,secondary".
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotDefined,
                    "VlanId", primaryId.ToString() + "," + secondaryId.ToString()));
            }

            // switch distributed Virtual switch, bandcontrol, type = null
            if (switchType != NetworkDeviceType.DistributedVirtualSwitch && controlType != TrafficShapingType.Default)
            {
                // A band-control direction is accepted only on a distributed virtual switch; on
                // any other switch type a non-default controlType is refused.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify,
                    "-bandcontrol type"));
            }

            // Set the updated DeviceVlan data.
            if (vlanType != VlanType.Default)
            {
                // VlanType.Default means -vlan did not change the type, so the type already on
                // deviceVlan is kept.
                deviceVlan.Type = vlanType;
            }

            if (vlanType == VlanType.Vlan)
            {
                deviceVlan.VlanId = primaryId;
            }

            if (vlanType == VlanType.Private)
            {
                // A private VLAN sets both ids, while a plain VLAN sets only VlanId and leaves
                // SecondaryId as it was.
                deviceVlan.VlanId = primaryId;
                deviceVlan.SecondaryId = secondaryId;
            }

            //Update TrafficShapingPolicy.
            if (isSpecifyBndCtrl)
            {
                // A new policy is built, so with band control off it carries only Type plus
                // whatever defaults the class gives its bandwidth fields.
                traffic = new TrafficShapingPolicy();
                if (isBandControl)
                {
                    StringBuilder over = new StringBuilder();
                    // Bandwidths are multiplied by 1000 and the burst size by 1024, e.g. ave=100
                    // becomes 100000 and burstsize=10 becomes 10240. In unchecked arithmetic a
                    // product past long.MaxValue wraps and can come out negative. Such values are
                    // collected and reported together in one error.
                    traffic.AverageBandwidth = averageBandwidth * 1000;
                    if (traffic.AverageBandwidth < 0) { over.Append(aveString); }
                    traffic.PeakBandwidth = peakBandwidth * 1000;
                    if (traffic.PeakBandwidth < 0)
                    {
                        if (over != null) { over.Append(" "); }
                        over.Append(peakString);
                    }
                    traffic.BurstSize = burstSize * 1024;
                    if (traffic.BurstSize < 0)
                    {
                        if (over != null) { over.Append(" "); }
                        over.Append(burstString);
                    }
                    if (over.Length > 0)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify,
                            over));
                    }
                }
                traffic.Type = controlType;
                Logger.DebugLogging(string.Format("AverageBandwidth : {0}", traffic.AverageBandwidth));
                Logger.DebugLogging(string.Format("PeakBandwidth : {0}", traffic.PeakBandwidth));
                Logger.DebugLogging(string.Format("BurstSize : {0}", traffic.BurstSize));
                Logger.DebugLogging(string.Format("TrafficShapingType : {0}", traffic.Type));
            }
            // traffic is null when -bandcontrol was not given, and UpdateVLAN is called with the
            // changed deviceVlan either way. The method returns the proxy's result.
            string result = Context.Instance.Proxy.UpdateVLAN(deviceVlan, null, switchId, traffic);
            Logger.CompleteMessage();
            return result;
        }
    }
}
