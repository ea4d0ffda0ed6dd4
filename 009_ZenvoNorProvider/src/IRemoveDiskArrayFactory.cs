/*
 * Builds the removal of a disk array from its model.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IRemoveDiskArrayFactory : IOperationFactory
    {
        IRemoveDiskArray RemoveDiskArray(DiskArray diskArray);
    }
}
