/*
 * An IOperation with no members of its own; ICollectStorageFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface ICollectStorage : IOperation
    {
    }
}
