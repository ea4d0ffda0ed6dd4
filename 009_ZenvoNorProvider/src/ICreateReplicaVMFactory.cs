/*
 * Declares one method that builds an ICreateReplicaVM from a VM, a master VM, a Snapshot, a host
 * and a datastore partition.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ICreateReplicaVMFactory : IOperationFactory
    {
        ICreateReplicaVM CreateReplicaVM(Manager manager, Machine vm, Machine masterVM, Snapshot snapshot, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore);
    }
}
