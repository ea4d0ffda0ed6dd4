/*
 * Marks an operation as a change to a manager.
 */
namespace ZenvoNor.Provider
{
    public interface IModifyManager : IOperation
    {
    }
}
