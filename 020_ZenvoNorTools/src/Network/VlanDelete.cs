/*
 * Deletes VLANs found by name, or disconnects one VLAN from ports on a single switch. ParseParams
 * reads the VLAN name and the -type, -manager and -switch options, where -switch may be followed
 * by port names. Invoke first collects every VLAN whose name matches regardless of case, then
 * narrows that list to the VLANs the named manager or switch reports. Without a switch, the
 * narrowed list goes to DeleteVLAN with an empty switch id. With a switch, only the first VLAN is
 * disconnected from that switch's ports through DisconnectVlanPort. Each lookup that finds nothing
 * ends the command with ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// VLANを削除する
    /// </summary>
    [Command("vlandelete", Alias = "vlan delete")]
    [CommandConstants(MinParamNumber = 1, Options = new string[] {"-type", "-manager", "-switch"})]
    [Command("vlan delete", Help = "COMMANDVlanDelete", Description = "TargetVlandelete")]
    class VlanDelete : CommandBase
    {
        #region フィールド
        private   string                vlanName     = string.Empty;        // VLAN名
        // Option state set by ParseParams and read by Invoke. type defaults to NetvisorPro, the
        // only type that may run without -manager.
        private   ManagerType           type         = ManagerType.NetvisorPro;// 管理サーバの種類
        private   string                managerName  = string.Empty;        // 管理サーバ名
        // Culture captured when the command object is created and used for every message format.
        private   CultureInfo           culture      = CultureInfo.CurrentCulture;
        private   string                switchName   = string.Empty;        // スイッチ名
        // Port names given after the switch name in -switch. When it is empty, every port of the
        // switch that carries the VLAN is used.
        private   List<string>          portNameList = new List<string>(); 
        #endregion フィールド

        #region 実装
        /// <summary>
        /// パラメーター解析
        /// </summary>
        /// <param name="args">パラメーター</param>
        /// <returns>解析結果</returns>
        protected override bool ParseParams(string[] args)
        {
            // Exactly one positional argument, the VLAN name, is accepted, and it may not be
            // empty.
            if (1 != CommandParams.Length)
            {
                ParameterCheckErrorString = Resource.ParameterNumberError;
                return false;
            }

            if (string.IsNullOrEmpty(CommandParams[0]))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "VlanName");
                return false;
            }
            this.vlanName = CommandParams[0];

            #region 引数
            // Each option key is checked in turn, and any key other than these three makes parsing
            // fail.
            foreach (string key in OptionParamTable.Keys)
            {
                switch (key)
                {
                    case "-type":
                        if (0 == OptionParamTable[key].Length)
                        {
                            ParameterCheckErrorString = string.Format(culture, Resource.OptionError, key);
                            return false;
                        }
                        if (1 < OptionParamTable[key].Length)
                        {
                            ParameterCheckErrorString = string.Format(culture, Resource.NotSpecifiedTwoOrMore, key);
                            return false;
                        }
                        // Values are compared lower-cased: network selects NetvisorPro and pfc
                        // selects ProgrammableFlowController. Any other value fails.
                        if ("network" == OptionParamTable[key][0].ToLower())
                        {
                            this.type = ManagerType.NetvisorPro;
                        }
                        else if ("pfc" == OptionParamTable[key][0].ToLower())
                        {
                            this.type = ManagerType.ProgrammableFlowController;
                        }
                        else
                        {
                            ParameterCheckErrorString = string.Format(culture, Resource.NotSpecify, OptionParamTable[key][0]);
                            return false;
                        }
                        break;
                    case "-manager":
                        if (0 == OptionParamTable[key].Length)
                        {
                            ParameterCheckErrorString = string.Format(culture, Resource.OptionError, key);
                            return false;
                        }
                        if (1 < OptionParamTable[key].Length)
                        {
                            ParameterCheckErrorString = string.Format(culture, Resource.NotSpecifiedTwoOrMore, key);
                            return false;
                        }
                        this.managerName = OptionParamTable[key][0];
                        break;
                    case "-switch":
                        // -switch takes one or more values: the first is the switch name and the
                        // rest are port names. For example, -switch sw1 p1 p2 gives switchName sw1
                        // and portNameList [p1, p2].
                        if (1 > OptionParamTable[key].Length)
                        {
                            ParameterCheckErrorString = string.Format(culture, Resource.OptionError,
                                key);
                            return false;
                        }
                        this.switchName = OptionParamTable[key][0];
                        if (1 < OptionParamTable[key].Length)
                        {
                            this.portNameList = new List<string>(OptionParamTable[key]);
                            this.portNameList.RemoveAt(0);
                        }
                        break;
                    default:
                        ParameterCheckErrorString = string.Format(culture, Resource.OptionNoExistError, key);
                        return false;
                }
            }

            // パラメータが必須のオプション
            if (ManagerType.NetvisorPro != this.type && string.IsNullOrEmpty(this.managerName))
            {
                // Reached when a type other than NetvisorPro, such as pfc, was chosen without
                // -manager.
                ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-manager");
                return false;
            }
            #endregion 引数

            // -manager and -switch exclude each other, so Invoke narrows the VLAN list by at most
            // one of them.
            if (!string.IsNullOrEmpty(this.managerName) && !string.IsNullOrEmpty(this.switchName))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.OnlySpecifyError, "-manager");
                return false;
            }

            return true;
        }

        /// <summary>
        /// VLANを削除する
        /// </summary>
        /// <returns>実行結果文字列</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();

            // VLAN取得
            List<Guid> vlanIdlist = GetTargetVlanList();
            // No VLAN of that name exists at all, so the command stops before any manager or
            // switch lookup.
            if (0 == vlanIdlist.Count)
            {
                // コマンドが中断する時は、ArgumentExceptionを設定します
                throw new ArgumentException(string.Format(culture, Resource.NotFound, "VlanName", this.vlanName));
            }
            // With neither option, the full name-matched list is used as is, so every VLAN with
            // that name is deleted.
            List<Guid> resultVlanIdlist = vlanIdlist;
            if (!string.IsNullOrEmpty(this.managerName))
            {
                // 管理サーバ取得
                Model.Manager manager = GetManager();
                if (null == manager)
                {
                    // コマンドが中断する時は、ArgumentExceptionを設定します
                    throw new ArgumentException(string.Format(culture, Resource.ValueUnKnown, "Manager", this.managerName));
                }
                // Keeps only the name-matched VLANs that this manager also reports.
                resultVlanIdlist = this.GetManagersVlanList(manager, vlanIdlist);
            }
            Guid switchId = Guid.Empty;
            if (!string.IsNullOrEmpty(this.switchName))
            {
                // スイッチ取得
                switchId = GetTargetSwtichId();
                if (Guid.Empty == switchId)
                {
                    // コマンドが中断する時は、ArgumentExceptionを設定します
                    throw new ArgumentException(string.Format(culture, Resource.ValueUnKnown, "Switch", this.switchName));
                }
                // Keeps only the name-matched VLANs that the switch reports. Narrowing by manager
                // never happens on this path because the two options exclude each other.
                resultVlanIdlist = this.GetSwitchesVlanList(switchId, vlanIdlist);
            }
            // Narrowing left nothing, and the message names whichever of manager or switch was
            // given.
            if (0 == resultVlanIdlist.Count)
            {
                // コマンドが中断する時は、ArgumentExceptionを設定します
                throw new ArgumentException(string.Format(culture, Resource.NotFound2,
                                                                    "VlanName", this.vlanName, 
                                                                    string.IsNullOrEmpty(this.managerName) ? 
                                                                        this.switchName : this.managerName));
            }

            string returnString = string.Empty;
            // switchId stays empty unless -switch was given, so it decides between deleting the
            // VLANs outright and disconnecting ports.
            if (switchId == Guid.Empty)
            {
                returnString = Context.Instance.Proxy.DeleteVLAN(resultVlanIdlist.ToArray(), switchId);
            }
            else
            {
                // Only the first remaining VLAN is used on the switch path. Ports are either every
                // port of this switch on that VLAN or the listed names, each of which must exist.
                Guid vlanId = resultVlanIdlist[0];
                List<Guid> devicePortIdList = 0 == this.portNameList.Count ?
                                                this.GetTargetDevicePortData(switchId, vlanId) :
                                                this.GetTargetDevicePortData(switchId, vlanId, this.portNameList);
                returnString = Context.Instance.Proxy.DisconnectVlanPort(vlanId, devicePortIdList.ToArray());
            }

            Logger.CompleteMessage();

            // Returns the proxy's result string as the command output.
            return returnString;
        }

        /// <summary>
        /// 指定した管理サーバを取得する
        /// </summary>
        /// <returns>管理サーバ</returns>
        private Model.Manager GetManager()
        {
            // Guard for direct calls, since Invoke reaches this method only when a manager name is
            // set.
            if (string.IsNullOrEmpty(this.managerName))
            {
                throw new ArgumentException(string.Format(culture, Resource.NotOmissible, "-manager"));
            }

            Model.Manager manager = null;
            IList<Model.Manager> managerList = Context.Instance.Proxy.EnumerateManager();
            foreach (Model.Manager data in managerList)
            {
                // A manager matches when ManagerUtility.IsManagerByName accepts the name and its
                // type equals the -type choice. The first match wins, and null means none matched.
                if (Util.ManagerUtility.IsManagerByName(data, this.managerName) && this.type == data.Type)
                {
                    manager = data;
                    break;
                }
            }

            return manager;
        }

        /// <summary>
        /// 対象VLAN一覧取得
        /// </summary>
        /// <returns>対象VLANリスト</returns>
        private List<Guid> GetTargetVlanList()
        {
            List<Guid> vlanIdList = new List<Guid>();

            IList<Model.DeviceVlan> vlans = Context.Instance.Proxy.EnumerateVlan();
            foreach (Model.DeviceVlan vlan in vlans)
            {
                // Names are compared after ToLower, so every VLAN whose name differs only in
                // letter case is collected. All VLANs sharing one name end up in the list.
                if (this.vlanName.ToLower() != vlan.Name.ToLower())
                {
                    continue;
                }
                vlanIdList.Add(vlan.Identifier);
            }
            
            return vlanIdList;
        }

        /// <summary>
        /// 特定の管理サーバに含まれているVLAN一覧から、対象VLAN一覧に指定されているVLANのみ取得する
        /// </summary>
        /// <param name="manager">管理サーバ</param>
        /// <param name="vlanIdList">対象VLANリスト</param>
        /// <returns>管理サーバに含まれる対象VLAN一覧</returns>
        private List<Guid> GetManagersVlanList(Model.Manager manager, List<Guid> vlanIdList)
        {
            List<Guid> resultVlanIdList = new List<Guid>();

            // The manager's VLAN list drives the loop, so the result follows that list's order and
            // holds only ids that are also in vlanIdList.
            IList<Model.DeviceVlan> vlans = Context.Instance.Proxy.EnumerateDeviceVlanByManagerId(manager.Identifier);
            foreach (Model.DeviceVlan vlan in vlans)
            {
                //対象VLAN一覧に指定されているVLANであるかどうかを確認する
                if (vlanIdList.Contains(vlan.Identifier))
                {
                    resultVlanIdList.Add(vlan.Identifier);
                }
            }

            return resultVlanIdList;
        }

        /// <summary>
        /// 特定のスイッチに含まれているVLAN一覧から、対象VLAN一覧に指定されているVLANのみ取得する
        /// </summary>
        /// <param name="switchId">スイッチID</param>
        /// <param name="vlanIdList">対象VLANリスト</param>
        /// <returns>スイッチに含まれる対象VLAN一覧</returns>
        private List<Guid> GetSwitchesVlanList(Guid switchId, List<Guid> vlanIdList)
        {
            List<Guid> resultVlanIdList = new List<Guid>();

            // Same filtering as GetManagersVlanList, but against the VLANs the proxy reports for
            // this switch id.
            IList<Model.DeviceVlan> vlans = Context.Instance.Proxy.EnumerateVLANBySwitchId(switchId);
            foreach (Model.DeviceVlan vlan in vlans)
            {
                //対象VLAN一覧に指定されているVLANであるかどうかを確認する
                if (vlanIdList.Contains(vlan.Identifier))
                {
                    resultVlanIdList.Add(vlan.Identifier);
                }
            }

            return resultVlanIdList;
        }

        /// <summary>
        /// 指定したスイッチIdを取得する
        /// </summary>
        /// <returns>スイッチID</returns>
        private Guid GetTargetSwtichId()
        {
            Guid id = Guid.Empty;

            IList<Model.NetworkDevice> switchList = Context.Instance.Proxy.EnumerateNetworkDevice();
            foreach (Model.NetworkDevice swtich in switchList)
            {
                // The first device whose name matches, ignoring case, supplies the id. Guid.Empty
                // is returned when none matches, and Invoke treats that as an unknown switch.
                if (!string.Equals(switchName, swtich.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    continue;
                }

                id = swtich.Identifier;
                break;
            }

            return id;
        }

        /// <summary>
        /// スイッチに属しているポートを取得する
        /// </summary>
        /// <param name="switchId">スイッチID</param>
        /// <returns>対象ポートID一覧</returns>
        private List<Guid> GetTargetDevicePortData(Guid switchId, Guid vlanId)
        {
            List<Guid> resultPortIdList = new List<Guid>();
            // Every port carrying the VLAN is fetched, then kept only if its parent is the given
            // switch. The Contains check keeps each port id once.
            IList<Model.DevicePort> vlanPortList = Context.Instance.Proxy.EnumerateDevicePortByVlanId(vlanId);
            foreach (Model.DevicePort vlanPort in vlanPortList)
            {
                //スイッチに属しているポートであるかどうかを確認する
                if ((vlanPort.ParentId == switchId) && !resultPortIdList.Contains(vlanPort.Identifier))
                {
                    resultPortIdList.Add(vlanPort.Identifier);
                }
            }

            return resultPortIdList;
        }

        /// <summary>
        /// スイッチに属しているポートを取得する
        /// </summary>
        /// <param name="switchId">スイッチID</param>
        /// <returns>対象ポートID一覧</returns>
        private List<Guid> GetTargetDevicePortData(Guid switchId, Guid vlanId, List<string> targetPortList)
        {
            List<Guid> resultPortIdList = new List<Guid>();
            List<Model.DevicePort> vlanPortList = new List<Model.DevicePort>(
                                                        Context.Instance.Proxy.EnumerateDevicePortByVlanId(vlanId));
            Model.DevicePort vlanPort;
            // Each requested name must match, ignoring case, a port on this switch that carries
            // the VLAN. The first unmatched name stops the whole command, and a port named twice
            // is added once.
            foreach (string name in targetPortList)
            {
                vlanPort = vlanPortList.Find(
                    (port) => { return string.Equals(port.Name, name, StringComparison.CurrentCultureIgnoreCase) && port.ParentId == switchId; });
                if (null == vlanPort)
                {
                    //コマンドが中断する時は、ArgumentExceptionを設定します
                    throw new ArgumentException(string.Format(culture, Resource.NotFound, "Port", name));
                }
                if (!resultPortIdList.Contains(vlanPort.Identifier))
                {
                    resultPortIdList.Add(vlanPort.Identifier);
                }
            }

            return resultPortIdList;
        }
        #endregion 実装
    }
}
