/*
 * Builds the IOPS setting of a storage profile's disk volume under a manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ISetIOPSToDiskVolumeFactory : IOperationFactory
    {
        ISetIOPSToDiskVolume SetIOPSToDiskVolume(Manager manager, StorageProfile storageProfile);
    }
}
