/*
 * Marks an operation as setting IOPS on a storage pool.
 */
namespace ZenvoNor.Provider
{
    public interface ISetIOPSToStoragePool : IOperation
    {
    }
}
