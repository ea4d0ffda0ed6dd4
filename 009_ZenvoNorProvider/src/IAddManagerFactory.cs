/*
 * Declares one method that builds an IAddManager from a single Manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IAddManagerFactory : IOperationFactory
    {
        IAddManager AddManager(Manager manager);
    }
}
