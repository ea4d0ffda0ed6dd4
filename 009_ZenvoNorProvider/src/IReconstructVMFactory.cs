/*
 * Rebuilds a VM from a replica VM, with machine and custom profiles and a template.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IReconstructVMFactory : IOperationFactory
    {
        IReconstructVM ReconstructVM(Manager manager, Manager vmServerManager, Machine vm, Machine replicaVM, MachineProfile machineProfile, CustomProfile customProfile, Scenario template);
    }
}
