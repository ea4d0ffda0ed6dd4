/*
 * Holds an entry time, event number and type, job number, level, message, and a target's address,
 * Guid and description. Scalar setters write the field and then, unless IgnoreDiffFlag is true,
 * pass the property name, a type string and the new value to AddDiff; Identifier and ElementId are
 * never reported.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ManagementLogHistory model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class ManagementLogHistory : ModelBase
    {
        private DateTime m_EntryDate;
        private string m_EventIndividualNumber;
        private int m_EventType;
        private Guid m_Identifier;
        private string m_JobNumber;
        private string m_LogLevel;
        private string m_Message;
        private string m_TargetIPAddress;
        private Guid m_TargetId;
        private string m_TargetInformation;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            // ElementId forwards to Identifier, declared below, so both names share m_Identifier.
            set { Identifier = value; }
        }

        [DataMember]
        public DateTime EntryDate
        {
            get { return m_EntryDate; }
            set
            {
                m_EntryDate = value;
                // EntryDate is a non-nullable DateTime, so it reads DateTime.MinValue until
                // assigned and GetType().FullName gives System.DateTime.
                if (this.IgnoreDiffFlag == false) AddDiff("EntryDate", this.m_EntryDate.GetType().FullName, this.m_EntryDate);
            }
        }

        [DataMember]
        public string EventIndividualNumber
        {
            get { return m_EventIndividualNumber; }
            set
            {
                m_EventIndividualNumber = value;
                // EventIndividualNumber is a string and EventType an int; the two are stored
                // independently with no check that they agree.
                if (this.IgnoreDiffFlag == false) AddDiff("EventIndividualNumber", "System.String", this.m_EventIndividualNumber);
            }
        }

        [DataMember]
        public int EventType
        {
            get { return m_EventType; }
            set
            {
                m_EventType = value;
                // Example: setting EventType to 3 records EventType, System.Int32 and a boxed 3;
                // any int, negative included, is accepted.
                if (this.IgnoreDiffFlag == false) AddDiff("EventType", this.m_EventType.GetType().FullName, this.m_EventType);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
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
        public string LogLevel
        {
            get { return m_LogLevel; }
            set
            {
                m_LogLevel = value;
                // LogLevel is free text; no setter restricts it to a fixed set of values, and null
                // is recorded as given.
                if (this.IgnoreDiffFlag == false) AddDiff("LogLevel", "System.String", this.m_LogLevel);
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
        public string TargetIPAddress
        {
            get { return m_TargetIPAddress; }
            set
            {
                m_TargetIPAddress = value;
                // TargetIPAddress is stored as a string, not parsed into an IPAddress, so any text
                // is accepted and recorded.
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
                // TargetId is a Guid tracked like the others; it is not tied to TargetIPAddress or
                // TargetInformation.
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
    }
}
