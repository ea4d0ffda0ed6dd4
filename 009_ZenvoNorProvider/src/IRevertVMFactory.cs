/*
 * Builds the revert of a VM to one of its snapshots.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IRevertVMFactory : IOperationFactory
    {
        IRevertVM RevertVM(Manager manager, Machine vm, Snapshot snapshot);
    }
}
