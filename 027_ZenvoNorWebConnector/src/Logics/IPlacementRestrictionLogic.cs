using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Base.AuditableExtensions;
using ZenvoNor.WebConnector.Logics.Impl;
using ZenvoNor.WebConnector.Models.Requests.Internal;
using ZenvoNor.WebConnector.Logics.Extensions;

using CaltetixLib = ZenvoNor;
using mod = ZenvoNor.Model;
using req = ZenvoNor.WebConnector.Models.Requests.PlacementRestrictions.v20151201;
using res = ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201;
using ZenvoNor.Model;
namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// 配置制約のロジック
    /// </summary>
    public interface IPlacementRestrictionLogic : ILogic
    {
        /// <summary>
        /// 指定したサーバ群の配置制約一覧を返します
        /// </summary>
        /// <param name="groupPath">グループパス</param>
        /// <returns>配置制約情報</returns>
        /// <remarks>
        /// グループパスは省略可能
        /// グループパスが省略された場合、ルートサーバ群の配置制約を返します
        /// </remarks>
        res.PlacementRestrictions EnumeratePlacementRestrictionList(string groupPath);

        /// <summary>
        /// 配置制約情報を返します
        /// </summary>
        /// <param name="designator">配置制約をDesignateした情報</param>
        /// <returns>配置制約情報</returns>
        res.PlacementRestriction GetPlacementRestriction(RestrictionDesignator designator);

        /// <summary>
        /// 指定した配置制約情報のLogic層のPlacementRestrictionインスタンスを返します
        /// </summary>
        /// <param name="designator">配置制約表示した情報</param>
        /// <returns>PlacementRestrictionインスタンス</returns>
        mod.PlacementRestriction FindPlacementRestriction(RestrictionDesignator designator);

        /// <summary>
        /// 指定した配置制約情報を削除する
        /// </summary>
        void DeletePlacementRestriction(RestrictionDesignator designator, bool deleteAll);

        /// <summary>
        /// 指定した配置制約情報を登録する
        /// </summary>
        /// <param name="designator">配置制約表示した情報</param>
        void CreatePlacementRestriction(RestrictionDesignator designator, req.UpdateOrCreatePlacementRestriction req);

        /// <summary>
        /// 指定した配置制約情報を更新する
        /// </summary>
        /// <param name="original">更新前の配置制約情報</param>
        void UpdatePlacementRestriction(mod.PlacementRestriction original, req.UpdateOrCreatePlacementRestriction req);
        
        /// <summary>
        /// 配置改善実施有効の場合は無効にする.
        /// </summary>
        void EnablePlacementRestriction(string groupPath);

        /// <summary>
        /// 配置最適化を設定する
        /// </summary>
        /// <param name="groupPath">グループパス</param>
        /// <param name="enabled">有効or無効フラグ</param>
        void SetOptimizedPlacement(string groupPath, bool enabled);
    }
}
