/*
 * Marks an operation as resetting a machine.
 */
namespace ZenvoNor.Provider
{
    public interface IReset : IOperation
    {
    }
}
