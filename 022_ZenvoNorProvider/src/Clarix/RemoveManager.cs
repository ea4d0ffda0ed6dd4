/*
 * Deletes a Clarix manager and all disk arrays registered under it in one transaction, but first
 * refuses if any running machine uses a volume on a Clarix-type array. For every running machine
 * it reads the server definition, lists its disk volumes and loads each volume's array. A Clarix
 * type match logs an error and throws OperationException before anything is deleted or committed.
 * Other failures are wrapped by ParseException.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// RemoveManager class
    /// </summary>
    /// <remarks>
    /// クラス処理
    /// </remarks>
    internal class RemoveManager : ClarixProviderBase, IRemoveManager
    {
        #region Constructor

        /// <summary>
        /// RemoveManager Constructor.
        /// </summary>
        /// <param name="manager">Manager data being operated</param>
        public RemoveManager(Model.Manager manager)
            : base(manager, false)
        {
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// Worker
        /// </summary>
        /// <remarks>
        /// ワーカ処理
        /// </remarks>
        protected override void Worker()
        {
            try
            {
                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format(Resources.TraceRemoveManager, Resources.Start));

                using (ConfigurationManagement.Transaction t = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    Dao.Manager managerDao = t.GetDao<Dao.Manager>();
                    Dao.DiskArray diskArrayDao = t.GetDao<Dao.DiskArray>();
                    Dao.DiskVolumeDetail volumeDao = t.GetDao<Dao.DiskVolumeDetail>();
                    Dao.Machine machineDao = t.GetDao<Dao.Machine>();
                    Dao.ServerDefinition serverDao = t.GetDao<Dao.ServerDefinition>();


                    // ディスクアレイ情報の取得
                    IEnumerable<DiskArray> diskarses = diskArrayDao.Enumerate(base.Manager);
                    // サーバ情報一覧の取得
                    IEnumerable<Machine> servers = machineDao.EnumerateRunning();

                    // The check compares only the array type, so a volume on any Clarix array
                    // blocks removal, including arrays registered under other managers.
                    foreach(Machine server in servers)
                    {
                        // サーバ定義情報の取得
                        ZenvoNor.Model.ServerDefinition serverdef = serverDao.Read(server);

                        // ディスクボリューム情報の取得
                        IEnumerable<DiskVolumeDetail> volumes = volumeDao.EnumerateAll(serverdef);

                        // ディスクアレイ情報削除のチェック
                        foreach (DiskVolume volume in volumes)
                        {
                            // ディスクアレイ情報の取得
                            DiskArray diskarray = diskArrayDao.Read(volume.DiskArrayId);

                            if (diskarray.Type.Equals(Resources.Clarix))
                            {
                                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, Resources.ErrorCooperating);
                                // The throw happens before any Delete call and skips Commit.
                                throw new OperationException(Resources.ErrorCooperating);
                            }
                        }
                    }

                    // ディスクアレイ情報の削除
                    foreach (DiskArray diskarray in diskarses)
                    {
                        // Arrays are deleted first and the manager last, all in the same
                        // transaction, which is committed only after both steps finish.
                        diskArrayDao.Delete(diskarray);
                    }

                    // ストレージ管理情報の情報の削除
                    managerDao.Delete(base.Manager);

                    t.Commit();
                }

                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format(Resources.TraceRemoveManager, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(this.Name, e);
            }
        }
        #endregion
    }
}
