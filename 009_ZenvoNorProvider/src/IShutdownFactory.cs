using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IShutdownFactory : IOperationFactory
    {
        /// <summary>A safe shutdown of a host refuses while any of its VMs runs.</summary>
        IShutdown Shutdown(Manager manager, Machine machine, bool isSafe);
    }
}
