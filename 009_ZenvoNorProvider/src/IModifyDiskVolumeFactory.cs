/*
 * Builds the disk volume change for a storage profile under a manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IModifyDiskVolumeFactory : IOperationFactory
    {
        IModifyDiskVolume ModifyDiskVolume(Manager manager, StorageProfile storageProfile);
    }
}
