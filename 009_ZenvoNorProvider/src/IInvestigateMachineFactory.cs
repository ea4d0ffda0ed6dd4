/*
 * Builds the investigate operation for a VM server's machine and a target type.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IInvestigateMachineFactory : IOperationFactory
    {
        IInvestigateMachine InvestigateMachine(Manager manager, Manager vmServerManager, Machine vmServerMachine, InvestigateTargetType targetType);
    }
}
