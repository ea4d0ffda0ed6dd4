/*
 * An IOperation with no members of its own; IConfigureStorageFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IConfigureStorage : IOperation
    {
    }
}
