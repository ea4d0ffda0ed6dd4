/*
 * Operation contract that carries a VM server's manager, its machine and a datacenter physical
 * group.
 */
using ZenvoNor.Model;
using ZenvoNor.Model.Operation;

namespace ZenvoNor.Provider {
	public interface IWaitForHostAgent : IOperation {
		Manager VMServerManager { get; }
		Machine VMServerMachine { get; }
		PhysicalGroup Datacenter { get; }
	}
}
