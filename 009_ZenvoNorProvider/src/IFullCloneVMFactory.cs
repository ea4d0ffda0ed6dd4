/*
 * Declares one method that builds an IFullCloneVM from a template Scenario, source VM, profile,
 * host and datastore partition.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IFullCloneVMFactory : IOperationFactory
    {
        IFullCloneVM FullCloneVM(Manager manager, Machine vm, Scenario template, Machine sourceVM, MachineProfile machineProfile, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore);
    }
}
