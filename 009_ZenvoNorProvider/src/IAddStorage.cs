/*
 * An IOperation with no members of its own; IAddStorageFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IAddStorage : IOperation
    {
    }
}
