/*
 * Declares one method that builds an ICreateDatacenter from a Manager and a PhysicalGroup.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ICreateDatacenterFactory : IOperationFactory
    {
        ICreateDatacenter CreateDatacenter(Manager manager, PhysicalGroup datacenter);
    }
}
