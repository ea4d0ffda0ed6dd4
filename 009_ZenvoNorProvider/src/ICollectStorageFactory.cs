/*
 * Declares one parameterless method that builds an ICollectStorage, with no Manager given.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ICollectStorageFactory : IOperationFactory
    {
        ICollectStorage CollectStorage();
    }
}
