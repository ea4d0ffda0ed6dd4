/*
 * An IOperation with no members of its own; IGetStoragePoolFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IGetStoragePool : IOperation
    {
    }
}
