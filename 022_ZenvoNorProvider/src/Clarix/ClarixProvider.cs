using ZenvoNor.Core;
using ZenvoNor.Model;
using System;
using System.Collections.Generic;

namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// This class is an entry point for the provider that manages Clarix.
    /// </summary>
    [Module("ClarixProvider", RequiredLicenses = OptionLicenses.Clarix)]
    public class ClarixProvider : ProviderBase, IAddManagerFactory, IRemoveManagerFactory,
        IModifyManagerFactory, IAddStorageFactory, IRemoveStorageFactory,
        IConfigureStorageFactory, ICollectAllFactory, IRefreshAllFactory,
        ICollectStorageFactory, IRefreshHardwareFactory, ICollectManagerFactory,
        IAddDiskArrayFactory, IModifyDiskArrayFactory, IRemoveDiskArrayFactory,
        IBindDiskVolumeFactory, IUnbindDiskVolumeFactory, IModifyDiskVolumeFactory,
        IGetStoragePoolFactory, IGetDiskVolumeFactory, IOperationFactory
    {
        /// <summary>
        ///     If the specified manager is responsible for this provider, returns true.
        /// </summary>
        /// <param name="manager">manager.</param>
        /// <returns>It is responsible, return value is true, otherwise, false.</returns>
        public override bool IsResponsible(Manager manager)
        {
            // Only managers of type Clarix are handled by this provider.
            return manager.Type == ManagerType.Clarix;
        }

        /// <summary>
        /// Returns and create IAddManager.
        /// </summary>
        /// <param name="manager">target manager.</param>
        /// <returns>IAddManager.</returns>
        public IAddManager AddManager(Manager manager)
        {
            // Each factory method returns a new operation object and keeps no state.
            return new AddManager(manager);
        }

        /// <summary>
        /// Returns and create IRemoveManager.
        /// </summary>
        /// <param name="manager">target manager.</param>
        /// <returns>IRemoveManager.</returns>
        public IRemoveManager RemoveManager(Manager manager)
        {
            // Removal is done by the Clarix RemoveManager class of this namespace, not the
            // Symmetrix one.
            return new RemoveManager(manager);
        }

        /// <summary>
        /// Returns and create IModifyManager.
        /// </summary>
        /// <param name="manager">target manager.</param>
        /// <param name="updatePassword">update password.</param>
        /// <returns>IModifyManager.</returns>
        public IModifyManager ModifyManager(Manager manager, bool updatePassword)
        {
            // The updatePassword flag is ignored here; ModifyManager gets only the manager.
            return new ModifyManager(manager);
        }

        /// <summary>
        /// Returns and create IAddStorage.
        /// </summary>
        /// <param name="manager">target manager.</param>
        /// <param name="machineProfile">Machine Profile.</param>
        /// <returns>IAddStorage.</returns>
        public IAddStorage AddStorage(Manager manager, MachineProfile machineProfile)
        {
            // The machine profile is passed on unchanged to the operation.
            return new AddStorage(manager, machineProfile);
        }

        /// <summary>
        /// Returns and create IRemoveStorage.
        /// </summary>
        /// <param name="manager">target manager.</param>
        /// <param name="machineProfile">Machine Profile.</param>
        /// <returns>IRemoveStorage.</returns>
        public IRemoveStorage RemoveStorage(Manager manager, MachineProfile machineProfile)
        {
            // Each call returns a new RemoveStorage bound to the given manager and profile.
            return new RemoveStorage(manager, machineProfile);
        }

        /// <summary>
        /// Returns and create ICollectAll.
        /// </summary>
        /// <returns>ICollectAll. </returns>
        public ICollectAll CollectAll()
        {
            // Collect-all takes no arguments; the operation chooses its own targets.
            return new CollectAll();
        }

        /// <summary>
        /// Returns and create IRefreshAll.
        /// </summary>
        /// <returns>IRefreshAll. </returns>
        public IRefreshAll RefreshAll()
        {
            // Refresh-all takes no arguments, like collect-all.
            return new RefreshAll();
        }

        /// <summary>
        /// Returns and create ICollectStorage.
        /// </summary>
        /// <returns>ICollectStorage.</returns>
        public ICollectStorage CollectStorage()
        {
            // Each call builds a new collect-storage operation.
            return new CollectStorage();
        }

        /// <summary>
        /// Returns and create IRefreshHardware.
        /// </summary>
        /// <param name="hardware">Model base.</param>
        /// <returns>IRefreshHardware.</returns>
        public IRefreshHardware RefreshHardware(ModelBase hardware)
        {
            // The hardware object is passed on unchanged to the operation.
            return new RefreshHardware(hardware);
        }

        /// <summary>
        /// Returns and create ICollectManager.
        /// </summary>
        /// <param name="manager">Manager.</param>
        /// <returns>ICollectManager.</returns>
        public ICollectManager CollectManager(Manager manager)
        {
            // The collect operation works on the given manager only.
            return new CollectManager(manager);
        }

        /// <summary>
        /// Returns and create IAddDiskArray.
        /// </summary>
        /// <param name="manager">target manager.</param>
        /// <param name="diskArray">diskArray.</param>
        /// <returns> IAddDiskArray.</returns>
        public IAddDiskArray AddDiskArray(Manager manager, DiskArray diskArray)
        {
            // The array is added under the given manager.
            return new AddDiskArray(manager, diskArray);
        }

        /// <summary>
        /// Returns and create IModifyDiskArray.
        /// </summary>
        /// <param name="diskArray">diskArray.</param>
        /// <param name="updatePassword">update password.</param>
        /// <returns> IModifyDiskArray.</returns>
        public IModifyDiskArray ModifyDiskArray(DiskArray diskArray, bool updatePassword)
        {
            // Unlike ModifyManager, here the updatePassword flag is passed on.
            return new ModifyDiskArray(diskArray, updatePassword);
        }

        /// <summary>
        /// Returns and create RemoveDiskArray.
        /// </summary>
        /// <param name="diskArray">diskArray.</param>
        /// <returns> IRemoveDiskArray.</returns>
        public IRemoveDiskArray RemoveDiskArray(DiskArray diskArray)
        {
            // The operation works on the given disk array only.
            return new RemoveDiskArray(diskArray);
        }

        /// <summary>
        /// Returns and create IConfigureStorage.
        /// </summary>
        /// <param name="manager">target manager.</param>
        /// <param name="machineProfile">MachineProfile.</param>
        /// <returns>IConfigureStorage.</returns>
        public IConfigureStorage ConfigureStorage(Manager manager, MachineProfile machineProfile)
        {
            // The configure operation gets the manager and the machine profile.
            return new ConfigureStorage(manager, machineProfile);
        }

        /// <summary>
        /// Returns and create IBindDiskVolume.
        /// </summary>
        /// <param name="manager">manager. </param>
        /// <param name="storageProfile">StorageProfile.</param>
        /// <returns>IBindDiskVolume.</returns>
        public IBindDiskVolume BindDiskVolume(Manager manager, StorageProfile storageProfile)
        {
            // Bind, unbind and modify all take the same manager and storage profile.
            return new BindDiskVolume(manager, storageProfile);
        }

        /// <summary>
        /// Returns and create IUnbindDiskVolume.
        /// </summary>
        /// <param name="manager">manager.</param>
        /// <param name="storageProfile">StorageProfile.</param>
        /// <returns>IUnbindDiskVolume.</returns>
        public IUnbindDiskVolume UnbindDiskVolume(Manager manager, StorageProfile storageProfile)
        {
            // Each call returns a new unbind operation.
            return new UnbindDiskVolume(manager, storageProfile);
        }

        /// <summary>
        /// Returns and create IModifyDiskVolume.
        /// </summary>
        /// <param name="manager">manager.</param>
        /// <param name="storageProfile">StorageProfile.</param>
        /// <returns>IModifyDiskVolume.</returns>
        public IModifyDiskVolume ModifyDiskVolume(Manager manager, StorageProfile storageProfile)
        {
            // Each call returns a new modify operation.
            return new ModifyDiskVolume(manager, storageProfile);
        }

        /// <summary>
        /// Returns and create IGetStoragePool.
        /// </summary>
        /// <param name="manager">manager.</param>
        /// <param name="diskArray">DiskArray.</param>
        /// <param name="options">Options.</param>
        /// <returns>IGetStoragePool.</returns>
        public IGetStoragePool GetStoragePool(Manager manager, DiskArray diskArray, Dictionary<string, object> options)
        {
            // The options dictionary is ignored; only the manager and the array are passed on.
            return new GetStoragePool(manager, diskArray);
        }

        /// <summary>
        /// Returns and create IGetDiskVolume.
        /// </summary>
        /// <param name="manager">manager.</param>
        /// <param name="diskArray">DiskArray.</param>
        /// <param name="options">Options.</param>
        /// <returns>IGetDiskVolume.</returns>
        public IGetDiskVolume GetDiskVolume(Manager manager, DiskArray diskArray, Dictionary<string, object> options)
        {
            // The options dictionary is ignored here as well.
            return new GetDiskVolume(manager, diskArray);
        }
    }
}
