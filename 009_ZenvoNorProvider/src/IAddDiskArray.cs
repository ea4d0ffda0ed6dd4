/*
 * An IOperation with no members of its own; IAddDiskArrayFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IAddDiskArray : IOperation
    {
    }
}
