/*
 * Declares one method that builds an IDeleteDatacenter from a Manager and a PhysicalGroup.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IDeleteDatacenterFactory : IOperationFactory
    {
        IDeleteDatacenter DeleteDatacenter(Manager manager, PhysicalGroup datacenter);
    }
}
