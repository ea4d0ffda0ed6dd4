/*
 * Declares one method that builds an IBindDiskVolume from a Manager and a StorageProfile.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IBindDiskVolumeFactory : IOperationFactory
    {
        IBindDiskVolume BindDiskVolume(Manager manager, StorageProfile storageProfile);
    }
}
