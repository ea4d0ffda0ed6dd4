/*
 * Declares one method that builds an IInitializeVMServer from two Managers, a host Machine, a
 * ServerDefinition and a CustomProfile.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IInitializeVMServerFactory : IOperationFactory
    {
        IInitializeVMServer InitializeVMServer(Manager manager, Manager vmServerManager, Machine vmServerMachine, ServerDefinition serverDefinition, CustomProfile customProfile);
    }
}
