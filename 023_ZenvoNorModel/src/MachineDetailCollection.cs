using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// MachineDetail Collection (its callers sort, search and slice it as a list)
    /// </summary>
    [CollectionDataContract]
    public class MachineDetailCollection : List<MachineDetail>
    {
        /// <summary>The details as an array, as ssc's update vmproperty takes a datacenter's hosts.</summary>
        public static implicit operator MachineDetail[](MachineDetailCollection details)
        {
            return details == null ? null : details.ToArray();
        }
    }
}
