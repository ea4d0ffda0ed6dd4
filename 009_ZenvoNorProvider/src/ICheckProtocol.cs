using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface ICheckProtocol : IOperation
    {
        /// <summary>The protocol checked, with its connection status.</summary>
        Protocol Protocol { get; }
    }
}
