/*
 * Declares one parameterless method that builds an ICollectAll, with no Manager given.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ICollectAllFactory : IOperationFactory
    {
        ICollectAll CollectAll();
    }
}
