using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IMoveVMFactory : IOperationFactory
    {
        IMoveVM MoveVM(Manager manager, Machine vm, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore, bool withShutdown, bool onlySystemDisk);
    }
}
