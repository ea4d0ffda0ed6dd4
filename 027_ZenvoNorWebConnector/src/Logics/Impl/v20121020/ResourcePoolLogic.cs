/*
 * Extends the v20110902 resource-pool conversion so that a root pool's response also carries its
 * host systems, datastores, LUNs and port groups. The override lets the base conversion build and
 * fill the object first. It then hands the object to SetProperties, which adds the extra lists
 * only when the pool is a root pool and the object is this version's ResourcePoolCompound.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Models.Responses.ResourcePools;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using R20121020 = ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20121020;

namespace ZenvoNor.WebConnector.Logics.Impl.v20121020
{
	/// <summary>
	/// リソースプールに関する情報を操作します。
	/// </summary>
	/// <remarks>上位互換性を担保するためのクラスです。
	/// 実際の利用では、このクラスを継承して実装してください。
	/// </remarks>
	internal class ResourcePoolLogic : ZenvoNor.WebConnector.Logics.Impl.v20110902.ResourcePoolLogic
	{
		/// <summary>
		/// ResourcePoolCompoundを目的のクラスに変換します。
		/// </summary>
		/// <typeparam name="T">変換先クラスのタイプ。</typeparam>
		/// <param name="c">変換対象のResourcePoolCompound。</param>
		/// <param name="subs">リソースプールの所属ホストシステムの詳細情報。</param>
		/// <param name="includeResourcePool">リソースプールの情報を含めるかどうかを表す値。</param>
		/// <param name="assignedGroups">
		/// リソースプールに割り当てられたグループ情報。
		/// KeyはResourcePoolId、Valueはリソースプールに割り当られたグループのフルパスのコレクション。
		/// </param>
		/// <returns>変換後のオブジェクト。</returns>
		internal override T ConvertResourcePoolCompound<T>(Model.ResourcePoolCompound c, IEnumerable<Model.ResourcePoolCompound> subs,
			bool includeResourcePool, Dictionary<Guid, Models.Base.StringCollection> assignedGroups)
		{
			var r = base.ConvertResourcePoolCompound<T>(c, subs, includeResourcePool, assignedGroups);
			// This cast to the shared ResourcePoolCompound response type throws if the converted
			// object is not one. assignedGroups is used only by the base conversion.
			SetProperties((Models.Responses.ResourcePools.ResourcePoolCompound)r, c, subs, includeResourcePool);

			return r;
		}

		internal virtual void SetProperties(Models.Responses.ResourcePools.ResourcePoolCompound r, Model.ResourcePoolCompound pool, IEnumerable<Model.ResourcePoolCompound> subs, bool includeResourcePool)
		{
			// as yields null for an older response type, which skips the extra lists instead of
			// failing.
			var rootPoolCompound = r as R20121020.ResourcePoolCompound;

			if (pool.IsRootResourcePool() && rootPoolCompound != null)
			{
				var datastoreLogic = LogicFactory.Get<IDatastoreLogic>();
				var networkLogic = LogicFactory.Get<INetworkLogic>();
				var vmsLogic = LogicFactory.Get<IVmsLogic>();

				// Each list is enumerated from the pool model itself; subs and includeResourcePool
				// play no part here.
				rootPoolCompound.HostSystems = vmsLogic.EnumerateHostSystemSimples(pool);
				rootPoolCompound.Datastores = datastoreLogic.EnumerateDatastores(pool);
				rootPoolCompound.LUNs = datastoreLogic.EnumerateLUNs(pool);
				rootPoolCompound.PortGroups = networkLogic.EnumeratePortGroups(pool);
			}
		}
	}
}
