/*
 * An IOperation with no members of its own; ICreateDatacenterFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface ICreateDatacenter : IOperation
    {
    }
}
