/*
 * Builds the removal of a machine profile's storage under a manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IRemoveStorageFactory : IOperationFactory
    {
        IRemoveStorage RemoveStorage(Manager manager, MachineProfile machineProfile);
    }
}
