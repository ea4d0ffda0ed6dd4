/*
 * Declared as module "NetAppProvider", requiring the storage and NetApp storage option licenses.
 * It claims managers of type StorageNetApp, and through its factory interfaces it creates a new
 * operation object for each request. It passes on the manager, profile, hardware or disk array it
 * receives, and each operation's Worker does the actual work. The static OpeLockObj is the lock
 * under which AddDiskArray makes its database changes.
 */
using System;
using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.Core;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Provider;

using NetApp.Manage;

namespace ZenvoNor.Provider.NetApp
{
    [Module("NetAppProvider", RequiredLicenses = OptionLicenses.StorageLicense | OptionLicenses.StorageNetAppLicense)]
    public class NetAppProvider :
            ProviderBase,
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
            IGetStoragePoolFactory,
            IGetDiskVolumeFactory,
            IAddDiskArrayFactory,
            IModifyDiskArrayFactory,
            IRemoveDiskArrayFactory,
            IOperationFactory
    {
        /// <summary>
        /// Process-wide lock; AddDiskArray holds it for its whole check-and-insert transaction, so
        /// operations that lock it run one at a time.
        /// </summary>
        internal static object OpeLockObj = new object();
        /// <summary>
        /// Selects this provider only for managers whose Type is StorageNetApp.
        /// </summary>
        public override bool IsResponsible(Manager manager)
        {
            return manager.Type == ManagerType.StorageNetApp;
        }

        /// <summary>
        /// Each factory call builds a fresh operation object; no instance is cached or reused.
        /// </summary>
        public IAddManager AddManager(Manager manager)
        {
            return new AddManager(manager);
        }

        public IRemoveManager RemoveManager(Manager manager)
        {
            return new RemoveManager(manager);
        }

        public IModifyManager ModifyManager(Manager manager, bool updatePassword)
        {
            return new ModifyManager(manager);
        }

        public IAddStorage AddStorage(Manager manager, MachineProfile machineProfile)
        {
            return new AddStorage(manager, machineProfile);
        }

        public IRemoveStorage RemoveStorage(Manager manager, MachineProfile machineProfile)
        {
            return new RemoveStorage(manager, machineProfile);
        }

        /// <summary>
        /// The collect and refresh factories take no arguments, so these operations are created
        /// without a manager.
        /// </summary>
        public ICollectAll CollectAll()
        {
            return new CollectAll();
        }

        public IRefreshAll RefreshAll()
        {
            return new RefreshAll();
        }

        public ICollectStorage CollectStorage()
        {
            return new CollectStorage();
        }

        public IRefreshHardware RefreshHardware(ModelBase hardware)
        {
            return new RefreshHardware(hardware);
        }

        public ICollectManager CollectManager(Manager manager)
        {
            return new CollectManager(manager);
        }

        public IConfigureStorage ConfigureStorage(Manager manager, MachineProfile machineProfile)
        {
            return new ConfigureStorage(manager, machineProfile);
        }

        public IBindDiskVolume BindDiskVolume(Manager manager, StorageProfile storageProfile)
        {
            return new BindDiskVolume(manager, storageProfile);
        }

        public IUnbindDiskVolume UnbindDiskVolume(Manager manager, StorageProfile storageProfile)
        {
            return new UnbindDiskVolume(manager, storageProfile);
        }

        public IGetStoragePool GetStoragePool(ZenvoNor.Model.Manager manager, ZenvoNor.Model.DiskArray diskArray, System.Collections.Generic.Dictionary<string, object> options)
        {
            return new GetStoragePool(manager, diskArray);
        }

        public IGetDiskVolume GetDiskVolume(ZenvoNor.Model.Manager manager, ZenvoNor.Model.DiskArray diskArray, System.Collections.Generic.Dictionary<string, object> options)
        {
            return new GetDiskVolume(manager, diskArray);
        }

        /// <summary>
        /// Construction does no work; the duplicate check and the insert happen in
        /// AddDiskArray.Worker.
        /// </summary>
        public IAddDiskArray AddDiskArray(ZenvoNor.Model.Manager manager, ZenvoNor.Model.DiskArray diskArray)
        {
            return new AddDiskArray(manager, diskArray);
        }

        /// <summary>
        /// Modifying and removing a disk array are built from the disk array alone, without a
        /// manager.
        /// </summary>
        public IModifyDiskArray ModifyDiskArray(ZenvoNor.Model.DiskArray diskArray, bool updatePassword)
        {
            return new ModifyDiskArray(diskArray, updatePassword);
        }

        public IRemoveDiskArray RemoveDiskArray(ZenvoNor.Model.DiskArray diskArray)
        {
            return new RemoveDiskArray(diskArray);
        }
    }
}
