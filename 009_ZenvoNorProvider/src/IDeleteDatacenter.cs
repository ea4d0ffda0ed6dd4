/*
 * An IOperation with no members of its own; IDeleteDatacenterFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IDeleteDatacenter : IOperation
    {
    }
}
