/*
 * Builds the change of a datacenter, a physical group, under a manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IModifyDatacenterFactory : IOperationFactory
    {
        IModifyDatacenter ModifyDatacenter(Manager manager, PhysicalGroup datacenter);
    }
}
