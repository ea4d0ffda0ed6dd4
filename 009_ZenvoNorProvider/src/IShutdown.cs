/*
 * Marks an operation as shutting a machine down.
 */
namespace ZenvoNor.Provider
{
    public interface IShutdown : IOperation
    {
    }
}
