using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Counts of the machine access history of one kind (machines, histories or profiles):
    /// in total, still available and no longer available.
    /// </summary>
    [DataContract]
    public class MachineHistorySummary
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public int Total { get; set; }

        [DataMember]
        public int Available { get; set; }

        [DataMember]
        public int Unavailable { get; set; }
    }
}
