using System;
using System.Collections.Generic;
using ZenvoNor.PvmLogWrapper;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Exceptions;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics.Impl;
using ZenvoNor.UniversalConnector;

using CaltetixLib = ZenvoNor;
using mod = ZenvoNor.Model;
using res = ZenvoNor.WebConnector.Models.Responses.ResourcePools;
using res4 = ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225;
using req = ZenvoNor.WebConnector.Models.Requests.ResourcePools.v20141225;
using PlugInModels = ZenvoNor.Plugins.PlugInModels;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// Contract for resource pool lookup and maintenance. Versions without a suffix return the
    /// older response shape and those ending in 2 to 4 return newer ones, so existing callers keep
    /// their format.
    /// </summary>
    public interface IResourcePoolLogic : ILogic
    {
        /// <summary>
        /// 指定したサーバ群にアサインされたリソースプールをスナップショットで返します
        /// </summary>
        /// <param name="groupPath">グループパス</param>
        /// <returns>リソースプール情報</returns>
        /// <remarks>グループパスが省略された場合、ルートサーバ群を指定したものと扱います</remarks>
        res.ResourcePoolCompounds EnumerateResourcePoolCompoundByGroup(string groupPath);

        /// <summary>
        /// 指定したサーバ群にアサインされたリソースプールをスナップショットで返します
        /// </summary>
        /// <param name="groupPath">グループパス</param>
        /// <returns>リソースプール情報</returns>
        /// <remarks>グループパスが省略された場合、ルートサーバ群を指定したものと扱います</remarks>
        res4.ResourcePoolCompounds EnumerateResourcePoolCompoundByGroup2(string groupPath);

        /// <summary>
        /// スナップショットで全リソースプールを返します
        /// </summary>
        /// <returns>リソースプール情報</returns>
        res.ResourcePoolCompounds EnumerateResourcePoolCompound();

        /// <summary>
        /// スナップショットで全リソースプールを返します
        /// </summary>
        /// <returns>リソースプール情報</returns>
        res4.ResourcePoolCompounds EnumerateResourcePoolCompound2();

        /// <summary>
        /// 指定したサーバ群にアサインされたリソースプールを返します
        /// </summary>
        /// <param name="group">サーバ群</param>
        /// <param name="resourcePoolPath">リソースプールパス</param>
        /// <returns>リソースプールID</returns>
        /// <remarks>リソースプールパスは「ルートリソースプール名」または「ルートリソースプール名\サブリソースプール名」の形式</remarks>
        Guid GetResourcePoolId(mod.ServerGroup group, string resourcePoolPath);

        /// <summary>
        /// 指定したリソースプールを返します
        /// </summary>
        /// <param name="poolId">リソースプールID</param>
        /// <returns>リソースプール情報</returns>
        /// <remarks>スナップショットGroupIDは未サポート</remarks>
        mod.ResourcePoolCompound GetResourcePool(Guid poolId);

        /// <summary>
        /// 指定したリソースプールIDのパスを取得する
        /// </summary>
        string GetResourcePoolPath(Guid poolId);

        /// <summary>
        /// 指定したサーバ群・アサイン予定情報に対し更新可能となるよう補完したResourcePoolCompoundを返す：<br/>
        /// ・isCategoryが指定されている場合は、検索対象かつ、isCategory=trueのResourcePoolCompoundを返す<br/>
        /// ・isCategoryが指定されていない場合は、Group情報から検索対象かつ、isCategory=falseのResourcePoolCompoundを返す<br/>
        /// 　（指定のないサーバグループからの検索：OK）<br/>
        /// ・そうでない場合は例外<br/>
        /// </summary>
        /// <param name="groupId">サーバ群ID</param>
        /// <param name="resourcePoolPath">リソースプールパス</param>
        /// <param name="isCategory">カテゴリの指定を行うか</param>
        /// <returns>リソースプール情報</returns>
        mod.ResourcePoolCompound GetAvailableResourcePool(Guid groupId, string resourcePoolPath, bool isCategory);

        /// <summary>
        /// 指定したリソースプールパスに紐づいたResourcePoolCompoundを返します
        /// </summary>
        /// <param name="resourcePoolPath">リソースプールパス</param>
        /// <returns>リソースプール情報</returns>
        mod.ResourcePoolCompound FindResourcePoolCompound(string resourcePoolPath);

        /// <summary>
        /// 指定したParentPathに紐づいた最上位のResourcePoolを返します
        /// </summary>
        /// <param name="rootName">Rootのプール名</param>
        /// <returns>リソースプール情報</returns>
        mod.ResourcePoolCompound FindRootResourcePoolCompound(string rootName);

        /// <summary>
        /// 指定したRootResourcePool配下のサブリソースプールを返します。
        /// </summary>
        /// <param name="rootName">RootResourcePool名</param>
        /// <param name="subName">SubResourcePool名</param>
        /// <returns>リソースプール情報</returns>
        mod.ResourcePoolCompound FindSubResourcePoolCompound(string rootName, string subName);

        /// <summary>
        /// 指定したリソースプールに対応する情報を返します
        /// </summary>
        /// <param name="resourcePoolPath">リソースプールパス</param>
        /// <returns>リソースプール情報</returns>
        /// <remarks>最も下位の階層のResourcePool情報を返します</remarks>
        res.ResourcePoolCompound GetResourcePoolCompound(string resourcePoolPath);

        /// <summary>
        /// 指定したリソースプールに対応する情報を返します
        /// </summary>
        /// <param name="resourcePoolPath">リソースプールパス</param>
        /// <returns>リソースプール情報</returns>
        /// <remarks>最も下位の階層のResourcePool情報を返します</remarks>
        res.v20121020.ResourcePoolCompound GetResourcePoolCompound2(string resourcePoolPath);

        /// <summary>
        /// 指定したリソースプールに対応する情報を返します
        /// </summary>
        /// <param name="resourcePoolPath">リソースプールパス</param>
        /// <returns>リソースプール情報</returns>
        /// <remarks>最も下位の階層のResourcePool情報を返します</remarks>
        res.v20140410.ResourcePoolCompound GetResourcePoolCompound3(string resourcePoolPath);

        /// <summary>
        /// 指定したリソースプールに対応する情報を返します
        /// </summary>
        /// <param name="resourcePoolPath">リソースプールパス</param>
        /// <returns>リソースプール情報</returns>
        /// <remarks>最も下位の階層のResourcePool情報を返します</remarks>
        res4.ResourcePoolCompoundDetail GetResourcePoolCompound4(string resourcePoolPath, bool includeResourcePool = true);

        /// <summary>
        /// 指定したリソースプールの下位リソースプールを返します
        /// </summary>
        /// <returns>リソースプール情報</returns>
        IEnumerable<mod.ResourcePoolCompound> EnumerateSubResourcePoolCompound(mod.ResourcePoolCompound parent);

        /// <summary>
        /// 指定したリソースプールの最も下位リソースプールのListを返す
        /// </summary>
        IEnumerable<mod.ResourcePool> GetLatestResourcePools(mod.ResourcePoolCompound c);

        /// <summary>
        /// 指定したリソースプールの情報を取得する
        /// </summary>
        ResourcePoolSummary GetResourcePoolSummary(Guid groupId, bool isSync);

        /// <summary>
        /// 指定したグループに紐付くResourcePoolの一覧を返す
        /// </summary>
        mod.ResourcePoolCompound FindResourcePoolCompound(mod.ServerGroup group);

        /// <summary>
        /// LUN情報の一覧コレクションを返す
        /// </summary>
        IEnumerable<mod.LunSummary> GetLunSummary(mod.ResourcePoolCompound pool);

        /// <summary>
        /// 引数で指定した複数のリソースプールIDに紐づくグループ情報パスのリストを返します
        /// </summary>
        /// <param name="poolIds">リソースプールの一覧</param>
        /// <returns>リソースプールIDと紐づくグループ情報パスのリスト</returns>
        Dictionary<Guid, StringCollection> GetAssignedGroups(IEnumerable<Guid> poolIds );

        /// <summary>
        /// 指定したリソースプールを作成する
        /// </summary>
        /// <param name="parentGroup">親グループ</param>
        /// <param name="rootName">ルートリソースプール名</param>
        /// <remarks>
        /// サーバ群が存在しない場合は、サーバ群を作ります。
        /// 作る必要がない場合、ResourcePoolPathで指定したパスの最終階層はResourcePoolとして扱います。
        /// </remarks>
        void CreateResourcePool(mod.ServerGroup parentGroup, string rootName, req.UpdateOrCreateResourcePool req);

        /// <summary>
        /// 指定したResourcePoolを変更する
        /// </summary>
        void UpdateResourcePool(mod.ResourcePoolCompound originalPool, req.UpdateOrCreateResourcePool req);

        /// <summary>
        /// 指定したResourcePoolに加える形でサブリソースプールを追加する
        /// </summary>
        /// <param name="rootPool">親リソースプール</param>
        /// <param name="subName">サブリソースプール名</param>
        /// <remarks>
        /// 指定したResourcePoolPath配下のResourcePoolを上書きして全ての階層を作成し
        /// ResourcePoolPath配下を全て作り直す
        /// 指定したデバイス資源は共通にする
        /// 変更の際に指定するCategoryPathは後入れする形で配下に加える
        /// 指定したResourcePoolPathに対し以下の統一性のチェックを行い、相違があれば400
        /// ・Tenant
        /// ・Datacenter
        /// ・LogicalServerName
        /// ・LogicalServerModel
        /// </remarks>
        void CreateSubResourcePool(mod.ResourcePoolCompound rootPool, string subName, req.UpdateOrCreateSubResourcePool req);

        /// <summary>
        /// 指定したResourcePoolを編集する
        /// </summary>
        /// <param name="rootPool">親リソースプール</param>
        /// <param name="originalPool">変更対象のリソースプール</param>
        /// <remarks>
        /// アサイン済みのグループが紐づく場合は独立してVersioningする必要があるが、
        /// 模様的にできることを控え400返すこともできることとしておく
        /// リソースプールの変更は、変更対象のリソースプールのResourcePoolCompoundが紐づくリソースプールは変えない
        /// 紐付け状態が同じならデバイス資源を、新たにアサインする場合は入れるが、そうでなければ共通のままとして扱う
        /// </remarks>
        /// <remarks>
        /// サブリソースプールの変更は、変更対象のリソースプールのResourcePoolCompoundの入れ替えのみが可能
        /// 1つ下位に既に同じ名前のRPが存在している場合はエラーを返す
        /// </remarks>
        void UpdateSubResourcePool(mod.ResourcePoolCompound rootPool, mod.ResourcePoolCompound originalPool, req.UpdateOrCreateSubResourcePool req);

        /// <summary>
        /// 指定したResourcePoolを削除する。
        /// 対象のResourcePoolにアサインされたグループが存在している場合は400を返す
        /// </summary>
        /// <param name="resourcePoolPath">対象のリソースプールパス</param>
        void DeleteResourcePool(string resourcePoolPath);
    }
}
