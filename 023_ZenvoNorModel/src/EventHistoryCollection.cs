using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// EventHistory Collection (the core reads a target's events from it as a list)
    /// </summary>
    [CollectionDataContract]
    public class EventHistoryCollection : List<EventHistory>
    {
    }
}
