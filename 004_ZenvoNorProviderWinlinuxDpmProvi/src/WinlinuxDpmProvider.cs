using ZenvoNor.Model;

namespace ZenvoNor.Provider.WinlinuxDpmProvider
{
    /// <summary>
    /// The DPM provider module: the management server loads it and has it make the operations on
    /// DPM servers, here the removal of one.
    /// </summary>
    [Module("WinlinuxDpmProvider")]
    public class WinlinuxDpmProvider : ProviderBase, IRemoveManagerFactory
    {
        public override bool IsResponsible(Manager manager)
        {
            return manager.Type == ManagerType.DpmServer;
        }

        public IRemoveManager RemoveManager(Manager manager)
        {
            return new RemoveManager(manager);
        }
    }
}
