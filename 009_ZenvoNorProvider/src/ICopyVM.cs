/*
 * An IOperation with no members of its own; ICopyVMFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface ICopyVM : IOperation
    {
    }
}
