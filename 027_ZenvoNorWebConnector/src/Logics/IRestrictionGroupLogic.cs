using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Base.AuditableExtensions;
using ZenvoNor.WebConnector.Logics.Impl;
using ZenvoNor.WebConnector.Models.Requests.Internal;
using ZenvoNor.WebConnector.Logics.Extensions;

using CaltetixLib = ZenvoNor;
using mod = ZenvoNor.Model;
using req = ZenvoNor.WebConnector.Models.Requests.RestrictionGroups.v20151201;
using res = ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201;
using ZenvoNor.Model;
namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// リストリクショングループのロジック
    /// </summary>
    public interface IRestrictionGroupLogic : ILogic
    {
        /// <summary>
        /// 指定したサーバ群の配置制約群一覧を返します
        /// </summary>
        /// <param name="groupPath">グループパス</param>
        /// <returns>配置制約情報</returns>
        /// <remarks>
        /// グループパスは省略可能
        /// グループパスが省略された場合、ルートサーバ群の配置制約を返します
        /// </remarks>
        res.RestrictionGroups EnumerateRestrictionGroupList(string groupPath);

        /// <summary>
        /// 配置制約群情報を返します
        /// </summary>
        /// <param name="groupPath">グループパス</param>
        /// <param name="restrictionGroupName">配置制約群名</param>
        /// <returns>配置制約情報</returns>
        res.RestrictionGroup GetRestrictionGroup(string groupPath, string restrictionGroupName);

        /// <summary>
        /// 指定した配置制約グループ情報のLogic層のPlacementRestrictionインスタンスを返します
        /// </summary>
        /// <param name="groupPath">グループパス</param>
        /// <param name="restrictionGroupName">配置制約群名</param>
        /// <returns>PlacementRestrictionインスタンス</returns>
        mod.RestrictionGroup FindRestrictionGroup(string groupPath, string restrictionGroupName);
   
        /// <summary>
        /// 指定した配置制約情報を削除する
        /// </summary>
        /// <param name="groupPath">グループパス</param>
        /// <param name="restrictionGroupName">配置制約群名</param>
        void DeleteRestrictionGroup(string groupPath, string restrictionGroupName);

        /// <summary>
        /// 指定した配置制約グループ情報を登録する
        /// </summary>
        /// <param name="restrictionGroup">制約先配置グループグループ名</param>
        void CreateRestrictionGroup(string restrictionGroup, req.UpdateOrCreateRestrictionGroup req);

        /// <summary>
        /// 指定した配置制約グループ情報を更新する
        /// </summary>
        /// <param name="original">更新前の配置制約グループ情報</param>
        void UpdateRestrictionGroup(mod.RestrictionGroup original, req.UpdateOrCreateRestrictionGroup req);
    }
}
