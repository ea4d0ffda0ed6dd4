using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// CustomObjectRelation
    /// </summary>
    [DataContract()]
    public class CustomObjectRelation : ModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="elementId">Custom Object Relation Id</param>
        /// <param name="targetId">Custom Object Id</param>
        public CustomObjectRelation(Guid elementId, Guid targetId)
        {
            // Setting ElementId writes ObjectId, so the constructor fills ObjectId and TargetId.
            // The serializer does not call constructors, so deserialized objects get their values
            // from the stream instead.
            this.ElementId = elementId;
            this.TargetId = targetId;
        }

        /// <summary>
        /// Element Id
        /// </summary>
        [DataMember()]
        public override Guid ElementId
        {
            // ElementId and ObjectId share one field and are both serialized.
            get { return this.ObjectId; }
            set { this.ObjectId = value; }
        }

        /// <summary>
        /// Object Id
        /// </summary>
        [DataMember()]
        public Guid ObjectId
        {
            get { return this.m_ObjectId; }
            set { this.m_ObjectId = value; }
        }
        private Guid m_ObjectId;

        /// <summary>
        /// Target Id
        /// </summary>
        [DataMember()]
        public Guid TargetId
        {
            get { return this.m_TargetId; }
            // None of this class's setters call AddDiff, so changes to a relation are never
            // recorded as diffs.
            set { this.m_TargetId = value; }
        }
        private Guid m_TargetId;

        /// <summary>
        /// Target Type
        /// </summary>
        [DataMember()]
        public ElementType TargetType
        {
            get { return this.m_TargetType; }
            set { this.m_TargetType = value; }
        }
        private ElementType m_TargetType;

        /// <summary>
        /// Object binding direction
        /// </summary>
        [DataMember()]
        public ObjectDirection Bound
        {
            get { return this.m_Bound; }
            // Bound and TargetType are not set by the constructor and keep their enum default
            // until assigned.
            set { this.m_Bound = value; }
        }
        private ObjectDirection m_Bound;
    }
}
