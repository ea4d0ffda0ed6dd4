/*
 * An IOperation with no members of its own; ICloneEmptyVMFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface ICloneEmptyVM : IOperation
    {
    }
}
