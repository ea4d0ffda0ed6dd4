/*
 * Declares one method that builds an IGetOperatingSystemStatus from a Manager and a Machine.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IGetOperatingSystemStatusFactory : IOperationFactory
    {
        IGetOperatingSystemStatus GetOperatingSystemStatus(Manager manager, Machine machine);
    }
}
