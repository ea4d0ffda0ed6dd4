/*
 * Builds the reset of a machine under its manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IResetFactory : IOperationFactory
    {
        IReset Reset(Manager manager, Machine machine);
    }
}
