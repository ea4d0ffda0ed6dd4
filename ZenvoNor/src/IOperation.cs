using System;

namespace ZenvoNor
{
    /// <summary>
    /// An operation that a provider hands to the management server: the server runs it with Invoke
    /// and then reads how it ended (009's IWaitForHostAgent, the providers' operations).
    /// </summary>
    public interface IOperation
    {
        void Invoke();
        Exception Exception { get; }
        bool Canceled { get; }
    }
}
