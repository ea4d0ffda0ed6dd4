/*
 * Marks an operation as setting IOPS on a disk volume.
 */
namespace ZenvoNor.Provider
{
    public interface ISetIOPSToDiskVolume : IOperation
    {
    }
}
