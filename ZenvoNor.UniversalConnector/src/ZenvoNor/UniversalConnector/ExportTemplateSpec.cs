using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// ExportTemplateSpec of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class ExportTemplateSpec
    {
        [DataMember]
        public Guid TemplateId { get; set; }

        [DataMember]
        public Guid ImageId { get; set; }

        [DataMember]
        public string FolderFullPath { get; set; }
    }
}
