/*
 * Declares one method that builds an ICopyVM from a VM, a master VM, a host and a datastore
 * partition.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ICopyVMFactory : IOperationFactory
    {
        ICopyVM CopyVM(Manager manager, Machine vm, Machine masterVM, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore);
    }
}
