/*
 * Converts server data between the CMDB model (machine profiles, custom host profiles, IP address
 * definitions) and the web API models, in both directions. The CMDB-to-web machine and network
 * conversions hand off to versioned logic objects obtained from LogicFactory, and host profiles
 * are built here with branches on the OS family. The web-to-CMDB path first builds fresh model
 * objects from the request and then merges them into the existing machine profile. CPU and memory
 * fall back to the base profile, disks and NICs are matched by device slot or NIC number under
 * Add/Modify/Remove rules, and the merged NIC list is checked for contiguous numbering and the
 * position of adds and removes. Host profile construction fills OS, organization, domain and
 * DNS/WINS settings and records the passwords it set in a dictionary the caller supplies. The
 * logging helpers at the end print profiles and discard any exception raised while doing so.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;

namespace ZenvoNor.WebConnector.Logics
{
    public partial class ProfileLogic : LogicBase, IProfileLogic
    {
        #region Consts

        /// <summary>
        /// WindowsOS のデフォルトのアカウント
        /// </summary>
        private const string WindowsDefaultAccount = "Administrator";

        /// <summary>
        /// UnixOS のデフォルトのアカウント
        /// </summary>
        private const string UnixDefaultAccount = "root";

        #endregion

        #region CreateMachineProfileFromCmdbModel

        /// <summary>
        /// [IProfileLogic]
        /// サーバ構成情報(CMDB)から MachineProfile を作成して返します。
        /// </summary>
        /// <param name="machineConfiguration">サーバ構成情報</param>
        /// <returns>MachineProfile</returns>
        public ZenvoNor.WebConnector.Models.Base.MachineProfile CreateMachineProfileFromCmdbModel(ZenvoNor.Model.MachineProfile machineConfiguration)
        {
            // The versioned result is cast to the base MachineProfile type, so the object returned
            // by the v20110902 logic must be of that type; otherwise the cast throws
            // InvalidCastException.
            ZenvoNor.WebConnector.Logics.Impl.v20110902.MachineProfileLogic actual = LogicFactory.Get<ZenvoNor.WebConnector.Logics.Impl.v20110902.MachineProfileLogic>();
            return (ZenvoNor.WebConnector.Models.Base.MachineProfile)actual.CreateMachineProfileFromCmdbModel(machineConfiguration);
        }

        /// <summary>
        /// [IProfileLogic]
        /// サーバ構成情報(CMDB)から MachineProfile を作成して返します。 (v20131013 以降)
        /// </summary>
        /// <param name="machineConfiguration">サーバ構成情報</param>
        /// <param name="vmsVirtualViewPath">VMS の VirtualViewPath の値</param>
        /// <returns>MachineProfile</returns>
        public ZenvoNor.WebConnector.Models.Base.v20131013.MachineProfile CreateMachineProfileFromCmdbModel2(ZenvoNor.Model.MachineProfile machineConfiguration, string vmsVirtualViewPath)
        {
            ZenvoNor.WebConnector.Logics.Impl.v20131013.MachineProfileLogic actual = LogicFactory.Get<ZenvoNor.WebConnector.Logics.Impl.v20131013.MachineProfileLogic>();
            // The virtual view path reaches the versioned logic as a property set on the instance,
            // not as an argument, so it has to be assigned before
            // CreateMachineProfileFromCmdbModel runs.
            actual.VMServerVirtualViewPath = vmsVirtualViewPath;
            return (ZenvoNor.WebConnector.Models.Base.v20131013.MachineProfile)actual.CreateMachineProfileFromCmdbModel(machineConfiguration);
        }

        /// <summary>
        /// [IProfileLogic]
        /// サーバ構成情報(CMDB)から MachineProfile を作成して返します。 (v20131013 以降)
        /// </summary>
        /// <param name="machineProfile">サーバプロファイル(CMDB)</param>
        /// <param name="machineConfiguration">サーバ構成情報</param>
        /// <param name="vmsVirtualViewPath">VMS の VirtualViewPath の値</param>
        /// <returns>MachineProfile</returns>
        public ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile CreateMachineProfileFromCmdbModel3(ZenvoNor.Model.MachineProfile machineProfile, ZenvoNor.Model.MachineProfile machineConfiguration, string vmsVirtualViewPath)
        {
            // This assignment writes into the caller's machineConfiguration object. The v20140410
            // conversion then sees the stored profile's custom settings even though it converts
            // the configuration.
            machineConfiguration.CustomSettingProfile = machineProfile.CustomSettingProfile;
            ZenvoNor.WebConnector.Logics.Impl.v20140410.MachineProfileLogic actual = LogicFactory.Get<ZenvoNor.WebConnector.Logics.Impl.v20140410.MachineProfileLogic>();
            actual.VMServerVirtualViewPath = vmsVirtualViewPath;

            return (ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile)actual.CreateMachineProfileFromCmdbModel(machineConfiguration);
        }

        /// <summary>
        /// [IProfileLogic]
        /// MachineProfile を作成して返します。 (v20131013 以降)
        /// </summary>
        /// <param name="machineProfile">サーバプロファイル(CMDB)</param>
        /// <param name="vms">仮想サーバ</param>
        /// <param name="vmsVirtualViewPath">VMS の VirtualViewPath の値</param>
        /// <returns>MachineProfile</returns>
        public ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile CreateTemplateMachineProfileFromCmdbModel(ZenvoNor.Model.MachineProfile machineProfile, ZenvoNor.Model.Machine vms, string vmsVirtualViewPath)
        {
            // Unlike CreateMachineProfileFromCmdbModel3, this path converts the stored profile
            // itself and also hands the virtual server to the logic. Both properties must be set
            // before the conversion call.
            ZenvoNor.WebConnector.Logics.Impl.v20140410.MachineProfileLogic actual = LogicFactory.Get<ZenvoNor.WebConnector.Logics.Impl.v20140410.MachineProfileLogic>();
            actual.VMServerVirtualViewPath = vmsVirtualViewPath;
            actual.VMServer = vms;

            return (ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile)actual.CreateMachineProfileFromCmdbModel(machineProfile);
        }

        /// <summary>
        /// [IProfileLogic]
        /// HostProfile を作成して返します。
        /// </summary>
        /// <param name="hostProfile">CustomProfile</param>
        /// <returns>HostProfile</returns>
        public ZenvoNor.WebConnector.Models.Base.HostProfile CreateHostProfileFromCmdbModel(CustomProfile hostProfile)
        {
            // Returns null, not an empty profile, when the profile or its OS custom setting is
            // missing, because every later branch depends on the OS type read from that setting.
            if (hostProfile == null)
            {
                return null;
            }

            if (hostProfile.OsCustomSetting == null)
            {
                return null;
            }

            ZenvoNor.WebConnector.Models.Base.HostProfile p = new ZenvoNor.WebConnector.Models.Base.HostProfile();

            // The OS type selects the fields to fill. Windows family gets owner, organization,
            // product key, time zone and domain settings, Windows Server also gets license
            // settings, and Linux family gets the domain suffix. A type in none of these families
            // yields only account and password.
            OperatingSystemType osType = hostProfile.OsCustomSetting.OperatingSystemType;
            p.Account = hostProfile.OsCustomSetting.DefaultAccount;
            // The stored password goes through Decrypt before it enters the web model; the domain
            // password below gets the same treatment.
            p.Password = Decrypt(hostProfile.OsCustomSetting.DefaultPassword);
            if (hostProfile.OrganizedDefinition != null)
            {
                if (osType.IsWindowsFamily())
                {
                    p.Owner = hostProfile.OrganizedDefinition.Owner;
                    p.Organization = hostProfile.OrganizedDefinition.Organization;
                    p.ProductKey = hostProfile.OrganizedDefinition.ProductId;
                    // The CMDB keeps the time zone code as decimal text and the web model uses
                    // base 16, so ConvertTimeZoneBaseTo(16, …) reads the stored value as decimal.
                    // For example, "235" becomes the base-16 text for 0xEB.
                    p.Timezone = ConvertTimeZoneBaseTo(16, hostProfile.OrganizedDefinition.TimezoneCustomCode);
                }
                // The license mode is written only for Windows Server types. MaxConnection is
                // copied only for PerServer, so other modes leave it at its default.
                if (osType.IsWindowsServer())
                {
                    var licenseMode = hostProfile.OrganizedDefinition.LicenseMode;
                    p.LicenseMode = licenseMode.ToString();
                    if (licenseMode == LicenseMode.PerServer)
                    {
                        p.MaxConnection = hostProfile.OrganizedDefinition.MaxConnection;
                    }
                }
            }

            if (hostProfile.OsCustomDefinition != null)
            {
                if (osType.IsWindowsFamily())
                {
                    DomainType domainType = hostProfile.OsCustomDefinition.DomainType;
                    // The web model receives the domain type as the lower-case enum name, not its
                    // number.
                    p.DomainType = domainType.ToLowerString();
                    p.NetworkName = hostProfile.OsCustomDefinition.NetworkName;
                    // Only a Domain join carries an account and a decrypted password; any other
                    // domain type leaves both unset.
                    if (domainType == DomainType.Domain)
                    {
                        p.DomainAccount = hostProfile.OsCustomDefinition.DomainAccount;
                        p.DomainPassword = Decrypt(hostProfile.OsCustomDefinition.DomainPassword);
                    }
                }
                if (osType.IsLinuxFamily())
                {
                    p.DomainSuffix = hostProfile.OsCustomDefinition.DomainSuffix;
                }
            }
            return p;
        }

        /// <summary>
        /// 暗号化されたパスワードを復号化して返します。
        /// </summary>
        /// <param name="encrypted">暗号化されたパスワード</param>
        /// <returns>平パスワード</returns>
        private string Decrypt(string encrypted)
        {
            // Delegates the whole decoding to Encoding.Decode and adds no handling of its own, so
            // null or malformed input behaves however that call does.
            return Encoding.Decode(encrypted);
        }

        #endregion

        #region CreateNetworkProfilesFromCmdbModel

        /// <summary>
        /// [IProfileLogic]
        /// サーバ構成情報(CMDB)から NetworkProfiles を作成して返します。
        /// 引数 machineProfile は、サーバプロファイル(CMDB)からサーバ構成情報(CMDB)作成時に要素追加された
        /// ネットワーク定義情報を除去するのに使用されます。
        /// 不正なネットワーク定義情報(MachineProfile に含まれるが、OS カスタマイズ設定に含まれない)は
        /// サーバ構成情報に含まれない情報として処理されます。
        /// </summary>
        /// <param name="machineProfile">サーバプロファイル(CMDB)</param>
        /// <param name="hostProfile">OS カスタマイズ設定</param>
        /// <param name="addressDefinitions">IP アドレス・ゲートウェイアドレス・サブネットマスク構成情報</param>
        /// <returns centry="ja">NetworkProfiles</returns>
        public ZenvoNor.WebConnector.Models.Base.NetworkProfiles CreateNetworkProfilesFromCmdbModel(
            ZenvoNor.Model.MachineProfile machineProfile, 
            ZenvoNor.Model.CustomProfile hostProfile,
            IEnumerable<ZenvoNor.Model.IpAddressDefinition> addressDefinitions)
        {
            ZenvoNor.WebConnector.Logics.Impl.v20110902.NetworkProfileLogic actual = LogicFactory.Get<ZenvoNor.WebConnector.Logics.Impl.v20110902.NetworkProfileLogic>();
            // Each element returned by the versioned logic is cast to the base NetworkProfile and
            // collected into a NetworkProfiles container. Cast throws InvalidCastException if an
            // element is of another type.
            return actual.CreateNetworkProfilesFromCmdbModel(machineProfile, hostProfile, addressDefinitions).Cast<ZenvoNor.WebConnector.Models.Base.NetworkProfile>().ToCollection<ZenvoNor.WebConnector.Models.Base.NetworkProfiles, ZenvoNor.WebConnector.Models.Base.NetworkProfile>();
        }

        /// <summary>
        /// [IProfileLogic]
        /// サーバ構成情報(CMDB)から NetworkProfiles を作成して返します。(v20131013 以降))
        /// 引数 machineProfile は、サーバプロファイル(CMDB)からサーバ構成情報(CMDB)作成時に要素追加された
        /// ネットワーク定義情報を除去するのに使用されます。
        /// 不正なネットワーク定義情報(MachineProfile に含まれるが、OS カスタマイズ設定に含まれない)は
        /// サーバ構成情報に含まれない情報として処理されます。
        /// </summary>
        /// <param name="machineProfile">サーバプロファイル(CMDB)</param>
        /// <param name="machineConfiguration">サーバ構成情報</param>
        /// <param name="hostProfile">OS カスタマイズ設定</param>
        /// <param name="addressDefinitions">IP アドレス・ゲートウェイアドレス・サブネットマスク構成情報</param>
        /// <param name="macAddresses">MAC アドレス構成情報</param>
        /// <returns>NetworkProfiles</returns>
        public ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfiles CreateNetworkProfilesFromCmdbModel2(
            ZenvoNor.Model.MachineProfile machineProfile, 
            ZenvoNor.Model.MachineProfile machineConfiguration,
            ZenvoNor.Model.CustomProfile hostProfile, 
            IEnumerable<ZenvoNor.Model.IpAddressDefinition> addressDefinitions,
            Dictionary<int, string> macAddresses)
        {
            // The v20131013 variant also takes the configuration and a map of MAC address strings
            // keyed by int, and passes all five inputs unchanged to the versioned logic.
            ZenvoNor.WebConnector.Logics.Impl.v20131013.NetworkProfileLogic actual = LogicFactory.Get<Impl.v20131013.NetworkProfileLogic>();
            return actual.CreateNetworkProfilesFromCmdbModel2(machineProfile, machineConfiguration, hostProfile, addressDefinitions, macAddresses).Cast<ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfile>().ToCollection<ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfiles, ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfile>();
        }
        #endregion

        #region CreateTemplateHostProfileFromCmdbModel

        /// <summary>
        /// [IProfileLogic]
        /// テンプレート用 HostProfile を作成して返します。
        /// デフォルトアカウント・管理者パスワードは固定情報(Administrator, であり、
        /// OS カスタマイズ設定から取得してないので、ここで設定する必要はありません。
        /// </summary>
        /// <param name="hostProfile">CustomProfile</param>
        /// <returns>テンプレート用 HostProfile</returns>
        public ZenvoNor.WebConnector.Models.Base.v20121020.TemplateHostProfile CreateTemplateHostProfileFromCmdbModel(CustomProfile hostProfile)
        {
            // The template version needs the organized definition as well. Any of the three parts
            // missing gives null, whereas CreateHostProfileFromCmdbModel still builds a profile
            // without it.
            if (hostProfile == null)
            {
                return null;
            }

            if (hostProfile.OsCustomSetting == null)
            {
                return null;
            }

            if (hostProfile.OrganizedDefinition == null)
            {
                return null;
            }

            ZenvoNor.WebConnector.Models.Base.v20121020.TemplateHostProfile p = new ZenvoNor.WebConnector.Models.Base.v20121020.TemplateHostProfile();

            OperatingSystemType osType = hostProfile.OsCustomSetting.OperatingSystemType;
            // The model OS type is cast by numeric value to WebOSType and its name is used. A
            // number with no matching WebOSType member prints as the number itself.
            p.OSType = ((WebOSType)osType).ToString();
            // The OS name comes from the stored name code through GetOsName.
            p.OSName = GetOsName(hostProfile.OsCustomSetting.OperatingSystemNameCode);

            if (osType.IsWindowsFamily())
            {
                p.Owner = hostProfile.OrganizedDefinition.Owner;
                p.Organization = hostProfile.OrganizedDefinition.Organization;
                p.ProductKey = hostProfile.OrganizedDefinition.ProductId;
                // Same decimal-to-base-16 time zone conversion as in
                // CreateHostProfileFromCmdbModel.
                p.Timezone = ConvertTimeZoneBaseTo(16, hostProfile.OrganizedDefinition.TimezoneCustomCode);
            }
            if (osType.IsWindowsServer())
            {
                var licenseMode = hostProfile.OrganizedDefinition.LicenseMode;
                p.LicenseMode = licenseMode.ToString();
                if (licenseMode == LicenseMode.PerServer)
                {
                    p.MaxConnection = hostProfile.OrganizedDefinition.MaxConnection;
                }
            }

            return p;
        }

        #endregion

        #region CreateMachineProfileFromWebModel

        /// <summary>
        /// [IProfileLogic]
        /// MachineProfile を作成して返します。
        /// </summary>
        /// <param name="baseProfileSource">画面上のベースプロファイルの種類</param>
        /// <param name="group">サーバグループ</param>
        /// <param name="machine">サーバ(VM ゲストの場合は VM ゲストの Machine)</param>
        /// <param name="baseMachineProfile">既存の MachineProfile (null 可)</param>
        /// <param name="baseMachineConfiguration">既存の サーバ構成情報</param>
        /// <param name="machineProfile">MachineProfile</param>
        /// <param name="networkProfiles">NetworkProfiles</param>
        /// <returns>MachineProfile</returns>
        public ZenvoNor.Model.MachineProfile CreateMachineProfileFromWebModel2(
            ProfileSource baseProfileSource,
            ZenvoNor.Model.ServerGroup group, 
            ZenvoNor.Model.Machine machine, 
            ZenvoNor.Model.MachineProfile baseMachineProfile,
            ZenvoNor.Model.MachineProfile baseMachineConfiguration, 
            ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile machineProfile,
            IEnumerable<ZenvoNor.WebConnector.Models.Base.NetworkProfileBase> networkProfiles)
        {
            // Scenario-sourced NICs are stripped from both inputs first, so the complement step
            // below cannot copy them back into the base profile. Both caller objects are changed
            // in place.
            RemoveScenarioNetworkProfiles(baseMachineProfile);
            RemoveScenarioNetworkProfiles(baseMachineConfiguration);

            // Only a Host-based edit fills gaps in the base profile's NICs from the configuration;
            // Machine-based and other sources go straight to the merge.
            if (baseProfileSource == ProfileSource.Host)
            {
                ComplementNetworkProfiles(baseMachineProfile, baseMachineConfiguration);
            }

            return CreateMachineProfileFromWebModel(baseProfileSource, group, machine, baseMachineProfile, machineProfile, networkProfiles);
        }
        
        /// <summary>
        /// network Profile の補間補正を行います。
        /// ベースプロファイルがホストプロファイルの場合のみ補間を行います。
        /// </summary>
        public void ComplementNetworkProfiles(ZenvoNor.Model.MachineProfile baseMachineProfile, ZenvoNor.Model.MachineProfile baseMachineConfiguration)
        {
            // With either side null there is nothing to align, and the profile is left as it was.
            if (baseMachineProfile == null || baseMachineConfiguration == null)
            {
                return;
            }

            // A null NIC array on either side is replaced by an empty array on the caller's
            // object, so the dictionary and the loop below never see null.
            if (baseMachineProfile.NetworkProfiles == null)
            {
                baseMachineProfile.NetworkProfiles = new ZenvoNor.Model.NetworkProfile[0];
            }

            if (baseMachineConfiguration.NetworkProfiles == null)
            {
                baseMachineConfiguration.NetworkProfiles = new ZenvoNor.Model.NetworkProfile[0];
            }

            // ToDictionary throws ArgumentException if two of the profile's NICs share an IndexId.
            Dictionary<int, ZenvoNor.Model.NetworkProfile> profiles = baseMachineProfile.NetworkProfiles.ToDictionary(e => e.IndexId);
            var newProfiles = new List<ZenvoNor.Model.NetworkProfile>();
            // The result follows the configuration's NICs in the configuration's order. Each
            // configured NIC with a positive index takes the profile's definition when one exists,
            // and the configuration entry otherwise. Profile NICs with no configured counterpart
            // are dropped. For example, profile {1,3} and configuration {0,1,2} give [1 from the
            // profile, 2 from the configuration]: 0 is skipped and 3 is dropped.
            foreach(var configuration in baseMachineConfiguration.NetworkProfiles)
            {
                if (configuration.IndexId <= 0) {
                    Logger.Debug("Invalid NIC number (ignored): Index={0}", configuration.IndexId);
                    continue;
                }
                if (profiles.ContainsKey(configuration.IndexId))
                {
                    Logger.Debug("Use network definition: Index={0}", configuration.IndexId);
                    newProfiles.Add(profiles[configuration.IndexId]);
                    continue;
                }
                Logger.Trace("Network definition not found. use network configuration instead: Index={0}", configuration.IndexId);
                // Marks the configuration entry itself as Host-sourced. That same object then sits
                // in both the configuration's array and the profile's new array.
                configuration.Source = ZenvoNor.ProfileSource.Host;
                newProfiles.Add(configuration);
            }
            baseMachineProfile.NetworkProfiles = newProfiles.ToArray();
        }

        /// <summary>
        /// network config に存在しない profile を削除します。
        /// </summary>
        public void RemoveOrphanNetworkProfiles(ZenvoNor.Model.MachineProfile baseMachineProfile, ZenvoNor.Model.MachineProfile baseMachineConfiguration)
        {
            // Same null handling and empty-array normalization as ComplementNetworkProfiles,
            // including the writes back to the caller's objects.
            if (baseMachineProfile == null || baseMachineConfiguration == null)
            {
                return;
            }

            if (baseMachineProfile.NetworkProfiles == null)
            {
                baseMachineProfile.NetworkProfiles = new ZenvoNor.Model.NetworkProfile[0];
            }

            if (baseMachineConfiguration.NetworkProfiles == null)
            {
                baseMachineConfiguration.NetworkProfiles = new ZenvoNor.Model.NetworkProfile[0];
            }

            // Lookup of configured NIC numbers, built with SafeToDictionary here rather than the
            // ToDictionary used in ComplementNetworkProfiles.
            Dictionary<int, ZenvoNor.Model.NetworkProfile> configurations = baseMachineConfiguration.NetworkProfiles.SafeToDictionary(e => e.IndexId);
            var newProfiles = new List<ZenvoNor.Model.NetworkProfile>();
            // Keeps the profile's order and only drops entries whose IndexId the configuration
            // lacks; missing entries are not added. For example, profile {1,2,5} and configuration
            // {1,2} give {1,2}.
            foreach (var profile in baseMachineProfile.NetworkProfiles)
            {
                if (!configurations.ContainsKey(profile.IndexId))
                {
                    /* 
                     * Issue #1: 永続的にネットワーク定義情報の追加を行えるようにした結果、稀に不具合が発生する問題への対処。
                     * マシンプロファイルのネットワーク定義テーブルに、マシン構成情報に存在しないネットワークデバイスに対応したマシンプロファイル情報が
                     * 登録された状態になることがある。
                     */
                    Logger.Trace("Ignore orphan network definition: Index={0}, ConnectedDevice={1}",
                        profile.IndexId,
                        profile.ConnectedDevice);
                    continue;
                }
                newProfiles.Add(profile);
            }
            baseMachineProfile.NetworkProfiles = newProfiles.ToArray();
        }

        /// <summary>
        /// Source == Scenario の network profile を削除します。
        /// </summary>
        public void RemoveScenarioNetworkProfiles(ZenvoNor.Model.MachineProfile machineProfile)
        {
            // A null profile, or an empty NIC list, is returned untouched.
            if (machineProfile == null)
            {
                return;
            }

            if (machineProfile.NetworkProfiles.IsEmpty())
            {
                return;
            }

            // Replaces the array with a filtered copy that keeps every NIC whose Source is not
            // Scenario.
            machineProfile.NetworkProfiles = machineProfile.NetworkProfiles.Where(e => e.Source != ProfileSource.Scenario).ToArray();
        }

        /// <summary>
        /// MachineProfile を作成して返します。
        /// </summary>
        /// <param name="baseProfileSource">画面上のベースプロファイルの種類</param>
        /// <param name="group">サーバグループ</param>
        /// <param name="machine">サーバ(VM ゲストの場合は VM ゲストの Machine)</param>
        /// <param name="baseMachineProfile">既存の MachineProfile (null可)</param>
        /// <param name="machineProfile">MachineProfile</param>
        /// <param name="networkProfiles">NetworkProfiles</param>
        /// <returns>MachineProfile</returns>
        public ZenvoNor.Model.MachineProfile CreateMachineProfileFromWebModel(
            ProfileSource baseProfileSource,
            ZenvoNor.Model.ServerGroup group,
            ZenvoNor.Model.Machine machine,
            ZenvoNor.Model.MachineProfile baseMachineProfile,
            ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile machineProfile, 
            IEnumerable<ZenvoNor.WebConnector.Models.Base.NetworkProfileBase> networkProfiles)
        {
            // A missing base becomes an empty profile, so the fallbacks below read null parts
            // instead of dereferencing null.
            if (baseMachineProfile == null)
            {
                baseMachineProfile = new MachineProfile();
            }

            // Builds a profile from the request alone; the base profile is then folded in part by
            // part.
            MachineProfile p = CreateMachineProfileFromWebModel(group, machineProfile, networkProfiles);
            // A request without CPU keeps the base CPU object as it is. A request with CPU
            // replaces it entirely and marks it Modify. Memory follows the same rule below.
            if (p.CpuProfile == null)
            {
                p.CpuProfile = baseMachineProfile.CpuProfile;
            }
            else
            {
                p.CpuProfile.Request = ProfileRequest.Modify;
            }
            if (p.MemoryProfile == null)
            {
                p.MemoryProfile = baseMachineProfile.MemoryProfile;
            }
            else
            {
                p.MemoryProfile.Request = ProfileRequest.Modify;
            }

            // Disk requests are applied only when the base is the machine itself: they are merged
            // per device slot and then passed to SetStorageDestination. For any other source the
            // request's disks are discarded and the base disks are kept.
            if (baseProfileSource == ProfileSource.Machine)
            {
                p.StorageProfiles = MergeStorageModifyRequest(baseMachineProfile.StorageProfiles, p.StorageProfiles);
                p = SetStorageDestination(machine, p);
            }
            else
            {
                p.StorageProfiles = baseMachineProfile.StorageProfiles;
            }

            // NICs are merged for every source; the source-dependent rules live inside
            // MergeNetworkModifyRequest.
            p.NetworkProfiles = MergeNetworkModifyRequest(baseProfileSource, group, baseMachineProfile.NetworkProfiles, p.NetworkProfiles);

            return p;
        }

        /// <summary>
        /// postDatas に含まれる (ハードディスク) Profile の編集処理を適用して返す
        /// </summary>
        /// <param name="baseProfiles">編集対象のハードディスク Profile</param>
        /// <param name="modifyRequests">編集内容を含む ハードディスク Profile</param>
        /// <returns>編集後のハードディスク Profile</returns>
        /// <exception cref="ZenvoNor.WebConnector.Base.HttpDiskProfileNotFoundException">
        /// baseProfiles に modifyRequest の編集対象と判定された Profile が含まれていない
        /// </exception>
        /// <exception cref="ZenvoNor.WebConnector.Base.HttpInvalidDiskProfileException">訂正処理の内容に矛盾が含まれている</exception>
        internal StorageProfile[] MergeStorageModifyRequest(IEnumerable<StorageProfile> baseProfiles, IEnumerable<StorageProfile> modifyRequests)
        {
            // Null inputs are treated as empty lists.
            baseProfiles = baseProfiles.ToEmptyIfNull();
            modifyRequests = modifyRequests.ToEmptyIfNull();

            // Requests with a blank device slot are set aside and appended unchanged after the
            // merged list. Only requests with a slot take part in matching.
            var moveRequests = modifyRequests.Where(e => e.GetDeviceSlot().IsBlank()).ToList();
            modifyRequests = modifyRequests.Where(e => e.GetDeviceSlot().IsNotBlank()).ToList();

            // ToDictionary throws ArgumentException on a device slot repeated among the base disks
            // or among the slotted requests.
            Dictionary<string, StorageProfile> basePMap = baseProfiles.ToDictionary(e => e.GetDeviceSlot());
            Dictionary<string, StorageProfile> modifyMap = modifyRequests.ToDictionary(e => e.GetDeviceSlot());

            // Slots are visited in first-seen order: base disks first, then slots that appear only
            // in requests.
            string[] deviceSlot = baseProfiles.Concat(modifyRequests).Select(e => e.GetDeviceSlot()).Distinct().ToArray();
            var resultSet = new List<StorageProfile>();
            foreach (string key in deviceSlot)
            {
                var baseDisk = basePMap.SafeGetValue(key);
                var modifyRequest = modifyMap.SafeGetValue(key);
                // No request, or a None request, keeps the base disk as it is. A None request for
                // a slot the base lacks disappears.
                if (modifyRequest == null || modifyRequest.Request == ZenvoNor.ProfileRequest.None)
                {
                    if (baseDisk != null)
                    {
                        resultSet.Add(baseDisk);
                    }
                    continue;
                }

                // Any real request naming a slot the base lacks throws, so a request that carries
                // a slot can only act on an existing disk.
                if (baseDisk == null)
                {
                    throw new HttpDiskProfileNotFoundException(key, modifyRequest.Request);
                }

                // The base disk object is edited in place and then added to the result.
                this.MergeStorageProfile(baseDisk, modifyRequest);
                resultSet.Add(baseDisk);
            }
            // For example, base [A,B] with requests [B Remove, X without slot] gives [A, B marked
            // Remove, X].
            return resultSet.Concat(moveRequests).ToArray();
        }

        /// <summary>
        /// (ハードディスク) Profile の編集を行う
        /// </summary>
        /// <param name="baseProfile">編集対象のハードディスク Profile</param>
        /// <param name="modifyRequest">編集内容を含む ハードディスク Profile</param>
        /// <exception cref="HttpInvalidDiskProfileException">訂正処理の内容に矛盾が含まれている</exception>
        internal void MergeStorageProfile(StorageProfile baseProfile, StorageProfile modifyRequest)
        {
            // The storage type of an existing disk cannot change; a mismatch throws with both
            // types and the slot in the message.
            if (baseProfile.Type != modifyRequest.Type)
            {
                throw new HttpInvalidDiskProfileException(String.Format("Cannot modify Type: {0} => {1}, DeviceSlot={2}",
                    baseProfile.Type,
                    modifyRequest.Type,
                    modifyRequest.GetDeviceSlot()));
            }
            // When either side is a raw disk, the full DiskType flag sets must match as JSON text.
            // A raw disk therefore cannot become non-raw, gain or lose other flags, or be created
            // from a non-raw one.
            if (baseProfile.DiskType.IsRaw() || modifyRequest.DiskType.IsRaw())
            {
                string base_type = baseProfile.DiskType.ToJsonString();
                string req_type = modifyRequest.DiskType.ToJsonString();
                if (base_type != req_type)
                {
                    throw new HttpInvalidDiskProfileException(String.Format("Cannot modify DiskType: {0} => {1}, DeviceSlot={2}",
                        base_type,
                        req_type,
                        modifyRequest.GetDeviceSlot()));
                }
            }

            // The request kind is copied even for Remove. Only Modify goes on to change
            // provisioning and size; every other kind returns here.
            baseProfile.Request = modifyRequest.Request;
            if (modifyRequest.Request != ProfileRequest.Modify)
            {
                return;
            }

            // Only the Thick/Thin bit is swapped and the other DiskType flags are kept; for
            // example, Thick plus some other flag, with a Thin request, becomes Thin plus that
            // flag. If the request names the provisioning the disk already has, or neither one,
            // DiskType stays as it is.
            if (baseProfile.DiskType.IsSet(DiskType.Thick) && modifyRequest.DiskType.IsSet(DiskType.Thin))
            {
                baseProfile.DiskType &= ~DiskType.Thick;
                baseProfile.DiskType |= DiskType.Thin;
            }
            else if (baseProfile.DiskType.IsSet(DiskType.Thin) && modifyRequest.DiskType.IsSet(DiskType.Thick))
            {
                baseProfile.DiskType &= ~DiskType.Thin;
                baseProfile.DiskType |= DiskType.Thick;
            }

            // On Modify the size is always overwritten with the request's size, even when the
            // request omits it.
            baseProfile.Size = modifyRequest.Size;
        }

        /// <summary>
        /// NetworkProfile の編集を行う
        /// </summary>
        /// <param name="baseProfiles">編集対象の NetworkProfile</param>
        /// <param name="modifyRequests">編集内容を含む NetworkProfile</param>
        /// <returns>編集後の NetworkProfile</returns>
        /// <exception cref="ZenvoNor.WebConnector.Base.HttpNetworkProfileNotFoundException">
        /// baseProfiles に modifyRequest の編集対象と判定された Profile が含まれておらず、編集内容が Add ではない
        /// </exception>
        /// <exception cref="ZenvoNor.WebConnector.Base.HttpNetworkProfileConflictException">既存の Profile を Add しようとする</exception>
        internal NetworkProfile[] MergeNetworkModifyRequest(
            ProfileSource baseProfileSource,
            ServerGroup group,
            IEnumerable<NetworkProfile> baseProfiles, IEnumerable<NetworkProfile> modifyRequests)
        {
            // NICs are merged keyed by IndexId, with the same null handling as
            // MergeStorageModifyRequest. ToDictionary throws ArgumentException on a NIC number
            // repeated within either list.
            baseProfiles = baseProfiles.ToEmptyIfNull();
            modifyRequests = modifyRequests.ToEmptyIfNull();

            Dictionary<int, NetworkProfile> basePMap = baseProfiles.ToDictionary(e => e.IndexId);
            Dictionary<int, NetworkProfile> modifyMap = modifyRequests.ToDictionary(e => e.IndexId);

            int[] indexes = baseProfiles.Concat(modifyRequests).Select(e => e.IndexId).Distinct().ToArray();
            var resultSet = new List<NetworkProfile>();
            // NICs added against a Machine base are collected apart. The final OrderBy merges them
            // by NIC number, so list order here does not matter.
            var additionalSet = new List<NetworkProfile>();

            foreach (int key in indexes)
            {
                var baseProfile = basePMap.SafeGetValue(key);
                var modifyRequest = modifyMap.SafeGetValue(key);
                // No request, or a None request, keeps the base NIC unchanged.
                if (modifyRequest == null || modifyRequest.Request == ZenvoNor.ProfileRequest.None)
                {
                    if (baseProfile != null)
                    {
                        resultSet.Add(baseProfile);
                    }
                    continue;
                }

                // When no base NIC exists and the base is the machine, only Add is allowed; the
                // new NIC is marked active and its logical network name is resolved to a VLAN. For
                // other sources, any request except Remove is taken as given, and a Remove of an
                // absent NIC is silently dropped.
                if (baseProfile == null)
                {
                    if (baseProfileSource == ProfileSource.Machine)
                    {
                        if (modifyRequest.Request != ProfileRequest.Add)
                        {
                            throw new HttpNetworkProfileNotFoundException(key, modifyRequest.Request);
                        }
                        modifyRequest.ActiveState = true;
                        ResolveVirtualNetworkName(group, modifyRequest);
                        additionalSet.Add(modifyRequest);
                        continue;
                    }

                    if (modifyRequest.Request != ProfileRequest.Remove)
                    {
                        resultSet.Add(modifyRequest);
                    }
                    continue;
                }

                // When the base NIC exists and the base is the machine, Add conflicts and throws.
                // Any other request edits the base NIC in place, including Remove, which keeps the
                // NIC in the list flagged Remove.
                if (baseProfileSource == ProfileSource.Machine)
                {
                    if (modifyRequest.Request == ProfileRequest.Add)
                    {
                        throw new HttpNetworkProfileConflictException(key, modifyRequest.Request);
                    }
                    this.MergeNetworkProfile(baseProfile, modifyRequest);
                    ResolveVirtualNetworkName(group, baseProfile);
                    resultSet.Add(baseProfile);
                    continue;
                }

                // For non-Machine sources the request replaces the base NIC wholesale, and Remove
                // drops it from the list instead of flagging it.
                if (modifyRequest.Request != ProfileRequest.Remove)
                {
                    resultSet.Add(modifyRequest);
                }

            }
            // The result is sorted by NIC number before validation, so numbering gaps and
            // misplaced Add/Remove entries are caught after the merge.
            return ValidateNetworkProfiles(resultSet.Concat(additionalSet).OrderBy(e => e.IndexId).ToArray());
        }

        /// <summary>
        /// NetworkProfile の編集を行う
        /// </summary>
        /// <param name="baseProfile">編集対象の NetworkProfile</param>
        /// <param name="modifyRequest">編集内容を含む NetworkProfile</param>
        internal void MergeNetworkProfile(NetworkProfile baseProfile, NetworkProfile modifyRequest)
        {
            // The request kind is recorded first; a Remove changes nothing else.
            baseProfile.Request = modifyRequest.Request;
            if (modifyRequest.Request == ProfileRequest.Remove)
            {
                return;
            }
            // The base NIC is switched to Logical because ConnectedDevice now holds the request's
            // logical network name, which ResolveVirtualNetworkName then converts to a VLAN name.
            baseProfile.Type &= ~NetworkType.NetworkAdapter;
            baseProfile.Type |= NetworkType.Logical;
            baseProfile.IndexId = modifyRequest.IndexId;
            baseProfile.ConnectedDevice = modifyRequest.ConnectedDevice;
        }

        /// <summary>
        /// A Logical NIC gets its ConnectedDevice replaced by the VLAN name from INetworkLogic and
        /// is flipped to NetworkAdapter, so a second call leaves it alone. A NIC already of type
        /// NetworkAdapter is returned untouched, and one with neither flag is only logged as a
        /// warning.
        /// </summary>
        internal void ResolveVirtualNetworkName(ServerGroup group, NetworkProfile p)
        {
            // 論理ネットワーク名から VLAN 名を掘り起こす
            if (p.Type.IsNotSet(NetworkType.Logical))
            {
                if (p.Type.IsNotSet(NetworkType.NetworkAdapter))
                {
                    Logger.Warn("NetworkType not supported: {0}", p.Type);
                }
                return;
            }
            var networkLogic = LogicFactory.Get<INetworkLogic>();
            string vlan = networkLogic.GetVlanNameByNetworkName(group, p.ConnectedDevice);
            Logger.Info("Resolve VLAN name from logical network name: [{0}] => [{1}]", p.ConnectedDevice, vlan);
            p.ConnectedDevice = vlan;
            p.Type &= ~NetworkType.Logical;
            p.Type |= NetworkType.NetworkAdapter;
            return;
        }

        /// <summary>
        /// An empty list passes. Otherwise three checks run in turn, and each one throws
        /// HttpInvalidNetworkProfileException on failure.
        /// </summary>
        internal NetworkProfile[] ValidateNetworkProfiles(NetworkProfile[] profiles)
        {
            if (profiles.IsEmpty())
            {
                return profiles;
            }
            ValidateNetworkProfilesNicNumber(profiles);
            ValidateNetworkProfilesOrder(profiles, ProfileRequest.Add);
            ValidateNetworkProfilesOrder(profiles, ProfileRequest.Remove);
            return profiles;
        }

        /// <summary>
        /// NetworkProfiles が NicNumber で整列されており、
        /// 隙間ができていないことを検証する。
        /// </summary>
        /// <param name="profiles">検証するプロファイル</param>
        /// <exception cref="ZenvoNor.WebConnector.Base.HttpInvalidNetworkProfileException">検証に失敗した場合</exception>
        internal void ValidateNetworkProfilesNicNumber(NetworkProfile[] profiles)
        {
            // The sentinel -1 skips the check for the first entry. The starting number is not
            // checked, only that each next IndexId is the previous one plus 1: [3,4] passes,
            // [1,2,4] fails at 2→4, and a repeated [1,1] fails as well.
            int prev = -1;
            foreach (var profile in profiles)
            {
                if (prev != -1 && (prev + 1) != profile.IndexId)
                {
                    DebugLogNetworkProfiles(profiles);
                    throw new HttpInvalidNetworkProfileException("Invalid NetworkProfile: NetworkProfile skipped from NicNumber={0} to NicNumber={1}.", prev, profile.IndexId);
                }
                prev = profile.IndexId;
            }
        }

        /// <summary>
        /// The entries with the given request kind must form one run at the end of the sorted list.
        /// It skips up to the first match, then past the run of matches, and anything left is an
        /// offending entry. For Add, [None, Add, Add] passes, while [Add, None] and [None, Add,
        /// None, Add] fail. Since both Add and Remove are checked, a list holding both always fails
        /// one of the checks.
        /// </summary>
        internal void ValidateNetworkProfilesOrder(NetworkProfile[] profiles, ProfileRequest request)
        {
            NetworkProfile[] left = profiles.SkipWhile(e => e.Request != request).SkipWhile(e => e.Request == request).ToArray();
            if (left.Length == 0)
            {
                return;
            }
            // Dumps the whole list at trace level before throwing, so the log shows what the check
            // rejected.
            DebugLogNetworkProfiles(profiles);
            throw new HttpInvalidNetworkProfileException("Invalid NetworkProfile: Cannot {0} NetworkProfile(s) before existing NetworkProfile(s) (NicNumber={1})", request.ToLowerString(), left[0].IndexId);
        }

        /// <summary>
        /// Writes one trace line per NIC, or a single line for an empty or null list.
        /// </summary>
        internal void DebugLogNetworkProfiles(NetworkProfile[] profiles)
        {
            if (profiles.IsEmpty())
            {
                Logger.Trace("Empty NetworkProfiles.");
                return;
            }
            foreach (var p in profiles)
            {
                Logger.Trace("NetworkProfile NicNumber={0}, RequestType={1}, ConnectedDevice={2}, Address={3}", p.IndexId, p.Request, p.ConnectedDevice, p.Address);
            }
        }

        /// <summary>
        /// HostProfile のネットワーク定義を更新して返します。
        /// </summary>
        /// <param name="baseMachineProfile">現在の machineProfile</param>
        /// <param name="baseHostProfile">現在のホストプロファイル (null 可)</param>
        /// <param name="modifyRequests">ネットワークプロファイル</param>
        /// <returns>HostProfile</returns>
        public CustomProfile CreateHostProfileFromWebModel(MachineProfile baseMachineProfile, CustomProfile baseHostProfile, IEnumerable<ZenvoNor.WebConnector.Models.Base.NetworkProfileBase> modifyRequests)
        {
            // A missing host profile becomes one with an empty OS setting, so the OS type read
            // below does not hit null.
            if (baseHostProfile == null)
            {
                baseHostProfile = new CustomProfile()
                {
                    OsCustomSetting = new OsCustomSetting(),
                };
            }

            // With no network requests the profile is returned as is, possibly the one just
            // created.
            if (modifyRequests.IsEmpty())
            {
                // networkProfiles が与えられていない場合は、ホストプロファイルをそのまま返す
                return baseHostProfile;
            }

            IEnumerable<NetworkCustomDefinition> networks = baseHostProfile.NetworkCustomDefinitions.ToEmptyIfNull();
            // Only Add and Modify requests contribute DNS/WINS definitions; Remove and None
            // requests are filtered out here.
            modifyRequests = modifyRequests.ToEmptyIfNull().Where(e =>
            {
                var type = e.RequestType.ToEnum<ZenvoNor.WebConnector.Base.WebNetworkProfileRequest>("A");
                return type == ZenvoNor.WebConnector.Base.WebNetworkProfileRequest.Add || type == ZenvoNor.WebConnector.Base.WebNetworkProfileRequest.Modify;
            }).ToList();
            OperatingSystemType osType = baseHostProfile.OsCustomSetting.OperatingSystemType;//どのOSでも受け入れる
            // New definitions come from the filtered requests: DNS per NIC, tertiary DNS only on
            // Linux family, WINS only on Windows family.
            var newNetworks = CreateNetworkCustomDefinition(modifyRequests, osType).ToList();
            var profiles = baseMachineProfile.NetworkProfiles.ToEmptyIfNull();
            var resultNetworks = new List<NetworkCustomDefinition>();
            // An existing definition survives only if the machine profile still has a NIC with
            // that number. A new definition with the same NIC number and name server type takes
            // its place. For example, existing {NIC1 DNS, NIC3 DNS}, machine NICs {1,2} and new
            // {NIC1 DNS', NIC2 DNS} give [NIC1 DNS', NIC2 DNS].
            foreach (var network in networks)
            {
                // hardware に接続していない network は除去する
                if (profiles.FirstOrDefault(e => network.NicNumber == e.IndexId) != null)
                {
                    var target = newNetworks.FirstOrDefault(e => network.NicNumber == e.NicNumber && network.NameServerType == e.NameServerType);
                    resultNetworks.Add(target ?? network);
                    // Removing the matched item stops it from being appended again below; when
                    // nothing matched, List.Remove(null) just returns false.
                    newNetworks.Remove(target);
                }
            }
            // Unmatched new definitions are appended without checking them against the machine's
            // NICs.
            resultNetworks.AddRange(newNetworks);
            baseHostProfile.NetworkCustomDefinitions = resultNetworks.ToArray();
            return baseHostProfile;
        }
        #endregion

        #region

        /// <summary>
        /// MachineProfile を作成して返します。
        /// </summary>
        /// <param name="group">サーバグループ</param>
        /// <param name="machineProfile">サーバプロファイル</param>
        /// <param name="networkProfiles">ネットワークプロファイル</param>
        /// <returns>MachineProfile</returns>
        public MachineProfile CreateMachineProfileFromWebModel(
            ServerGroup group,
            ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile machineProfile,
            IEnumerable<ZenvoNor.WebConnector.Models.Base.NetworkProfileBase> networkProfiles)
        {

            // NamedFlag starts false on every profile built from a web request.
            MachineProfile p = new MachineProfile()
            {
                ComputerSystemProfile = new ComputerSystemProfile() 
                {
                    NamedFlag = false
                },
            };

            // A null request leaves CPU, memory and disks null, which
            // CreateMachineProfileFromWebModel reads as "keep the base values".
            if (machineProfile != null)
            {
                p.CpuProfile = CreateCpuProfileFromWebModel(machineProfile.CPU);
                p.MemoryProfile = CreateMemoryProfileFromWebModel(machineProfile.Memory);
                p.StorageProfiles = CreateStorageProfilesFromWebModel(machineProfile.Disks);
            }
            // A null network list leaves NetworkProfiles null, which MergeNetworkModifyRequest
            // treats as no requests.
            if (networkProfiles != null)
            {
                p.NetworkProfiles = CreateNetworkProfilesFromWebModel(group, networkProfiles);
            }
            return p;
        }

        /// <summary>
        /// The CPU share text is parsed into Base.CpuShare, and that enum's numeric value becomes
        /// Weight. Count maps to VirtualQuantity, and the result is marked Host-sourced.
        /// </summary>
        internal ResourceAllocationBase CreateCpuProfileFromWebModel(ZenvoNor.WebConnector.Models.Base.CpuProfile cpuProfile)
        {
            if (cpuProfile == null)
            {
                return null;
            }

            return new ResourceAllocationBase()
            {
                Source = ProfileSource.Host,
                VirtualQuantity = cpuProfile.Count,
                Limit = cpuProfile.Limit,
                Weight = (int)(cpuProfile.Share.ToEnum<Base.CpuShare>("CPU.Share")),
                Reservation = cpuProfile.Reservation,
            };
        }

        /// <summary>
        /// Same mapping as CPU, with Size as VirtualQuantity and the share parsed into
        /// Base.MemoryShare.
        /// </summary>
        internal ResourceAllocationBase CreateMemoryProfileFromWebModel(ZenvoNor.WebConnector.Models.Base.MemoryProfile memoryProfile)
        {
            if (memoryProfile == null)
            {
                return null;
            }

            return new ResourceAllocationBase()
            {
                Source = ProfileSource.Host,
                VirtualQuantity = memoryProfile.Size,
                Limit = memoryProfile.Limit,
                Weight = (int)(memoryProfile.Share.ToEnum<Base.MemoryShare>("Memory.Share")),
                Reservation = memoryProfile.Reservation,
            };
        }

        internal StorageProfile[] CreateStorageProfilesFromWebModel(ZenvoNor.WebConnector.Models.Base.v20131013.DiskProfiles diskProfiles)
        {
            // A null or empty disk list gives null, not an empty array; MergeStorageModifyRequest
            // later turns that into an empty list.
            if (diskProfiles.IsEmpty())
            {
                return null;
            }

            var result = new List<StorageProfile>();
            foreach (var src in diskProfiles)
            {
                // Each text field is parsed into its web enum and cast by numeric value to the
                // model enum, so both enums must share their numbers.
                var requestType = (ProfileRequest)src.RequestType.ToEnum<ZenvoNor.WebConnector.Base.WebDiskProfileRequest>("Disks.RequestType");
                var storageType = (StorageType)src.Type.ToEnum<ZenvoNor.WebConnector.Base.WebStorageType>("Disks.Type");
                var diskType = (DiskType)src.DiskType.ToEnum<ZenvoNor.WebConnector.Base.WebDiskType>("Disks.DiskType");
                // Datastore tags are joined with single spaces into Condition. Size is taken as
                // sent, except for added raw disks below.
                var dest = new StorageProfile()
                {
                    Source = ProfileSource.Host,
                    Request = requestType,
                    Type = storageType,
                    DiskType = diskType,
                    Condition = src.DatastoreTags.Join(" "),
                    Size = src.Size,
                };
                dest.SetDeviceSlot(src.DeviceSlot);
                // Only newly added raw disks have their size converted and checked; raw disks
                // under Modify keep the size as sent.
                if (requestType == ProfileRequest.Add && diskType.IsRaw())
                {
                    dest.Size = ConvertRawDiskSize(src);
                }
                result.Add(dest);
            }
            return result.ToArray();
        }

        public void UpdateCustomProperties(MachineProfile r, Guid targetId, ElementType targetType, WebConnector.Models.Base.v20140410.MachineProfile machineProfileRequest)
        {
            // A missing request or an empty property list removes the whole custom setting
            // profile, not just its properties.
            if (machineProfileRequest == null || machineProfileRequest.Properties.IsEmpty())
            {
                r.CustomSettingProfile = null;
                return;
            }
            if (r.CustomSettingProfile == null)
            {
                r.CustomSettingProfile = new CustomSettingProfile();
            }
            r.CustomSettingProfile.Source = ProfileSource.Host;
            // An existing custom setting profile has its properties replaced wholesale and is
            // marked Host-sourced.
            r.CustomSettingProfile.Properties = CreateCustomProperties(targetId, targetType, machineProfileRequest.Properties);
        }
 
        public void UpdateCustomProperties(CustomProfile r, Guid targetId, ElementType targetType, ZenvoNor.WebConnector.Models.Base.v20140410.CustomProperties props)
        {
            // Empty properties clear the host profile's custom properties; otherwise the list is
            // rebuilt in full.
            if (props.IsEmpty())
            {
                r.CustomProperties = null;
                return;
            }
            r.CustomProperties = CreateCustomProperties(targetId, targetType, props);
        }

        /// <summary>
        /// CustomProperty[] を返します
        /// </summary>
        /// <param name="props">事前検証済みの CustomProperties</param>
        /// <returns>CustomProperty[] (props が空の場合は null)</returns>
        private CustomProperty[] CreateCustomProperties(Guid targetId, ElementType targetType, WebConnector.Models.Base.v20140410.CustomProperties props)
        {
            if (props.IsEmpty())
            {
                return null;
            }

            // Every property gets the same target id and type, with name and value copied as sent.
            return props.Select(e => new CustomProperty()
            {
                TargetId = targetId,
                TargetType = targetType,
                Name = e.Name,
                Value = e.Value,
            }).ToArray();
        }

        private int ConvertRawDiskSize(ZenvoNor.WebConnector.Models.Base.DiskProfile diskProfile)
        {
            var settingLogic = LogicFactory.Get<ZenvoNor.WebConnector.Logics.ISettingLogic>();
            // The LUN size range times DiskSizeBase is the step a raw disk size must be a multiple
            // of. For example, with a range of 4 and a base of 1024, the step is 4096: 8192 is
            // accepted and 5000 throws.
            int multiple = settingLogic.GetLunSizeRange() * ZenvoNor.WebConnector.Base.Constants.DiskSizeBase;
            if (diskProfile.Size % multiple != 0)
            {
                throw new HttpInvalidDiskProfileException("Invalid DiskProfile: Size must be multiple of {0}: Size={1}, DiskType={2}",
                    multiple,
                    diskProfile.Size,
                    diskProfile.DiskType);
            }
            // The returned size is divided by DiskSizeBase, not by the step, so 8192 in that
            // example becomes 8.
            int newSize = diskProfile.Size / ZenvoNor.WebConnector.Base.Constants.DiskSizeBase;
            Logger.Trace("Convert {0} disk size: {1:#,0}MB => {2:#,0}GB", diskProfile.DiskType, diskProfile.Size, newSize);
            return newSize;
        }
        #endregion

        #region CreateNetworkProfilesFromWebModel

        internal NetworkProfile[] CreateNetworkProfilesFromWebModel(ServerGroup group, IEnumerable<ZenvoNor.WebConnector.Models.Base.NetworkProfileBase> networkProfiles)
        {
            // A null or empty list gives null, which leaves the base profile's NICs to the merge.
            if (networkProfiles.IsEmpty())
            {
                return null;
            }

            var networkLogic = LogicFactory.Get<INetworkLogic>();

            var result = new List<NetworkProfile>();
            foreach (var i in networkProfiles)
            {
                var requestType = (ProfileRequest)(i.RequestType.ToEnum<ZenvoNor.WebConnector.Base.WebNetworkProfileRequest>("NetworkProfiles.RequestType"));
                if (requestType != ProfileRequest.None)
                {
                    // The VLAN lookup here feeds only the log line. The profile keeps the logical
                    // network name with type Logical, and the name is replaced later by
                    // ResolveVirtualNetworkName during a Machine-based merge.
                    string vlan = networkLogic.GetVlanNameByNetworkName(group, i.LogicalNetwork);
                    Logger.Info("Logical network=[{0}], VLAN name=[{1}]", i.LogicalNetwork, vlan);
                }
                // The web NIC number becomes IndexId, the key that the merge and the validation
                // use.
                var p = new NetworkProfile()
                {
                    Source = ProfileSource.Host,
                    Request = requestType,
                    Type = NetworkType.Logical,
                    IndexId = i.NicNumber,
                    ConnectedDevice = i.LogicalNetwork,
                };

                result.Add(p);
            }

            return result.ToArray();
        }
        #endregion

        #region

        /// <summary>
        /// [IProfileLogic]
        /// HostProfile を作成して返します。
        /// </summary>
        /// <param name="hostProfile">OS カスタマイズ設定</param>
        /// <param name="networkProfiles">ネットワークプロファイル</param>
        /// <param name="updatePasswords">更新したパスワード属性を記録する辞書</param>
        /// <returns>HostProfile</returns>
        public CustomProfile CreateHostProfileFromWebModel(ZenvoNor.WebConnector.Models.Base.v20140410.HostProfile hostProfile, 
            IEnumerable<ZenvoNor.WebConnector.Models.Base.NetworkProfileBase> networkProfiles, OsNameInformation osInfo, Dictionary<string, bool> updatePasswords, Base.ApiVersion ver)
        {
            // All three parts are created up front so UpdateHostProfile can write without null
            // checks. NetworkCustomDefinitions starts as null.
            var r = new CustomProfile()
            {
                OsCustomSetting = new OsCustomSetting(),
                OrganizedDefinition = new OrganizedDefinition(),
                OsCustomDefinition = new OsCustomDefinition(),
                NetworkCustomDefinitions = null,
            };
            // With no host profile the network requests are ignored too, and the returned profile
            // has empty parts and null network definitions. When hostProfile is present, osInfo
            // must be non-null because both updates read it.
            if (hostProfile != null)
            {
                UpdateHostProfile(r, hostProfile, osInfo, updatePasswords, ver);
                UpdateHostProfile(r, networkProfiles, osInfo.OsType);
            }
            return r;
        }

        internal void UpdateHostProfile(CustomProfile r, ZenvoNor.WebConnector.Models.Base.v20140410.HostProfile hostProfile, OsNameInformation osInfo, Dictionary<string, bool> updatePasswords, Base.ApiVersion ver)
        {
            // Every part filled from a web request is marked Host-sourced.
            r.OsCustomSetting.Source = ProfileSource.Host;
            r.OrganizedDefinition.Source = ProfileSource.Host;
            r.OsCustomDefinition.Source = ProfileSource.Host;

            r.OsCustomSetting.OperatingSystemType = osInfo.OsType;
            r.OsCustomSetting.OperatingSystemNameCode = osInfo.OsNameCode;
            // An empty account falls back to Administrator on Windows family and to root on every
            // other OS type.
            r.OsCustomSetting.DefaultAccount = GetDefaultAccount(hostProfile, osInfo.OsType);
            // The password is stored as received, and AccountPassword is flagged in
            // updatePasswords even when the value is empty.
            r.OsCustomSetting.DefaultPassword = hostProfile.Password;
            updatePasswords["AccountPassword"] = true;
            // First logon commands are taken only from API v3_0 on; earlier versions leave them
            // unset.
            if (Base.ApiVersion.v3_0 <= ver)
            {
                r.OsCustomSetting.OperatingSystemNameCode = osInfo.OsNameCode;
                r.FirstLogonCommands = CreateFirstLogonCommands(hostProfile.FirstLogonCommands);
            }
            if (osInfo.OsType.IsWindowsFamily())
            {
                r.OrganizedDefinition.Owner = hostProfile.Owner;
                r.OrganizedDefinition.Organization = hostProfile.Organization;
                r.OrganizedDefinition.ProductId = hostProfile.ProductKey;
                // The web time zone is base-16 text and is stored in decimal; for example, "EB"
                // becomes "235".
                r.OrganizedDefinition.TimezoneCustomCode = ConvertTimeZoneBaseTo(10, hostProfile.Timezone);
                DomainType type = hostProfile.DomainType.ToEnum<DomainType>("HostProfile.DomainType");
                r.OsCustomDefinition.DomainType = type;
                r.OsCustomDefinition.NetworkName = hostProfile.NetworkName;
                // Only a Domain join stores an account and password and flags DomainPassword in
                // updatePasswords.
                if (type == DomainType.Domain)
                {
                    r.OsCustomDefinition.DomainAccount = hostProfile.DomainAccount;
                    r.OsCustomDefinition.DomainPassword = hostProfile.DomainPassword;
                    updatePasswords["DomainPassword"] = true;
                }
            }
            // License settings are read only for Windows Server with a non-blank mode.
            // MaxConnection is kept only for PerServer and is not range-checked here.
            if (osInfo.OsType.IsWindowsServer() && hostProfile.LicenseMode.IsNotBlank())
            {
                LicenseMode mode = hostProfile.LicenseMode.ToEnum<LicenseMode>("HostProfile.LicenseMode");
                r.OrganizedDefinition.LicenseMode = mode;
                if (mode == LicenseMode.PerServer)
                {
                    r.OrganizedDefinition.MaxConnection = hostProfile.MaxConnection;
                }
            }
            if (osInfo.OsType.IsLinuxFamily())
            {
                r.OsCustomDefinition.DomainSuffix = hostProfile.DomainSuffix;
            }
        }

        internal void UpdateHostProfile(CustomProfile r, IEnumerable<ZenvoNor.WebConnector.Models.Base.NetworkProfileBase> networkProfiles, OperatingSystemType osType)
        {
            // Replaces the network definitions wholesale with those built from the requests.
            r.NetworkCustomDefinitions = CreateNetworkCustomDefinition(networkProfiles, osType).ToArray();
        }

        /// <summary>
        /// Returns an empty list rather than null for no input. Each NIC can contribute at most one
        /// DNS and one WINS definition.
        /// </summary>
        internal IEnumerable<NetworkCustomDefinition> CreateNetworkCustomDefinition(IEnumerable<ZenvoNor.WebConnector.Models.Base.NetworkProfileBase> networkProfiles, OperatingSystemType osType)
        {
            var ncds = new List<NetworkCustomDefinition>();
            if (networkProfiles.IsEmpty())
            {
                return ncds;
            }

            foreach (var np in networkProfiles)
            {
                // The tertiary DNS address is passed only for Linux family; other OS types send
                // null in its place.
                AddNetworkCustomDefinition(ncds, NameServerType.Dns, np.NicNumber, np.PrimaryDNS, np.SecondaryDNS, osType.IsLinuxFamily() ? np.TertiaryDNS : null);
                if (osType.IsWindowsFamily())
                {
                    AddNetworkCustomDefinition(ncds, NameServerType.Wins, np.NicNumber, np.PrimaryWINS, np.SecondaryWINS, null);
                }
            }
            return ncds;
        }

        internal string GetDefaultAccount(ZenvoNor.WebConnector.Models.Base.HostProfile hostProfile, OperatingSystemType osType)
        {
            // An account name given in the request always wins over the OS default.
            if (hostProfile.Account.IsNotBlank())
            {
                return hostProfile.Account;
            }

            if (osType.IsWindowsFamily())
            {
                return WindowsDefaultAccount;
            }

            return UnixDefaultAccount;
        }

        internal void AddNetworkCustomDefinition(List<NetworkCustomDefinition> networks, NameServerType type, int nicNumber, string primaryIPAddress, string secondaryIPAddress, string tertiaryIPAddress)
        {
            // The upper-case name of the server type is appended to the field labels passed to the
            // address parser, giving one label per address slot.
            string containerName = type.ToUpperString();
            System.Net.IPAddress addr1 = primaryIPAddress.SafeToIPAddress("NetworkProfiles.Primary" + containerName);
            System.Net.IPAddress addr2 = secondaryIPAddress.SafeToIPAddress("NetworkProfiles.Secondary" + containerName);
            System.Net.IPAddress addr3 = tertiaryIPAddress.SafeToIPAddress("NetworkProfiles.Tertiary" + containerName);
            // A NIC whose three addresses all come back null gets no definition of this type.
            if (addr1 == null && addr2 == null && addr3 == null)
            {
                return;
            }

            var def = new NetworkCustomDefinition()
            {
                Source = ProfileSource.Host,
                NicNumber = nicNumber,
                NameServerType = type,
                PrimaryIpAddress = addr1,
                SecondaryIpAddress = addr2,
                TertiaryIpAddress = addr3,
            };
            networks.Add(def);
        }
        internal string ConvertTimeZoneBaseTo(int toBase, string tzCode)
        {
            // Only bases 10 and 16 are accepted, and the input is read in the other one. For
            // example, toBase 16 reads "235" as decimal and gives 0xEB, and toBase 10 reads "EB"
            // as hex and gives "235". A blank code gives null, and any other base throws
            // ArgumentException.
            switch (toBase)
            {
                case 10:
                case 16:
                    if (tzCode.IsBlank())
                    {
                        return null;
                    }
                    int fromBase = toBase == 10 ? 16 : 10;
                    return tzCode.ToInt32(fromBase).ToString(toBase);
            }
            throw new ArgumentException("toBase must be 10 or 16");
        }

        internal FirstLogonCommand[] CreateFirstLogonCommands(IEnumerable<String> firstLogonCommands)
        {
            // No commands gives null, not an empty array.
            if (firstLogonCommands.IsEmpty())
            {
                return null;
            }
            // Blank lines are skipped and OrderNumber counts only the kept lines from 1. For
            // example, ["a", "", "b"] gives a=1 and b=2.
            int newNo = 0;
            var fdes = new List<FirstLogonCommand>();
            foreach (string line in firstLogonCommands)
            {
                if (line.IsBlank())
                {
                    continue;
                }
                fdes.Add(new FirstLogonCommand()
                {
                    Source = ProfileSource.Host,
                    CommandLine = line,
                    OrderNumber = newNo + 1,
                });
                newNo++;
            }
            return fdes.ToArray();
        }
        #endregion

        #region

        /// <summary>
        /// NetworkProfiles から IPAddressDefinition[] を作成して返します。
        /// [CreateNetworkProfilesFromWebModel() を使用しない理由]
        /// ・v20130406 解析では DNS 系属性からも IpAddressDefinition が作成されたけど、v20131013 以降ではそれは違う
        /// ・v20130406 解析では、NIC11以降の物理NICで解析して Cmdb に登録されるからだめ
        /// </summary>
        /// <param name="networkProfiles">ネットワークプロファイル</param>
        /// <param name="ver">API バージョン種別</param>
        /// <returns>
        /// IpAddressDefinition[]
        /// </returns>
        public IEnumerable<Model.IpAddressDefinition> CreateIPAddressDefinitionsFromWebModel(WebConnector.Models.Base.NetworkProfiles networkProfiles, Base.ApiVersion ver)
        {
            // Pairs each NIC number with its address list; a null collection becomes empty.
            IEnumerable<KeyValuePair<int, IEnumerable<WebConnector.Models.Base.IPAddressDefinition>>> addressesByNicNumbers = networkProfiles
                .ToEmptyIfNull()
                .Select(e => new KeyValuePair<int, IEnumerable<WebConnector.Models.Base.IPAddressDefinition>>(e.NicNumber, e.IPAddresses));
            return CreateIPAddressDefinitionsFromWebModel(addressesByNicNumbers, ver);

        }

        public IEnumerable<Model.IpAddressDefinition> CreateIPAddressDefinitionsFromWebModel(WebConnector.Models.Base.v20131013.NetworkProfileRequests networkProfiles, Base.ApiVersion ver)
        {
            // Same pairing for the v20131013 request collection.
            IEnumerable<KeyValuePair<int, IEnumerable<WebConnector.Models.Base.IPAddressDefinition>>> addressesByNicNumbers = networkProfiles
                .ToEmptyIfNull()
                .Select(e => new KeyValuePair<int, IEnumerable<WebConnector.Models.Base.IPAddressDefinition>>(e.NicNumber, e.IPAddresses));
            return CreateIPAddressDefinitionsFromWebModel(addressesByNicNumbers, ver);
        }

        internal IEnumerable<Model.IpAddressDefinition> CreateIPAddressDefinitionsFromWebModel(IEnumerable<KeyValuePair<int, IEnumerable<WebConnector.Models.Base.IPAddressDefinition>>> addressesByNicNumbers, Base.ApiVersion ver)
        {
            var newLst = new List<Model.IpAddressDefinition>();

            // Returns an empty list, never null, for no input.
            if (addressesByNicNumbers.IsEmpty())
            {
                return newLst;
            }

            System.Net.IPAddress monitorIp = null;
            // NICs are visited in ascending number and their addresses by ascending Index. Because
            // of this order, the monitoring flag below is kept on the lowest NIC and index that
            // claim it.
            foreach (var nicAddrs in addressesByNicNumbers.OrderBy(e => e.Key))
            {
                if (nicAddrs.Value.IsEmpty())
                {
                    continue;
                }
                foreach (var addr in nicAddrs.Value.OrderBy(e => e.Index))
                {
                    // An address that parses to null marks an unused slot and produces no
                    // definition.
                    var ipAddr = addr.IPAddress.SafeToIPAddress("NetworkProfiles.IPAddresses.IPAddress");
                    if (ipAddr == null)
                    {
                        // Address 無し設定
                        continue;
                    }
                    int nicNumber = nicAddrs.Key;
                    // Only the first monitoring address across all NICs keeps the flag. Later ones
                    // are logged and have ManagementLan cleared on the request object before
                    // conversion; for example, NIC1 and NIC2 both flagged leaves only NIC1
                    // flagged.
                    if (addr.ManagementLan)
                    {
                        if (monitorIp != null)
                        {
                            Logger.Warn("Ignore duplicated monitoring IPAddress: {0} (NIC{1}, valid monitoring IPAddress={2})", ipAddr, nicNumber, monitorIp);
                            addr.ManagementLan = false;
                        }
                        else
                        {
                            monitorIp = ipAddr;
                        }
                    }

                    newLst.Add(CreateIPAddressDefinitionFromWebModel(nicNumber, addr, ver));
                }
            }

            return newLst;
        }

        public Model.IpAddressDefinition CreateIPAddressDefinitionFromWebModel(int nicNumber, WebConnector.Models.Base.IPAddressDefinition req, Base.ApiVersion ver)
        {
            // Only API v2_0 and later with a v20131013 request object use the dual-stack
            // conversion; all other requests take the IPv4-oriented path.
            if (Base.ApiVersion.v2_0 <= ver && req is WebConnector.Models.Base.v20131013.IPAddressDefinition)
            {
                return CreateIPAddressDefinitionFromWebModel_v20131013(nicNumber, (WebConnector.Models.Base.v20131013.IPAddressDefinition)req);
            }
            //v20130406ではIPv4のみ
            return CreateIPAddressDefinitionFromWebModel_v20130406(nicNumber, req);
        }

        internal Model.IpAddressDefinition CreateIPAddressDefinitionFromWebModel_v20130406(int nicNumber, WebConnector.Models.Base.IPAddressDefinition req)
        {
            // The web Index starts at zero and NicIndex starts at one, so Index 0 becomes NicIndex
            // 1.
            var def = new Model.IpAddressDefinition()
            {
                NicNumber = nicNumber, 
                NicIndex = req.Index + 1, 
                IpAddress = req.IPAddress.SafeToIPAddress("NetworkProfiles.IPAddresses.IPAddress"), 
                Gateway = req.DefaultGateway.SafeToIPAddress("NetworkProfiles.IPAddresses.DefaultGateway"), 
                Monitoring = req.ManagementLan
            };

            // A subnet mask is kept only for an IPv4 address; with an IPv6 or missing address it
            // is logged and ignored.
            if (req.SubnetMask.IsNotBlank())
            {
                if (def.IpAddress != null && def.IpAddress.IsIPv4())
                {
                    def.NetMask = req.SubnetMask.SafeToIPAddress("NetworkProfiles.IPAddresses.SubnetMask");
                }
                else
                {
                    Logger.Warn("Ignore SubnetMask parameter because IPAddress is not IPv4: SubnetMask={0}, IPAddress={1}", req.SubnetMask, req.IPAddress);
                }
            }

            return def;
        }

        internal Model.IpAddressDefinition CreateIPAddressDefinitionFromWebModel_v20131013(int nicNumber, WebConnector.Models.Base.v20131013.IPAddressDefinition req)
        {
            var def = new Model.IpAddressDefinition()
            {
                NicNumber = nicNumber,
                NicIndex = req.Index + 1,
                Monitoring = req.ManagementLan,
            };

            // Without an explicit IPVersion, the version is inferred from the address: IPv6 only
            // if the address parses as IPv6, and IPv4 otherwise, including when there is no
            // address.
            if (req.IPVersion.IsBlank())
            {
                // v1.0, v2.0 のとき
                def.IpAddress = req.IPAddress.SafeToIPAddress("NetworkProfiles.IPAddresses.IPAddress");
                if (def.IpAddress != null && def.IpAddress.IsIPv6())
                {
                    def.IpVersion = IpVersionType.IPv6;
                }
                else
                {
                    def.IpVersion = IpVersionType.IPv4;
                }
            }
            else
            {
                // An explicit IPVersion is parsed first, and the address is then parsed against
                // that version.
                def.IpVersion = req.IPVersion.ToEnum<IpVersionType>("NetworkProfiles.IPAddresses.IPVersion");
                def.IpAddress = req.IPAddress.SafeToIPAddress("NetworkProfiles.IPAddresses.IPAddress", def.IpVersion);
            }
            // The gateway is parsed against the same version as the address.
            def.Gateway = req.DefaultGateway.SafeToIPAddress("NetworkProfiles.IPAddresses.DefaultGateway", def.IpVersion);
            // IPv4 takes a subnet mask. IPv6 takes a prefix length instead, which must lie within
            // 0 to 128.
            if (def.IpVersion == IpVersionType.IPv4)
            {
                def.NetMask = req.SubnetMask.ToIPAddress("NetworkProfiles.IPAddresses.SubnetMask", def.IpVersion);
            }
            else
            {
                def.SubnetPrefixLength = req.SubnetPrefixLength;
                Models.Validator.BaseValidator.ValidateRange(def.SubnetPrefixLength, "NetworkProfiles.IPAddresses.SubnetPrefixLength", 0, 128);
            }

            return def;
        }
        #endregion

        #region CreateTemplateProfileFromWebModel

        /// <summary>
        /// [IProfileLogic]
        /// テンプレート用 HostProfile を作成して返します。
        /// </summary>
        /// <param name="hostProfile">OS カスタマイズ設定</param>
        /// <returns>HostProfile</returns>
        public CustomProfile CreateTemplateProfileFromWebModel(ZenvoNor.WebConnector.Models.Base.v20121020.TemplateHostProfile hostProfile)
        {
            // A missing template request gives null; otherwise every part is created so the fields
            // below can be written directly.
            if (hostProfile == null)
            {
                return null;
            }
            var r = new CustomProfile()
            {
                OsCustomSetting = new OsCustomSetting(),
                OrganizedDefinition = new OrganizedDefinition(),
                OsCustomDefinition = new OsCustomDefinition(),
                NetworkCustomDefinitions = null,
            };

            // Note: OSName が指定されている場合には、OSType を上書きして設定する
            OperatingSystemType osType = OperatingSystemType.None;
            // The OS type starts at None and is parsed from OSType through WebOSType. A non-blank
            // OSName then overrides it with the type returned by GetOsNameInfo, which also
            // supplies the name code.
            if (hostProfile.OSType.IsNotBlank())
            {
                osType = (OperatingSystemType)hostProfile.OSType.ToEnum<Base.WebOSType>("HostProfile.OSType");
            }
            if (hostProfile.OSName.IsNotBlank())
            {
                var osNameInfo = GetOsNameInfo(hostProfile.OSName, osType);
                osType = osNameInfo.OsType;
                r.OsCustomSetting.OperatingSystemNameCode = osNameInfo.OsNameCode;
            }
            r.OsCustomSetting.OperatingSystemType = osType;

            if (osType.IsWindowsFamily())
            {
                r.OrganizedDefinition.Owner = hostProfile.Owner;
                r.OrganizedDefinition.Organization = hostProfile.Organization;
                r.OrganizedDefinition.ProductId = hostProfile.ProductKey;
                // Base-16 time zone text from the request is stored in decimal.
                r.OrganizedDefinition.TimezoneCustomCode = ConvertTimeZoneBaseTo(10, hostProfile.Timezone);
            }
            if (osType.IsWindowsServer() && hostProfile.LicenseMode.IsNotBlank())
            {
                var mode = hostProfile.LicenseMode.ToEnum<LicenseMode>("HostProfile.LicenseMode");
                r.OrganizedDefinition.LicenseMode = mode;
                if (mode == LicenseMode.PerServer)
                {
                    r.OrganizedDefinition.MaxConnection = hostProfile.MaxConnection;
                    // For PerServer the connection count must lie within 1 to 99999, a check that
                    // UpdateHostProfile does not make.
                    Models.Validator.BaseValidator.ValidateRange(r.OrganizedDefinition.MaxConnection, "HostProfile.MaxConnection", 1, 99999);
                }
            }

            return r;
        }
        #endregion

        #region LogMachineProfile

        /// <summary>
        /// machineProfile の内容を表示する。
        /// </summary>
        public void LogMachineProfile(string prefix, MachineProfile p)
        {
            // All logging runs inside a catch-all, so a failure while formatting a log line never
            // reaches the caller.
            try
            {
                if (p == null)
                {
                    Logger.Info("{0}: MachineProfile is null", prefix);
                    return;
                }
                var cpu = p.CpuProfile;
                if (cpu != null)
                {
                    Logger.Info("{0}: CPU: count={1}, limit={2}, share={3}, reservation={4}",
                        prefix, cpu.VirtualQuantity, cpu.Limit, cpu.Weight, cpu.Reservation);
                }
                var memory = p.MemoryProfile;
                if (memory != null)
                {
                    Logger.Info("{0}: Memory: size={1}, limit={2}, share={3}, reservation={4}",
                        prefix, memory.VirtualQuantity, memory.Limit, memory.Weight, memory.Reservation);
                }
                // Each disk is printed with its request kind, slot, size, types and datastore
                // tags.
                var disks = p.StorageProfiles;
                if (disks.IsNotEmpty())
                {
                    foreach (var disk in disks)
                    {
                        Logger.Info("{0}: Disk: req={1}, slot={2}, size={3}, type={4}, disktype=[{5}], tag=[{6}]",
                            prefix, disk.Request, disk.GetDeviceSlot(), disk.Size, disk.Type, disk.DiskType, disk.Condition);
                    }
                }
                var nics = p.NetworkProfiles;
                if (nics.IsNotEmpty())
                {
                    foreach (var nic in nics)
                    {
                        Logger.Info("{0}: Network: req={1}, index={2}, name=[{3}], type=[{4}]",
                            prefix, nic.Request, nic.IndexId, nic.ConnectedDevice, nic.Type);
                    }
                }
                // Custom properties are printed only when the custom setting profile exists and
                // has entries.
                var cps = p.CustomSettingProfile;
                if (cps != null && cps.Properties.IsNotEmpty())
                {
                    foreach (var cp in cps.Properties)
                    {
                        Logger.Info("{0}: CustomProperty: name=[{1}], value=[{2}], target={3} ({4})",
                            prefix, cp.Name, cp.Value, cp.TargetId, cp.TargetType);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region LogCustomProfile

        /// <summary>
        /// hostProfile の内容を表示する。
        /// </summary>
        public void LogHostProfile(string prefix, CustomProfile p, ProfileSource source)
        {
            // Same catch-all as LogMachineProfile.
            try
            {
                if (p == null)
                {
                    Logger.Info("{0}: CustomProfile is null", prefix);
                    return;
                }
                var os = p.OsCustomSetting;
                if (os != null)
                {
                    Logger.Info("{0}: OS type: {1}", prefix, os.OperatingSystemType);
                    Logger.Info("{0}: OS code: {1}", prefix, os.OperatingSystemNameCode);
                }
                var org = p.OrganizedDefinition;
                if (org != null)
                {
                    Logger.Info("{0}: Owner: {1}", prefix, org.Owner);
                    Logger.Info("{0}: Organization: {1}", prefix, org.Organization);
                    // The product key is never written; a non-blank one is shown as asterisks.
                    Logger.Info("{0}: Product ID: {1}", prefix, org.ProductId.IsBlank() ? "" : "*****");
                    Logger.Info("{0}: Timezone code: {1}", prefix, org.TimezoneCustomCode);
                    Logger.Info("{0}: License mode: {1}", prefix, org.LicenseMode);
                    Logger.Info("{0}: Max connection: {1}", prefix, org.MaxConnection);
                }
                // Domain type, network name and domain suffix are left out when the profile's
                // source is Scenario.
                if (source != ProfileSource.Scenario)
                {
                    var custom = p.OsCustomDefinition;
                    if (custom != null)
                    {
                        Logger.Info("{0}: Domain type: {1}", prefix, custom.DomainType);
                        Logger.Info("{0}: Network name: {1}", prefix, custom.NetworkName);
                        Logger.Info("{0}: Domain suffix: {1}", prefix, custom.DomainSuffix);
                    }
                }
                if (p.FirstLogonCommands.IsEmpty())
                {
                    Logger.Info("{0}: FirstLogonCommands: null", prefix);
                }
                else
                {
                    // Commands are printed as a comma-separated list of quoted command lines.
                    Logger.Info("{0}: FirstLogonCommands: [{1}]", prefix, p.FirstLogonCommands.Select(e => String.Format("\"{0}\"", e.CommandLine)).Join(", "));
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region LogAddressDefinitions

        /// <summary>
        /// addrs の内容を表示する。
        /// </summary>
        public void LogAddressDefinitions(string prefix, IEnumerable<Model.IpAddressDefinition> addrs)
        {
            // Same catch-all as the other logging helpers.
            try
            {
                if (addrs.IsEmpty())
                {
                    Logger.Info("{0}: AddressDefinitions is empty", prefix);
                    return;
                }
                foreach (var def in addrs)
                {
                    // Any non-IPv4 entry is printed in the IPv6 format, with the prefix length in
                    // place of a netmask and no monitoring flag.
                    if (def.IpVersion == IpVersionType.IPv4)
                    {
                        Logger.Info("{0}: v4: nic={1}, index={2}, addr={3}, gateway={4}, netmask={5}, monitoring={6}",
                            prefix, def.NicNumber, def.NicIndex, def.IpAddress, def.Gateway, def.NetMask, def.Monitoring);
                    }
                    else
                    {
                        Logger.Info("{0}: v6: nic={1}, index={2}, addr={3}, gateway={4}, subnetlen={5}",
                            prefix, def.NicNumber, def.NicIndex, def.IpAddress, def.Gateway, def.SubnetPrefixLength);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
