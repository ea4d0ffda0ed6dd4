/*
 * Declares one method that builds an IAddStorage from a Manager and a MachineProfile.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IAddStorageFactory : IOperationFactory
    {
        IAddStorage AddStorage(Manager manager, MachineProfile machineProfile);
    }
}
