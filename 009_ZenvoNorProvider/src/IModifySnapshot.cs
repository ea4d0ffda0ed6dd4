/*
 * Marks an operation as a change to a VM's snapshot.
 */
namespace ZenvoNor.Provider
{
    public interface IModifySnapshot : IOperation
    {
    }
}
