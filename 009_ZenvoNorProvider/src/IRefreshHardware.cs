/*
 * Marks an operation as refreshing a piece of hardware.
 */
namespace ZenvoNor.Provider
{
    public interface IRefreshHardware : IOperation
    {
    }
}
