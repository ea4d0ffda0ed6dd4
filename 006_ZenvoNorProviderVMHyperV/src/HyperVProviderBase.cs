using System.Linq;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// Base of the Hyper-V provider module: the factories of the manager and power operations,
    /// and the protocols it reaches a machine's OS with.
    /// </summary>
    public abstract class HyperVProviderBase : ProviderBase, IAddManagerFactory, IModifyManagerFactory, IRemoveManagerFactory
        , IStartupFactory, IPowerOffFactory, ISuspendFactory, IResetFactory, IRebootFactory, IShutdownFactory
        , IGetPowerStatusFactory, IGetOperatingSystemStatusFactory
    {
        public IAddManager AddManager(Manager manager)
        {
            return new AddManager(manager);
        }

        public IModifyManager ModifyManager(Manager manager, bool updatePassword)
        {
            return new ModifyManager(manager, updatePassword);
        }

        public IRemoveManager RemoveManager(Manager manager)
        {
            return new RemoveManager(manager);
        }

        public IStartup Startup(Manager manager, Machine machine)
        {
            return new Startup(manager, machine);
        }

        public IPowerOff PowerOff(Manager manager, Machine machine)
        {
            return new PowerOff(manager, machine);
        }

        public ISuspend Suspend(Manager manager, Machine machine)
        {
            return new Suspend(manager, machine);
        }

        public IReset Reset(Manager manager, Machine machine)
        {
            return new Reset(manager, machine);
        }

        public IReboot Reboot(Manager manager, Machine machine)
        {
            return new Reboot(manager, machine);
        }

        public IShutdown Shutdown(Manager manager, Machine machine, bool isSafe)
        {
            return new Shutdown(manager, machine, isSafe);
        }

        public IGetPowerStatus GetPowerStatus(Manager manager, Machine machine)
        {
            return new GetPowerStatus(manager, machine);
        }

        public IGetOperatingSystemStatus GetOperatingSystemStatus(Manager manager, Machine machine)
        {
            return new GetOperatingSystemStatus(manager, machine);
        }

        /// <summary>The protocols the provider of the manager type reaches the machine's OS with for the connect type.</summary>
        protected IGetProtocols GetProtocols(Machine machine, ConnectType connectType, ManagerType managerType)
        {
            return new GetProtocols(machine, connectType, managerType);
        }

        /// <summary>Checks that the account reaches the machine's OS through the protocol.</summary>
        protected ICheckProtocol CheckProtocol(Manager manager, Machine machine, MachineAccount account, Protocol protocol, ManagerType managerType)
        {
            return new CheckProtocol(manager, machine, account, protocol, managerType);
        }
    }
}
