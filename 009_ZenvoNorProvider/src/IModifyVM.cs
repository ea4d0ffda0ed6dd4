/*
 * Marks an operation as a change to a virtual machine.
 */
namespace ZenvoNor.Provider
{
    public interface IModifyVM : IOperation
    {
    }
}
