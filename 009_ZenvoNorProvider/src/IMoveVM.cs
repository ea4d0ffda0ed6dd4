/*
 * Marks an operation as the move of a virtual machine.
 */
namespace ZenvoNor.Provider
{
    public interface IMoveVM : IOperation
    {
    }
}
