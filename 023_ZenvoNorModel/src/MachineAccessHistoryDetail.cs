using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// A machine's access history together with the machine profile it was charged for.
    /// </summary>
    [DataContract]
    public class MachineAccessHistoryDetail
    {
        [DataMember]
        public MachineAccessHistory MachineAccessHistory { get; set; }

        [DataMember]
        public MachineProfile MachineProfile { get; set; }
    }
}
