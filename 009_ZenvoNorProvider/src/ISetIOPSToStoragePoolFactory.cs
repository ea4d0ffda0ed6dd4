/*
 * Builds the IOPS setting of a storage profile's storage pool under a manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ISetIOPSToStoragePoolFactory : IOperationFactory
    {
        ISetIOPSToStoragePool SetIOPSToStoragePool(Manager manager, StorageProfile storageProfile);
    }
}
