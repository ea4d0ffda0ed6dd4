using System;
using System.Linq;
using ZenvoNor.Model;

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
  }
}
