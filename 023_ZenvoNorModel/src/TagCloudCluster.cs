using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// TagCloudCluster: the tags (keywords) of the elements a tag cloud covers, each with the
    /// elements that carry it.
    /// </summary>
    [DataContract]
    public class TagCloudCluster
    {
        /// <summary>Each keyword, with the identifiers of the elements tagged with it.</summary>
        [DataMember]
        public Dictionary<string, Guid[]> Elements { get; set; }
    }
}
