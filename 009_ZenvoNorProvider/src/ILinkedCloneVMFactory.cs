/*
 * Builds a linked-clone operation from a template and source VM onto a VM server's datastore.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ILinkedCloneVMFactory : IOperationFactory
    {
        ILinkedCloneVM LinkedCloneVM(Manager manager, Machine vm, Scenario template, Machine sourceVM, MachineProfile machineProfile, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore);
    }
}
