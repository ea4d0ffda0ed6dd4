/*
 * Declares one method that builds an IGetDiskVolume from a Manager, a DiskArray and a string-keyed
 * options dictionary.
 */
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IGetDiskVolumeFactory : IOperationFactory
    {
        IGetDiskVolume GetDiskVolume(Manager manager, DiskArray diskArray, Dictionary<string, object> options);
    }
}
