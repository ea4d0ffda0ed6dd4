/*
 * Lists port groups for the node at a path in one of three views: private VLANs (-private), VXLANs
 * (-vxlan) or ordinary VLANs. The VLAN view can add traffic-shaping policies (-bandcontrol).
 * ParseParams checks the options, stores them as flags, then defers to ParseParamsVxlan or the
 * base ParseParams. Invoke reads those flags together with inherited fields such as targetNode,
 * deviceList, vxlanScopeList and pathId. Each branch fills one dictionary that maps a device or
 * scope name to an array of row dictionaries built by ShowUtility. The flags then choose the table
 * type, sub-target and layout passed to ShowNetworkDeviceList; output is printed there and Invoke
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ZenvoNor.Tools.Util;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Model;
using ZenvoNor.Common;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// The portgroup show sub-command.
    /// <list type="table">
    /// <listheader><term>Action (Alias)</term><description>In command line options</description></listheader>
    /// <item><term>portgroup show (show portgroup)</term><description>Yes (-private | -bandcontrol | -vertical | -vxlan)</description></item>
    /// </list>
    /// </summary>
    [Command("portgroup show",
        Help = "COMMANDPortGroupShow", Description = "TargetPortGroupShow")]
    [Command("show portgroup", Alias = "portgroup show")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 3,
        Options = new string[] { "-private", "-bandcontrol", "-vertical", "-vxlan" })]
    internal class PortGroupShow : PortGroupCommand
    {
        // Set from the option table in ParseParams and read in Invoke to pick the branch, table
        // type and output layout. Only verticalFlag may combine with any of the others.
        private bool privateVlanFlag;
        private bool bandcontrolFlag;
        private bool verticalFlag;
        private bool vxlanFlag;

        /// <summary>
        /// Analyzes input strings.
        /// </summary>
        /// <param name="args">The command input strings.</param>
        /// <returns>A value that indicates the success or failure of it.</returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            // Specified where target node is located.
            if (string.IsNullOrEmpty(CommandParams[0]))
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.NotOmissible, "Path");
                return false;
            }
            path = CommandParams[0];

            // -private, -bandcontrol and -vertical are plain switches: any value after them, e.g.
            // "-private x", fails with a format error. -vxlan gets no value check here.
            if (OptionParamTable.ContainsKey("-private") && OptionParamTable["-private"].Length > 0)
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.FormatError, "Option", "-private");
                return false;
            }

            if (OptionParamTable.ContainsKey("-bandcontrol") &&
                OptionParamTable["-bandcontrol"].Length > 0)
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.FormatError, "Option", "-bandcontrol");
                return false;
            }

            if (OptionParamTable.ContainsKey("-vertical") &&
                OptionParamTable["-vertical"].Length > 0)
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.FormatError, "Option", "-vertical");
                return false;
            }

            privateVlanFlag = OptionParamTable.ContainsKey("-private");
            bandcontrolFlag = OptionParamTable.ContainsKey("-bandcontrol");
            vxlanFlag = OptionParamTable.ContainsKey("-vxlan");

            // The three view options are pairwise exclusive, so at most one of -private,
            // -bandcontrol and -vxlan is set. This keeps Invoke's if/else-if chain and the
            // ternaries at its end in agreement on a single view.
            if (privateVlanFlag == true && bandcontrolFlag == true)
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "-bandcontrol", "-private");
                return false;
            }

            if (privateVlanFlag == true && vxlanFlag == true)
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "-vxlan", "-private");
                return false;
            }

            if (bandcontrolFlag == true && vxlanFlag == true)
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "-vxlan", "-bandcontrol");
                return false;
            }
            verticalFlag = OptionParamTable.ContainsKey("-vertical");
            Logger.CompleteMessage();
            // -vxlan takes the VXLAN lookup path; every other view goes through the base
            // ParseParams.
            return vxlanFlag ? ParseParamsVxlan() : base.ParseParams(args);
        }

        /// <summary>
        /// Performs portgroup show command.
        /// </summary>
        /// <returns>NULL.</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();
            // Get target nodes for NetworkDevice.
            Dictionary<string, Dictionary<string, string>[]> infoList =
                new Dictionary<string, Dictionary<string, string>[]>();

            if (privateVlanFlag)
            {
                // Private VLANs are refused for any target whose MachineType includes the VMServer
                // flag, including combined values that contain it.
                if ((targetNode.MachineType & MachineType.VMServer) == MachineType.VMServer)
                {
                    throw new ArgumentException(string.Format(
                        CultureInfo.CurrentCulture, Resource.PrivateVlanNoExistError, "NetworkType"));
                }

                Dictionary<string, PrivateVlan[]> privateVlanList = new Dictionary<string, PrivateVlan[]>();

                foreach (NetworkDevice tmpDeviceInfo in deviceList)
                {
                    // Keyed by device Name, so two devices with the same name share one entry and
                    // the later one replaces the earlier.
                    privateVlanList[tmpDeviceInfo.Name] =
                        Context.Instance.Proxy.EnumeratePrivateVlanBydvSwitchId(tmpDeviceInfo.Identifier);
                }

                foreach (KeyValuePair<string, PrivateVlan[]> tmpPair in privateVlanList)
                {
                    infoList[tmpPair.Key] = ShowUtility.GetPrivateVlanInfo(tmpPair.Key, tmpPair.Value);
                }
            }
            else if (vxlanFlag)
            {
                Dictionary<string, OverlayVlanSetting[]> vnsInfoList = new Dictionary<string, OverlayVlanSetting[]>();
                foreach (VirtualNetworkScope tmpDeviceInfo in vxlanScopeList)
                {
                    // VXLAN rows come from the VxlanList already held on each scope object; this
                    // branch makes no proxy call.
                    vnsInfoList[tmpDeviceInfo.Name] = tmpDeviceInfo.VxlanList;
                }
                foreach (KeyValuePair<string, OverlayVlanSetting[]> tmpPair in vnsInfoList)
                {
                    infoList[tmpPair.Key] = ShowUtility.GetVxlanAndPortGroupInfo(tmpPair.Key, tmpPair.Value);
                }
            }
            else
            {
                Dictionary<string, List<DeviceVlan>> vlanList = new Dictionary<string, List<DeviceVlan>>();
                // For a VM server, VLANs are found per server rather than per switch. Each
                // VlanDetail carries a SwitchId, which is looked up to get the device name used as
                // the grouping key.
                if ((targetNode.MachineType & MachineType.VMServer) == MachineType.VMServer)
                {
                    List<DeviceVlan> tmpListVlan = null;
                    VlanDetail[] details = Context.Instance.Proxy.EnumerateVlanDetailByVMServerId(pathId);

                    foreach (var vlanDetail in details)
                    {
                        Guid[] guids = { vlanDetail.SwitchId };
                        var networkDeviceCollection = Context.Instance.Proxy.QueryNetworkDevice(guids);
                        // A detail whose switch lookup returns null or an empty collection is
                        // dropped, so its VLAN appears under no device. When several devices come
                        // back, only the first is used.
                        if (networkDeviceCollection != null && networkDeviceCollection.Count != 0)
                        {
                            NetworkDevice networkDevice = networkDeviceCollection.ToArray()[0];
                            // Builds each per-name list one detail at a time. For example, three
                            // details on switches A, A and B give A two VLANs and B one.
                            if (vlanList.ContainsKey(networkDevice.Name))
                            {
                                tmpListVlan = vlanList[networkDevice.Name];
                            }
                            else
                            {
                                tmpListVlan = new List<DeviceVlan>();
                            }
                            tmpListVlan.Add(vlanDetail.DeviceVlan);
                            vlanList[networkDevice.Name] = tmpListVlan;
                        }
                    }
                }
                else
                {
                    foreach (NetworkDevice tmpDeviceInfo in deviceList)
                    {
                        // Outside the VM server case, each device in deviceList gets its own VLAN
                        // enumeration by its Identifier.
                        vlanList[tmpDeviceInfo.Name] =
                            (List<DeviceVlan>)Context.Instance.Proxy.EnumerateVLANBySwitchId(tmpDeviceInfo.Identifier);
                    }
                }
                foreach (KeyValuePair<string, List<DeviceVlan>> tmpPair in vlanList)
                {
                    if (!bandcontrolFlag)
                    {
                        // Without -bandcontrol each device's VLAN list becomes one block of plain
                        // VLAN rows.
                        infoList[tmpPair.Key] = ShowUtility.GetVlanInfo(tmpPair.Key, tmpPair.Value.ToArray());
                    }
                    else
                    {
                        //bandcontrolFlag is true
                        tmpPair.Value.Sort((vlan1, vlan2) => string.Compare(vlan1.Name, vlan2.Name, StringComparison.OrdinalIgnoreCase));

                        // The list was just sorted in place by VLAN name (ordinal, case ignored),
                        // so policy rows come out in name order. One proxy call is made per VLAN,
                        // and all rows for a device are flattened into a single array.
                        var resultValue = new List<Dictionary<string, string>>();
                        foreach (var deviceVlan in tmpPair.Value)
                        {
                            TrafficShapingPolicy[] traffic =
                                Context.Instance.Proxy.EnumerateTrafficShapingPolicyByVlanId(deviceVlan.Identifier);
                            resultValue.AddRange(
                                ShowUtility.GetTrafficShapingPolicyInfo(tmpPair.Key, deviceVlan, traffic));
                        }
                        infoList[tmpPair.Key] = resultValue.ToArray();
                    } // end if
                }// end for
            }//end if

            // The table type follows the exclusive view flags: private VLAN table, VXLAN CSV
            // table, else the plain VLAN table, which -bandcontrol narrows through subTarget.
            ElementType selectTable = privateVlanFlag ? ElementType.PrivateVlan : vxlanFlag ? ElementType.VxlanCsv : ElementType.Vlan;
            string subTarget = bandcontrolFlag ? "bandcontrol" : null;
            // -vertical switches the layout from CSV to vertical for whichever view was chosen.
            string showMode = verticalFlag ? ZenvoNor.Tools.Util.ShowUtility.showMode_Vertical : ZenvoNor.Tools.Util.ShowUtility.showMode_CSV;
            ShowUtility.ShowNetworkDeviceList(showMode, selectTable, subTarget, infoList);
            Logger.CompleteMessage();
            return null;
        }
    }
}
