using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// Base of the Hyper-V provider module: the factories of the manager operations.
    /// </summary>
    public abstract class HyperVProviderBase : ProviderBase, IAddManagerFactory, IModifyManagerFactory, IRemoveManagerFactory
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
    }
}
