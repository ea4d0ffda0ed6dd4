using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using LogicalNetworkBase = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304.LogicalNetworkBase;

namespace ZenvoNor.WebConnector.Logics {
  /// <summary>
  /// The logical networks (network settings) as the management server holds them, and their
  /// firewall settings from the web model.
  /// </summary>
  public partial class NetworkLogic {
    /// <summary>
    /// Every network setting of the management server.
    /// </summary>
    internal NetworkSetting[] EnumerateNetworkSetting() {
      return Client.EnumerateNetworkSetting();
    }

    /// <summary>
    /// 論理ネットワーク情報を返す実装メソッド (論理ネットワーク名の順)
    /// </summary>
    internal T EnumerateLogicalNetworkInternal<T, E>(Impl.v20120304.LogicalNetworkLogic conv) where T : List<E>, new() where E : LogicalNetworkBase {
      NetworkSetting[] settings = EnumerateNetworkSetting() ?? new NetworkSetting[0];
      using (Transaction session = Cmdb.Default.GetTransaction()) {
        return settings.Where(e => e.Network != null)
          .OrderBy(e => e.Network.Name)
          .Select(e => conv.CreateLogicalNetworkFromCmdbModel(session, e.ToCmdbModel()))
          .Cast<E>()
          .ToCollection<T, E>();
      }
    }

    /// <summary>
    /// The VLANs of the VM server's switches, each with its switch and logical network.
    /// </summary>
    internal VlanDetail[] EnumerateVlanDetailByVMS(Transaction session, Machine vms) {
      return Client.EnumerateVlanDetailByVMServerId(vms.Identifier) ?? new VlanDetail[0];
    }

    /// <summary>
    /// Web モデルをファイアウォール設定連携モデルに変換する (指定がなければ null)
    /// </summary>
    internal FirewallSetting[] CreateFirewallSettingsFromWebModel(NetworkSetting setting, Models.Base.v20130406.FirewallSetting req) {
      if (req == null) {
        return null;
      }
      FirewallSetting firewall = setting.FirewallSettings.IsNotEmpty() ? setting.FirewallSettings[0] : new FirewallSetting();
      firewall.NetworkId = setting.Network.Identifier;
      firewall.FirewallName = req.Firewall;
      firewall.AddressTranslationFlag = req.AddressTranslation;
      firewall.FirewallProfiles = CreatePacketFilteringRulesFromWebModel(req.PacketFilteringRules);
      return new FirewallSetting[] { firewall };
    }
  }
}
