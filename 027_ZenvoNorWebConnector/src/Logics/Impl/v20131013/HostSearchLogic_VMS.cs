/*
 * Searches the VMs hosted on one VM server. The query designates the server, and its designator
 * and VM list are fetched first. The list is then converted to results inside one transaction from
 * Cmdb.Default, which is disposed once the conversion returns.
 */
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base.v20131013;
using ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013;

namespace ZenvoNor.WebConnector.Logics.Impl.v20131013
{
	/// <summary>
	/// VMサーバ検索に関する情報を処理するクラスです。
	/// </summary>
	/// <remarks>上位互換性を担保するためのクラスです。
	/// 実際の利用では、このクラスを継承して実装してください。
	/// </remarks>
	internal class HostSearchLogic_VMS : HostSearchLogicBase
	{
		public override HostSearchResults Search(string query)
		{
			var hostLogic = LogicFactory.Get<IHostLogic>();
			var vmsLogic = LogicFactory.Get<IVmsLogic>();

			var vms = hostLogic.GetVMServerByHostDesignator(query);
			var vmsDesignator = hostLogic.GetHostDesignator(vms);
			var vmList = vmsLogic.EnumerateVMDetail(vms.Machine);

			using (var session = Cmdb.Default.GetTransaction()) {
				return Convert(session, vms, vmsDesignator, vmList);
			}
		}
	}
}
