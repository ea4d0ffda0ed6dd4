/*
 * An IOperation with no members of its own; IInitializeVMServerFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IInitializeVMServer : IOperation
    {
    }
}
