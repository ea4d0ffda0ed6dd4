/*
 * Builds the refresh of one hardware model, which may be any model.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IRefreshHardwareFactory : IOperationFactory
    {
        IRefreshHardware RefreshHardware(ModelBase hardware);
    }
}
