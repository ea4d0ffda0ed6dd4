/*
 * Builds the change of a machine so that it fits a machine profile.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IModifyVMFactory : IOperationFactory
    {
        IModifyVM ModifyVM(Manager manager, Machine machine, MachineProfile machineProfile);
    }
}
