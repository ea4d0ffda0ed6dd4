/*
 * An IOperation that also exposes a read-only ConsoleInfo property.
 */
namespace ZenvoNor.Provider
{
    public interface IGetConsoleInfo : IOperation
    {
        ConsoleInfo ConsoleInfo { get; }
    }
}
