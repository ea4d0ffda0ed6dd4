/*
 * An IOperation with no members of its own; IBindDiskVolumeFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IBindDiskVolume : IOperation
    {
    }
}
