/*
 * Server group operations: fetching group detail in three response model revisions, resolving
 * ServerGroup models by path, ID or tenant, creating, updating and deleting groups, and mapping
 * groups to full paths, hosts and machine profiles. Several lookups come in pairs, one plain and
 * one taking a ConfigurationManagement Transaction as its first parameter. The lookups marked
 * Obsolete sit beside GetServerGroup overloads that cover both path and ID. Update and create take
 * an ApiVersion, so one UpdateOrCreateGroup request type serves several API revisions.
 */
using System;
using System.Collections.Generic;
using Group = ZenvoNor.WebConnector.Models.Responses.Groups.GroupDetail;
using ServerGroup = ZenvoNor.Model.ServerGroup;
using GroupDetail = ZenvoNor.WebConnector.Models.Responses.Groups.GroupDetail;
using ModelHost = ZenvoNor.WebConnector.Models.HostModels;
using ModelFirewall = ZenvoNor.WebConnector.Models.Responses.Firewalls.v20130406.Firewall;
using ModelGroup = ZenvoNor.Model.ServerGroup;
using ServerDefinition = ZenvoNor.Model.ServerDefinition;
using MachineProfile = ZenvoNor.Model.MachineProfile;
using IpAddressDefinition = ZenvoNor.Model.IpAddressDefinition;
using ServerLoadBalancer = ZenvoNor.Model.ServerLoadBalancer;
using ZenvoNor.WebConnector.Models.Responses.Groups.v20120304;
using ZenvoNor.WebConnector.Models.Requests.Groups.v20130406;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Responses.Firewalls.v20130406;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Models;
using GroupDetail2 = ZenvoNor.WebConnector.Models.Responses.Groups.v20120304.GroupDetail;
using GroupDetail3 = ZenvoNor.WebConnector.Models.Responses.Groups.v20130406.GroupDetail;

namespace ZenvoNor.WebConnector.Logics
{
    public interface IGroupLogic : ILogic
    {
        /// <summary>
        /// グループ情報取得
        /// </summary>
        /// <param name="groupPath">グループ情報を取得したいグループのフルパス</param>
        /// <returns>グループ情報</returns>
        Group GetGroupDetail( string groupPath );

        /// <summary>
        /// グループ情報取得
        /// </summary>
        /// <param name="groupPath">グループ情報を取得したいグループのフルパス</param>
        /// <returns>グループ情報</returns>
        GroupDetail2 GetGroupDetail2( string groupPath );

        /// <summary>
        /// グループ情報取得
        /// </summary>
        /// <param name="groupPath">グループ情報を取得したいグループのフルパス</param>
        /// <returns>グループ情報</returns>
        GroupDetail3 GetGroupDetail3( string groupPath );

        /// <summary>
        /// サーバーグループの取得
        /// </summary>
        [Obsolete("非推奨")]
        ServerGroup GetGroup( Guid groupId );

        /// <summary>
        /// The same Obsolete lookup by group ID, with a Transaction passed in first.
        /// </summary>
        [Obsolete( "非推奨" )]
        ServerGroup GetGroup(Transaction session, Guid groupId );

        /// <summary>
        /// サーバーグループの情報を取得します。
        /// </summary>
        /// <param name="fullPath">取得したいグループのフルパス</param>
        [Obsolete("非推奨")]
        ServerGroup GetGroup( string fullPath );

        /// <summary>
        /// GetVMServerModel and GetDefaultModel return a ServerGroup, either from a full path or
        /// from a group model already in hand.
        /// </summary>
        ServerGroup GetVMServerModel( string fullPath );

        ServerGroup GetVMServerModel( ServerGroup group );

        ServerGroup GetDefaultModel( ServerGroup group );

        /// <summary>
        /// (優先) グループサーバの情報を取得します。
        /// </summary>
        /// <param name="fullPath">取得したいグループのフルパス</param>
        ServerGroup GetServerGroup( string fullPath );
         
        /// <summary>
        /// (優先) グループサーバの情報を取得します。
        /// </summary>
        /// <param name="groupId">取得したいグループのID</param>
        ServerGroup GetServerGroup(Transaction session, Guid groupId );

        /// <summary>
        /// 仮想マシングループの取得
        /// </summary>
        [Obsolete("見えないロジックがあるので使わないで。")]
        ServerGroup GetVMGroup( string groupPath );

        /// <summary>
        /// 仮想マシングループの取得
        /// </summary>
        [Obsolete("見えないロジックがあるので使わないで。")]
        ServerGroup GetVMGroup( Guid groupId );

        /// <summary>
        /// テナントの取得
        /// </summary>
        [Obsolete("見えないロジックがあるので使わないで。")]
        ServerGroup GetTenant( string groupPath );

        /// <summary>
        /// グループのパスから、ルートグループを取得します。
        /// </summary>
        /// <param name="groupPath">グループのパス。</param>
        [Obsolete("非推奨")]
        ServerGroup GetRootGroupByGroupFullPath( string groupPath );
        /// <summary>
        /// Transaction-taking form of the root group lookup by path; unlike the overload above, it
        /// carries no Obsolete attribute.
        /// </summary>
        ServerGroup GetRootGroupByGroupFullPath( Transaction session , string groupPath );

        /// <summary>
        /// Takes the group as it stands together with its path, so the method has both the current
        /// state and the target path; ver gives the API revision the request follows.
        /// </summary>
        void UpdateGroup(ServerGroup currentGroup , string groupPath , UpdateOrCreateGroup req , ApiVersion ver );

        /// <summary>
        /// Creates a group at groupPath from the same UpdateOrCreateGroup request type that
        /// UpdateGroup takes, again with the API revision in ver.
        /// </summary>
        void CreateGroup( string groupPath , UpdateOrCreateGroup req , ApiVersion ver );

        /// <summary>
        /// Returns nothing; it takes the parent both as a path and as a ServerGroup model.
        /// </summary>
        void ValidateVMServerModelGroup( string parentPath , ModelGroup parent );

        /// <summary>
        /// グループ削除
        /// </summary>
        /// <param name="groupPath">削除したいグループのフルパス</param>
        void DeleteGroup( string groupPath );

        /// <summary>
        /// ホストを列挙します。
        /// </summary>
        IEnumerable<ModelHost> EnumerateHostDetailByGroup( ServerGroup group );

        /// <summary>
        /// Full path of a group, from the model or from its ID; the third overload runs the ID
        /// lookup within a Transaction.
        /// </summary>
        string GetGroupFullPath( ServerGroup group );
        string GetGroupFullPath( Guid groupId );
        string GetGroupFullPath( Transaction session , Guid groupId );
        /// <summary>
        /// Resolves a group full path from a tenant ID string rather than a Guid, within a
        /// Transaction.
        /// </summary>
        string GetGroupFullPathByTenantId( Transaction session , string tenantId );

        /// <summary>
        /// マシンプロファイルを取得します。
        /// </summary>
        /// <param name="group">サーバーグループ。</param>
        MachineProfile GetMachineProfile( ServerGroup group );
    }
}
