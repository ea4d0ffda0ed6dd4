using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// EventInfo of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class EventInfo
    {
        [DataMember]
        public string EventId { get; set; }

        [DataMember]
        public string EventSource { get; set; }

        [DataMember]
        public string ProviderId { get; set; }

        /// <summary>The category the event stands under (the policy handling's category box).</summary>
        [DataMember]
        public EventCategory Category { get; set; }
    }
}
