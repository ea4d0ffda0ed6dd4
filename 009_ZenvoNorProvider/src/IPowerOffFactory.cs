/*
 * Builds the power-off of a machine under its manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IPowerOffFactory : IOperationFactory
    {
        IPowerOff PowerOff(Manager manager, Machine machine);
    }
}
