/*
 * Declares one method that builds an IConnectVMServer from two Managers and the host Machine.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IConnectVMServerFactory : IOperationFactory
    {
        IConnectVMServer ConnectVMServer(Manager manager, Manager vmServerManager, Machine vmServerMachine);
    }
}
