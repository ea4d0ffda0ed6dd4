/*
 * Declares one method that builds an IDeleteSnapshot from a Manager, a VM and a Snapshot.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IDeleteSnapshotFactory : IOperationFactory
    {
        IDeleteSnapshot DeleteSnapshot(Manager manager, Machine vm, Snapshot snapshot);
    }
}
