/*
 * An IOperation with no members of its own; IFullCloneVMFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IFullCloneVM : IOperation
    {
    }
}
