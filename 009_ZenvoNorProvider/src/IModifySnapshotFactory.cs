/*
 * Builds the change of a VM's snapshot from the old snapshot to the new one.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IModifySnapshotFactory : IOperationFactory
    {
        IModifySnapshot ModifySnapshot(Manager manager, Machine vm, Snapshot snapshot, Snapshot newSnapshot);
    }
}
