/*
 * Declares one method that builds an IGetPowerStatus from a Manager and a Machine.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IGetPowerStatusFactory : IOperationFactory
    {
        IGetPowerStatus GetPowerStatus(Manager manager, Machine machine);
    }
}
