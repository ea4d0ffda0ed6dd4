/*
 * Marks an operation as the linked clone of a virtual machine.
 */
namespace ZenvoNor.Provider
{
    public interface ILinkedCloneVM : IOperation
    {
    }
}
