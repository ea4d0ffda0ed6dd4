/*
 * Builds the sysprep of a VM with its custom and machine profiles.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ISysprepVMFactory : IOperationFactory
    {
        ISysprepVM SysprepVM(Manager manager, Machine vm, CustomProfile customProfile, MachineProfile machineProfile);
    }
}
