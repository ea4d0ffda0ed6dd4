/*
 * Host operations: reading host detail in several response shapes, resolving host designators
 * (host IDs or full paths, per the parameter comments) into HostModels, building and deleting
 * server definitions, and reading or writing their machine profile, custom host profile, IP
 * addresses and assigned software. Many lookups pair a plain overload with one that takes a
 * Transaction session first. The designator overloads add a MachineType filter and flags for
 * whether a machine or host must be assigned. Callers therefore choose how strict each resolution
 * is. Full paths, view paths and HostDesignators can also be derived back from a host.
 */
using System;
using System.Collections.Generic;
using HostDetail = ZenvoNor.WebConnector.Models.Responses.Hosts.v20121020.Host;
using HostDetailBase = ZenvoNor.WebConnector.Models.Responses.Hosts.HostDetailBase;
using Machine = ZenvoNor.Model.Machine;
using MachineProfile = ZenvoNor.Model.MachineProfile;
using CustomProfile = ZenvoNor.Model.CustomProfile;
using IpAddressDefinition = ZenvoNor.Model.IpAddressDefinition;
using HostDesignators = ZenvoNor.WebConnector.Models.Base.v20131013.HostDesignators;
using ModelMachine = ZenvoNor.Model.Machine;
using ModelMachineAbstract = ZenvoNor.Model.MachineAbstract;
using ModelServerDefinition = ZenvoNor.Model.ServerDefinition;
using ModelServerGroup = ZenvoNor.Model.ServerGroup;
using ModelScenario = ZenvoNor.Model.Scenario;
using ServerDefinition = ZenvoNor.Model.ServerDefinition;
using ModelHost = ZenvoNor.WebConnector.Models.HostModels;
using ZenvoNor.WebConnector.Models.Responses;
using ZenvoNor.WebConnector.Models.Base.v20131013;
using ZenvoNor.WebConnector.Models.Responses.Hosts;
using ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20121020;
using ZenvoNor.Model.Interservice;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Models.Responses.Interservice;
using ZenvoNor.DataAccess;
using ZenvoNor.WebConnector.Models.Responses.Hosts.LocalScript;
using ZenvoNor.WebConnector.Base;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// Contract for host lookup and host definition management, derived from ILogic like the other
    /// logic interfaces here.
    /// </summary>
    public interface IHostLogic : ILogic
    {
        /// <summary>
        /// ホスト情報を取得します。
        /// </summary>
        /// <param name="host">ホスト文字列</param>
        HostDetailBase GetHostDetail( string host );

        /// <summary>
        /// ホスト情報を取得します。
        /// </summary>
        /// <param name="host">ホスト文字列</param>
        HostDetailBase GetHostDetail2( string host );

        /// <summary>
        /// ホストセットの取得
        /// </summary>
        /// <param name="host">ホスト文字列</param>
        HostDetailBase GetHostDetail3( string host );

        /// <summary>
        /// ホストセットの取得
        /// </summary>
        /// <param name="host">ホスト文字列</param>
        HostDetailBase GetHostDetail4( string host );

        /// <summary>
        /// ホストセットの取得
        /// </summary>
        /// <param name="host">ホスト文字列</param>
        HostDetailBase GetHostDetail5( string host );

        /// <summary>
        /// ホストを列挙します。
        /// </summary>
        /// <param name="hosts">ホストIDもしくはホストフルパス</param>
        /// <param name="ensureMachineAssigned">マシンアサインの確認を行うか</param>
        /// <returns>ホスト情報</returns>
        IEnumerable<ModelHost> EnumerateHostDetailByHostDesignator( IEnumerable<string> hosts  , bool ensureMachineAssigned );

        /// <summary>
        /// ホストを列挙します。
        /// </summary>
        /// <param name="hosts">ホストIDもしくはホストフルパス</param>
        /// <param name="ensureMachineAssigned">マシンアサインの確認を行うか</param>
        /// <returns>ホスト情報</returns>
        IEnumerable<ModelHost> EnumerateHostDetailByHostDesignator(
            IEnumerable<string> hosts ,
            MachineType machineType ,
            bool ensureMachineAssigned ,
            bool ensureHostAssigned );

        /// <summary>
        /// Resolves hosts from machine UUIDs instead of designator strings, with the same
        /// machineType filter and the two ensure flags as the overload above.
        /// </summary>
        IEnumerable<ModelHost> EnumerateHostDetailByMachineUuid( 
            IEnumerable<Guid> machineUuids ,
            MachineType machineType ,
            bool ensureMachineAssigned ,
            bool ensureHostAssigned );

        /// <summary>
        /// ホストを列挙します。
        /// </summary>
        /// <param name="hostDesignators">ホストIDもしくはホストフルパス</param>
        /// <param name="ensureMachineAssigned">マシンアサインの確認を行うか</param>
        /// <returns>ホスト情報</returns>
        IEnumerable<ModelHost> EnumerateHostDetailByHostDesignator(
            IEnumerable<Models.HostDesignator> hostDesignators ,
            MachineType machineType ,
            bool ensureMachineAssigned ,
            bool ensureHostAssigned );

        /// <summary>
        /// Returns a Dictionary keyed by HostDesignator rather than a flat sequence, letting
        /// callers match each result to the designator it came from.
        /// </summary>
        System.Collections.Generic.Dictionary<Models.HostDesignator , ModelHost> SearchHostDetailByHostDesignator( 
            IEnumerable<Models.HostDesignator> hostDesignators );

        /// <summary>
        /// Both return Guid arrays from designator strings: this one holds host IDs, the next one
        /// machine IDs.
        /// </summary>
        Guid[] EnumerateHostIdByHostDesignator( IEnumerable<string> hosts );

        Guid[] EnumerateMachineIdByHostDesignator( IEnumerable<string> hosts );

        /// <summary>
        /// Single-designator lookups: this form and the next take one designator, and the longest
        /// overload below exposes machineType and both ensure flags.
        /// </summary>
        ModelHost GetHostDetailByHostDesignator( string hostDesignator );

        ModelHost GetHostDetailByHostDesignator(
            string hostDesignator , bool ensureMachineAssigned );

        /// <summary>
        /// GetVMByHostDesignator and GetVMServerByHostDesignator split the single lookup by the
        /// kind of host expected, VM or VM server, and take only the designator.
        /// </summary>
        ModelHost GetVMByHostDesignator( string hostDesignator );

        ModelHost GetVMServerByHostDesignator( string hostDesignator );

        ModelHost GetHostDetailByHostDesignator(
            string hostDesignator , MachineType machineType , bool ensureMachineAssigned, bool ensureHostAssigned );

        /// <summary>
        /// Builds HostModels from a Model.Machine already in hand, and the next member does so for
        /// a sequence of machines, so no designator string is involved.
        /// </summary>
        ModelHost GetHostDetail( ModelMachine machine );
        IEnumerable<ModelHost> EnumerateHostDetail( IEnumerable<ModelMachine> machines );

        /// <summary>
        /// マシンを作成します。
        /// </summary>
        /// <param name="hostName">マシン名</param>
        /// <param name="groupPath">グループパス</param>
        /// <param name="group">グループ定義</param>
        /// <param name="machineProfile">マシンプロファイル</param>
        /// <param name="hostProfile">ホストプロファイル</param>
        /// <param name="addressDefinitions">IPアドレス定義</param>
        /// <param name="updatePassword">パスワードの更新要求</param>
        /// <returns>ホスト定義</returns>
        ModelServerDefinition CreateHostDefinition(
            string hostName , string groupPath , ModelServerGroup group ,
            MachineProfile machineProfile , CustomProfile hostProfile , IEnumerable<IpAddressDefinition> addressDefinitions ,
            Dictionary<string , bool> updatePassword );

        /// <summary>
        /// Looks up the HostModels for a host by its Guid, within the given Transaction.
        /// </summary>
        ModelHost GetHostDetail( Transaction session , Guid hostId );

        /// <summary>
        /// ホストを削除します。
        /// </summary>
        /// <param name="host">ホスト定義</param>
        void DeleteHostDefinition( ModelServerDefinition host );

        /// <summary>
        /// ホストに割り当てられたシナリオにソフトウエアを割り当てます。
        /// </summary>
        /// <param name="host">ホスト</param>
        /// <param name="template">基となるテンプレート定義</param>
        /// <param name="softwares">ソフトウエアの指定</param>
        void SetSoftwares( ModelServerDefinition host, ModelScenario template, IEnumerable<Models.ScenarioModels> softwares);

        /// <summary>
        /// マシンの状態を取得します。
        /// </summary>
        /// <param name="machine">マシン</param>
        string GetHostStatus( ModelMachine machine );

        /// <summary>
        /// Webから取得したデータでホスト定義情報を更新します。
        /// </summary>
        /// <param name="host">ホスト定義情報</param>
        void SetMachineProfile( ModelServerDefinition host , MachineProfile machineProfile );

        /// <summary>
        /// Webから取得したデータでホスト定義情報を更新します。
        /// </summary>
        /// <param name="host">ホスト定義情報</param>
        void SetHostProfile( ModelServerDefinition host , CustomProfile hostProfile , System.Collections.Generic.Dictionary<string , bool> updatePassword );

        /// <summary>
        /// Updates the host's IP address definitions from network profile requests; ver gives the
        /// API revision the requests were made in.
        /// </summary>
        void UpdateIPAddressDefinitions( ModelServerDefinition host , NetworkProfileRequests networkProfiles , ApiVersion ver );

        /// <summary>
        /// マシン情報(MachineProfile)を取得します。
        /// </summary>
        /// <param name="host">ホスト定義</param>
        MachineProfile GetMachineProfile( ModelServerDefinition host );
        /// <summary>
        /// MachineProfile read directly from a machine rather than from a server definition.
        /// </summary>
        MachineProfile GetMachineProfile( ModelMachine machine );

        /// <summary>
        /// マシン設定を取得します。
        /// </summary>
        /// <param name="machine">マシン</param>
        Model.MachineSettings GetMachineSettings( Machine machine );

        /// <summary>
        /// MACアドレスを取得
        /// </summary>
        Dictionary<int , string> GetMacAddress( ModelMachine machine );

        /// <summary>
        /// マシン情報(CustomProfile)を取得します。
        /// </summary>
        /// <param name="host">ホスト定義</param>
        CustomProfile GetHostProfile( ModelServerDefinition host );

        /// <summary>
        /// IPアドレス情報を取得します
        /// </summary>
        /// <param name="host">ホスト定義</param>
        IEnumerable<IpAddressDefinition> GetIPAddressDefinitions( ModelServerDefinition host );

        /// <summary>
        /// オブジェクトのリポジトリパスを取得します。
        /// </summary>
        Dictionary<DataAccess.ViewType , string> GetMachineViewPath( ModelHost details );
        /// <summary>
        /// The same repository path lookup as the overload above, keyed by DataAccess.ViewType and
        /// run within a Transaction.
        /// </summary>
        Dictionary<ViewType , string> GetMachineViewPath( Transaction session , ModelHost details );

        /// <summary>
        /// Builds the v20131013 HostDesignators for a host; the next overload does so within a
        /// Transaction.
        /// </summary>
        HostDesignators GetHostDesignator( ModelHost details );

        HostDesignators GetHostDesignator( Transaction session , ModelHost details );

        /// <summary>
        /// ホストのフルパスを取得します。
        /// </summary>
        string GetHostFullPath( ModelServerDefinition host );
        /// <summary>
        /// Further host full path overloads: from a group ID and host name, the same within a
        /// Transaction, or from a group path and host name.
        /// </summary>
        string GetHostFullPath( Guid groupId , string hostName );
        string GetHostFullPath( Transaction session , Guid groupId , string hostName );
        string GetHostFullPath( string groupPath , string hostName );

        /// <summary>
        /// ホストを検索します。
        /// </summary>
        HostSearchResults SearchHost( string query );
    }
}
