using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ScenarioImage Collection (its callers sort, search and slice it as a list)
    /// </summary>
    [CollectionDataContract]
    public class ScenarioImageCollection : List<ScenarioImage>
    {
    }
}
