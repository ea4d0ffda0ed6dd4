/*
 * An IOperation that also exposes a read-only OperatingSystemStatus property.
 */
namespace ZenvoNor.Provider
{
    public interface IGetOperatingSystemStatus : IOperation
    {
        OperatingSystemStatus OperatingSystemStatus { get; }
    }
}
