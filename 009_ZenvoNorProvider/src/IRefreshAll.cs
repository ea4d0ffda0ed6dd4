/*
 * Marks an operation as refreshing everything at once.
 */
namespace ZenvoNor.Provider
{
    public interface IRefreshAll : IOperation
    {
    }
}
