/*
 * An IOperation with no members of its own; ICollectGroupFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface ICollectGroup : IOperation
    {
    }
}
