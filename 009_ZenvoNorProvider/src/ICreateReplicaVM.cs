/*
 * An IOperation with no members of its own; ICreateReplicaVMFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface ICreateReplicaVM : IOperation
    {
    }
}
