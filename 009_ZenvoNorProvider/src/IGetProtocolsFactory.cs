/*
 * Declares one method that builds an IGetProtocols from a Machine and a ConnectType, with no
 * Manager given.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IGetProtocolsFactory : IOperationFactory
    {
        IGetProtocols GetProtocols(Machine machine, ConnectType connectType);
    }
}
