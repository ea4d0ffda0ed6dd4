/*
 * Declares one method that builds an ICollectGroup from a Manager and a PhysicalGroup.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ICollectGroupFactory : IOperationFactory
    {
        ICollectGroup CollectGroup(Manager manager, PhysicalGroup physicalGroup);
    }
}
