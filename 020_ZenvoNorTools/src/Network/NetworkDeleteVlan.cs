/*
 * Deletes one VLAN definition from a network's settings. ParseParams builds a VlanDefinition key
 * from the positional arguments (network name, switch type keyword, optional switch name) and the
 * required -vlanname option. Invoke loads the network, and GetTargetDeletedVlanDefinitionList
 * returns the existing definitions minus the one NetworkUtility.GetVlanDefinition matches against
 * that key. The shortened array is written back through UpdateNetworkSetting with the network's
 * tag. A missing network, an empty definition list or no match throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// ネットワーク構成に登録しているVLAN情報を削除する
    /// </summary>
    [CommandConstants(MinParamNumber = 4, MaxParamNumber = 5, Options = new string[] { "-vlanname", })]
    [Command("network delete-vlan", Help = "COMMANDNetworkDeleteVlan", Description = "TargetNetworkDeleteVlan")]
    class NetworkDeleteVlan : CommandBase
    {
        #region フィールド

        /// <summary>
        /// パラメータ文字列
        /// </summary>
        private const string NETWORKNAME = "NetworkName";
        // These names are used only to fill in the parameter error messages.
        private const string SWITCH_TYPE = "SwitchType";
        private const string SWITCHNAME = "SwitchName";
        private const string VLANNAME = "VlanName";

        /// <summary>
        /// 引数のネットワーク設定名
        /// </summary>
        private string networkName = string.Empty;

        /// <summary>
        /// 引数のVLAN定義
        /// </summary>
        private VlanDefinition vlanDefinition = new VlanDefinition();

        #endregion フィールド

        // Arguments come in a fixed order: network name, switch type, then an optional switch
        // name. More than three is rejected first, then each missing argument is reported by name.
        protected override bool ParseParams(string[] args)
        {
            //パラメータチェック
            if (CommandParams.Length > 3)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            if (CommandParams.Length < 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, NETWORKNAME);
                return false;
            }
            this.networkName = CommandParams[0];

            //SwitchType
            if (CommandParams.Length < 2)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, SWITCH_TYPE);
                return false;
            }

            // The keyword is lower-cased, so PHYSICAL and physical are treated alike. physicals,
            // physical and switchblade mark a port VLAN. virtual and distributed set no VLAN type
            // but limit the port group type to virtual port group or virtual machine. These
            // fields, together with the switch and VLAN names, form the key matched in Invoke.
            switch (CommandParams[1].ToLower())
            {
                // physicals leaves the switch type as Unknown, which is why a non-empty switch
                // name is refused for it below.
                case "physicals":       // スイッチタイプ指定なし
                    this.vlanDefinition.SwitchType = NetworkDeviceType.Unknown;
                    this.vlanDefinition.Type = VlanType.Port;
                    break;

                case "physical":        // 物理スイッチ
                    this.vlanDefinition.SwitchType = NetworkDeviceType.GeneralSwitch;
                    this.vlanDefinition.Type = VlanType.Port;
                    break;

                case "virtual":         // 仮想スイッチ
                    this.vlanDefinition.SwitchType = NetworkDeviceType.VirtualSwitch;
                    this.vlanDefinition.PortGroupType = NetworkType.VirtualPortGroup | NetworkType.VirtualMachine;
                    this.vlanDefinition.Type = VlanType.None;
                    break;

                case "distributed":     // 分散仮想スイッチ
                    this.vlanDefinition.SwitchType = NetworkDeviceType.DistributedVirtualSwitch;
                    this.vlanDefinition.PortGroupType = NetworkType.VirtualPortGroup | NetworkType.VirtualMachine;
                    this.vlanDefinition.Type = VlanType.None;
                    break;

                case "switchblade":     // スイッチブレード
                    this.vlanDefinition.SwitchType = NetworkDeviceType.SwitchBlade;
                    this.vlanDefinition.Type = VlanType.Port;
                    break;

                default:
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, SWITCH_TYPE, CommandParams[1]);
                    return false;
            }

            //スイッチ名
            if (CommandParams.Length == 3 && !string.IsNullOrEmpty(CommandParams[2]) && this.vlanDefinition.SwitchType == NetworkDeviceType.Unknown)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "SwitchType(physicals)", SWITCHNAME);
                return false;
            }
            else if (CommandParams.Length == 3)
            {
                this.vlanDefinition.SwitchName = CommandParams[2];
            }
            else if(this.vlanDefinition.SwitchType == NetworkDeviceType.GeneralSwitch || 
                    this.vlanDefinition.SwitchType == NetworkDeviceType.DistributedVirtualSwitch)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, SWITCHNAME);
                return false;
            }

            //VLAN名
            if (this.OptionParamTable.ContainsKey("-vlanname"))
            {
                if (this.OptionParamTable["-vlanname"].Length < 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, "-vlanname");
                    return false;
                }
                else if (this.OptionParamTable["-vlanname"].Length > 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, "-vlanname");
                    return false;
                }
                this.vlanDefinition.Name = this.OptionParamTable["-vlanname"][0];
            }
            else
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, VLANNAME);
                return false;
            }

            return true;
        }

        /// <summary>
        /// ネットワーク構成に登録しているVLAN情報を削除する。
        /// </summary>
        /// <returns>メッセージ</returns>
        protected override string Invoke()
        {
            this.Logger.StartMessage();

            //ネットワーク構成情報の取得
            Model.NetworkSetting networkSetting = NetworkUtility.GetNetworkSetting(this.networkName);
            if (networkSetting == null)
            {
                //コマンドが中断する時は、ArgumentExceptionを設定します
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, NETWORKNAME, this.networkName));
            }

            //ネットワーク構成情報のVLAN定義から削除対象を除いたものを取得
            networkSetting.VlanDefinitions = this.GetTargetDeletedVlanDefinitionList(this.vlanDefinition, networkSetting);

            // The whole settings object, with its VLAN list replaced, is sent back with the tag
            // fetched for this network's identifier.
            Context.Instance.Proxy.UpdateNetworkSetting(networkSetting, Context.Instance.Proxy.GetTagByNetworkId(networkSetting.Network.Identifier));

            this.Logger.CompleteMessage();

            return null;
        }

        /// <summary>
        /// ネットワーク設定のVLANを取得する。
        /// </summary>
        /// <param name="vlanDef">VLAN定義</param>
        /// <param name="network">ネットワーク設定</param>
        /// <returns>VLAN定義</returns>
        private VlanDefinition[] GetTargetDeletedVlanDefinitionList(VlanDefinition vlanDef, NetworkSetting network)
        {
            // A null or empty definition list is treated as not finding the requested name.
            if (network.VlanDefinitions == null || network.VlanDefinitions.Length < 1)
            {
                //コマンドが中断する時は、ArgumentExceptionを設定します
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound2, VLANNAME, vlanDef.Name, network.Network.Name));
            }

            // A copy of the array is searched and shortened. The array on the settings object is
            // replaced only when Invoke assigns the result, so a thrown error leaves it untouched.
            List<VlanDefinition> list = new List<VlanDefinition>(network.VlanDefinitions);

            //登録済みのVLANから削除対象を見つける
            VlanDefinition vlanDefinition = NetworkUtility.GetVlanDefinition(vlanDef, list);

            //指定されたVLAN名に該当するものがなかった場合、エラー
            if (vlanDefinition == null)
            {
                //コマンドが中断する時は、ArgumentExceptionを設定します
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound2, VLANNAME, vlanDef.Name, network.Network.Name));
            }

            //削除対象が見つかった場合、リストから削除して配列で返す
            list.Remove(vlanDefinition);

            // Only the one matched definition is removed. For example, three definitions with one
            // match return an array of two.
            return list.ToArray();
        }
    }
}
