/*
 * Marks an operation as starting a machine up.
 */
namespace ZenvoNor.Provider
{
    public interface IStartup : IOperation
    {
    }
}
