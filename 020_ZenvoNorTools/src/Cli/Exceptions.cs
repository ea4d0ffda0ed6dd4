using System;

namespace ZenvoNor.Tools
{
    /// <summary>A parameter of the command is wrong; the message is shown as it is.</summary>
    [Serializable]
    internal class SscCliArgumentException : Exception
    {
        public SscCliArgumentException(string message)
            : base(message)
        {
        }
    }

    /// <summary>The command failed while it ran; the message is shown as it is.</summary>
    [Serializable]
    internal class SscCliExecuteException : Exception
    {
        public SscCliExecuteException(string message)
            : base(message)
        {
        }

        public SscCliExecuteException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
