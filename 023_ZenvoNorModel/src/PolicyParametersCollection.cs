using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// PolicyParameters Collection: the parameters of one action of a policy (PolicyActionOrder.Parameters)
    /// </summary>
    [CollectionDataContract]
    public class PolicyParametersCollection : List<PolicyParameters>
    {
        public PolicyParametersCollection()
        {
        }

        public PolicyParametersCollection(IEnumerable<PolicyParameters> parameters) : base(parameters)
        {
        }
    }
}
