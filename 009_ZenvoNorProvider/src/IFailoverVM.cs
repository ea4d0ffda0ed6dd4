/*
 * An IOperation with no members of its own; IFailoverVMFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IFailoverVM : IOperation
    {
    }
}
