/*
 * Marks an operation as rebooting a machine.
 */
namespace ZenvoNor.Provider
{
    public interface IReboot : IOperation
    {
    }
}
