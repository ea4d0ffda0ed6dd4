/*
 * Adds the investigation factory. Each call builds a new InvestigateVMServer from all four
 * arguments unchanged, so targetType is handled by that operation, not here.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    public partial class VMwareProvider : IInvestigateMachineFactory
    {
        /// <summary>The investigation of a vCenter's VM server.</summary>
        public IInvestigateMachine InvestigateMachine(Manager manager, Manager vmServerManager, Machine vmServerMachine, InvestigateTargetType targetType)
        {
            return new InvestigateVMServer(manager, vmServerManager, vmServerMachine, targetType);
        }
    }
}
