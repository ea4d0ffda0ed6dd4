/*
 * Builds the refresh-all operation, which takes no arguments.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IRefreshAllFactory : IOperationFactory
    {
        IRefreshAll RefreshAll();
    }
}
