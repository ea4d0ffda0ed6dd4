/*
 * Marks an operation as a change to a disk array.
 */
namespace ZenvoNor.Provider
{
    public interface IModifyDiskArray : IOperation
    {
    }
}
