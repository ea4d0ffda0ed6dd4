/*
 * Declares the profile conversions: methods turning model-layer machine, host and network profiles
 * into versioned web model objects, and methods building model-layer profiles, IP address
 * definitions and custom properties from web requests. Numbered variants of a method differ in the
 * versioned type they return and the extra arguments they take. The aliases mod and
 * CaltetixLib.Model both resolve to ZenvoNor.Model, so signatures mixing them use one set of model
 * types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using mod = ZenvoNor.Model;
using CaltetixLib = ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Exceptions;
using ZenvoNor.WebConnector.Logics.Impl.v20130406;
using c = ZenvoNor.WebConnector.Models.Base;
using v2 = ZenvoNor.WebConnector.Models.Base.v20121020;

namespace ZenvoNor.WebConnector.Logics
{
    public interface IProfileLogic : ILogic
    {
        /// <summary>
        /// Model-to-web machine profile; variant 2 adds a virtual view path string, and variant 3
        /// also takes a second machine profile, each returning a newer versioned type.
        /// </summary>
        c.MachineProfile CreateMachineProfileFromCmdbModel(mod.MachineProfile machineConfiguration);
        c.v20131013.MachineProfile CreateMachineProfileFromCmdbModel2(mod.MachineProfile machineConfiguration, string vmsVirtualViewPath);
        c.v20140410.MachineProfile CreateMachineProfileFromCmdbModel3(mod.MachineProfile machineProfile, mod.MachineProfile machineConfiguration, string vmsVirtualViewPath);
        /// <summary>
        /// The v20140410 TemplateLogic calls this with null for both vms and vmsVirtualViewPath.
        /// </summary>
        c.v20140410.MachineProfile CreateTemplateMachineProfileFromCmdbModel(mod.MachineProfile machineProfile, mod.Machine vms, string vmsVirtualViewPath);
        
        c.HostProfile CreateHostProfileFromCmdbModel(mod.CustomProfile hostProfile);

        /// <summary>
        /// Builds the network profile response from a machine profile, a host profile and IP
        /// address definitions; variant 2 below adds a machine configuration and a
        /// Dictionary&lt;int, string&gt; of MAC addresses.
        /// </summary>
        c.NetworkProfiles CreateNetworkProfilesFromCmdbModel(mod.MachineProfile machineProfile, mod.CustomProfile hostProfile,
            IEnumerable<mod.IpAddressDefinition> addressDefinitions);
        
        /// <summary>
        /// ネットワークプロファイルのうちネットワークのインタフェースに絡む部分をレスポンス用のインスタンスに変換します.
        /// </summary>
        c.v20131013.NetworkProfiles CreateNetworkProfilesFromCmdbModel2(mod.MachineProfile machineProfile, mod.MachineProfile machineConfiguration, mod.CustomProfile hostProfile,
            IEnumerable<mod.IpAddressDefinition> addressDefinitions, Dictionary<int, string> macAddresses);

        c.v20121020.TemplateHostProfile CreateTemplateHostProfileFromCmdbModel(mod.CustomProfile hostProfile);

        /// <summary>
        /// Web-to-model direction: takes the request profile and network profiles with the group,
        /// machine, base profile and base configuration they apply to.
        /// </summary>
        CaltetixLib.Model.MachineProfile CreateMachineProfileFromWebModel2(ProfileSource baseProfileSource, mod.ServerGroup group, mod.Machine machine, mod.MachineProfile baseMachineProfile, mod.MachineProfile baseMachineConfiguration, c.v20140410.MachineProfile machineProfile,
            IEnumerable<c.NetworkProfileBase> networkProfiles);

		/// <summary>
		/// These three return nothing and take only model profiles; the first two pair a base
		/// profile with a base configuration.
		/// </summary>
		void ComplementNetworkProfiles(CaltetixLib.Model.MachineProfile baseMachineProfile, CaltetixLib.Model.MachineProfile baseMachineConfiguration);
		void RemoveOrphanNetworkProfiles(CaltetixLib.Model.MachineProfile baseMachineProfile, CaltetixLib.Model.MachineProfile baseMachineConfiguration);
		void RemoveScenarioNetworkProfiles(CaltetixLib.Model.MachineProfile machineProfile);
		mod.MachineProfile CreateMachineProfileFromWebModel(ProfileSource baseProfileSource, mod.ServerGroup group, mod.Machine machine, CaltetixLib.Model.MachineProfile baseMachineProfile, c.v20140410.MachineProfile machineProfile,
            IEnumerable<c.NetworkProfileBase> networkProfiles);
        
        mod.CustomProfile CreateHostProfileFromWebModel(
            mod.MachineProfile baseMachineProfile, mod.CustomProfile baseHostProfile,
            IEnumerable<c.NetworkProfileBase> modifyRequests);

        /// <summary>
        /// Overload needing only the group, unlike the one above that also takes a profile source,
        /// machine and base profile.
        /// </summary>
        CaltetixLib.Model.MachineProfile CreateMachineProfileFromWebModel(
            mod.ServerGroup group,
            c.v20140410.MachineProfile machineProfile,
            IEnumerable<c.NetworkProfileBase> networkProfiles);

        /// <summary>
        /// One overload per target profile type; both take the target's Guid and ElementType beside
        /// the request properties.
        /// </summary>
        void UpdateCustomProperties( CaltetixLib.Model.MachineProfile r, Guid targetId, ElementType targetType, c.v20140410.MachineProfile machineProfileRequest ); //< MachinePrifileのCustomプロパティ更新
        void UpdateCustomProperties( CaltetixLib.Model.CustomProfile r, Guid targetId, ElementType targetType, c.v20140410.CustomProperties props);               //< HostProfileのCustomプロパティ更新

        /// <summary>
        /// Takes an OsNameInformation, the type GetOsNameInfo returns, plus a map of password
        /// update flags and the ApiVersion.
        /// </summary>
        mod.CustomProfile CreateHostProfileFromWebModel( c.v20140410.HostProfile hostProfile,
            IEnumerable<c.NetworkProfileBase> networkProfiles, OsNameInformation osInfo, Dictionary<string, bool> updatePasswords ,ApiVersion ver);

        IEnumerable<mod.IpAddressDefinition> CreateIPAddressDefinitionsFromWebModel(
            c.NetworkProfiles networkProfiles,
            ApiVersion ver );

        IEnumerable<mod.IpAddressDefinition> CreateIPAddressDefinitionsFromWebModel(
            c.v20131013.NetworkProfileRequests networkProfiles,
            ApiVersion ver);

        /// <summary>
        /// Converts one request IP definition for the given nicNumber; the two overloads above take
        /// whole request collections.
        /// </summary>
        mod.IpAddressDefinition CreateIPAddressDefinitionFromWebModel(
            int			nicNumber,
            c.IPAddressDefinition req,
            ApiVersion ver);

        mod.CustomProfile CreateTemplateProfileFromWebModel(
            c.v20121020.TemplateHostProfile hostProfile);

        /// <summary>
        /// OS lookup by name with an expected OS type, or from a request, template scenario and
        /// group; GetOsName maps an int code to a name.
        /// </summary>
        OsNameInformation GetOsNameInfo(string osName, OperatingSystemType expectedOsType);
        OsNameInformation GetOsNameInfo(c.v20141225.HostProfile req, mod.Scenario template, mod.ServerGroup group);
        string GetOsName(int osNameCode);

        /// <summary>
        /// Each logging helper takes a prefix string before the data it logs.
        /// </summary>
        void					LogMachineProfile		( string prefix , mod.MachineProfile p );
		void                    LogHostProfile          ( string prefix , mod.CustomProfile   p , ProfileSource source);
		void					LogAddressDefinitions	( string prefix , IEnumerable<mod.IpAddressDefinition> addrs );
	}
}
