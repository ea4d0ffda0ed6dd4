/*
 * Handles a web API's logical-network operations by converting between request and response models
 * for several API versions and the connector's NetworkSetting model. Name lookups go through a
 * cache of every network setting that is loaded on first use; create, update and delete set it
 * back to null so the next lookup reloads it. The networks available to each server group are
 * cached separately, filled once per group and kept. Version-specific public methods take a
 * converter from LogicFactory and pass it to a shared generic method that does the work inside a
 * CMDB transaction. Create and update both run CreateLogicalNetworkFromWebModel, which checks and
 * maps scope, tenant, name, VLAN, IP address pools and firewall settings before the client call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Logics.Impl.v20120304;
using ZenvoNor.WebConnector.Logics.Impl.v20121020;
using ZenvoNor.WebConnector.Logics.Impl.v20130406;
using ZenvoNor.WebConnector.Logics.Impl.v20131013;
using ZenvoNor.WebConnector.Logics.Impl.v20140410;
using ZenvoNor.WebConnector.Models.Base.v20121020;
using ZenvoNor.WebConnector.Models.Base.v20131013;
using ZenvoNor.WebConnector.Models.Base.v20140410;
using ZenvoNor.WebConnector.Models.Requests.LogicalNetworks.v20140410;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020;
using LogicalNetworkBase = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304.LogicalNetworkBase;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20131013;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20140410;
using ZenvoNor.WebConnector.Models.Validator;
using NetworkSetting = ZenvoNor.Model.NetworkSetting;

namespace ZenvoNor.WebConnector.Logics {
  public partial class NetworkLogic : LogicBase, INetworkLogic {
    /// <summary>
    /// Cache of all network settings. Null means not loaded yet: FindNetworkSettingByName fills it,
    /// and UpdateLogicalNetwork, CreateLogicalNetwork and DeleteLogicalNetwork reset it to null
    /// after their client calls.
    /// </summary>
    NetworkSetting[] NetworkSettings {
      get;
      set;
    }

    /// <summary>
    /// Networks available to each server group, keyed by group identifier. A null reply from the
    /// client is stored as an empty array, so that group is not queried again and every lookup in
    /// it fails the availability check.
    /// </summary>
    Dictionary<Guid, Network[]> AvailableNetwork {
      get;
      set;
    }

    /// <summary>
    /// Starts with the settings cache unloaded and no group entries.
    /// </summary>
    public NetworkLogic() {
      NetworkSettings = null;
      AvailableNetwork = new Dictionary<Guid, Network[]>();
    }

    /// <summary>
    /// 論理ネットワーク名から VLAN 定義の名称を取得する
    /// </summary>
    public string GetVlanNameByNetworkName(ServerGroup group, string networkName) {
      // Throws if the name is unknown or not available to the group. Returns null when the network
      // does not have exactly one virtual-machine VLAN definition.
      NetworkSetting setting = GetNetworkSettingByName(group, networkName);
      VlanDefinition vlan = GetVlanDefinitionByNetworkName(setting);
      if (vlan == null) {
        return null;
      }
      return vlan.Name;
    }

    public VlanDefinition GetVlanDefinitionByNetworkName(NetworkSetting setting) {
      // Only definitions whose PortGroupType has the VirtualMachine flag count. A definition built
      // by CreateVlanDefinitionsFromWebModel for a virtual or distributed switch carries
      // VirtualPortGroup|VirtualMachine and so matches.
      var vlan = setting.VlanDefinitions.Where(e => e.PortGroupType.IsSet(NetworkType.VirtualMachine));

      if (vlan.IsEmpty()) {
        Logger.Warn("Logical network has no VLAN definition: network=[{0}]", setting.Network.Name);
        return null;
      }
      // Having too many definitions gives the same null as having none, so the caller cannot tell
      // the two cases apart without the warning logs.
      if (vlan.Count() > 1) {
        Logger.Warn("Logical network has too many VLAN definitions: network=[{0}], vlan=[{1}]", setting.Network.Name, vlan.Join(", "));
        return null;
      }
      return vlan.First();
    }

    /// <summary>
    /// 論理ネットワーク名から NetworkSetting インスタンスを取得する
    /// </summary>
    /// <exception cref="HttpNetworkSettingNotFoundException"></exception>
    internal NetworkSetting GetNetworkSettingByName(ServerGroup group, string networkName) {
      // Resolves the name globally first, so an unknown name throws before any group query is
      // made.
      NetworkSetting setting = GetNetworkSettingByName(networkName);

      if (!AvailableNetwork.ContainsKey(group.Identifier)) {
        // The client is queried once per group for the life of this instance. Later calls for the
        // same group reuse the stored array.
        AvailableNetwork[group.Identifier] = Client.EnumerateAvailableNetwork(ElementType.ServerGroup, group.Identifier) ?? new Network[] { };
      }
      Network[] networks = AvailableNetwork[group.Identifier];
      // Availability is matched by identifier, not by name, so a renamed network still matches its
      // group entry.
      bool avail = networks.Any(e => e.Identifier == setting.Network.Identifier);
      // Logs the names the group can use, then throws the same not-found exception as for an
      // unknown name. Callers therefore see one error type for both cases.
      if (!avail) {
        Logger.Error("Logical network not available in group: network=[{0}]", networkName);
        foreach (var network in networks) {
          Logger.Info("  Available logical network=[{0}]", network.Name);
        }
        throw new HttpNetworkSettingNotFoundException(networkName);
      }
      return setting;
    }

    /// <summary>
    /// 論理ネットワーク名から NetworkSetting インスタンスを取得する
    /// </summary>
    /// <exception cref="HttpNetworkSettingNotFoundException"></exception>
    public NetworkSetting GetNetworkSettingByName(string networkName) {
      NetworkSetting setting = FindNetworkSettingByName(networkName);
      if (setting == null) {
        throw new HttpNetworkSettingNotFoundException(networkName);
      }
      return setting;
    }

    /// <summary>
    /// 論理ネットワーク名から NetworkSetting インスタンスを取得する
    /// </summary>
    public NetworkSetting FindNetworkSettingByName(string networkName) {
      // Loads on first use or after a reset. A null result becomes an empty array, which keeps the
      // cache non-null, so nothing is reloaded until a mutating method clears it.
      if (NetworkSettings == null) {
        NetworkSettings = EnumerateNetworkSetting() ?? (new NetworkSetting[0]);
        DebugLogNetworkSettings(NetworkSettings);
      }
      // Settings with no Network are skipped. The == comparison is ordinal and case-sensitive, and
      // if two settings share a name the first one in the array wins.
      return NetworkSettings.Where(e => e.Network != null).FirstOrDefault(e => e.Network.Name == networkName);
    }

    /// <summary>
    /// 指定した論理ネットワークの情報を参照する
    /// </summary>
    /// <param name="logicalNetwork">論理ネットワーク名</param>
    /// <exception cref="HttpNetworkSettingNotFoundException"></exception>
    public Models.Responses.LogicalNetworks.v20121020.LogicalNetwork GetLogicalNetwork2(string logicalNetwork) {
      // GetLogicalNetwork2 through GetLogicalNetwork5 each pair a response type with the converter
      // of the same version. The cast in GetLogicalNetworkInternal depends on that pairing.
      return GetLogicalNetworkInternal<Models.Responses.LogicalNetworks.v20121020.LogicalNetwork>(logicalNetwork, LogicFactory.Get<Impl.v20121020.LogicalNetworkLogic>());
    }

    /// <summary>
    /// 指定した論理ネットワークの情報を参照する
    /// </summary>
    /// <param name="logicalNetwork">論理ネットワーク名</param>
    /// <exception cref="HttpNetworkSettingNotFoundException"></exception>
    public Models.Responses.LogicalNetworks.v20130406.LogicalNetwork GetLogicalNetwork3(string logicalNetwork) {
      return GetLogicalNetworkInternal<Models.Responses.LogicalNetworks.v20130406.LogicalNetwork>(logicalNetwork, LogicFactory.Get<Impl.v20130406.LogicalNetworkLogic>());
    }

    /// <summary>
    /// 指定した論理ネットワークの情報を参照する
    /// </summary>
    /// <param name="logicalNetwork">論理ネットワーク名</param>
    /// <exception cref="HttpNetworkSettingNotFoundException"></exception>
    public Models.Responses.LogicalNetworks.v20131013.LogicalNetwork GetLogicalNetwork4(string logicalNetwork) {
      return GetLogicalNetworkInternal<Models.Responses.LogicalNetworks.v20131013.LogicalNetwork>(logicalNetwork, LogicFactory.Get<Impl.v20131013.LogicalNetworkLogic>());
    }

    /// <summary>
    /// 指定した論理ネットワークの情報を参照する
    /// </summary>
    /// <param name="logicalNetwork">論理ネットワーク名</param>
    /// <exception cref="HttpNetworkSettingNotFoundException"></exception>
    public Models.Responses.LogicalNetworks.v20140410.LogicalNetwork GetLogicalNetwork5(string logicalNetwork) {
      return GetLogicalNetworkInternal<Models.Responses.LogicalNetworks.v20140410.LogicalNetwork>(logicalNetwork, LogicFactory.Get<Impl.v20140410.LogicalNetworkLogic>());
    }

    /// <summary>
    /// 指定した論理ネットワークの情報を参照する内部メソッド
    /// </summary>
    /// <param name="logicalNetwork">論理ネットワーク名</param>
    /// <returns>論理ネットワーク情報</returns>
    internal T GetLogicalNetworkInternal<T>(string logicalNetwork, Impl.v20120304.LogicalNetworkLogic conv) where T : LogicalNetworkBase {
      // The setting is resolved by name, which throws if it is unknown, and converted with the
      // open session. The converter's result is cast to T, so a converter that returns another
      // type would throw InvalidCastException.
      using (Transaction session = Cmdb.Default.GetTransaction()) {
        return (T)conv.CreateLogicalNetworkFromCmdbModel(session, GetNetworkSettingByName(logicalNetwork).ToCmdbModel());
      }
    }

    /// <summary>
    /// 論理ネットワーク情報を返す (v2012-03-04)
    /// </summary>
    public Models.Responses.LogicalNetworks.v20120304.LogicalNetworks EnumerateLogicalNetwork() {
      // Each EnumerateLogicalNetwork variant gets the converter for its API version and pairs it
      // with the matching collection and item types.
      Impl.v20120304.LogicalNetworkLogic conv = LogicFactory.Get<Impl.v20120304.LogicalNetworkLogic>();
      return EnumerateLogicalNetworkInternal<Models.Responses.LogicalNetworks.v20120304.LogicalNetworks, Models.Responses.LogicalNetworks.v20120304.LogicalNetwork>(conv);
    }

    /// <summary>
    /// 論理ネットワーク情報を返す (v2012-10-20)
    /// </summary>
    public Models.Responses.LogicalNetworks.v20121020.LogicalNetworks EnumerateLogicalNetwork2() {
      Impl.v20121020.LogicalNetworkLogic conv = LogicFactory.Get<Impl.v20121020.LogicalNetworkLogic>();
      return EnumerateLogicalNetworkInternal<Models.Responses.LogicalNetworks.v20121020.LogicalNetworks, Models.Responses.LogicalNetworks.v20121020.LogicalNetwork>(conv);
    }

    /// <summary>
    /// 論理ネットワーク情報を返す (v2013-04-06)
    /// </summary>
    public Models.Responses.LogicalNetworks.v20130406.LogicalNetworks EnumerateLogicalNetwork3() {
      Impl.v20130406.LogicalNetworkLogic conv = LogicFactory.Get<Impl.v20130406.LogicalNetworkLogic>();
      return EnumerateLogicalNetworkInternal<Models.Responses.LogicalNetworks.v20130406.LogicalNetworks, Models.Responses.LogicalNetworks.v20130406.LogicalNetwork>(conv);
    }

    /// <summary>
    /// 論理ネットワーク情報を返す (v2013-10-13)
    /// </summary>
    public Models.Responses.LogicalNetworks.v20131013.LogicalNetworks EnumerateLogicalNetwork4() {
      Impl.v20131013.LogicalNetworkLogic conv = LogicFactory.Get<Impl.v20131013.LogicalNetworkLogic>();
      return EnumerateLogicalNetworkInternal<Models.Responses.LogicalNetworks.v20131013.LogicalNetworks, Models.Responses.LogicalNetworks.v20131013.LogicalNetwork>(conv);
    }

    /// <summary>
    /// 論理ネットワーク情報を返す (v2014-04-10)
    /// </summary>
    public Models.Responses.LogicalNetworks.v20140410.LogicalNetworks EnumerateLogicalNetwork5() {
      Impl.v20140410.LogicalNetworkLogic conv = LogicFactory.Get<Impl.v20140410.LogicalNetworkLogic>();
      return EnumerateLogicalNetworkInternal<Models.Responses.LogicalNetworks.v20140410.LogicalNetworks, Models.Responses.LogicalNetworks.v20140410.LogicalNetwork>(conv);
    }

    /// <summary>
    /// VLAN 情報を端末可読形式に変換する
    /// </summary>
    /// <param name="type">VLAN タイプ</param>
    /// <param name="primaryId">VLAN ID</param>
    /// <param name="secondaryId">Private VLAN ID</param>
    /// <returns>端末可読形式文字列</returns>
    internal string GetVlanId(VlanType type, int primaryId, int secondaryId) {
      // Formats a VLAN as text. Private gives "primary,secondary", for example (Private, 100, 101)
      // gives "100,101". Any other type gives the primary ID alone, for example (Vlan, 100, 0)
      // gives "100", or null when the primary ID is 0 or negative. ParseVlanId reads these forms
      // back into one or two integers.
      if (type == VlanType.Private) {
        return string.Format("{0},{1}", primaryId, secondaryId);
      } else {
        if (0 < primaryId) {
          return primaryId.ToString();
        } else {
          return null;
        }
      }
    }

    /// <summary>
    /// Null-safe wrapper that takes the IDs from a VLAN definition.
    /// </summary>
    public string GetVlanId(VlanDefinition vlan) {
      if (vlan == null) {
        return null;
      }
      return GetVlanId(vlan.Type, vlan.PrimaryId, vlan.SecondaryId);
    }

    /// <summary>
    /// Null-safe wrapper for a device VLAN, where VlanId plays the role of the primary ID.
    /// </summary>
    public string GetVlanId(DeviceVlan vlan) {
      if (vlan == null) {
        return null;
      }
      return GetVlanId(vlan.Type, vlan.VlanId, vlan.SecondaryId);
    }

    /// <summary>
    /// Writes the loaded settings to the debug log, one logical network at a time with its VLAN
    /// definitions.
    /// </summary>
    private void DebugLogNetworkSettings(NetworkSetting[] settings) {
      if (settings.IsEmpty()) {
        Logger.Debug("No NetworkSetting found.");
        return;
      }
      foreach (var setting in settings) {
        if (setting.Network != null) {
          Logger.Debug("LogicalNetwork: {0}", setting.Network.Name);
        }
        // A setting with no Network still has its VLAN lines logged, just without the heading
        // line.
        if (setting.VlanDefinitions.IsEmpty()) {
          Logger.Debug("  No VLAN definition found.");
        } else {
          foreach (var vlan in setting.VlanDefinitions) {
            Logger.Debug("  VLAN Name={0}, PortGroupType={1}", vlan.Name, vlan.PortGroupType);
          }
        }
      }
    }

    /// <summary>
    /// Switch/PortGroup 情報を返す (v2012-10-20)
    /// </summary>
    public Models.Base.v20121020.PortGroups EnumeratePortGroups(Machine vms) {
      Impl.v20121020.PortGroupDetailLogic conv = LogicFactory.Get<Impl.v20121020.PortGroupDetailLogic>();
      return EnumeratePortGroupInternal<Models.Base.v20121020.PortGroups, Models.Base.v20121020.PortGroupDetail>(vms, conv);
    }

    /// <summary>
    /// Switch/PortGroup 情報を返す (v2014-04-10)
    /// </summary>
    public Models.Base.v20140410.PortGroups EnumeratePortGroups2(Machine vms) {
      Impl.v20140410.PortGroupDetailLogic conv = LogicFactory.Get<Impl.v20140410.PortGroupDetailLogic>();
      return EnumeratePortGroupInternal<Models.Base.v20140410.PortGroups, Models.Base.v20140410.PortGroupDetail>(vms, conv);
    }

    /// <summary>
    /// Switch/PortGroup 情報を返す実装メソッド
    /// </summary>
    internal T EnumeratePortGroupInternal<T, E>(Machine vms, Impl.v20121020.PortGroupDetailLogic conv) where T : List<E>, new() where E : Models.Base.v20121020.PortGroupDetail {
      using (Transaction session = Cmdb.Default.GetTransaction()) {
        // Port groups of the given VMS are sorted by VLAN name and then switch name. Converter
        // results that are null are dropped, and Cast<E> throws if the converter returns an item
        // of another type.
        return EnumerateVlanDetailByVMS(session, vms)
          .OrderBy(e => e.DeviceVlan.Name)
          .ThenBy(e => e.SwitchName)
          .Select(e => conv.CreatePortGroupDetailFromCmdbModel(session, e))
          .Where(e => (e != null))
          .Cast<E>()
          .ToCollection<T, E>();
      }
    }

    /// <summary>
    /// Switch/PortGroup 情報を返す (v2012-10-20)
    /// </summary>
    public Models.Base.v20121020.PortGroups2 EnumeratePortGroups(ResourcePoolCompound pool) {
      Impl.v20121020.PortGroupDetailLogic conv = LogicFactory.Get<Impl.v20121020.PortGroupDetailLogic>();
      return EnumeratePortGroup2Internal<Models.Base.v20121020.PortGroups2, Models.Base.v20121020.PortGroupDetail2>(pool, conv);
    }

    /// <summary>
    /// Switch/PortGroup 情報を返す (v2014-04-10)
    /// </summary>
    public Models.Base.v20140410.PortGroups2 EnumeratePortGroups2(ResourcePoolCompound pool) {
      Impl.v20140410.PortGroupDetailLogic conv = LogicFactory.Get<Impl.v20140410.PortGroupDetailLogic>();
      return EnumeratePortGroup2Internal<Models.Base.v20140410.PortGroups2, Models.Base.v20140410.PortGroupDetail2>(pool, conv);
    }

    /// <summary>
    /// Switch/PortGroup 情報を返す実装メソッド
    /// </summary>
    internal T EnumeratePortGroup2Internal<T, E>(ResourcePoolCompound pool, Impl.v20121020.PortGroupDetailLogic conv) where T : List<E>, new() where E : Models.Base.v20121020.PortGroupDetail2 {
      // The pool's VLAN details come from the client before the transaction opens. Only the
      // per-item conversion uses the session, with the same ordering and null filtering as the VMS
      // variant.
      VlanDetail[] vlans = Client.EnumerateNetworkPool(pool.OwnerId);
      using (Transaction session = Cmdb.Default.GetTransaction()) {
        return vlans.OrderBy(e => e.DeviceVlan.Name)
          .ThenBy(e => e.SwitchName)
          .Select(e => conv.CreatePortGroupDetail2FromCmdbModel(session, e))
          .Where(e => (e != null))
          .Cast<E>()
          .ToCollection<T, E>();
      }
    }

    /// <summary>
    /// 論理ネットワーク情報を更新する (v2014-04-10)
    /// </summary>
    public void UpdateLogicalNetwork(NetworkSetting originalSetting, UpdateOrCreateLogicalNetwork req, ApiVersion ver) {
      // CreateLogicalNetworkFromWebModel changes originalSetting in place and returns that same
      // object, so the caller's instance carries the new values. The cache is cleared only once
      // the client call returns.
      NetworkSetting setting = CreateLogicalNetworkFromWebModel(originalSetting, req, false, ver);
      Client.UpdateNetworkSetting(setting, null);

      // キャッシュをクリアする
      NetworkSettings = null;
    }

    /// <summary>
    /// 論理ネットワーク情報を登録する (v2014-04-10)
    /// </summary>
    public void CreateLogicalNetwork(string logicalNetwork, UpdateOrCreateLogicalNetwork req, ApiVersion ver) {
      // A new setting starts with just the name. Passing isCreate = true makes the scope mandatory
      // and skips the rename step.
      NetworkSetting setting = new NetworkSetting() {
        Network = new Network() {
          Name = logicalNetwork
        },
      };
      setting = CreateLogicalNetworkFromWebModel(setting, req, true, ver);
      Client.CreateNetworkSetting(setting, null);

      // キャッシュをクリアする
      NetworkSettings = null;
    }

    /// <summary>
    /// 登録/更新用クエリを登録用モデルに変換する
    /// </summary>
    /// <param name="setting">登録先データ</param>
    /// <param name="req">Web モデル</param>
    /// <param name="isCreate">真: 新規登録</param>
    /// <returns>連携モデル</returns>
    /// <exception cref="HttpInvalidArgumentException"></exception>
    internal NetworkSetting CreateLogicalNetworkFromWebModel(NetworkSetting setting, UpdateOrCreateLogicalNetwork req, bool isCreate, ApiVersion ver) {
      // *** リソースプール種別 ***

      if (isCreate) {
        // The request scope is parsed as WebLogicalNetworkScope and then cast to ResourcePoolType.
        // This relies on the two enums sharing numeric values.
        ResourcePoolType poolType = (ResourcePoolType)req.Scope.ToEnum<WebLogicalNetworkScope>("Scope");
        Logger.Info("LogicalNetwork type: {0}", poolType);
        setting.Network.ResourcePoolType = poolType;
      } else {
        // On update a blank scope keeps the current one. Any different scope is rejected, so a
        // network's scope is fixed once it has been created.
        if (req.Scope.IsNotBlank()) {
          ResourcePoolType poolType = (ResourcePoolType)req.Scope.ToEnum<WebLogicalNetworkScope>("Scope");
          if (poolType != setting.Network.ResourcePoolType) {
            throw new HttpBadRequestException(string.Format("Cannot modify LogicalNetwork scope: {0} => {1}", ((WebLogicalNetworkScope)setting.Network.ResourcePoolType).ToString(), req.Scope));
          }
        }
      }

      // *** テナント ***

      if (setting.Network.ResourcePoolType == ResourcePoolType.Dedicated) {
        // Only Dedicated networks get a tenant, taken from the group that Group names. A blank
        // Group leaves tenant null, so an update without Group clears an existing TenantId.
        string tenant = null;
        if (req.Group.IsNotBlank()) {
          IGroupLogic logic = LogicFactory.Get<IGroupLogic>();
          ServerGroup group = logic.GetTenant(req.Group);
          tenant = group.TenantId;
        }
        if (isCreate) {
          Logger.Info("Tenant Id: {0} ({1})", tenant, req.Group);
        } else {
          Logger.Info("Tenant Id: {0} => {1} ({2})", setting.Network.TenantId, tenant, req.Group);
        }
        setting.Network.TenantId = tenant;
      } else {
        // For any other scope the Group parameter is logged and ignored, and TenantId is not
        // touched.
        if (req.Group.IsNotBlank()) {
          Logger.Warn("Ignore Group parameter because Scope is Public: Group={0}, Scope={1}", req.Group, req.Scope);
        }
      }

      // *** リソースプール名 ***

      if (isCreate == false) {
        // Renames only on update and only when the new name differs. The cache lookup makes a name
        // already used by another network throw a conflict exception before anything is changed.
        if (req.Name.IsNotBlank() && req.Name != setting.Network.Name) {
          if (FindNetworkSettingByName(req.Name) != null) {
            throw new HttpNetworkSettingConflictException(req.Name);
          }
          setting.Network.Name = req.Name;
        }
      }

      // *** VLAN定義 ***

      setting.VlanDefinitions = CreateVlanDefinitionsFromWebModel(setting, req.PortGroup, ver);

      // *** IPアドレスプール ***

      if (ApiVersion.v20140410 <= ver) {
        // From v20140410 only IPAddressPools is read, and a request carrying just the old
        // IPAddressPool is rejected. When both are present, the old field is ignored.
        if (req.IPAddressPool != null && req.IPAddressPools.IsEmpty()) {
          throw new HttpInvalidNetworkSettingException("IPAddressPool is obsolete, use IPAddressPools instead.");
        }
        setting.IpAddressPools = CreateIpAddressPoolsFromWebModel(setting, req.IPAddressPools, ver);
      } else {
        // Before v20140410 only IPAddressPool is read. A request with IPAddressPools but no
        // IPAddressPool is rejected, and when both are present the list is ignored.
        if (req.IPAddressPool == null && req.IPAddressPools.IsNotEmpty()) {
          throw new HttpInvalidNetworkSettingException("IPAddressPools is not supported on this version, use IPAddressPool instead.");
        }
        setting.IpAddressPools = CreateIpAddressPoolsFromWebModel(setting, req.IPAddressPool, ver);
      }

      // *** ファイアウォール設定 ***

      if (ApiVersion.v20130406 <= ver) {
        // Firewall settings are mapped only from v20130406. Older requests leave the existing
        // FirewallSettings as they are.
        setting.FirewallSettings = CreateFirewallSettingsFromWebModel(setting, req.FirewallSetting);
      }

      return setting;
    }

    /// <summary>
    /// Web モデルを VLAN 定義連携モデルに変換する
    /// </summary>
    internal VlanDefinition[] CreateVlanDefinitionsFromWebModel(NetworkSetting setting, Models.Base.v20131013.PortGroupDetail req, ApiVersion ver) {
      // A null PortGroup returns null, which the caller assigns to VlanDefinitions. An update that
      // omits PortGroup therefore clears the VLAN definitions.
      if (req == null) {
        return null;
      }

      VlanDefinition vlan = null;
      if (setting.VlanDefinitions.IsNotEmpty()) {
        // An existing definition with the same name is reused, so fields this method does not set
        // keep their stored values.
        vlan = setting.VlanDefinitions.FirstOrDefault(e => e.Name == req.Name);
      }
      if (vlan == null) {
        vlan = new VlanDefinition();
      }

      vlan.NetworkId = setting.Network.Identifier;
      vlan.Name = req.Name;
      vlan.SwitchName = req.Switch;
      // Virtual switch is the default. Only the v20131013-and-later branch can change it to the
      // type of a physical or distributed switch.
      vlan.SwitchType = NetworkDeviceType.VirtualSwitch;

      WebSwitchType switchType = WebSwitchType.VirtualSwitch;
      NetworkDevice sw = null;
      if (ApiVersion.v20131013 <= ver) {
        // Before v20131013 the SwitchType field is not read, and every request is treated as a
        // virtual switch.
        switchType = req.SwitchType.ToEnum<WebSwitchType>("PortGroup.SwitchType");
        if (switchType == WebSwitchType.PhysicalSwitch || switchType == WebSwitchType.DistributedVirtualSwitch) {
          // Switch 接続型のポートグループなら、切り替える
          sw = GetSwitch(req.Switch, switchType);
          vlan.SwitchType = sw.Type;
          DeviceVlan network = FindPortGroup(sw, req.Name);
          // When the switch already has a port group with this name, its VLAN type, IDs and
          // PortGroupType are copied and the method returns early. The request's VLANID is then
          // neither checked nor applied.
          if (network != null) {
            Logger.Info("Use existing VLAN definition: {0} (VLAN: type={1}, primary={2}, secondary={3})",
              network.Name, network.Type, network.VlanId, network.SecondaryId);
            vlan.Type = network.Type;
            vlan.PrimaryId = network.VlanId;
            vlan.SecondaryId = network.SecondaryId;
            vlan.PortGroupType = network.PortGroupType;
            return new VlanDefinition[] { vlan };
          }
        }
      }
      // Virtual and distributed switches get VirtualPortGroup|VirtualMachine, which is the flag
      // GetVlanDefinitionByNetworkName filters on. A physical switch keeps the PortGroupType the
      // definition already had.
      if (vlan.SwitchType == NetworkDeviceType.VirtualSwitch || vlan.SwitchType == NetworkDeviceType.DistributedVirtualSwitch) {
        vlan.PortGroupType = NetworkType.VirtualPortGroup | NetworkType.VirtualMachine;
      }

      // Distributed switches are checked with ValidateVLANID, virtual switches with the single-ID
      // check. For physical switches the text goes to SetVlanId without either check.
      if (req.VLANID.IsNotBlank()) {
        if (vlan.SwitchType == NetworkDeviceType.DistributedVirtualSwitch) {
          BaseValidator.ValidateVLANID(req.VLANID, "PortGroup.VLANID");
        } else if (vlan.SwitchType == NetworkDeviceType.VirtualSwitch) {
          BaseValidator.ValidateSingleVLANID(req.VLANID, "PortGroup.VLANID", false);
        }
      }

      // VLAN ID セット
      SetVlanId(sw, vlan, req.VLANID);

      // The result always holds exactly one definition, so any other stored definitions are
      // dropped on update.
      return new VlanDefinition[] { vlan };
    }

    /// <summary>
    /// Web モデルを IP アドレスプール連携モデルに変換する
    /// </summary>
    internal IpAddressPool[] CreateIpAddressPoolsFromWebModel(NetworkSetting setting, Models.Base.v20131013.IPAddressPools reqs, ApiVersion ver) {
      // An empty list returns null, which clears the pools. Every entry is first checked for a
      // duplicate IP version, for example two IPv4 entries, before any pool is converted.
      if (reqs.IsEmpty()) {
        return null;
      }

      Dictionary<IpVersionType, bool> dicIpVer = new Dictionary<IpVersionType, bool>();
      foreach (var req in reqs) {
        IpVersionType ipVer = req.IPVersion.ToEnum<IpVersionType>("IPAddressPools.IPVersion");
        if (dicIpVer.ContainsKey(ipVer)) {
          throw new HttpInvalidNetworkSettingException(string.Format("Duplicated IPAddressPools: IPVersion={0}", ipVer));
        }
        dicIpVer[ipVer] = true;
      }

      {
        // Null results are filtered out, and if nothing remains the method returns null instead of
        // an empty array.
        IpAddressPool[] pools = reqs.Select(e => CreateIpAddressPoolFromWebModel("IPAddressPools", setting, e, ver)).Where(e => e != null).ToArray();
        if (pools.IsEmpty()) {
          return null;
        }
        return pools;
      }
    }

    /// <summary>
    /// Web モデルを IP アドレスプール連携モデルに変換する
    /// </summary>
    internal IpAddressPool[] CreateIpAddressPoolsFromWebModel(NetworkSetting setting, Models.Base.v20131013.IPAddressPool req, ApiVersion ver) {
      // Legacy single-pool form. It wraps the one converted pool in an array, or returns null when
      // there is none.
      IpAddressPool pool = CreateIpAddressPoolFromWebModel("IPAddressPool", setting, req, ver);
      if (pool == null) {
        return null;
      }
      return new IpAddressPool[] { pool };
    }

    internal IpAddressPool CreateIpAddressPoolFromWebModel(string parentJsonKey, NetworkSetting setting, Models.Base.v20131013.IPAddressPool req, ApiVersion ver) {
      if (req == null) {
        return null;
      }

      // Requests before v20131013 carry no IP version and are treated as IPv4.
      IpVersionType ipVer = IpVersionType.IPv4;
      if (ApiVersion.v20131013 <= ver) {
        ipVer = req.IPVersion.ToEnum<IpVersionType>(parentJsonKey + ".IPVersion");
      }

      IpAddressPool pool = null;
      if (setting.IpAddressPools.IsNotEmpty()) {
        // An existing pool with the same IP version is reused, so its stored ranges can be matched
        // by name later on.
        pool = setting.IpAddressPools.FirstOrDefault(e => e.IpVersion == ipVer);
      }
      if (pool == null) {
        pool = new IpAddressPool();
      }
      pool.IpVersion = ipVer;

      // Older versions parse the subnet mask with a null version argument. Newer versions read a
      // mask for IPv4 and a prefix length for IPv6, limited to 0..128: 64 passes and 129 is
      // rejected.
      if (ver < ApiVersion.v20131013) {
        pool.SubnetMask = req.SubnetMask.ToIPAddress(parentJsonKey + ".SubnetMask", null);
      } else {
        pool.Name = req.Name;
        if (pool.IpVersion == IpVersionType.IPv4) {
          pool.SubnetMask = req.SubnetMask.ToIPAddress(parentJsonKey + ".SubnetMask", pool.IpVersion);
        } else {
          pool.SubnetPrefixLength = req.SubnetPrefixLength;
          BaseValidator.ValidateRange(pool.SubnetPrefixLength, parentJsonKey + ".SubnetPrefixLength", 0, 128);
        }
      }
      pool.NetworkId = setting.Network.Identifier;

      pool.Gateway = req.DefaultGateway.SafeToIPAddress(parentJsonKey + ".DefaultGateway", pool.IpVersion);

      // Ranges are built last because their address parsing and public-address rules depend on
      // pool.IpVersion set above.
      pool.IpAddressRanges = CreateIpAddressRangesFromWebModel(setting, pool, req.Ranges);

      return pool;
    }

    /// <summary>
    /// Web モデルを IP アドレス範囲連携モデルに変換する
    /// </summary>
    internal IpAddressRange[] CreateIpAddressRangesFromWebModel(NetworkSetting setting, IpAddressPool pool, Models.Base.v20121020.IPAddressRanges reqRanges) {
      // An empty request list returns null, which replaces any stored ranges.
      if (reqRanges.IsEmpty()) {
        return null;
      }

      Dictionary<string, IpAddressRange> cmdbRanges;
      if (pool.IpAddressRanges.IsNotEmpty()) {
        // ToDictionary throws ArgumentException if two stored ranges share a name.
        cmdbRanges = pool.IpAddressRanges.ToDictionary(e => e.Name);
      } else {
        cmdbRanges = new Dictionary<string, IpAddressRange>();
      }

      List<IpAddressRange> result = new List<IpAddressRange>();
      foreach (var req in reqRanges) {
        bool mgmtLan = req.ManagementLan;
        bool excluded = req.ExcludedAddress;

        // Reuses the stored range that has the request's name, or creates a new one, so each range
        // is matched by name.
        IpAddressRange range = cmdbRanges.SafeGetValue(req.Name) ?? new IpAddressRange();
        // The type is Enable by default and Enable|Monitoring for ManagementLan. ExcludedAddress
        // overrides both, so ManagementLan = true with ExcludedAddress = true gives None.
        IpAddressRangeType rangeType = IpAddressRangeType.Enable;
        if (mgmtLan) {
          rangeType = IpAddressRangeType.Enable | IpAddressRangeType.Monitoring;
        }
        if (excluded) {
          rangeType = IpAddressRangeType.None;
        }
        range.Type = rangeType;
        range.Name = req.Name;
        range.StartAddress = req.StartAddress.SafeToIPAddress("IPAddressPool.Ranges.StartAddress", pool.IpVersion);
        range.EndAddress = req.EndAddress.SafeToIPAddress("IPAddressPool.Ranges.EndAddress", pool.IpVersion);
        // Public addresses are kept only for enabled IPv4 ranges. Excluded ranges and IPv6 ranges
        // have them set to null, even when the request supplied values.
        if (rangeType.IsSet(IpAddressRangeType.Enable) && pool.IpVersion.IsIPv4()) {
          range.PublicStartAddress = req.PublicStartAddress.SafeToIPAddress("IPAddressPool.Ranges.PublicStartAddress", pool.IpVersion);
          range.PublicEndAddress = req.PublicEndAddress.SafeToIPAddress("IPAddressPool.Ranges.PublicEndAddress", pool.IpVersion);
        } else {
          if (req.PublicStartAddress.IsNotBlank() || req.PublicEndAddress.IsNotBlank()) {
            Logger.Trace("Ignore public start/end address: start={0}, end={1}, type=[{2}], ipver={3}", req.PublicStartAddress, req.PublicEndAddress, rangeType, pool.IpVersion);
          }
          range.PublicStartAddress = null;
          range.PublicEndAddress = null;
        }

        // IPv6 ranges lose the Monitoring flag, so Enable|Monitoring becomes Enable.
        if (pool.IpVersion.IsIPv6() && range.Type.IsSet(IpAddressRangeType.Monitoring)) {
          Logger.Trace("Ignore ManagementLan=true flag because IP version is v6: name={0}", range.Name);
          range.Type = range.Type & (~IpAddressRangeType.Monitoring);
        }

        result.Add(range);
      }

      return result.ToArray();
    }

    /// <summary>
    /// パケットフィルタリング設定を連携オブジェクトにマッピングする
    /// </summary>
    internal FirewallProfile[] CreatePacketFilteringRulesFromWebModel(Models.Base.v20130406.PacketFilteringRules rules) {
      // Each rule becomes its own FirewallProfile, numbered from 1 in request order, so the third
      // rule gets Number 3. An empty list returns null.
      if (rules.IsEmpty()) {
        return null;
      }

      var profiles = new List<FirewallProfile>();
      int priority = 0;
      foreach (var rule in rules) {
        ProtocolType protocol = rule.Protocol.ToEnum<ProtocolType>("FirewallSetting.PacketFilteringRules.Protocol");
        LogicalNetworkValidator.ValidateFirewallSettingIPAddressIfNotBlank(rule.DestinationIPAddress, "FirewallSetting.PacketFilteringRules.DestinationIPAddress");
        LogicalNetworkValidator.ValidateFirewallSettingIPAddressIfNotBlank(rule.SourceIPAddress, "FirewallSetting.PacketFilteringRules.SourceIPAddress");

        // Port values are checked only for protocols other than All and Icmp.
        if ((protocol != ProtocolType.All) && (protocol != ProtocolType.Icmp)) {
          BaseValidator.ValidatePortIfNotZero(rule.DestinationPort, "FirewallSetting.PacketFilteringRules.DestinationPort");
          BaseValidator.ValidatePortIfNotZero(rule.SourcePort, "FirewallSetting.PacketFilteringRules.SourcePort");
        }

        PacketFilteringProfile packetProfile = new PacketFilteringProfile() {
          Protocol = protocol,
          Handling = rule.Action.ToEnum<TrafficHandlingType>("FirewallSetting.PacketFilteringRules.Action"),
          DestinationIpAddress = rule.DestinationIPAddress,
          SourceIpAddress = rule.SourceIPAddress,
        };
        // Ports are copied only for transport-layer protocols. Otherwise the profile keeps its
        // default port values.
        if (packetProfile.Protocol.IsTransportLayer()) {
          packetProfile.DestinationPort = rule.DestinationPort;
          packetProfile.SourcePort = rule.SourcePort;
        }

        // Every profile is created with DirectFlag set and holds exactly one packet filtering
        // profile.
        FirewallProfile profile = new FirewallProfile() {
          DirectFlag = true,
          Number = priority + 1,
          PacketFilteringProfiles = new PacketFilteringProfile[] { packetProfile },
        };
        profiles.Add(profile);

        priority++;
      }

      return profiles.ToArray();
    }

    /// <summary>
    /// 指定した論理ネットワークの論理構成定義を削除する
    /// </summary>
    public void DeleteLogicalNetwork(string logicalNetwork) {
      // Deleting a name that is not found only logs and returns, so repeating the call does not
      // fail.
      NetworkSetting setting = FindNetworkSettingByName(logicalNetwork);

      if ((setting == null) || (setting.Network == null)) {
        Logger.Info("LogicalNetwork not found: {0} (already deleted?)", logicalNetwork);
        return;
      }

      Logger.Info("Delete LogicalNetwork: {0} (Id: {1})", setting.Network.Name, setting.Network.Identifier);
      // Deletion is by identifier, and the cache is cleared afterwards so the deleted name stops
      // resolving.
      Client.DeleteNetwork(new Guid[] { setting.Network.Identifier });

      // キャッシュをクリアする
      NetworkSettings = null;
    }

    /// <summary>
    /// Switch 定義を Switch 名と Switch 種別から取得する
    /// </summary>
    /// <exception cref="HttpNetworkSwitchNotFoundException"></exception>
    /// <param name="switchName">検索対象の Switch 名</param>
    /// <param name="switchType">検索対象の Switch 種別</param>
    /// <returns>Switch 定義</returns>
    public NetworkDevice GetSwitch(string switchName, WebSwitchType switchType) {
      // Throwing wrapper around FindSwitch. A missing switch raises
      // HttpNetworkSwitchNotFoundException with the requested name and type.
      NetworkDevice sw = FindSwitch(switchName, switchType);
      if (sw == null) {
        throw new HttpNetworkSwitchNotFoundException(switchName, switchType);
      }
      return sw;
    }

    /// <summary>
    /// Switch 定義を Switch 名と Switch 種別から取得する
    /// </summary>
    /// <exception cref="HttpNetworkSwitchNotFoundException"></exception>
    /// <param name="vms">検索対象の VMS</param>
    /// <param name="switchName">検索対象の Switch 名</param>
    /// <param name="switchType">検索対象の Switch 種別</param>
    /// <returns>Switch 定義</returns>
    public NetworkDevice GetSwitch(Machine vms, string switchName, WebSwitchType switchType) {
      // Same as the overload above, but the search is limited to the given VMS.
      NetworkDevice sw = FindSwitch(vms, switchName, switchType);
      if (sw == null) {
        throw new HttpNetworkSwitchNotFoundException(switchName, switchType);
      }
      return sw;
    }

    /// <summary>
    /// Switch とポートグループ名から VLAN 定義を取得する
    /// </summary>
    /// <param name="sw">Switch</param>
    /// <param name="portGroupName">取得対象の VLAN 名</param>
    /// <returns>ポートグループ定義</returns>
    public DeviceVlan GetPortGroup(NetworkDevice sw, string portGroupName) {
      // Throwing wrapper around FindPortGroup. The exception carries the switch name and type
      // along with the port group name.
      DeviceVlan vlan = FindPortGroup(sw, portGroupName);
      if (vlan == null) {
        throw new HttpPortGroupNotFoundException(sw.Name, sw.Type, portGroupName);
      }
      return vlan;
    }

    /// <summary>
    /// VLAN 定義に VLAN ID を設定する
    /// </summary>
    /// <param name="sw">リソース管理側での取得済みの Switch</param>
    /// <param name="vlan">VLAN 定義</param>
    /// <param name="vlanId">VLAN ID 情報</param>
    /// <exception cref="HttpInvalidSwitchTypeException"></exception>
    /// <exception cref="HttpPrivateVlanNotFoundException"></exception>
    public void SetVlanId(NetworkDevice sw, VlanDefinition vlan, string vlanId) {
      // The number of parsed IDs picks the case. "100,101" gives a private VLAN and needs a
      // distributed switch. "100" gives a plain VLAN with secondary ID 0. Blank text gives None
      // with both IDs 0. Three or more IDs, for example "1,2,3", are rejected.
      int[] ids = ParseVlanId(vlanId);
      switch (ids.Length) {
      case 2:
        // Private VLAN
        if (sw == null) {
          throw new HttpInvalidArgumentException("DistributedVirtualSwitch not specified");
        }
        if (sw.Type != NetworkDeviceType.DistributedVirtualSwitch) {
          throw new HttpInvalidSwitchTypeException(NetworkDeviceType.DistributedVirtualSwitch, sw.Type);
        }
        // The returned value is not used. The call only makes sure the pair exists on the switch
        // and throws if it does not.
        GetPrivateVlan(sw, ids[0], ids[1]);

        vlan.Type = VlanType.Private;
        vlan.PrimaryId = ids[0];
        vlan.SecondaryId = ids[1];
        break;
      case 1:
        // VLAN
        vlan.Type = VlanType.Vlan;
        vlan.PrimaryId = ids[0];
        vlan.SecondaryId = 0;
        break;
      case 0:
        // VLAN を使用しない
        vlan.Type = VlanType.None;
        vlan.PrimaryId = 0;
        vlan.SecondaryId = 0;
        break;
      default:
        throw new HttpInvalidArgumentException(string.Format("Invalid VLANID format: {0}", vlanId));
      }
    }

    /// <summary>
    /// VLAN 設定に VLAN ID を設定する
    /// </summary>
    /// <param name="sw">リソース管理側での取得済みの Switch</param>
    /// <param name="vlan">VLAN 設定</param>
    /// <param name="vlanId">VLAN ID 情報</param>
    public void SetVlanId(NetworkDevice sw, DeviceVlan vlan, string vlanId) {
      // Runs the same parsing and checks through a temporary VlanDefinition, then copies only the
      // type and the two IDs onto the device VLAN.
      VlanDefinition vlanDef = new VlanDefinition();
      SetVlanId(sw, vlanDef, vlanId);

      vlan.Type = vlanDef.Type;
      vlan.VlanId = vlanDef.PrimaryId;
      vlan.SecondaryId = vlanDef.SecondaryId;
    }

    /// <summary>
    /// 端末指定の VLAN ID (VLAN ID,Private VLAN ID) をパースする
    /// </summary>
    /// <param name="vlanid">パース対象文字列</param>
    /// <returns>VLAN ID 配列</returns>
    private int[] ParseVlanId(string vlanid) {
      // Blank text gives an empty array, which SetVlanId treats as no VLAN.
      if (vlanid.IsBlank()) {
        return new int[0];
      }
      // A comma means a pair. Every piece of the split is converted, so the array can hold more
      // than two entries and SetVlanId then rejects it.
      if (vlanid.Contains(",")) {
        // Private VLAN
        var ids = vlanid.Split(new char[] { ',' });
        return ids.Select(e => e.ToInt32(10)).ToArray();
      } else {
        return new int[] { vlanid.ToInt32(10) };
      }
    }

    /// <summary>
    /// Private VLAN 定義を取得する
    /// </summary>
    /// <exception cref="HttpPrivateVlanNotFoundException"></exception>
    /// <param name="sw">Switch</param>
    /// <param name="primaryId">VLAN ID</param>
    /// <param name="secondaryId">Private VLAN ID</param>
    /// <returns>Private VLAN 定義</returns>
    internal PrivateVlan GetPrivateVlan(NetworkDevice sw, int primaryId, int secondaryId) {
      // Throwing wrapper around FindPrivateVlan, used to check that a primary/secondary pair is
      // defined on the switch.
      PrivateVlan privateVlan = FindPrivateVlan(sw, primaryId, secondaryId);
      if (privateVlan == null) {
        throw new HttpPrivateVlanNotFoundException(sw.Name, sw.Type, primaryId, secondaryId);
      }
      return privateVlan;
    }
  }
}
