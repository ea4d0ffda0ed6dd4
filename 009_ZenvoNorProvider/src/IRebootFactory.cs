/*
 * Builds the reboot of a machine under its manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IRebootFactory : IOperationFactory
    {
        IReboot Reboot(Manager manager, Machine machine);
    }
}
