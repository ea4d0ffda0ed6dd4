/*
 * An IOperation with no members of its own; IDeleteSnapshotFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IDeleteSnapshot : IOperation
    {
    }
}
