/*
 * Deletes a disk array's record unless a running machine's server definition uses a volume on that
 * array. It acts only on arrays whose Type equals Resources.Clarix. For any other type the
 * transaction ends without a delete or commit, and the End trace is still written. The check and
 * the delete share one transaction, so a match throws OperationException before Delete and nothing
 * is committed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Management;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Ism;
using ZenvoNor.Plugin;
using ZenvoNor.Provider.StorageProvider.Properties;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// ディスクアレイ情報削除処理。
    /// </summary>
    class RemoveDiskArray : ClarixProviderBase , IRemoveDiskArray
    {
        /// <summary>
        /// ディスクアレイ情報。
        /// </summary>
        private DiskArray diskArray;

        /// <summary>
        /// ディスクアレイ情報取得。
        /// </summary>
        public DiskArray DiskArray
        {
            get { return diskArray; }
        }

        /// <summary>
        /// _RemoveDiskArray.cs コンストラクタ。
        /// 引数で入力されたディスクアレイを設定。
        /// </summary>
        /// <param name="diskArray">ディスクアレイ情報。</param>
        public RemoveDiskArray(DiskArray diskArray)
            : base(null, false)
        {
            this.diskArray = diskArray;
        }

        /// <summary>
        /// 実装処理。
        /// </summary>
        protected override void Worker()
        {
            try
            {
                ClarixProviderLog.DebugLog(
                        MethodBase.GetCurrentMethod().ReflectedType.Name,
                        DLevel.TRACE,
                        string.Format(Resources.TraceRemoveDiskArray, Resources.Start));

                using (var transaction = Cmdb.Default.GetTransaction())
                {
                    var diskArrayMapper = transaction.GetDao<ConfigurationManagement.Dao.DiskArray>();
                    var diskVolumeDetailMapper = transaction.GetDao<ConfigurationManagement.Dao.DiskVolumeDetail>();
                    var managerMapper = transaction.GetDao<ConfigurationManagement.Dao.Manager>();
                    var machineMapper = transaction.GetDao<ConfigurationManagement.Dao.Machine>();
                    var serverDefinitionMapper = transaction.GetDao<ConfigurationManagement.Dao.ServerDefinition>();

                    if (diskArray.Type == Resources.Clarix)
                    {
                        // 現在割り当たっているサーバ定義のディスクアレイ情報を取得し、
                        // 引数指定してきたディスクアレイと同じ物がないかを確認する。
                        // 割り当て済みならエラー。
                        IEnumerable<Machine> machineList = machineMapper.EnumerateRunning();
                        // For each running machine, the volume details of its server definition
                        // are read, and each volume's disk array is loaded by DiskArrayId. This
                        // costs one array read per volume.
                        foreach (Machine item in machineList)
                        {
                            ServerDefinition servDif = serverDefinitionMapper.Read(item);
                            IEnumerable<DiskVolumeDetail> detList = diskVolumeDetailMapper.EnumerateAll(servDif);
                            foreach (DiskVolume det in detList)
                            {
                                DiskArray disk = diskArrayMapper.Read(det.DiskArrayId);
                                // Arrays are compared by ElementId rather than by object, so a
                                // freshly read copy of the same array counts as a match. The first
                                // match ends the method.
                                if (diskArray.ElementId == disk.ElementId)
                                {
                                    ClarixProviderLog.DebugLog(
                                        MethodBase.GetCurrentMethod().ReflectedType.Name,
                                        DLevel.ERROR,
                                        Resources.ErrorCooperating);
                                    throw new OperationException(Resources.ErrorCooperating);
                                }
                            }
                        }

                        // ディスクアレイ情報削除。
                        diskArrayMapper.Delete(diskArray);

                        // トランザクションコミット。
                        transaction.Commit();
                    }
                }

                // 正常完了時は TRACE Endのみとする。
                ClarixProviderLog.DebugLog(
                    MethodBase.GetCurrentMethod().ReflectedType.Name,
                    DLevel.TRACE,
                    string.Format(Resources.TraceRemoveDiskArray, Resources.End));
            }
            catch (Exception e)
            {
                // The OperationException raised on a match also leaves through ParseException.
                throw ParseException(Name, e);
            }
        }
    }
}
