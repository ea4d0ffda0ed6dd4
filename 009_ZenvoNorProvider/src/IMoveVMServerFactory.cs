/*
 * Builds the move of a VM server, given as manager and machine, into a datacenter.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IMoveVMServerFactory : IOperationFactory
    {
        IMoveVMServer MoveVMServer(Manager manager, Manager vmServerManager, Machine vmServerMachine, PhysicalGroup datacenter);
    }
}
