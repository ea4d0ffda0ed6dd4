/*
 * Holds one event record as serializable properties, each backed by a private field, on top of
 * ModelBase, which supplies IgnoreDiffFlag and AddDiff. A setter first stores the value. Then,
 * unless IgnoreDiffFlag is true, it hands AddDiff the property name, a type-name string and the
 * just-stored field, so AddDiff always sees the new value. Identifier, and ElementId which
 * forwards to it, store without calling AddDiff, so a change of identity never shows up as a diff.
 * No setter compares old and new values, so assigning the same value again is passed to AddDiff
 * again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// EventHistory model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class EventHistory : ModelBase
    {
        /// <summary>
        /// Each field keeps its type's default until a setter runs: DateTime fields hold
        /// DateTime.MinValue, int fields 0, the bool false, strings null, the enum its zero value
        /// and Resulted null.
        /// </summary>
        private DateTime m_AcceptDate;
        private int m_AlertType;
        private string m_CertificationNumber;
        private bool m_Confirmed;
        private string m_DetailId;
        private int m_EventCategory;
        private int m_EventIndex;
        private string m_EventNumber;
        private int m_EventType;
        private Guid m_Identifier;
        private int m_JobIndexNumber;
        private string m_JobNumber;
        private EventHistorySituation m_JobStatus;
        private int m_JobSubIndexNumber;
        private DateTime m_JobUpdateDate;
        private string m_Message;
        private DateTime m_OccurredDate;
        private string m_OwningName;
        private string m_ProviderId;
        private string m_ProviderName;
        private int m_ProviderType;
        /// <summary>
        /// The only nullable value field; when it is null, that null is passed on to AddDiff as it
        /// is.
        /// </summary>
        private int? m_Resulted;
        private string m_RoleKey;
        private int m_Severity;
        private string m_Situation;
        private string m_TargetIPAddress;
        private Guid m_TargetId;
        private string m_TargetInformation;
        private Guid m_Uuid;

        /// <summary>
        /// Both ElementId and Identifier carry DataMember, so a serialized record holds the same
        /// Guid twice. Reading both back writes the one field twice, and neither write records a
        /// diff.
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            // Delegates to Identifier rather than to the field, so the ModelBase override and
            // Identifier can never disagree.
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public DateTime AcceptDate
        {
            get { return m_AcceptDate; }
            // Assign first, then record: AddDiff receives this.m_AcceptDate, which by then already
            // holds value.
            set
            {
                m_AcceptDate = value;
                // For value types the type name comes from the runtime value, so this passes
                // "System.DateTime"; GetType() cannot throw here because a DateTime is never null.
                if (this.IgnoreDiffFlag == false) AddDiff("AcceptDate", this.m_AcceptDate.GetType().FullName, this.m_AcceptDate);
            }
        }

        [DataMember]
        public int AlertType
        {
            get { return m_AlertType; }
            set
            {
                m_AlertType = value;
                // Boxing the int makes GetType().FullName yield "System.Int32", the same string
                // every int property here records.
                if (this.IgnoreDiffFlag == false) AddDiff("AlertType", this.m_AlertType.GetType().FullName, this.m_AlertType);
            }
        }

        [DataMember]
        public string CertificationNumber
        {
            get { return m_CertificationNumber; }
            set
            {
                m_CertificationNumber = value;
                // Strings use the literal "System.String" instead of GetType().FullName, because
                // GetType() on a null string throws a NullReferenceException. With the literal,
                // assigning null still records a diff whose value is null.
                if (this.IgnoreDiffFlag == false) AddDiff("CertificationNumber", "System.String", this.m_CertificationNumber);
            }
        }

        [DataMember]
        public bool Confirmed
        {
            get { return m_Confirmed; }
            set
            {
                m_Confirmed = value;
                // Passes "System.Boolean" from the runtime type of the stored flag.
                if (this.IgnoreDiffFlag == false) AddDiff("Confirmed", this.m_Confirmed.GetType().FullName, this.m_Confirmed);
            }
        }

        [DataMember]
        public string DetailId
        {
            get { return m_DetailId; }
            set
            {
                m_DetailId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DetailId", "System.String", this.m_DetailId);
            }
        }

        [DataMember]
        public int EventCategory
        {
            get { return m_EventCategory; }
            set
            {
                m_EventCategory = value;
                if (this.IgnoreDiffFlag == false) AddDiff("EventCategory", this.m_EventCategory.GetType().FullName, this.m_EventCategory);
            }
        }

        [DataMember]
        public int EventIndex
        {
            get { return m_EventIndex; }
            set
            {
                m_EventIndex = value;
                if (this.IgnoreDiffFlag == false) AddDiff("EventIndex", this.m_EventIndex.GetType().FullName, this.m_EventIndex);
            }
        }

        [DataMember]
        public string EventNumber
        {
            get { return m_EventNumber; }
            set
            {
                m_EventNumber = value;
                if (this.IgnoreDiffFlag == false) AddDiff("EventNumber", "System.String", this.m_EventNumber);
            }
        }

        [DataMember]
        public int EventType
        {
            get { return m_EventType; }
            set
            {
                m_EventType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("EventType", this.m_EventType.GetType().FullName, this.m_EventType);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            // The only property in this type whose setter skips AddDiff; ElementId also writes
            // here, so either name changes the identity without a diff.
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public int JobIndexNumber
        {
            get { return m_JobIndexNumber; }
            set
            {
                m_JobIndexNumber = value;
                if (this.IgnoreDiffFlag == false) AddDiff("JobIndexNumber", this.m_JobIndexNumber.GetType().FullName, this.m_JobIndexNumber);
            }
        }

        [DataMember]
        public string JobNumber
        {
            get { return m_JobNumber; }
            set
            {
                m_JobNumber = value;
                if (this.IgnoreDiffFlag == false) AddDiff("JobNumber", "System.String", this.m_JobNumber);
            }
        }

        [DataMember]
        public EventHistorySituation JobStatus
        {
            get { return m_JobStatus; }
            set
            {
                m_JobStatus = value;
                // Enums pass a short literal name, here "EventHistorySituation", not the
                // namespace-qualified FullName that GetType() would give. Type strings for enums
                // therefore have a different form from those of the int, DateTime and Guid
                // properties.
                if (this.IgnoreDiffFlag == false) AddDiff("JobStatus", "EventHistorySituation", this.m_JobStatus);
            }
        }

        [DataMember]
        public int JobSubIndexNumber
        {
            get { return m_JobSubIndexNumber; }
            set
            {
                m_JobSubIndexNumber = value;
                if (this.IgnoreDiffFlag == false) AddDiff("JobSubIndexNumber", this.m_JobSubIndexNumber.GetType().FullName, this.m_JobSubIndexNumber);
            }
        }

        [DataMember]
        public DateTime JobUpdateDate
        {
            get { return m_JobUpdateDate; }
            set
            {
                m_JobUpdateDate = value;
                // The three DateTime properties are tracked independently; setting JobUpdateDate
                // leaves OccurredDate and AcceptDate as they were.
                if (this.IgnoreDiffFlag == false) AddDiff("JobUpdateDate", this.m_JobUpdateDate.GetType().FullName, this.m_JobUpdateDate);
            }
        }

        [DataMember]
        public string Message
        {
            get { return m_Message; }
            set
            {
                m_Message = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Message", "System.String", this.m_Message);
            }
        }

        [DataMember]
        public DateTime OccurredDate
        {
            get { return m_OccurredDate; }
            set
            {
                m_OccurredDate = value;
                if (this.IgnoreDiffFlag == false) AddDiff("OccurredDate", this.m_OccurredDate.GetType().FullName, this.m_OccurredDate);
            }
        }

        [DataMember]
        public string OwningName
        {
            get { return m_OwningName; }
            set
            {
                m_OwningName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("OwningName", "System.String", this.m_OwningName);
            }
        }

        [DataMember]
        public string ProviderId
        {
            get { return m_ProviderId; }
            set
            {
                m_ProviderId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ProviderId", "System.String", this.m_ProviderId);
            }
        }

        [DataMember]
        public string ProviderName
        {
            get { return m_ProviderName; }
            set
            {
                m_ProviderName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ProviderName", "System.String", this.m_ProviderName);
            }
        }

        [DataMember]
        public int ProviderType
        {
            get { return m_ProviderType; }
            set
            {
                m_ProviderType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ProviderType", this.m_ProviderType.GetType().FullName, this.m_ProviderType);
            }
        }

        [DataMember]
        public int? Resulted
        {
            get { return m_Resulted; }
            set
            {
                m_Resulted = value;
                // Uses the literal "System.Int32" rather than GetType().FullName, because
                // GetType() on a null int? throws. A non-null int? boxes to a plain int and would
                // give "System.Int32" anyway, so the string is the same whether or not a value is
                // present.
                if (this.IgnoreDiffFlag == false) AddDiff("Resulted", "System.Int32", this.m_Resulted);
            }
        }

        [DataMember]
        public string RoleKey
        {
            get { return m_RoleKey; }
            set
            {
                m_RoleKey = value;
                if (this.IgnoreDiffFlag == false) AddDiff("RoleKey", "System.String", this.m_RoleKey);
            }
        }

        [DataMember]
        public int Severity
        {
            get { return m_Severity; }
            set
            {
                m_Severity = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Severity", this.m_Severity.GetType().FullName, this.m_Severity);
            }
        }

        [DataMember]
        public string Situation
        {
            get { return m_Situation; }
            set
            {
                m_Situation = value;
                // Situation is a free string kept apart from the JobStatus enum; setting one does
                // not update the other.
                if (this.IgnoreDiffFlag == false) AddDiff("Situation", "System.String", this.m_Situation);
            }
        }

        [DataMember]
        public string TargetIPAddress
        {
            get { return m_TargetIPAddress; }
            set
            {
                m_TargetIPAddress = value;
                // Held as a string, unlike the System.Net.IPAddress properties of other models, so
                // it is recorded as "System.String" and is neither parsed nor validated here.
                if (this.IgnoreDiffFlag == false) AddDiff("TargetIPAddress", "System.String", this.m_TargetIPAddress);
            }
        }

        [DataMember]
        public Guid TargetId
        {
            get { return m_TargetId; }
            set
            {
                m_TargetId = value;
                // Guid is a value type, so GetType().FullName yields "System.Guid" and cannot
                // throw.
                if (this.IgnoreDiffFlag == false) AddDiff("TargetId", this.m_TargetId.GetType().FullName, this.m_TargetId);
            }
        }

        [DataMember]
        public string TargetInformation
        {
            get { return m_TargetInformation; }
            set
            {
                m_TargetInformation = value;
                if (this.IgnoreDiffFlag == false) AddDiff("TargetInformation", "System.String", this.m_TargetInformation);
            }
        }

        [DataMember]
        public Guid Uuid
        {
            get { return m_Uuid; }
            set
            {
                m_Uuid = value;
                // Uuid is tracked like any other field and is stored apart from Identifier;
                // setting one never changes the other.
                if (this.IgnoreDiffFlag == false) AddDiff("Uuid", this.m_Uuid.GetType().FullName, this.m_Uuid);
            }
        }
    }
}
