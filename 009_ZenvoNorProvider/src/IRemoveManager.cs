/*
 * Marks an operation as removing a manager.
 */
namespace ZenvoNor.Provider
{
    public interface IRemoveManager : IOperation
    {
    }
}
