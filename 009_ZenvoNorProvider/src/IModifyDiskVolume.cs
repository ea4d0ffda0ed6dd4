/*
 * Marks an operation as a change to a disk volume.
 */
namespace ZenvoNor.Provider
{
    public interface IModifyDiskVolume : IOperation
    {
    }
}
