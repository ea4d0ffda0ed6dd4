/*
 * Marks an operation as removing a disk array.
 */
namespace ZenvoNor.Provider
{
    public interface IRemoveDiskArray : IOperation
    {
    }
}
