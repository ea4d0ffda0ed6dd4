/*
 * Factory contract that creates agent-wait operations for a manager and machine, with an optional
 * timeout.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider {
	public interface IWaitForAgentFactory : IOperationFactory {
		IWaitForAgent WaitForAgent( Manager manager, Machine machine );
		IWaitForAgent WaitForAgent( Manager manager, Machine machine, int timeout );
	}
}
