/*
 * Assembles a host system's detail response from two management-server models: the machine itself
 * and its server definition. The main method gets the host, software, profile, datastore and
 * network logics and reads settings, profiles and address definitions. It fills the shared fields,
 * then calls four virtual setters for network profiles, path, datastores and port groups. The
 * setters cast the result to this version's HostSystemDetail, so an override of the factory must
 * return a type those casts accept, or also override the setters.
 */
using System.Collections.Generic;

using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20121020;
using ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.Model;

namespace ZenvoNor.WebConnector.Logics.Impl.v20121020
{
	/// <summary>
	/// 上位互換性を担保するためのクラスです。
	/// 実装時は上位バージョンのクラスを継承してください。
	/// </summary>
	internal class HostSystemDetailLogic : LogicBase
	{
		public HostSystemDetailBase CreateHostSystemDetailFromCmdbModel(Models.HostModels vms)
		{
			var hostLogic = LogicFactory.Get<IHostLogic>();
			var softwareLogic = LogicFactory.Get<ISoftwareLogic>();
			var profileLogic = LogicFactory.Get<IProfileLogic>();
			var datastoreLogic = LogicFactory.Get<IDatastoreLogic>();
			var networkLogic = LogicFactory.Get<INetworkLogic>();

			// The machine supplies status, software, settings and storage. The server definition
			// supplies the host profile, the address definitions and the parent machine profile
			// used for network profiles.
			var vm = vms.Machine;
			var dummy = vms.ServerDefinition;
			var settings = hostLogic.GetMachineSettings(vm);
			var machineProfile = hostLogic.GetMachineProfile(vm);
			var addressDefinitionParent = hostLogic.GetMachineProfile(dummy);
			var hostProfile = hostLogic.GetHostProfile(dummy);
			var addressDefinitions = hostLogic.GetIPAddressDefinitions(dummy);

			var vwmp = profileLogic.CreateMachineProfileFromCmdbModel(machineProfile);
			var hp = profileLogic.CreateHostProfileFromCmdbModel(hostProfile);
			var swInfo = softwareLogic.GetInstalledSoftware(vm);

			var r = CreateHostSystemDetail();

			r.UUID = vm.Uuid.ToString();
			r.Status = hostLogic.GetHostStatus(vm);
			r.ExecuteStatus = vm.ExecuteStatus.ToLowerString();
			r.OperatingSystem = swInfo.Key;
			r.InstalledSoftware = swInfo.Value;
			r.MachineProfile = vwmp;
			r.HostProfile = hp;
			r.Model = vm.ProductName;
			r.VendorId = settings.ManufacturerId.ToEnumName<ManufacturerId>();
			r.LUNs = datastoreLogic.EnumerateLUNs(vm);
			r.VirtualSwitches = networkLogic.EnumerateVirtualSwitches(vm);

			// Mind the argument order. The server definition's profile fills the first profile
			// parameter, and the machine's own profile goes in as the one named dummy, which this
			// version ignores. Only the first, together with the host profile and address
			// definitions, reaches CreateNetworkProfiles.
			SetNetworkProfiles(r, addressDefinitionParent, machineProfile, hostProfile, addressDefinitions);
			SetPath(r, vms);
			SetDatastore(r, vms);
			SetPortGroups(r, vms);

			return r;
		}

		/// <summary>
		/// HostSystemDetailBaseの派生クラスのインスタンスを生成して返します。
		/// </summary>
		internal virtual HostSystemDetailBase CreateHostSystemDetail()
		{
			return new HostSystemDetail();
		}

		/// <summary>
		/// NetworkProfile情報をHostSystemDetail情報に設定します。
		/// </summary>
		internal virtual void SetNetworkProfiles(HostSystemDetailBase r, Model.MachineProfile machineProfile, Model.MachineProfile dummy, CustomProfile hostProfile, IEnumerable<IpAddressDefinition> addressDefinitions)
		{
			((HostSystemDetail)r).NetworkProfiles = CreateNetworkProfiles(machineProfile, hostProfile, addressDefinitions);
		}

		/// <summary>
		/// Shared by this class and its overrides, so every version builds network profiles the
		/// same way, through the profile logic.
		/// </summary>
		internal NetworkProfiles CreateNetworkProfiles(Model.MachineProfile machineProfile, CustomProfile hostProfile, IEnumerable<IpAddressDefinition> addressDefinitions)
		{
			var profileLogic = LogicFactory.Get<IProfileLogic>();
			return profileLogic.CreateNetworkProfilesFromCmdbModel(machineProfile, hostProfile, addressDefinitions);
		}

		/// <summary>
		/// HostSystemのPathを設定します。
		/// </summary>
		internal virtual void SetPath(HostSystemDetailBase r, Models.HostModels vms)
		{
			var hostLogic = LogicFactory.Get<IHostLogic>();
			r.Path = hostLogic.GetHostFullPath(vms.ServerDefinition);
		}

		/// <summary>
		/// Datastore情報をHostSystemDetail情報に設定します。
		/// </summary>
		internal virtual void SetDatastore(HostSystemDetailBase r, Models.HostModels vms)
		{
			// The cast throws InvalidCastException when r is not this version's HostSystemDetail,
			// for example when a subclass changes CreateHostSystemDetail but keeps this setter.
			var rr = (HostSystemDetail)r;
			rr.Datastores = EnumerateDatastores(vms);
		}

		/// <summary>
		/// Portgroup情報をHostSystemDetail情報に設定します。
		/// </summary>
		internal virtual void SetPortGroups(HostSystemDetailBase r, Models.HostModels vms)
		{
			var rr = (HostSystemDetail)r;
			rr.PortGroups = EnumeratePortGroups(vms);
		}

		internal Datastores EnumerateDatastores(Models.HostModels vms)
		{
			var datastoreLogic = LogicFactory.Get<IDatastoreLogic>();
			return datastoreLogic.EnumerateDatastores(vms.Machine);
		}

		internal PortGroups EnumeratePortGroups(Models.HostModels vms)
		{
			var networkLogic = LogicFactory.Get<INetworkLogic>();
			return networkLogic.EnumeratePortGroups(vms.Machine);
		}
	}
}
