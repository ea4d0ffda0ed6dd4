/*
 * Declares one method that builds an IGetMachineStatus from a Manager, a MachineStatusScope and a
 * collection of Machines.
 */
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IGetMachineStatusFactory : IOperationFactory
    {
        IGetMachineStatus GetMachineStatus(Manager manager, MachineStatusScope scope, ICollection<Machine> machines);
    }
}
