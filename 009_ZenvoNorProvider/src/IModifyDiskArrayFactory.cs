/*
 * Builds a disk array change, with or without a new password.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IModifyDiskArrayFactory : IOperationFactory
    {
        IModifyDiskArray ModifyDiskArray(DiskArray diskArray, bool updatePassword);
    }
}
