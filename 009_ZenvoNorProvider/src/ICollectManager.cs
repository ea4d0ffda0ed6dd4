/*
 * An IOperation with no members of its own; ICollectManagerFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface ICollectManager : IOperation
    {
    }
}
