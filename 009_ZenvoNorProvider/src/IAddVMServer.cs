/*
 * An IOperation that also exposes a VM server's Manager and Machine, and a PhysicalGroup.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IAddVMServer : IOperation
    {
        Manager VMServerManager { get; }
        Machine VMServerMachine { get; }
        PhysicalGroup Datacenter { get; }
    }
}
