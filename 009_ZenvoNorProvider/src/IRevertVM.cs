/*
 * Marks an operation as reverting a virtual machine.
 */
namespace ZenvoNor.Provider
{
    public interface IRevertVM : IOperation
    {
    }
}
