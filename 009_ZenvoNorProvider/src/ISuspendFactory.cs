/*
 * Builds the suspension of a machine under its manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ISuspendFactory : IOperationFactory
    {
        ISuspend Suspend(Manager manager, Machine machine);
    }
}
