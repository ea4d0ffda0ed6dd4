/*
 * Builds the endpoint's datastore detail from a connector record. A virtual factory method creates
 * the instance, then the name, size, usage and tags are copied onto it, so a later version can
 * return a richer subclass and still reuse this copying.
 */
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Base.v20121020;

namespace ZenvoNor.WebConnector.Logics.Impl.v20121020
{
	/// <summary>
	/// データストア情報の取得・設定を行います。
	/// </summary>
	/// <remarks>上位互換性を担保するためのクラスです。
	/// 実装時は本クラスをベースクラスとして実装を行ってください。
	/// </remarks>
	internal class DatastoreDetailLogic : LogicBase
	{
		/// <summary>
		/// 指定したDBデータよりDatastoreDetailを作成します。
		/// </summary>
		/// <param name="datastore">DatastoreDetailのデータソースとなるデータ。</param>
		/// <returns>DatastoreDetail。</returns>
		public virtual DatastoreDetail CreateDetastoreDetailFromCmdbModel(UniversalConnector.DatastoreDetail datastore)
		{
			// The concrete type comes from the factory override, so a subclass gets these common
			// fields filled before it adds its own.
			var r = CreateDatastoreDetail();

			r.Name = datastore.Datastore.Name;
			r.Size = datastore.Datastore.Size;
			r.Usage = datastore.Datastore.Usage;
			r.Tags = datastore.Tag.ToTagCollection();

			return r;
		}

		/// <summary>
		/// 処理に必要なデータストアの情報格納用インスタンスを生成します。
		/// </summary>
		/// <returns>エンドポイントで使用するデータストアの情報格納用インスタンス。</returns>
		internal virtual DatastoreDetail CreateDatastoreDetail()
		{
			return new DatastoreDetail();
		}
	}
}
