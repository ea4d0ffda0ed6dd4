/*
 * Holds one policy setting as a serializable record. Each setter assigns its field and then,
 * unless IgnoreDiffFlag is true, hands the property name, a type name and the value just stored to
 * AddDiff. Identifier and ElementId share a field and bypass AddDiff, while the other Guid,
 * PolicyId, is recorded. Deserialization writes through these same setters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// PolicySetting model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class PolicySetting : ModelBase
    {
        private string m_ActionOrderDescription;
        private string m_Description;
        private string m_EventId;
        private Guid m_Identifier;
        private bool m_InvalidFlag;
        private Guid m_PolicyId;
        private string m_ProviderId;

        [DataMember]
        public override Guid ElementId
        {
            // Both ElementId and Identifier are DataMembers, so one Guid is serialized under two
            // names, and on read the same value is written twice.
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public string ActionOrderDescription
        {
            get { return m_ActionOrderDescription; }
            set
            {
                m_ActionOrderDescription = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ActionOrderDescription", "System.String", this.m_ActionOrderDescription);
            }
        }

        [DataMember]
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Description", "System.String", this.m_Description);
            }
        }

        [DataMember]
        public string EventId
        {
            get { return m_EventId; }
            set
            {
                m_EventId = value;
                // EventId is kept as a string, so no numeric check is made, and null or empty
                // values are stored and recorded as given.
                if (this.IgnoreDiffFlag == false) AddDiff("EventId", "System.String", this.m_EventId);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public bool InvalidFlag
        {
            get { return m_InvalidFlag; }
            set
            {
                m_InvalidFlag = value;
                // The type name comes out as System.Boolean. Setting false when the flag is
                // already false still adds a diff entry, since no old value is compared.
                if (this.IgnoreDiffFlag == false) AddDiff("InvalidFlag", this.m_InvalidFlag.GetType().FullName, this.m_InvalidFlag);
            }
        }

        [DataMember]
        public Guid PolicyId
        {
            get { return m_PolicyId; }
            set
            {
                m_PolicyId = value;
                // Unlike Identifier, this Guid is recorded, as System.Guid; Guid.Empty is passed
                // to AddDiff like any other value.
                if (this.IgnoreDiffFlag == false) AddDiff("PolicyId", this.m_PolicyId.GetType().FullName, this.m_PolicyId);
            }
        }

        [DataMember]
        public string ProviderId
        {
            get { return m_ProviderId; }
            set
            {
                m_ProviderId = value;
                // A fixed System.String name is used, so a null ProviderId still reaches AddDiff
                // without a GetType call.
                if (this.IgnoreDiffFlag == false) AddDiff("ProviderId", "System.String", this.m_ProviderId);
            }
        }
    }
}
