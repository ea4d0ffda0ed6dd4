/*
 * Network operations: mapping physical network names to VLAN definitions and IDs, and reading
 * logical networks in five response revisions, singly or as lists. It lists the virtual switches
 * and port groups of a VM server or a resource pool. It creates, updates and deletes logical
 * networks, with update and create taking the v20140410 UpdateOrCreateLogicalNetwork request and
 * an ApiVersion. It also finds switches and port groups so their VLAN IDs can be set. Numbered
 * suffixes pick the response revision: GetLogicalNetwork2 through GetLogicalNetwork5 return the
 * v20121020, v20130406, v20131013 and v20140410 LogicalNetwork types in that order.
 */
using LogicalNetwork2 = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020.LogicalNetwork;
using LogicalNetwork3 = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406.LogicalNetwork;
using LogicalNetwork4 = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20131013.LogicalNetwork;
using LogicalNetwork5 = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20140410.LogicalNetwork;
using LogicalNetworks = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304.LogicalNetworks;
using LogicalNetworks2 = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020.LogicalNetworks;
using LogicalNetworks3 = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406.LogicalNetworks;
using LogicalNetworks4 = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20131013.LogicalNetworks;
using LogicalNetworks5 = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20140410.LogicalNetworks;
using VirtualSwitches = ZenvoNor.WebConnector.Models.Base.v20121020.VirtualSwitches;
using PortGroups = ZenvoNor.WebConnector.Models.Base.v20121020.PortGroups;
using PortGroups2 = ZenvoNor.WebConnector.Models.Base.v20121020.PortGroups2;
using PortGroups3 = ZenvoNor.WebConnector.Models.Base.v20140410.PortGroups;
using PortGroups4 = ZenvoNor.WebConnector.Models.Base.v20140410.PortGroups2;
using UpdateOrCreateLogicalNetwork = ZenvoNor.WebConnector.Models.Requests.LogicalNetworks.v20140410.UpdateOrCreateLogicalNetwork;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.Model;

namespace ZenvoNor.WebConnector.Logics
{
    public interface INetworkLogic : ILogic
    {
        /// <summary>
        /// Group配下で有効である物理ネットワーク名に対応するVLAN ID を取得します。
        /// </summary>
        /// <param name="group">ServerGroup</param>
        /// <param name="networkName">物理ネットワークの名称</param>
        /// <returns>物理ネットワーク名に対応するVLAN ID</returns>
        string GetVlanNameByNetworkName( Model.ServerGroup group , string networkName );

        /// <summary>
        /// 物理ネットワークに設定されているVlanの設定を所有する。
        /// </summary>
        VlanDefinition GetVlanDefinitionByNetworkName( NetworkSetting setting );

        /// <summary>
        /// 物理ネットワーク定義情報と関連する情報を取得
        /// </summary>
        /// <param name="networkName">物理ネットワーク名</param>
        /// <returns>物理ネットワーク定義情報</returns>
        NetworkSetting GetNetworkSettingByName( string networkName );

        /// <summary>
        /// Find counterpart of GetNetworkSettingByName, taking the same name and returning the same
        /// NetworkSetting type.
        /// </summary>
        NetworkSetting FindNetworkSettingByName( string networkName );

        LogicalNetwork2 GetLogicalNetwork2( string logicalNetwork );

        LogicalNetwork3 GetLogicalNetwork3( string logicalNetwork );

        LogicalNetwork4 GetLogicalNetwork4( string logicalNetwork );

        LogicalNetwork5 GetLogicalNetwork5( string logicalNetwork );

        /// <summary>
        /// The unnumbered list returns the v20120304 model; the numbered forms move through
        /// v20121020, v20130406, v20131013 and v20140410.
        /// </summary>
        LogicalNetworks EnumerateLogicalNetwork();

        LogicalNetworks2 EnumerateLogicalNetwork2();

        LogicalNetworks3 EnumerateLogicalNetwork3();

        LogicalNetworks4 EnumerateLogicalNetwork4();

        LogicalNetworks5 EnumerateLogicalNetwork5();

        /// <summary>
        /// Two overloads read a VLAN ID string, one from a VlanDefinition and one from a DeviceVlan
        /// port group; the SetVlanId pair below writes the same two kinds on a switch.
        /// </summary>
        string GetVlanId( VlanDefinition vlan );

        string GetVlanId( DeviceVlan vlan );

        /// <summary>
        /// Virtual switches of a VM server, as the v20121020 VirtualSwitches model.
        /// </summary>
        VirtualSwitches EnumerateVirtualSwitches( Model.Machine vms );

        /// <summary>
        /// 仮想サーバのポートグループを列挙します
        /// </summary>
        PortGroups EnumeratePortGroups( Model.Machine vms );
        /// <summary>
        /// For a VM server, EnumeratePortGroups2 returns the v20140410 PortGroups model instead of
        /// the v20121020 one.
        /// </summary>
        PortGroups3 EnumeratePortGroups2( Model.Machine vms );

        /// <summary>
        /// リソースプールのポートグループを列挙します。
        /// </summary>
        PortGroups2 EnumeratePortGroups( ResourcePoolCompound pool );
        /// <summary>
        /// Pool form of EnumeratePortGroups2, returning v20140410 PortGroups2 where the older
        /// overload returns v20121020 PortGroups2.
        /// </summary>
        PortGroups4 EnumeratePortGroups2( ResourcePoolCompound pool );

        /// <summary>
        /// 物理ネットワークを更新します。
        /// </summary>
        /// <param name="originalSetting">物理ネットワーク定義情報</param>
        void UpdateLogicalNetwork(
            NetworkSetting originalSetting , UpdateOrCreateLogicalNetwork req , ApiVersion ver  );

        /// <summary>
        /// 物理ネットワークを作成を行います。
        /// </summary>
        /// <param name="logicalNetwork">物理ネットワーク名</param>
        void CreateLogicalNetwork(
            string logicalNetwork , UpdateOrCreateLogicalNetwork req , ApiVersion ver  );

        /// <summary>
        /// 物理ネットワークを削除します。
        /// </summary>
        /// <param name="logicalNetwork">物理ネットワーク名</param>
        void DeleteLogicalNetwork( string logicalNetwork );

        /// <summary>
        /// スイッチを取得します。
        /// </summary>
        NetworkDevice GetSwitch( string switchName , WebSwitchType switchType );
        /// <summary>
        /// スイッチを取得します。
        /// </summary>
        NetworkDevice GetSwitch( Model.Machine vms , string switchName , WebSwitchType switchType );

        /// <summary>
        /// ポートグループを取得します。
        /// </summary>
        DeviceVlan GetPortGroup( NetworkDevice sw , string portGroupName );

        /// <summary>
        /// ポートグループを取得します。
        /// </summary>
        DeviceVlan FindPortGroup( NetworkDevice sw , string portGroupName );

        /// <summary>
        /// スイッチのVLAN IDを設定します。
        /// </summary>
        void SetVlanId( NetworkDevice sw , VlanDefinition vlan , string vlanId );

        /// <summary>
        /// スイッチのポートのVLAN IDを設定します。
        /// </summary>
        void SetVlanId( NetworkDevice sw , DeviceVlan vlan , string vlanId );
    }
}
