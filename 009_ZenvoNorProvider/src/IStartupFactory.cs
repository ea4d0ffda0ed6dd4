/*
 * Builds the startup of a machine under its manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IStartupFactory : IOperationFactory
    {
        IStartup Startup(Manager manager, Machine machine);
    }
}
