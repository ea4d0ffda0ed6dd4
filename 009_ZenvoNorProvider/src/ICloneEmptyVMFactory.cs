/*
 * Declares one method that builds an ICloneEmptyVM from a template Scenario, source VM, profile,
 * host and datastore partition.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ICloneEmptyVMFactory : IOperationFactory
    {
        ICloneEmptyVM CloneEmptyVM(Manager manager, Machine vm, Scenario template, Machine sourceVM, MachineProfile machineProfile, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore);
    }
}
