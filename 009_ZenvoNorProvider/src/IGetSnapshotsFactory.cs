/*
 * Declares one method that builds an IGetSnapshots from a Manager and a VM.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IGetSnapshotsFactory : IOperationFactory
    {
        IGetSnapshots GetSnapshots(Manager manager, Machine vm);
    }
}
