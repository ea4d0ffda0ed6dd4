/*
 * Records one event action: an int status, start and end dates, event and job number strings, a
 * role key, a summary and an int progress figure. Each setter other than Identifier and ElementId
 * stores its value and then, while IgnoreDiffFlag is false, passes AddDiff the member name, a type
 * name and the stored value. Strings use the literal "System.String" and value types use the
 * field's GetType().FullName.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// EventAction model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class EventAction : ModelBase
    {
        private Guid m_Identifier;
        /// <summary>
        /// ActionStatus is a plain int rather than an enum, so any integer is accepted and is
        /// reported as "System.Int32".
        /// </summary>
        private int m_ActionStatus;
        /// <summary>
        /// StartDate and EndDate hold default(DateTime), DateTime.MinValue, until set; nothing here
        /// requires EndDate to be on or after StartDate.
        /// </summary>
        private DateTime m_EndDate;
        /// <summary>
        /// EventNumber and JobNumber are strings, so leading zeros or non-digit characters are kept
        /// as given.
        /// </summary>
        private string m_EventNumber;
        private string m_JobNumber;
        private string m_RoleKey;
        private DateTime m_StartDate;
        private string m_Summary;
        private int m_ProgressRate;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public int ActionStatus
        {
            get { return m_ActionStatus; }
            set
            {
                m_ActionStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ActionStatus", this.m_ActionStatus.GetType().FullName, this.m_ActionStatus);
            }
        }

        [DataMember]
        public DateTime EndDate
        {
            get { return m_EndDate; }
            set
            {
                m_EndDate = value;
                // Each assignment calls AddDiff, so setting EndDate twice yields two calls, the
                // second carrying the later value.
                if (this.IgnoreDiffFlag == false) AddDiff("EndDate", this.m_EndDate.GetType().FullName, this.m_EndDate);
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
        public DateTime StartDate
        {
            get { return m_StartDate; }
            set
            {
                m_StartDate = value;
                if (this.IgnoreDiffFlag == false) AddDiff("StartDate", this.m_StartDate.GetType().FullName, this.m_StartDate);
            }
        }

        [DataMember]
        public string Summary
        {
            get { return m_Summary; }
            set
            {
                m_Summary = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Summary", "System.String", this.m_Summary);
            }
        }

        /// <summary>How far a running action has come, out of 100 (the dashboard's progress bar).</summary>
        [DataMember]
        public int ProgressRate
        {
            get { return m_ProgressRate; }
            set
            {
                m_ProgressRate = value;
                // No clamp is applied: a value such as 150 or -1 is stored and reported unchanged
                // as "System.Int32".
                if (this.IgnoreDiffFlag == false) AddDiff("ProgressRate", this.m_ProgressRate.GetType().FullName, this.m_ProgressRate);
            }
        }
    }
}
