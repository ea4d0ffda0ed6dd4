/*
 * Declares one method that builds an IDeleteAllSnapshots from a Manager and a VM.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IDeleteAllSnapshotsFactory : IOperationFactory
    {
        IDeleteAllSnapshots DeleteAllSnapshots(Manager manager, Machine vm);
    }
}
