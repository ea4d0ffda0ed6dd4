using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// LoadBalancerGroup Collection (its callers sort, search and slice it as a list)
    /// </summary>
    [CollectionDataContract]
    public class LoadBalancerGroupCollection : List<LoadBalancerGroup>
    {
    }
}
