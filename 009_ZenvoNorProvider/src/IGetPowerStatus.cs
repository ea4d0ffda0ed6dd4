/*
 * An IOperation that also exposes a read-only PowerStatus property.
 */
namespace ZenvoNor.Provider
{
    public interface IGetPowerStatus : IOperation
    {
        PowerStatus PowerStatus { get; }
    }
}
