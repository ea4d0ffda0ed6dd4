/*
 * Declares one method that builds an ICollectManager from a single Manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ICollectManagerFactory : IOperationFactory
    {
        ICollectManager CollectManager(Manager manager);
    }
}
