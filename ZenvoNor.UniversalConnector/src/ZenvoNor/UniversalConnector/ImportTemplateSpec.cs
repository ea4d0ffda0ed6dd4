/*
 * Holds values that DataContractSerializer carries across the service boundary. Every property is
 * a public read-write DataMember, so each is written and read with the object; nothing here
 * checks, defaults or derives any of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// ImportTemplateSpec of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class ImportTemplateSpec
    {
        [DataMember]
        public DirectoryContents Contents { get; set; }

        [DataMember]
        public Guid DiskPartitionId { get; set; }

        [DataMember]
        public bool Force { get; set; }

        [DataMember]
        public bool IsUseDefaultImage { get; set; }

        [DataMember]
        public MachineProfile MachineProfile { get; set; }

        [DataMember]
        public Scenario Scenario { get; set; }

        [DataMember]
        public ScenarioImage ScenarioImage { get; set; }

        [DataMember]
        public Guid VmServerManagerId { get; set; }
    }
}
