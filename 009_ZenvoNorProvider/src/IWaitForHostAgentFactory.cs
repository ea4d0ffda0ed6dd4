/*
 * Factory contract that builds a host-agent wait operation from a manager plus the VM server's
 * manager, machine and datacenter group.
 */
using ZenvoNor.Model;
using ZenvoNor.Model.Operation;

namespace ZenvoNor.Provider {
	public interface IWaitForHostAgentFactory : IOperationFactory {
		IWaitForHostAgent WaitForHostAgent( Manager manager, Manager vmServerManager, Machine vmServerMachine, PhysicalGroup datacenter );
	}
}
