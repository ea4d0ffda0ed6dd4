/*
 * Removes a storage manager and its disk arrays from the database in one transaction. First it
 * checks every running machine's server definition for volumes on an array of type iSM, and throws
 * OperationException if it finds one. Deletion happens only after that check passes, and all of it
 * is committed together.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.CaltetixStorage
{
    /// <summary>  
    /// RemoveManager
    /// </summary>
    internal class RemoveManager : CaltetixStorageProviderBase, IRemoveManager
	{
		#region Constructors

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="manager"></param>
		public RemoveManager(Manager manager)
			: base(manager, false)
		{
		}

		#endregion

		#region Private Methods


		/// <summary>
		/// Workerメソッド
		/// </summary>
		protected override void Worker()
		{
			try
			{
				CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, String.Format(Resources.TraceRemoveManager, Resources.Start));

				using (Transaction transaction = Cmdb.Default.GetTransaction())
				{
					/// 必要なDaoを取得する。
					Dao.Manager managerDao = transaction.GetDao<Dao.Manager>();
					Dao.DiskArray diskArrayDao = transaction.GetDao<Dao.DiskArray>();
					Dao.DiskVolumeDetail dvDao = transaction.GetDao<Dao.DiskVolumeDetail>();
					Dao.Machine machineDao = transaction.GetDao<Dao.Machine>();
					Dao.ServerDefinition sdDao = transaction.GetDao<Dao.ServerDefinition>();

					// The manager's arrays are enumerated here but deleted only after the machine
					// check has passed.
					IEnumerable<DiskArray> diskArrays = diskArrayDao.Enumerate(Manager);
					IEnumerable<Machine> machines = machineDao.EnumerateRunning();

					// The check covers the volumes of every running machine, not only those on
					// this manager's arrays. The first iSM-type volume found ends the operation
					// before anything is deleted.
					foreach (Machine machine in machines)
					{
						ServerDefinition sd = sdDao.Read(machine);
						IEnumerable<DiskVolumeDetail> volumes = dvDao.EnumerateAll(sd);
						foreach (DiskVolumeDetail vol in volumes)
						{
							DiskArray diskArray = diskArrayDao.Read(vol.DiskArrayId);
							if (diskArray.Type.Equals(Resources.iSM))
							{
								CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR, Resources.ErrorCooperating);
								throw new OperationException(Resources.ErrorCooperating);
							}
						}
					}
					/// ディスクアレイ情報を削除する。(ManagerとDiskArrayは一対多の関係)
					foreach (DiskArray diskArray in diskArrays)
					{
						diskArrayDao.Delete(diskArray);
					}
					/// マネージャを削除する。
					managerDao.Delete(Manager);

					// If the check throws, Commit is never reached and no deletion is committed.
					transaction.Commit();
				}
				CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.TRACE, String.Format(Resources.TraceRemoveManager, Resources.End));
			}
			catch (Exception ex)
			{
				// All failures, including the refusal above, pass through ParseException before
				// being rethrown.
				throw ParseException(this.Name, ex);
			}
		}

		#endregion
	}
}
