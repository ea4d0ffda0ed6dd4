/*
 * Builds the unbinding of a storage profile's disk volume under a manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IUnbindDiskVolumeFactory : IOperationFactory
    {
        IUnbindDiskVolume UnbindDiskVolume(Manager manager, StorageProfile storageProfile);
    }
}
