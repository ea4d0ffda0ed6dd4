/*
 * Declares one method that builds an IAddVMServer from two Managers, a Machine and a
 * PhysicalGroup.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IAddVMServerFactory : IOperationFactory
    {
        IAddVMServer AddVMServer(Manager manager, Manager vmServerManager, Machine vmServerMachine, PhysicalGroup datacenter);
    }
}
