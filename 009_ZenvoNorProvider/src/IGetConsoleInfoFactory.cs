/*
 * Declares one method that builds an IGetConsoleInfo from a Manager and a Machine.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IGetConsoleInfoFactory : IOperationFactory
    {
        IGetConsoleInfo GetConsoleInfo(Manager manager, Machine machine);
    }
}
