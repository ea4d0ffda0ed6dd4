/*
 * Declares one method that builds an ICreateSnapshot from a Manager, a VM and a Snapshot.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ICreateSnapshotFactory : IOperationFactory
    {
        ICreateSnapshot CreateSnapshot(Manager manager, Machine vm, Snapshot snapshot);
    }
}
