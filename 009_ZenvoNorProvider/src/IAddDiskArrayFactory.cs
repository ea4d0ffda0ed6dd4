/*
 * Declares one method that builds an IAddDiskArray from a Manager and a DiskArray.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IAddDiskArrayFactory : IOperationFactory
    {
        IAddDiskArray AddDiskArray(Manager manager, DiskArray diskArray);
    }
}
