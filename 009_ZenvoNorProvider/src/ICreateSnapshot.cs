/*
 * An IOperation with no members of its own; ICreateSnapshotFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface ICreateSnapshot : IOperation
    {
    }
}
