/*
 * Supplies the v20121020 response types for logical-network processing by overriding and adding
 * factory methods on the v20120304 logic. The logical network, port-group detail and IP address
 * pool instances come from virtual methods, so later versions can override them to return their
 * own types.
 */
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20121020;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.Model;
using LogicalNetworkBase = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304.LogicalNetworkBase;
using LogicalNetwork = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020.LogicalNetwork;
using ZenvoNor.WebConnector.Base.Exceptions;

namespace ZenvoNor.WebConnector.Logics.Impl.v20121020
{
	/// <summary>
	/// 論理ネットワーク情報を処理するクラスです。
	/// </summary>
	/// <remarks>上位互換性を担保するためのクラスです。
	/// 実際の利用では、このクラスを継承して実装してください。
	/// </remarks>
	public partial class LogicalNetworkLogic : ZenvoNor.WebConnector.Logics.Impl.v20120304.LogicalNetworkLogic
	{
		/// <summary>
		///  LogicalNetwork情報の格納用インスタンスを生成します。
		/// </summary>
		/// <returns>LogicalNetwork情報の格納用インスタンス。</returns>
		internal override LogicalNetworkBase CreateLogicalNetwork()
		{
			// Returned as the v20120304 base type, so callers of the inherited API receive this
			// version's object.
			return new LogicalNetwork();
		}

		/// <summary>
		/// PortGroupList格納用インスタンスを生成します。
		/// </summary>
		/// <returns>PortGroupList格納用インスタンス。</returns>
		internal virtual PortGroupDetail CreatePortGroupDetail()
		{
			return new PortGroupDetail();
		}

		/// <summary>
		/// PortGroupDetailに対しデータを設定する。
		/// </summary>
		/// <param name="r">PortGroupDetail格納用インスタンス。</param>
		/// <param name="vlan">PortGroupDetailのデータソースとなるデータ。</param>
		internal virtual void SetPortGroupDetailData(PortGroupDetail r, Model.VlanDefinition vlan)
		{
		}

		/// <summary>
		/// IPAddressPoolList格納用インスタンスを生成します。
		/// </summary>
		/// <returns>IPAddressPoolList格納用インスタンス。</returns>
		internal virtual IPAddressPool CreateIPAddressPool()
		{
			return new IPAddressPool();
		}
	}
}
