/*
 * Switches host system detail to the v20131013 response type. The factory returns the new
 * HostSystemDetail, and the network-profile, datastore and port-group setters are overridden to
 * cast to that type, because the v20121020 setters cast to the older one. Datastores come from
 * EnumerateDatastores2, which passes the host's virtual view path; path setting is inherited.
 */
using System.Collections.Generic;

using ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020;
using ZenvoNor.WebConnector.Models.Responses.HostSystems.v20131013;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Models.Base.v20131013;

namespace ZenvoNor.WebConnector.Logics.Impl.v20131013
{
	/// <summary>
	/// 上位互換性を担保するためのクラスです。
	/// 実装時は上位バージョンのクラスを継承してください。
	/// </summary>
	internal class HostSystemDetailLogic : ZenvoNor.WebConnector.Logics.Impl.v20121020.HostSystemDetailLogic
	{
		internal override HostSystemDetailBase CreateHostSystemDetail()
		{
			return new Models.Responses.HostSystems.v20131013.HostSystemDetail();
		}

		internal override void SetNetworkProfiles(HostSystemDetailBase r, Model.MachineProfile machineProfile, Model.MachineProfile dummy, CustomProfile hostProfile, IEnumerable<IpAddressDefinition> addressDefinitions)
		{
			((Models.Responses.HostSystems.v20131013.HostSystemDetail)r).NetworkProfiles = CreateNetworkProfiles(machineProfile, hostProfile, addressDefinitions);
		}

		internal override void SetDatastore(HostSystemDetailBase r, Models.HostModels vms)
		{
			var rr = (Models.Responses.HostSystems.v20131013.HostSystemDetail)r;
			rr.Datastores = EnumerateDatastores2(vms);
		}

		internal override void SetPortGroups(HostSystemDetailBase r, Models.HostModels vms)
		{
			var rr = (Models.Responses.HostSystems.v20131013.HostSystemDetail)r;
			rr.PortGroups = EnumeratePortGroups(vms);
		}

		internal Models.Base.v20131013.Datastores EnumerateDatastores2(Models.HostModels vms)
		{
			var hostLogic = LogicFactory.Get<IHostLogic>();
			var datastoreLogic = LogicFactory.Get<IDatastoreLogic>();

			// The host designator supplies the virtual view path that the datastore logic uses to
			// build datastore paths.
			var designator = hostLogic.GetHostDesignator(vms);
			return datastoreLogic.EnumerateDatastores2(vms.Machine, designator.VirtualViewPath);
		}
	}
}
