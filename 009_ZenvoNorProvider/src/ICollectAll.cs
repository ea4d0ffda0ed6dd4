/*
 * An IOperation with no members of its own; ICollectAllFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface ICollectAll : IOperation
    {
    }
}
