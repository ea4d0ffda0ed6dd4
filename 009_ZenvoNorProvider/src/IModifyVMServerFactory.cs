/*
 * Builds the change of a VM server, given as its manager and its machine.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IModifyVMServerFactory : IOperationFactory
    {
        IModifyVMServer ModifyVMServer(Manager manager, Manager vmServerManager, Machine vmServerMachine);
    }
}
