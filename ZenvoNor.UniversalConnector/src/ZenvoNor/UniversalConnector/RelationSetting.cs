using System;
using System.Runtime.Serialization;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// One relation of a custom object or node: the related element, its parent, the relation's
    /// name and kind, and its direction.
    /// </summary>
    [DataContract]
    public class RelationSetting
    {
        [DataMember]
        public Guid Identifier { get; set; }

        [DataMember]
        public Guid ParentId { get; set; }

        [DataMember]
        public string RelationName { get; set; }

        [DataMember]
        public IntegratedTopologyNodeType RelationType { get; set; }

        [DataMember]
        public ObjectDirection Bound { get; set; }
    }
}
