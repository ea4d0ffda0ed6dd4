/*
 * Declares one method that builds an IGetMachineSummary from a Manager, a collection of Machines
 * and a MachineSummaryScope.
 */
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IGetMachineSummaryFactory : IOperationFactory
    {
        IGetMachineSummary GetMachineSummary(Manager manager, ICollection<Machine> machines, MachineSummaryScope scope);
    }
}
