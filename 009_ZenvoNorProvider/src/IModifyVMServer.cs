/*
 * Marks a VM server change and exposes the server's manager and machine.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IModifyVMServer : IOperation
    {
        Manager VMServerManager { get; }
        Machine VMServerMachine { get; }
    }
}
