/*
 * Marks an operation as a change to a datacenter.
 */
namespace ZenvoNor.Provider
{
    public interface IModifyDatacenter : IOperation
    {
    }
}
