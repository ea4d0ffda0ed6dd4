/*
 * Provides the DiskVolume instance for storage responses through a virtual factory method, so a
 * later version can override it to return a derived volume type.
 */
using ZenvoNor.WebConnector.Models.Responses.Storages;
using ZenvoNor.WebConnector.Models.Responses.Storages.v20130406;

namespace ZenvoNor.WebConnector.Logics.Impl.v20130406
{
	/// <summary>
	/// DiskVolume情報に関する情報を操作します。
	/// </summary>
	/// <remarks>上位互換性を担保するためのクラスです。
	/// 実装時は本クラスをベースクラスとして実装を行ってください。
	/// </remarks>
	internal class DiskVolumeLogic : LogicBase
	{
		/// <summary>
		/// DiskVolumeのインスタンスを生成して返します。
		/// </summary>
		/// <returns>DiskVolumeのインスタンス。</returns>
		internal virtual DiskVolume CreateDiskVolume()
		{
			return new DiskVolume();
		}
	}
}
