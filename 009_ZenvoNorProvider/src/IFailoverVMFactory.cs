/*
 * Declares one method that builds an IFailoverVM from a VM, a host Manager and a host Machine.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IFailoverVMFactory : IOperationFactory
    {
        IFailoverVM FailoverVM(Manager manager, Machine vm, Manager vmServerManager, Machine vmServerMachine);
    }
}
