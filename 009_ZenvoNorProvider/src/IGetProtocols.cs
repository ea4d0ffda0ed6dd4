using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IGetProtocols : IOperation
    {
        /// <summary>The protocols the provider reaches the machine with for the connect type.</summary>
        Protocol[] Protocols { get; }
    }
}
