/*
 * An IOperation with no members of its own; IConfigureNetworkFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IConfigureNetwork : IOperation
    {
    }
}
