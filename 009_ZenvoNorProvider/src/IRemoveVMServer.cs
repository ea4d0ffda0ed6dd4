/*
 * Marks an operation as removing a VM server.
 */
namespace ZenvoNor.Provider
{
    public interface IRemoveVMServer : IOperation
    {
    }
}
