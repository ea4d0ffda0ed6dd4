using System.Runtime.Serialization;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// The fault of an operation the management server refused to carry out (a group that still
    /// holds groups or hosts is not deleted); the web connector answers it as a conflict.
    /// </summary>
    [DataContract]
    public class ExecuteException
    {
        [DataMember]
        public string Message { get; set; }
    }
}
