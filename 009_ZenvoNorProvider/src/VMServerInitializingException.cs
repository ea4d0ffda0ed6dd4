using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// Thrown when a VM server answers but its virtualization service is not up yet (it is still
    /// starting).
    /// </summary>
    [Serializable]
    public class VMServerInitializingException : OperationException
    {
        public VMServerInitializingException(string message)
            : base(message)
        {
        }

        public VMServerInitializingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected VMServerInitializingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
