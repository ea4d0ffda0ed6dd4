using ZenvoNor;
using ZenvoNor.Core;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.Symmetrix {
    /// <summary>
    /// The module is loaded only when the named option license is present.
    /// </summary>
    [Module("SymmetrixProvider",
    RequiredLicenses = OptionLicenses.EMCSymmetrix64)]
    public class SymmetrixProvider: ProviderBase, IAddManagerFactory, IRemoveManagerFactory, IModifyManagerFactory, IAddStorageFactory, IRemoveStorageFactory, IConfigureStorageFactory, ICollectAllFactory, IRefreshAllFactory, ICollectStorageFactory, IRefreshHardwareFactory, ICollectManagerFactory, IOperationFactory {

        /// <summary>
        /// This provider takes only managers of type EMC_SYMMETRIX; every factory method below
        /// assumes such a manager.
        /// </summary>
        public override bool IsResponsible(Manager manager) {
            return manager.Type == ManagerType.EMC_SYMMETRIX;
        }

        /// <summary>
        /// Creates an instance of an IAddManager interface implementation for primary managers.
        /// </summary>
        /// <param name="manager">Manager information registered in this operation</param>
        /// <returns>An instance of IAddManager.</returns>
        public IAddManager AddManager(Manager manager) {
            return new AddManager(manager);
        }

        /// <summary>
        /// Creates an instance of an IRemoveManager interface implementation for primary managers.
        /// </summary>
        /// <param name="manager">Manager information registered in this operation</param>
        /// <returns>An instance of IRemoveManager.</returns>
        public IRemoveManager RemoveManager(Manager manager) {
            return new RemoveManager(manager);
        }

        /// <summary>
        /// Creates an instance of an IModifyManager interface implementation for primary managers.
        /// </summary>
        /// <param name="manager">Manager information registered in this operation</param>
        /// <param name="updatePassword">Password change state flag</param>
        /// <returns>An instance of IModifyManager.</returns>
        public IModifyManager ModifyManager(Manager manager, bool updatePassword) {
            return new ModifyManager(manager);
        }

        /// <summary>
        /// Creates an instance of an IAddStorage interface implementation for primary managers.
        /// </summary>
        /// <param name="manager">Manager information registered in this operation</param>
        /// <param name="machineProfile">The machine profile.</param>
        /// <returns>An instance of IAddStorage.</returns>
        public IAddStorage AddStorage(Manager manager, MachineProfile machineProfile) {
            return new AddStorage(manager, machineProfile);
        }

        /// <summary>
        /// Creates an instance of an IRemoveStorage interface implementation for primary managers.
        /// </summary>
        /// <param name="manager">Manager information registered in this operation</param>
        /// <param name="machineProfile">The machine profile.</param>
        /// <returns>An instance of IRemoveStorage.</returns>
        public IRemoveStorage RemoveStorage(Manager manager, MachineProfile machineProfile) {
            return new RemoveStorage(manager, machineProfile);
        }

        /// <summary>
        /// Creates an instance of an <code>ICollectAll</code> interface implementation for primary managers.
        /// </summary>
        /// <returns>An instance of <code>ICollectAll</code>.</returns>
        public ICollectAll CollectAll() {
            return new CollectAll();
        }

        /// <summary>
        /// Creates an instance of an <code>IRefreshAll</code> interface implementation for primary managers.
        /// </summary>
        /// <returns>An instance of <code>IRefreshAll</code>.</returns>
        public IRefreshAll RefreshAll() {
            return new RefreshAll();
        }

        /// <summary>
        /// Creates an instance of an <code>ICollectStorage</code> interface implementation for primary managers.
        /// </summary>
        /// <returns>An instance of <code>ICollectStorage</code>.</returns>
        public ICollectStorage CollectStorage() {
            return new CollectStorage();
        }

        /// <summary>
        /// Creates an instance of an <code>IRefreshHardware</code> interface implementation for primary managers.
        /// </summary>
        /// <param name="hardware">Hardware information</param>
        /// <returns>An instance of <code>IRefreshHardware</code>.</returns>
        public IRefreshHardware RefreshHardware(ModelBase hardware) {
            return new RefreshHardware(hardware);
        }
        /// <summary>
        /// Creates an instance of an <code>ICollectManager</code> interface implementation for primary managers.
        /// </summary>
        /// <param name="manager">Manager information</param>
        /// <returns>An instance of <code>ICollectManager</code>.</returns>
        public ICollectManager CollectManager(Manager manager) {
            return new CollectManager(manager);
        }

        /// <summary>
        /// Creates an instance of an <code>IConfigureStorage</code> interface implementation for primary managers.
        /// </summary>
        /// <param name="manager">Manager information.</param>
        /// <param name="machineProfile">The machine profile.</param>
        /// <returns>An instance of <code>IConfigureStorage</code>.</returns>
        public IConfigureStorage ConfigureStorage(Manager manager, MachineProfile machineProfile) {
            return new ConfigureStorage(manager, machineProfile);
        }
    }
}
