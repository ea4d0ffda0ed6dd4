/*
 * Picks the host search logic for a search key, compared without regard to case.
 */
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Logics.Impl.v20131013
{
	/// <summary>
	/// ホスト検索ロジック生成に関する情報を処理するクラスです。
	/// </summary>
	/// <remarks>上位互換性を担保するためのクラスです。
	/// 実際の利用では、このクラスを継承して実装してください。
	/// </remarks>
	internal class HostSearchLogicFactory : LogicBase
	{
		/// <summary>
		/// ホスト検索ロジック生成処理
		/// </summary>
		/// <param name="key">検索対象</param>
		/// <returns>ホスト検索ロジック</returns>
		public IHostSearchLogic Create(string key)
		{
			// "datastore" and "hostsystem", in any case, map to their logics. Any other key yields
			// null, and a null key throws NullReferenceException.
			switch (key.ToLower())
			{
				case "datastore":
					return LogicFactory.Get<HostSearchLogic_Datastore>();
				case "hostsystem":
					return LogicFactory.Get<HostSearchLogic_VMS>();
				default:
					return null;
			}
		}
	}
}
