/*
 * An IOperation with no members of its own; IConnectVMServerFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IConnectVMServer : IOperation
    {
    }
}
