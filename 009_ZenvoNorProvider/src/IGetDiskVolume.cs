/*
 * An IOperation with no members of its own; IGetDiskVolumeFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IGetDiskVolume : IOperation
    {
    }
}
