/*
 * Marks an operation as reconstructing a virtual machine.
 */
namespace ZenvoNor.Provider
{
    public interface IReconstructVM : IOperation
    {
    }
}
