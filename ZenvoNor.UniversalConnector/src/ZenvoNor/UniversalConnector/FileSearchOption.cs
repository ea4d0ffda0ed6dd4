using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// FileSearchOption of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class FileSearchOption
    {
        [DataMember]
        public DatastoreFileType[] Types { get; set; }

        [DataMember]
        public FileSearchOptionRange Range { get; set; }

        [DataMember]
        public FileSearchOptionSize Size { get; set; }
    }
}
