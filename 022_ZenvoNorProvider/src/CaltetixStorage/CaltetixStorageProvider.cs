/*
 * Plugin module that handles managers of type STORAGE and creates one operation object per
 * request. The Module attribute ties it to the CaltetixStorage option license. Most factory
 * methods return a new local operation class built from their arguments. ModifyDiskArray and the
 * two IOPS setters are built from the shared Storage namespace instead. They receive the
 * provider's mutex objects and a delegate that forwards to CaltetixStorageProviderLog. Before
 * building an IOPS setter, the factory reads the target disk array in a short transaction and
 * returns null when QoS is not available.
 */
using System;
using ZenvoNor;
using ZenvoNor.Core;
using ZenvoNor.Model;
using cmdb = ZenvoNor.ConfigurationManagement;
using dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.CaltetixStorage
{
	/// <summary>
	/// NECストレージ(iStorage M)用のProviderです.
	/// Providerを利用するにはPVM_Serverの下にあるPluginディレクトリに作成した
	/// DLLを登録する必要があります.
	/// </summary>
	[Module("CaltetixStorageProvider", RequiredLicenses = OptionLicenses.CaltetixStorage)]
	public class CaltetixStorageProvider : ProviderBase,
			IAddManagerFactory,
			IRemoveManagerFactory,
			IModifyManagerFactory,
			IConfigureStorageFactory,
			IAddStorageFactory,
			IRemoveStorageFactory,
			ICollectAllFactory,
			IRefreshAllFactory,
			ICollectStorageFactory,
			IRefreshHardwareFactory,
			ICollectManagerFactory,
			IBindDiskVolumeFactory,
			IUnbindDiskVolumeFactory,
			IModifyDiskVolumeFactory,
			IGetStoragePoolFactory,
			IGetDiskVolumeFactory,
			IModifyDiskArrayFactory,
			ISetIOPSToStoragePoolFactory,
			ISetIOPSToDiskVolumeFactory,
			IOperationFactory
	{
		public override bool IsResponsible(Manager manager){
			// Only the manager type is checked, so this provider claims every STORAGE manager
			// regardless of vendor.
			return manager.Type == ManagerType.STORAGE;
		}

		/// <summary>
		/// 選択したプロファイルのストレージがQoSをサポートしているかチェックします。
		/// </summary>
		/// <param name="profile"></param>
		/// <returns>true：サポートしている false：サポートしていない</returns>
		private bool IsSupportedIOPS(StorageProfile profile)
		{
			// The transaction is used only for a read and is disposed without Commit.
			using (cmdb.Transaction tran = cmdb.Cmdb.Default.GetTransaction()) {
				var diskArrayDao = tran.GetDao<dao.DiskArray>();
				// The array is looked up by the profile's TargetGuid. Bit 0 of UsesCapability must
				// be set and the manufacturer must resolve to CALTETIXStorage. For example, a
				// value of 3 passes the bit test (3 & 1 = 1), while 2 fails it (2 & 1 = 0).
				var diskArray = diskArrayDao.Read(profile.TargetGuid);
				//QoS(I/O優先制御)機能をサポートしているか
				if ((((int)diskArray.UsesCapability & 1) != 1) ||
				//I/O優先制御未サポートであるか
					ZenvoNor.Provider.StorageUtility.GetManufacturer(diskArray.Manufacturer) != ManufacturerId.CALTETIXStorage)
					return false;
			}
			// Reached only when both the capability bit and the manufacturer check passed.
			return true;
		}

		#region Factory
		/// <summary>
		/// IAddManagerFactoryの実装です.
		/// </summary>
		public IAddManager AddManager(Manager manager)
		{
			// Each factory call builds a fresh operation object from its arguments; nothing is
			// cached in the provider.
			return new AddManager(manager);
		}

		/// <summary>
		/// IRemoveManagerFactoryの実装です.
		/// </summary>
		public IRemoveManager RemoveManager(Manager manager)
		{
			return new RemoveManager(manager);
		}

		/// <summary>
		/// IModifyManagerFactoryの実装です.
		/// </summary>
		public IModifyManager ModifyManager(Manager manager, bool updatePassword)
		{
			return new ModifyManager(manager);
		}

		/// <summary>
		/// IAddStorageFactoryの実装です.
		/// </summary>
		public IAddStorage AddStorage(Manager manager, MachineProfile machineProfile)
		{
			return new AddStorage(manager, machineProfile);
		}

		/// <summary>
		/// IRemoveStorageFactoryの実装です.
		/// </summary>
		public IRemoveStorage RemoveStorage(Manager manager, MachineProfile machineProfile)
		{
			return new RemoveStorage(manager, machineProfile);
		}

		/// <summary>
		/// ICollectAllFactoryの実装です.
		/// </summary>
		public ICollectAll CollectAll()
		{
			return new CollectAll();
		}

		/// <summary>
		/// IRefreshAllFactoryの実装です.
		/// </summary>
		public IRefreshAll RefreshAll()
		{
			return new RefreshAll();
		}

		/// <summary>
		/// ICollectStorageFactoryの実装です。
		/// </summary>
		public ICollectStorage CollectStorage()
		{
			return new CollectStorage();
		}

		/// <summary>
		/// IRefreshHardwareFactoryの実装です.
		/// </summary>
		public IRefreshHardware RefreshHardware(ModelBase hardware)
		{
			return new RefreshHardware(hardware);
		}

		/// <summary>
		/// ICollectManagerFactoryの実装です.
		/// </summary>
		public ICollectManager CollectManager(Manager manager)
		{
			return new CollectManager(manager);
		}

		/// <summary>
		/// IConfigureStorageFactoryの実装です.
		/// </summary>
		public IConfigureStorage ConfigureStorage(Manager manager, MachineProfile machineProfile)
		{
			return new ConfigureStorage(manager, machineProfile);
		}

		/// <summary>
		/// IBindDiskVolumeFactoryの実装です
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="storageProfile"></param>
		/// <returns></returns>
		public IBindDiskVolume BindDiskVolume(Manager manager, StorageProfile storageProfile)
		{
			return new BindDiskVolume(manager, storageProfile);
		}

		/// <summary>
		/// IUnbindDiskVolumeFactoryの実装です
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="storageProfile"></param>
		/// <returns></returns>
		public IUnbindDiskVolume UnbindDiskVolume(Manager manager, StorageProfile storageProfile)
		{
			return new UnbindDiskVolume(manager, storageProfile);
		}

		/// <summary>
		/// IModifyDiskVolumeFactoryの実装です
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="storageProfile"></param>
		/// <returns></returns>
		public IModifyDiskVolume ModifyDiskVolume(Manager manager, StorageProfile storageProfile)
		{
			return new ModifyDiskVolume(manager, storageProfile);
		}

		/// <summary>
		/// IGetStoragePoolFactoryの実装です
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="diskArray"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		public IGetStoragePool GetStoragePool(Manager manager, DiskArray diskArray, System.Collections.Generic.Dictionary<string, object> options)
		{
			return new GetStoragePool(manager, diskArray, options);
		}

		/// <summary>
		/// IGetDiskVolumeFactoryの実装です
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="diskArray"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		public IGetDiskVolume GetDiskVolume(Manager manager, DiskArray diskArray, System.Collections.Generic.Dictionary<string, object> options)
		{
			return new GetDiskVolume(manager, diskArray, options);
		}

		/// <summary>
		/// IModifyDiskArrayFactoryの実装です
		/// </summary>
		public IModifyDiskArray ModifyDiskArray(DiskArray diskArray, bool updatePassword)
		{
			// Delegates to the shared Storage implementation and hands it the adddel and collect
			// mutex objects. The lambda passes name, level, message and exception straight to
			// CaltetixStorageProviderLog.DebugLog.
			return new Provider.Storage.ModifyDiskArray(diskArray, updatePassword, CaltetixStorageProviderMutex.adddel, CaltetixStorageProviderMutex.collect,
					(string name, DLevel lvl, string msg, Exception e) => CaltetixStorageProviderLog.DebugLog(name, lvl, msg, e));
		}

		/// <summary>
		/// ISetIOPSToStoragePoolFactoryの実装です
		/// </summary>
		public ISetIOPSToStoragePool SetIOPSToStoragePool(Manager manager, StorageProfile storageProfile)
		{
			// Callers get null instead of an operation object when IsSupportedIOPS fails, so they
			// must check the result.
			if (!IsSupportedIOPS(storageProfile))
				return null;

			// Unlike ModifyDiskArray, the IOPS operations also receive OpeLockObj in addition to
			// the adddel and collect objects.
			return new ZenvoNor.Provider.Storage.SetIOPSToStoragePool(manager, storageProfile,
					CaltetixStorageProviderMutex.OpeLockObj, CaltetixStorageProviderMutex.adddel, CaltetixStorageProviderMutex.collect,
					(string name, DLevel lvl, string msg, Exception e) => CaltetixStorageProviderLog.DebugLog(name, lvl, msg, e));
		}

		/// <summary>
		/// ISetIOPSToDiskVolumeFactoryの実装です
		/// </summary>
		public ISetIOPSToDiskVolume SetIOPSToDiskVolume(Manager manager, StorageProfile storageProfile)
		{
			// Same QoS gate as SetIOPSToStoragePool; null means the array does not qualify.
			if (!IsSupportedIOPS(storageProfile))
				return null;

			return new ZenvoNor.Provider.Storage.SetIOPSToDiskVolume(manager, storageProfile,
					CaltetixStorageProviderMutex.OpeLockObj, CaltetixStorageProviderMutex.adddel, CaltetixStorageProviderMutex.collect,
					(string name, DLevel lvl, string msg, Exception e) => CaltetixStorageProviderLog.DebugLog(name, lvl, msg, e));
		}
		#endregion Factory
	}
}
