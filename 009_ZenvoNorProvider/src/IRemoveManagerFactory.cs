/*
 * Builds the removal of a manager from its model.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IRemoveManagerFactory : IOperationFactory
    {
        IRemoveManager RemoveManager(Manager manager);
    }
}
