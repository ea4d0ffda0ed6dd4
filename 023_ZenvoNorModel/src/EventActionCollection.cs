using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// EventAction Collection: the actions of a job (JobDetail.EventActionList), as the dashboard reads them (a list its callers fill)
    /// </summary>
    [CollectionDataContract]
    public class EventActionCollection : List<EventAction>
    {
    }
}
