/*
 * An IOperation with no members of its own; IDeleteAllSnapshotsFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IDeleteAllSnapshots : IOperation
    {
    }
}
