/*
 * Adds a full path to the datastore detail by extending the v20121020 logic. The factory override
 * returns the v20131013 DatastoreDetail, and the base method fills the common fields. The override
 * then sets Path from VMServerVirtualViewPath and the datastore's name, so that property must be
 * set before the call.
 */
using ZenvoNor.UniversalConnector;
using ZenvoNor.WebConnector.Models.Base.v20121020;
using ZenvoNor.WebConnector.Models.Base.v20131013;

namespace ZenvoNor.WebConnector.Logics.Impl.v20131013
{
	/// <summary>
	/// データストア情報の取得・設定を行います。
	/// </summary>
	/// <remarks>上位互換性を担保するためのクラスです。
	/// 実装時は本クラスをベースクラスとして実装を行ってください。
	/// </remarks>
	internal class DatastoreDetailLogic : ZenvoNor.WebConnector.Logics.Impl.v20121020.DatastoreDetailLogic
	{
		/// <summary>
		/// ビューパスの要素であるVMサーバビュー名を取得・設定します。
		/// </summary>
		public string VMServerVirtualViewPath { get; set; }

		/// <summary>
		/// 指定したDBデータよりDatastoreDetailを作成します。
		/// </summary>
		/// <param name="datastore">DatastoreDetailのデータソースとなるデータ。</param>
		/// <returns>DatastoreDetail。</returns>
		public override Models.Base.v20121020.DatastoreDetail CreateDetastoreDetailFromCmdbModel(UniversalConnector.DatastoreDetail datastore)
		{
			var datastoreLogic = LogicFactory.Get<IDatastoreLogic>();
			var r = base.CreateDetastoreDetailFromCmdbModel(datastore);
			// The cast succeeds because CreateDatastoreDetail is overridden below. A subclass that
			// replaces that factory must still return the v20131013 type.
			var rr = (Models.Base.v20131013.DatastoreDetail)r;

			rr.Path = datastoreLogic.GetDatastoreFullPath(VMServerVirtualViewPath, datastore.Datastore.Name);

			return r;
		}

		/// <summary>
		/// 処理に必要なデータストアの情報格納用インスタンスを生成します。
		/// </summary>
		/// <returns>エンドポイントで使用するデータストアの情報格納用インスタンス。</returns>
		internal override Models.Base.v20121020.DatastoreDetail CreateDatastoreDetail()
		{
			return new Models.Base.v20131013.DatastoreDetail();
		}
	}
}
