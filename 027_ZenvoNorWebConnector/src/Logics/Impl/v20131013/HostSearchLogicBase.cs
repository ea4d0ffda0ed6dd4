/*
 * Base for host searches: a subclass implements Search and turns its matches into results through
 * Convert. The list overload stores the host, datastore and software logics in private properties,
 * then maps each host model through the single-result overload, which reads them. The single
 * overload therefore depends on the list overload having run first.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base.v20131013;
using ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.DataAccess;
using Machine = ZenvoNor.Model.Machine;

namespace ZenvoNor.WebConnector.Logics.Impl.v20131013
{
	/// <summary>
	/// ホスト検索に関する情報を処理するクラスです。
	/// </summary>
	/// <remarks>上位互換性を担保するためのクラスです。
	/// 実際の利用では、このクラスを継承して実装してください。
	/// </remarks>
	internal abstract class HostSearchLogicBase : LogicBase, IHostSearchLogic
	{
		/// <summary>
		/// Set by the list Convert on each call; null before that.
		/// </summary>
		IHostLogic HostLogic { get; set; }
		IDatastoreLogic DatastoreLogic { get; set; }
		ISoftwareLogic SoftwareLogic { get; set; }

		/// <summary>
		/// ホスト検索を実施します。
		/// </summary>
		/// <param name="query">検索に用いる検索クエリ。</param>
		/// <returns>検索結果。</returns>
		public abstract HostSearchResults Search(string query);

		internal HostSearchResults Convert(Transaction session, HostModels vms, HostDesignators vmsDesignator, IEnumerable<HostModels> vmList)
		{
			this.HostLogic = LogicFactory.Get<IHostLogic>();
			this.DatastoreLogic = LogicFactory.Get<IDatastoreLogic>();
			this.SoftwareLogic = LogicFactory.Get<ISoftwareLogic>();

			return vmList
				.Select((e) => Convert(session, vms, vmsDesignator, e))
				.ToCollection<HostSearchResults, HostSearchResult>();
		}

		internal HostSearchResult Convert(Transaction session, HostModels vms, HostDesignators vmsDesignator, HostModels details)
		{
			// Paths for the group, virtual and resource views are all read from one dictionary
			// returned for this host model.
			var pathDict = HostLogic.GetMachineViewPath(session, details);

			// HostSystem is the designator of the searched server, the same for every result. The
			// datastore path is built from that server's virtual view path and the machine.
			return new HostSearchResult() {
				UUID = details.MachineUuid.ToString(),
				Path = pathDict.SafeGetValue(ViewType.GroupView),
				VirtualViewPath = pathDict.SafeGetValue(ViewType.VirtualView),
				ResourceViewPath = pathDict.SafeGetValue(ViewType.ResourceView),
				Status = HostLogic.GetHostStatus(details.Machine),
				ExecuteStatus = details.Machine.ExecuteStatus.ToLowerString(),
				OperatingSystem = SoftwareLogic.FindInstalledOSName(session, details.Machine),
				HostSystem = vmsDesignator,
				Datastore = DatastoreLogic.GetDatastoreFullPath(vms, vmsDesignator.VirtualViewPath, details.Machine),
			};
		}
	}
}
