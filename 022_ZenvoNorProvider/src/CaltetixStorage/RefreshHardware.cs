/*
 * Synchronizes the database records for one disk array with what the storage management interface
 * reports. Worker reads the array record in a short transaction. Then, holding the shared collect
 * lock, it opens one transaction and fetches ports, storage pools, LD sets, LD exports and LDs
 * through the Wrapper types. It creates or updates the matching ports, pools, volumes, controllers
 * and HBAs, deletes records the interface no longer lists, optionally gathers IOPS, and commits
 * once at the end. Failed port, pool and LD export reads are logged and the refresh goes on, while
 * other errors end it before the commit.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor;
using Model=ZenvoNor.Model;
using ZenvoNor.Provider.CaltetixStorage.Wrapper;
using SystemProvisioning;


namespace ZenvoNor.Provider.CaltetixStorage
{
	/// <summary>
	/// RefreshHardwareクラス
	/// </summary>
	public class RefreshHardware : CaltetixStorageProviderBase ,IRefreshHardware
   {
		#region.Declaration.
		/// <summary>
		/// Hardware record whose ElementId selects the disk array to refresh; it is set once by the
		/// constructor and exposed through HardwareDevice.
		/// </summary>
		private Model.ModelBase device;
		#endregion

		public Model.ModelBase HardwareDevice
	   {
		   get { return this.device; }
	   }

		#region.Method.
	
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="hardwareDevice"></param>
		public RefreshHardware(Model.ModelBase hardwareDevice)
			:
			base(null, true)			
		{
			// The base class receives no manager here; Worker finds the storage manager itself by
			// scanning the stored managers.
			this.device = hardwareDevice;
		}


		/// <summary>
		/// Workerメソッド
		/// </summary>
		protected override void Worker()
		{

			try
			{
				CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.TRACE, String.Format(Resources.TraceRefreshHardware, Resources.Start));

                Model.DiskArray diskArray = null;
                CaltetixStorageProviderIBError ismError = new CaltetixStorageProviderIBError();
				// Reads the array record in its own short transaction, outside the lock; this
				// record is then the key passed to every DAO enumerate, create and delete call
				// below.
				using (var t = Cmdb.Default.GetTransaction())
				{
					var diskArrayDao = t.GetDao<Dao.DiskArray>();
					diskArray = diskArrayDao.Read(this.device.ElementId);
				}

				// iSMCリソースアクセスのための排他制御
				lock (CaltetixStorageProviderMutex.collect)
				{
					

					using (var t = Cmdb.Default.GetTransaction())
					{
						var controllerDao = t.GetDao<Dao.DiskController>();
						var devicePortDao = t.GetDao<Dao.DevicePort>();
						var volumeDao = t.GetDao<Dao.DiskVolume>();
						var managerDao = t.GetDao<Dao.Manager>();
						Model.Manager iSMCmanager = null;
						var storagePoolDao = t.GetDao<Dao.StoragePool>();

						// Takes the first manager of type STORAGE. If none is stored, iSMCmanager
						// stays null and the connection-state update below is skipped.
						foreach (var manager in managerDao.Enumerate())
						{
							if (manager.Type == ZenvoNor.ManagerType.STORAGE)
							{
								iSMCmanager = manager;
								//データベースに存在しない場合があるため、ループを抜ける
								break;
							}
						}
						// The array's Number string is parsed as the subsystem id. A non-numeric
						// value such as "A1" raises FormatException, which is not an ismException
						// and so reaches the outer handler and ParseException.
						try
						{
							// アレイに対応するiSMCのディスクアレイ番号を取得
							Wrapper.DiskArray diskArrayIsmc = Wrapper.DiskArray.FromSubsystemId(int.Parse(diskArray.Number));
							// Marks the manager connected as soon as the array handle is obtained,
							// before any data is read from it.
							if (iSMCmanager != null)
							{
                                CaltetixStorageProviderBase.ManagerStateUpdate(iSMCmanager, ConnectionStatus.Connect);
							}
							//iSM Cポート情報の取得
							Wrapper.Port[] ports = null;
							try
							{
								ports = diskArrayIsmc.GetPortAll();
							}
							catch (Exception e)
							{
								// An ismException gets a detailed message built from its error
								// code, API and resource. Every failure is also logged with the
								// array name, and the refresh continues.
								if (e is ismException)
								{
									ismException icme = (ismException)e;
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.WARN, String.Format(Resources.ErroriSMOperationFailed, String.Format(ismError.GetMessage(icme.IsmErrorCode), icme.IsmErrorCode, icme.IsmApi, icme.Resource)));
								}
								CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.WARN, String.Format("Port read failed [{0}].", diskArrayIsmc.Name), e);
							}
							//データベースに登録されている全てのポート情報を取得
							List<Model.DevicePort> devicePorts = new List<Model.DevicePort>(devicePortDao.Enumerate(diskArray));
							// CreateDevicePort receives each reported port along with the
							// database's current ports, passed by reference; that list was read
							// before any port was created.
							foreach (var port in ports)
							{
								CaltetixStorageProviderBase.CreateDevicePort(port, diskArray, ref devicePorts, t);
							}

							// storagePools stays null when pool collection fails, and that value
							// is then passed on to CreateDiskVolume.
							List<Model.StoragePool> storagePools = null;
							try
							{
								// Pools are first collected into the database and then re-read, so
								// the list includes what was just written in this transaction.
								CaltetixStorageProviderBase.CollectStoragePool(MethodBase.GetCurrentMethod().ReflectedType.Name, storagePoolDao, diskArrayIsmc, diskArray);
								//データベースに登録されている全てのPool情報を取得
								storagePools = new List<Model.StoragePool>(storagePoolDao.Enumerate(diskArray));
							}
							catch (Exception e)
							{
								if (e is ismException)
								{
									ismException icme = (ismException)e;
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.WARN, String.Format(Resources.ErroriSMOperationFailed, String.Format(ismError.GetMessage(icme.IsmErrorCode), icme.IsmErrorCode, icme.IsmApi, icme.Resource)));
								}
								CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.WARN, String.Format("StoragePool collect failed [{0}].", diskArrayIsmc.Name), e);
							}

							// The controller and volume lists are read before any creation below
							// and handed to the Create methods as the existing records.
							var controllersExistingEnumerable = controllerDao.Enumerate(diskArray);
							// データベースに登録されている全てのDC情報を取得
							var controllersExisting = new List<Model.DiskController>(controllersExistingEnumerable);

							//iSM Cからコントローラ(LDSet)情報を取得
							var ldSets = diskArrayIsmc.GetLDSetAll();
							//iSM CからLDExp情報を取得
							Wrapper.LDExp[] ldExps = null;
							// Unlike ports, pools and LD exports, the LD sets and LDs are read
							// without a local catch, so an ismException from them abandons the
							// whole refresh without committing.
							try
							{
								ldExps = diskArrayIsmc.GetLDExpAll();
							}
							catch (Exception e)
							{
								if (e is ismException)
								{
									ismException icme = (ismException)e;
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.WARN, String.Format(Resources.ErroriSMOperationFailed, String.Format(ismError.GetMessage(icme.IsmErrorCode), icme.IsmErrorCode, icme.IsmApi, icme.Resource)));
								}
								CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.WARN, String.Format("LDExp read failed [{0}].", diskArrayIsmc.Name), e);
							}

							var topoEnumerte = volumeDao.Enumerate(diskArray);
							// データベースに登録されている全てのDV情報を取得
							var DvsExisting = new List<Model.DiskVolume>(topoEnumerte);

							//iSM CからLD情報を取得
							Wrapper.LD[] lds = diskArrayIsmc.GetLDAll();
							
							// データベースにDiskVolume情報を生成・保存
							foreach (var lun in lds)
							{
								// Each LD becomes a disk volume, with pool and LD export data
								// passed along. This loop runs before the controller loop, so the
								// controller-to-volume relinking below comes after the volumes in
								// the same transaction.
								CaltetixStorageProviderBase.CreateDiskVolume(lun, diskArray, DvsExisting, storagePools, ldExps, t);
							}

							// データベースにDiskController情報とHBA名を生成・保存
							foreach (var ldSet in ldSets)
							{

								// データベースにDiskController情報を生成・保存
								var dc = CaltetixStorageProviderBase.CreateDiskController(ldSet, diskArray, controllersExisting, t);
								// データベースにHBA情報を生成・保存
								foreach (var wwn in ldSet.Wwns)
								{
									// One HBA is created per WWN listed in the LD set, tied to the
									// controller returned just above.
									CaltetixStorageProviderBase.CreateHba(dc, wwn, t);
								}
								// Disk Controller と HBAの関連を削除
								CaltetixStorageProviderBase.DisconnectBetweenDCAndHBA(dc, ldSet, t);
								// Disk Controller と Disk Volume の関連を更新
                                CaltetixStorageProviderBase.ReconnectBetweenDCAndDV(diskArray, dc, ldSet, t);
							}

							/// iSM Cに存在しない DiskControllerを削除する
							CaltetixStorageProviderBase.DeleteDiskController(diskArray, ldSets, t);
							/// iSM Cに存在しない Disk Volume情報を削除する
							CaltetixStorageProviderBase.DeletediskVolume(diskArray, lds, t);
							/// iSM Cに存在しない DevicePort情報を削除する
							CaltetixStorageProviderBase.DeleteDevicePort(diskArray, ports, t);
							// This is a bitwise test of the IOPS flag. With UsesCapability = IOPS
							// plus any other flag, the AND yields IOPS and collection runs;
							// without that bit it yields zero and collection is skipped.
							if ((diskArray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS)
							{
                                StorageUtility.CollectIOPS(t, diskArray, (lvl, msg, e) => CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, lvl, msg, e), (level, msgFormat) => NotifyMessage(level, msgFormat));
							}
							// This single commit covers every create, update and delete above. An
							// exception before this point leaves the using block without
							// committing.
							t.Commit();
						}
						catch (ismException ie)
						{
							// The manager's state is updated from the error code. The error is
							// then logged and notified, and an OperationException with the same
							// message is thrown.
							if (iSMCmanager != null)
							{
								CaltetixStorageProviderBase.IsmErrorCodeCheck(iSMCmanager, ie.IsmErrorCode);
                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR, String.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, String.Format(ismError.GetMessage(ie.IsmErrorCode), ie.IsmErrorCode, ie.IsmApi, ie.Resource)));
								NotifyMessage(Resources.ErroriSMOperationFailed, String.Format(ismError.GetMessage(ie.IsmErrorCode), ie.IsmErrorCode, ie.IsmApi, ie.Resource));
								throw new OperationException(string.Format(Resources.ErroriSMOperationFailed,
									String.Format(ismError.GetMessage(ie.IsmErrorCode), ie.IsmErrorCode, ie.IsmApi, ie.Resource)));
							}
						}
					}
				}
				// アラート初期化
				int checkResult = StorageUtility.GetNumberFromRegistry("hbacheckincollect", 1);
				// The registry value hbacheckincollect defaults to 1. Any nonzero value enables
				// the access-control warning check and 0 turns it off; a warning is posted only
				// when the built message is non-empty.
				if (checkResult != 0)
				{
					string warning = StorageUtility.CreateWarningSettingMessage(diskArray);

					if (!String.IsNullOrEmpty(warning))
					{
						NotifyMessage(ZenvoNor.EventHistoryLevel.Warning, Resources.WarningUnabletoAccessControl, warning);
					}
				}
				CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.TRACE, String.Format(Resources.TraceRefreshHardware, Resources.End));
			}
			catch (ThreadAbortException)
			{
				// A thread abort is treated as cancellation: it is logged, and the operation is
				// reported complete through the base class instead of being passed to
				// ParseException.
				CaltetixStorageProviderLog.DebugLog(this.Name, SystemProvisioning.DLevel.TRACE, String.Format(Resources.TraceOperationCanceled, this.Name));
				base.OperationCompleted(true);
			}
			catch (Exception ex)
			{
				// Every other failure, including the OperationException thrown above, is converted
				// by ParseException and rethrown.
				throw ParseException(this.Name, ex);
			}
		}

		#endregion
	}
}
