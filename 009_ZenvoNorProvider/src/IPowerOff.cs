/*
 * Marks an operation as powering off a machine.
 */
namespace ZenvoNor.Provider
{
    public interface IPowerOff : IOperation
    {
    }
}
