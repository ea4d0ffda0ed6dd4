/*
 * Marks an operation as the migration of a virtual machine.
 */
namespace ZenvoNor.Provider
{
    public interface IMigrateVM : IOperation
    {
    }
}
