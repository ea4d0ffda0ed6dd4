/*
 * Builds the removal of a VM server, given as its manager and its machine.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IRemoveVMServerFactory : IOperationFactory
    {
        IRemoveVMServer RemoveVMServer(Manager manager, Manager vmServerManager, Machine vmServerMachine);
    }
}
