/*
 * Declares one method that builds an IConfigureStorage from a Manager and a MachineProfile.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IConfigureStorageFactory : IOperationFactory
    {
        IConfigureStorage ConfigureStorage(Manager manager, MachineProfile machineProfile);
    }
}
