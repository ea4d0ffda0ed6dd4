/*
 * Marks an operation as unbinding a disk volume.
 */
namespace ZenvoNor.Provider
{
    public interface IUnbindDiskVolume : IOperation
    {
    }
}
