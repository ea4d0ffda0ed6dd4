/*
 * Marks an operation as removing storage.
 */
namespace ZenvoNor.Provider
{
    public interface IRemoveStorage : IOperation
    {
    }
}
