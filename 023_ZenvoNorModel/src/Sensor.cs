/*
 * Holds one sensor's readings and thresholds as a serializable record of ints, strings, a date, a
 * flag and two Guids. Each setter stores its value in its own field and then, while IgnoreDiffFlag
 * is false, passes the property name, a type name and the new value to AddDiff. Identifier and
 * ElementId share one field and never record, while SensorGroupId is recorded. No setter parses,
 * compares or derives one member from another, so threshold strings, reading values and status
 * numbers are kept exactly as assigned. DataContractSerializer writes every DataMember through
 * these setters during deserialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Sensor model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class Sensor : ModelBase
    {
        /// <summary>
        /// Before any assignment, the ints are 0, ExclusionStatus is false, the Guids are
        /// Guid.Empty, LastReadingDate is DateTime.MinValue and the strings are null; these
        /// defaults are never recorded, because only setters call AddDiff.
        /// </summary>
        private int m_BaseUnit;
        private int m_EventReading;
        private bool m_ExclusionStatus;
        private string m_IDStrings;
        private Guid m_Identifier;
        private DateTime m_LastReadingDate;
        private int m_Linearization;
        private string m_LowCritical;
        private string m_LowerCriticalRearm;
        private string m_LowerNonrecoverable;
        private string m_LowerNonrecoverableRearm;
        private string m_LowerWarningRearm;
        private int m_ModifierUnit;
        private string m_NonLowCritical;
        private string m_NonUpperCritical;
        private string m_ReadingState;
        private string m_ReadingValue;
        private int m_RecordID;
        private string m_SDRBytes;
        private Guid m_SensorGroupId;
        private int m_SensorNumber;
        private int m_SensorTypeValue;
        private int m_SensorUnit;
        private int m_Status;
        private string m_UpperCritical;
        private string m_UpperCriticalRearm;
        private string m_UpperNonrecoverable;
        private string m_UpperNonrecoverableRearm;
        private string m_UpperWarningRearm;

        [DataMember]
        public override Guid ElementId
        {
            // Forwards to Identifier, which is the only setter here besides this one that does not
            // call AddDiff.
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public int BaseUnit
        {
            get { return m_BaseUnit; }
            set
            {
                m_BaseUnit = value;
                // The int setters derive their type name with GetType().FullName, which is always
                // System.Int32 for these fields; setting 7 records BaseUnit, System.Int32 and 7.
                if (this.IgnoreDiffFlag == false) AddDiff("BaseUnit", this.m_BaseUnit.GetType().FullName, this.m_BaseUnit);
            }
        }

        [DataMember]
        public int EventReading
        {
            get { return m_EventReading; }
            set
            {
                m_EventReading = value;
                // EventReading takes any int, and no check ties it to ReadingState or
                // ReadingValue.
                if (this.IgnoreDiffFlag == false) AddDiff("EventReading", this.m_EventReading.GetType().FullName, this.m_EventReading);
            }
        }

        [DataMember]
        public bool ExclusionStatus
        {
            get { return m_ExclusionStatus; }
            set
            {
                m_ExclusionStatus = value;
                // The flag is recorded as System.Boolean on every assignment, including one that
                // repeats the current value.
                if (this.IgnoreDiffFlag == false) AddDiff("ExclusionStatus", this.m_ExclusionStatus.GetType().FullName, this.m_ExclusionStatus);
            }
        }

        [DataMember]
        public string IDStrings
        {
            get { return m_IDStrings; }
            set
            {
                m_IDStrings = value;
                // IDStrings is stored as one string and is not split or validated; null is
                // recorded through the literal type name.
                if (this.IgnoreDiffFlag == false) AddDiff("IDStrings", "System.String", this.m_IDStrings);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            // Writes here skip AddDiff, so a sensor's identity never appears among its recorded
            // changes.
            set { m_Identifier = value; }
        }

        [DataMember]
        public DateTime LastReadingDate
        {
            get { return m_LastReadingDate; }
            set
            {
                m_LastReadingDate = value;
                // LastReadingDate is not updated when ReadingValue or ReadingState is set; it
                // changes only when assigned, and is recorded as System.DateTime.
                if (this.IgnoreDiffFlag == false) AddDiff("LastReadingDate", this.m_LastReadingDate.GetType().FullName, this.m_LastReadingDate);
            }
        }

        [DataMember]
        public int Linearization
        {
            get { return m_Linearization; }
            set
            {
                m_Linearization = value;
                // Linearization is an int stored as given, with no range check.
                if (this.IgnoreDiffFlag == false) AddDiff("Linearization", this.m_Linearization.GetType().FullName, this.m_Linearization);
            }
        }

        [DataMember]
        public string LowCritical
        {
            get { return m_LowCritical; }
            set
            {
                m_LowCritical = value;
                // Threshold members are strings, so values are not parsed and no order among low,
                // critical and nonrecoverable levels is enforced.
                if (this.IgnoreDiffFlag == false) AddDiff("LowCritical", "System.String", this.m_LowCritical);
            }
        }

        [DataMember]
        public string LowerCriticalRearm
        {
            get { return m_LowerCriticalRearm; }
            set
            {
                m_LowerCriticalRearm = value;
                // Every string setter in this class passes the literal System.String, so null
                // thresholds are recorded without any GetType call on null.
                if (this.IgnoreDiffFlag == false) AddDiff("LowerCriticalRearm", "System.String", this.m_LowerCriticalRearm);
            }
        }

        [DataMember]
        public string LowerNonrecoverable
        {
            get { return m_LowerNonrecoverable; }
            set
            {
                m_LowerNonrecoverable = value;
                if (this.IgnoreDiffFlag == false) AddDiff("LowerNonrecoverable", "System.String", this.m_LowerNonrecoverable);
            }
        }

        [DataMember]
        public string LowerNonrecoverableRearm
        {
            get { return m_LowerNonrecoverableRearm; }
            set
            {
                m_LowerNonrecoverableRearm = value;
                // Setting a threshold and its rearm value takes two setter calls and makes two
                // AddDiff calls, in the order the caller assigns them.
                if (this.IgnoreDiffFlag == false) AddDiff("LowerNonrecoverableRearm", "System.String", this.m_LowerNonrecoverableRearm);
            }
        }

        [DataMember]
        public string LowerWarningRearm
        {
            get { return m_LowerWarningRearm; }
            set
            {
                m_LowerWarningRearm = value;
                if (this.IgnoreDiffFlag == false) AddDiff("LowerWarningRearm", "System.String", this.m_LowerWarningRearm);
            }
        }

        [DataMember]
        public int ModifierUnit
        {
            get { return m_ModifierUnit; }
            set
            {
                m_ModifierUnit = value;
                // ModifierUnit is independent of BaseUnit and SensorUnit, and no setter combines
                // the three.
                if (this.IgnoreDiffFlag == false) AddDiff("ModifierUnit", this.m_ModifierUnit.GetType().FullName, this.m_ModifierUnit);
            }
        }

        [DataMember]
        public string NonLowCritical
        {
            get { return m_NonLowCritical; }
            set
            {
                m_NonLowCritical = value;
                // NonLowCritical is stored apart from LowCritical, so the two can hold any pair of
                // strings.
                if (this.IgnoreDiffFlag == false) AddDiff("NonLowCritical", "System.String", this.m_NonLowCritical);
            }
        }

        [DataMember]
        public string NonUpperCritical
        {
            get { return m_NonUpperCritical; }
            set
            {
                m_NonUpperCritical = value;
                if (this.IgnoreDiffFlag == false) AddDiff("NonUpperCritical", "System.String", this.m_NonUpperCritical);
            }
        }

        [DataMember]
        public string ReadingState
        {
            get { return m_ReadingState; }
            set
            {
                m_ReadingState = value;
                // ReadingState and ReadingValue are separate members; updating a reading that
                // changes both adds two diff entries.
                if (this.IgnoreDiffFlag == false) AddDiff("ReadingState", "System.String", this.m_ReadingState);
            }
        }

        [DataMember]
        public string ReadingValue
        {
            get { return m_ReadingValue; }
            set
            {
                m_ReadingValue = value;
                // The reading value is stored as text, so an empty string and null are both kept
                // and recorded as given.
                if (this.IgnoreDiffFlag == false) AddDiff("ReadingValue", "System.String", this.m_ReadingValue);
            }
        }

        [DataMember]
        public int RecordID
        {
            get { return m_RecordID; }
            set
            {
                m_RecordID = value;
                // RecordID is not checked for uniqueness here; two sensors may carry the same
                // number.
                if (this.IgnoreDiffFlag == false) AddDiff("RecordID", this.m_RecordID.GetType().FullName, this.m_RecordID);
            }
        }

        [DataMember]
        public string SDRBytes
        {
            get { return m_SDRBytes; }
            set
            {
                m_SDRBytes = value;
                // SDRBytes is held as a string; the setter neither decodes it nor checks its
                // length.
                if (this.IgnoreDiffFlag == false) AddDiff("SDRBytes", "System.String", this.m_SDRBytes);
            }
        }

        [DataMember]
        public Guid SensorGroupId
        {
            get { return m_SensorGroupId; }
            set
            {
                m_SensorGroupId = value;
                // Unlike Identifier, this Guid is recorded as System.Guid, and Guid.Empty is
                // passed like any other value.
                if (this.IgnoreDiffFlag == false) AddDiff("SensorGroupId", this.m_SensorGroupId.GetType().FullName, this.m_SensorGroupId);
            }
        }

        [DataMember]
        public int SensorNumber
        {
            get { return m_SensorNumber; }
            set
            {
                m_SensorNumber = value;
                // SensorNumber accepts any int; for example, setting 12 records SensorNumber,
                // System.Int32 and 12.
                if (this.IgnoreDiffFlag == false) AddDiff("SensorNumber", this.m_SensorNumber.GetType().FullName, this.m_SensorNumber);
            }
        }

        [DataMember]
        public int SensorTypeValue
        {
            get { return m_SensorTypeValue; }
            set
            {
                m_SensorTypeValue = value;
                // SensorTypeValue is a plain int recorded as given; no lookup or range check runs
                // on it.
                if (this.IgnoreDiffFlag == false) AddDiff("SensorTypeValue", this.m_SensorTypeValue.GetType().FullName, this.m_SensorTypeValue);
            }
        }

        [DataMember]
        public int SensorUnit
        {
            get { return m_SensorUnit; }
            set
            {
                m_SensorUnit = value;
                // SensorUnit is stored independently of the other unit fields.
                if (this.IgnoreDiffFlag == false) AddDiff("SensorUnit", this.m_SensorUnit.GetType().FullName, this.m_SensorUnit);
            }
        }

        [DataMember]
        public int Status
        {
            get { return m_Status; }
            set
            {
                m_Status = value;
                // Status is an int stored and recorded with no range check, so zero and negative
                // values pass through.
                if (this.IgnoreDiffFlag == false) AddDiff("Status", this.m_Status.GetType().FullName, this.m_Status);
            }
        }

        [DataMember]
        public string UpperCritical
        {
            get { return m_UpperCritical; }
            set
            {
                m_UpperCritical = value;
                // The upper thresholds follow the same rules as the lower ones: they are stored as
                // strings and are not compared with each other or with ReadingValue.
                if (this.IgnoreDiffFlag == false) AddDiff("UpperCritical", "System.String", this.m_UpperCritical);
            }
        }

        [DataMember]
        public string UpperCriticalRearm
        {
            get { return m_UpperCriticalRearm; }
            set
            {
                m_UpperCriticalRearm = value;
                if (this.IgnoreDiffFlag == false) AddDiff("UpperCriticalRearm", "System.String", this.m_UpperCriticalRearm);
            }
        }

        [DataMember]
        public string UpperNonrecoverable
        {
            get { return m_UpperNonrecoverable; }
            set
            {
                m_UpperNonrecoverable = value;
                if (this.IgnoreDiffFlag == false) AddDiff("UpperNonrecoverable", "System.String", this.m_UpperNonrecoverable);
            }
        }

        [DataMember]
        public string UpperNonrecoverableRearm
        {
            get { return m_UpperNonrecoverableRearm; }
            set
            {
                m_UpperNonrecoverableRearm = value;
                // Nonrecoverable and rearm strings are separate setters, so each assignment adds
                // its own diff entry.
                if (this.IgnoreDiffFlag == false) AddDiff("UpperNonrecoverableRearm", "System.String", this.m_UpperNonrecoverableRearm);
            }
        }

        [DataMember]
        public string UpperWarningRearm
        {
            get { return m_UpperWarningRearm; }
            set
            {
                m_UpperWarningRearm = value;
                // UpperWarningRearm is the last member; like every string setter here, it records
                // null through the fixed System.String name.
                if (this.IgnoreDiffFlag == false) AddDiff("UpperWarningRearm", "System.String", this.m_UpperWarningRearm);
            }
        }
    }
}
