/*
 * Marks an operation as the move of a VM server.
 */
namespace ZenvoNor.Provider
{
    public interface IMoveVMServer : IOperation
    {
    }
}
