using System;
using System.Runtime.Serialization;

namespace ZenvoNor
{
    /// <summary>
    /// A failure of the configuration database access; the message carries the database's error
    /// (callers look for SQL Server's error numbers in it, such as 2627 for a duplicate key).
    /// </summary>
    [Serializable]
    public class DataAccessException : Exception
    {
        public DataAccessException()
        {
        }

        public DataAccessException(string message)
            : base(message)
        {
        }

        public DataAccessException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected DataAccessException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
