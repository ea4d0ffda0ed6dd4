/*
 * Marks an operation as suspending a machine.
 */
namespace ZenvoNor.Provider
{
    public interface ISuspend : IOperation
    {
    }
}
