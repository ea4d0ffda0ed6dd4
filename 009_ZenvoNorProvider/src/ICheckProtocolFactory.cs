/*
 * Declares one method that builds an ICheckProtocol from a manager, machine, account and protocol.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ICheckProtocolFactory : IOperationFactory
    {
        ICheckProtocol CheckProtocol(Manager manager, Machine machine, MachineAccount account, Protocol protocol);
    }
}
