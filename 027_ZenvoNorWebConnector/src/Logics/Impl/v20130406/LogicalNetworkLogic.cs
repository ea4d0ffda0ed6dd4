/*
 * Changes only which logical network object is created. It overrides the v20121020 factory to
 * return the v20130406 LogicalNetwork and inherits everything else.
 */
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406;
using LogicalNetwork = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406.LogicalNetwork;

namespace ZenvoNor.WebConnector.Logics.Impl.v20130406
{
	/// <summary>
	/// 論理ネットワーク情報を処理するクラスです。
	/// </summary>
	public class LogicalNetworkLogic : ZenvoNor.WebConnector.Logics.Impl.v20121020.LogicalNetworkLogic
	{
		/// <summary>
		///  LogicalNetwork情報の格納用インスタンスを生成します。
		/// </summary>
		/// <returns>LogicalNetwork情報の格納用インスタンス。</returns>
		internal override LogicalNetworkBase CreateLogicalNetwork()
		{
			return new LogicalNetwork();
		}
	}
}
