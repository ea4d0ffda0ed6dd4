/*
 * Builds the migration of a VM to a VM server, with or without suspend.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IMigrateVMFactory : IOperationFactory
    {
        IMigrateVM MigrateVM(Manager manager, Machine vm, Manager vmServerManager, Machine vmServerMachine, bool withSuspend);
    }
}
