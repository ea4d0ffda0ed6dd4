using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IMoveVMFactory : IOperationFactory
    {
        IMoveVM MoveVM(Manager manager, Machine vm, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore, bool withShutdown, bool onlySystemDisk);

        /// <summary>The move of the VM to a VM server of another manager (another vCenter).</summary>
        IMoveVM MoveVM(Manager manager, Machine vm, Manager anotherManager, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore, bool withShutdown);
    }
}
