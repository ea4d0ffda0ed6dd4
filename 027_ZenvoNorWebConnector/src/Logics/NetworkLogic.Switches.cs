using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;

namespace ZenvoNor.WebConnector.Logics {
  /// <summary>
  /// The switches of a virtual server and the port groups of a switch, as the management server
  /// holds them.
  /// </summary>
  public partial class NetworkLogic {
    /// <summary>
    /// [INetworkLogic] 仮想サーバの仮想スイッチ一覧を返す
    /// </summary>
    public Models.Base.v20121020.VirtualSwitches EnumerateVirtualSwitches(Machine vms) {
      var switches = Client.EnumerateNetworkDeviceByMachineIdAndType(vms.Identifier, NetworkDeviceType.VirtualSwitch);
      return new Models.Base.v20121020.VirtualSwitches((switches ?? new NetworkDeviceCollection()).Select(e => new Models.Base.v20121020.VirtualSwitch()));
    }

    /// <summary>
    /// [INetworkLogic] Switch とポートグループ名から VLAN 定義を探す (なければ null)
    /// </summary>
    public DeviceVlan FindPortGroup(NetworkDevice sw, string portGroupName) {
      var vlans = Client.EnumerateVLANBySwitchId(sw.Identifier);
      return vlans == null ? null : vlans.FirstOrDefault(e => e.Name == portGroupName);
    }

    /// <summary>
    /// Switch 定義を Switch 名と Switch 種別から探す (なければ null)
    /// </summary>
    internal NetworkDevice FindSwitch(string switchName, WebSwitchType switchType) {
      return FindSwitch(Client.EnumerateNetworkDevice(), switchName, switchType);
    }

    /// <summary>
    /// 仮想サーバの Switch (仮想スイッチ、分散スイッチ) を Switch 名と Switch 種別から探す
    /// </summary>
    internal NetworkDevice FindSwitch(Machine vms, string switchName, WebSwitchType switchType) {
      return FindSwitch(Client.EnumerateVirtualSwitchByVMServerId(vms.Identifier), switchName, switchType);
    }

    private static NetworkDevice FindSwitch(IEnumerable<NetworkDevice> switches, string switchName, WebSwitchType switchType) {
      return switches == null ? null : switches.FirstOrDefault(e => e.Name == switchName && e.Type.ToWebSwitchType() == switchType);
    }

    /// <summary>
    /// 分散スイッチの Private VLAN 定義を VLAN ID の組から探す (なければ null)
    /// </summary>
    internal PrivateVlan FindPrivateVlan(NetworkDevice sw, int primaryId, int secondaryId) {
      var vlans = Client.EnumeratePrivateVlanBydvSwitchId(sw.Identifier);
      return vlans == null ? null : vlans.FirstOrDefault(e => e.PrimaryId == primaryId && e.SecondaryId == secondaryId);
    }
  }
}
