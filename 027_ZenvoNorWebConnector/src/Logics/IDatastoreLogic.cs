using System.Collections.Generic;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base.v20121020;
using ZenvoNor.WebConnector.Models.Base;
using ModelMachine = ZenvoNor.Model.Machine;
using Datastores2 = ZenvoNor.WebConnector.Models.Base.v20131013.Datastores;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// Looks up datastores, LUNs and VMs on virtual servers and resource pools.
    /// </summary>
    public interface IDatastoreLogic : ILogic
    {
        /// <summary>
        /// データストアのフルパスから、データストア名を取得します。
        /// </summary>
        /// <param name="vms">仮想化基盤</param>
        /// <param name="datastorePath">データストアのフルパス</param>
        /// <returns>データストア名</returns>
        string GetDatastoreName(Machine vms, string datastorePath);

        /// <summary>
        /// The datastore with that name, on any server, or on the given VM server.
        /// </summary>
        DiskPartition GetDatastore(string datastore);

        DiskPartition GetDatastore(Machine vms, string datastore);

        /// <summary>
        /// 仮想化基盤から見たデータストアのフルパスを取得します。
        /// </summary>
        /// <param name="vms">仮想化基盤の情報</param>
        /// <param name="vmsVirtualViewPath">仮想化基盤から見たVMの仮想パス</param>
        /// <param name="vm">VM</param>
        /// <returns>見たデータストアのフルパス</returns>
        string GetDatastoreFullPath(HostModels vms , string vmsVirtualViewPath , Machine vm);

        /// <summary>
        /// 仮想化基盤から見たデータストアのフルパスを取得します。
        /// </summary>
        /// <param name="vmsVirtualViewPath">仮想化基盤から見たVMの仮想パス</param>
        /// <param name="datastoreName">データストアの名前</param>
        /// <returns>見たデータストアのフルパス</returns>
        string GetDatastoreFullPath(
            string vmsVirtualViewPath ,
            string datastoreName );

        /// <summary>
        /// Collects the tags of a storage profile.
        /// </summary>
        Models.Base.StringCollection GetDatastoreTags( StorageProfile profile );

        /// <summary>
        /// プール計上のデータストア情報を列挙します。
        /// </summary>
        /// <param name="pool">プール情報</param>
        Datastores EnumerateDatastores( ResourcePoolCompound pool );

        /// <summary>
        /// 仮想サーバ計上のデータストア情報を列挙します。
        /// </summary>
        /// <param name="vms">仮想サーバ</param>
        Datastores EnumerateDatastores( Machine vms );

        /// <summary>
        /// 仮想化基盤のデータストアを列挙します。
        /// </summary>
        /// <param name="vms">Host</param>
        /// <param name="vmsVirtualViewPath">仮想化基盤から見たVMの仮想パス</param>
        Datastores2 EnumerateDatastores2( Machine vms , string vmsVirtualViewPath );

        /// <summary>
        /// プール計上のLUN情報を列挙します。重複
        /// </summary>
        /// <param name="pool">プール情報</param>
        LUNs2 EnumerateLUNs( ResourcePoolCompound pool );

        /// <summary>
        /// 仮想サーバ計上のLUN情報を列挙する
        /// </summary>
        LUNs EnumerateLUNs( Machine vms );

        /// <summary>
        /// Lists the VMs placed on the datastore.
        /// </summary>
        IEnumerable<ModelMachine> EnumerateVM( DiskPartition datastore );

        /// <summary>
        /// Same as EnumerateVM but returns host detail models.
        /// </summary>
        IEnumerable<HostModels> EnumerateVMDetail( DiskPartition datastore );
    }
}
