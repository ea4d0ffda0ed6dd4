using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ScenarioRelation Collection (its callers sort, search and slice it as a list)
    /// </summary>
    [CollectionDataContract]
    public class ScenarioRelationCollection : List<ScenarioRelation>
    {
    }
}
