/*
 * Marks an operation as a reset request, with no members.
 */
namespace ZenvoNor.Provider
{
    public interface IResetRequest : IOperation
    {
    }
}
