/*
 * Holds identifiers and names of a machine, its profile and resource pool, a revision number with
 * start and end times, a series of optional timestamps, and four minute counters. It derives from
 * ModelBase; every setter but Identifier's writes its field and then, unless IgnoreDiffFlag is
 * true, passes the property name, a type-name string and the new value to AddDiff. Nullable
 * timestamps use the literal type name System.DateTime?, while non-nullable members take theirs
 * from GetType().FullName.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// MachineAccessHistory model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class MachineAccessHistory : ModelBase
    {
        private Guid m_Identifier;
        private Guid m_MachineId;
        private string m_MachineName;
        private Guid m_MachineUuid;
        private Guid m_MachineProfileId;
        private string m_ProfileName;
        private string m_GroupPath;
        private Guid m_ResourcePoolCompoundId;
        private string m_ResourcePoolName;
        private int m_Revision;
        /// <summary>
        /// RevisionStart is nullable while RevisionEnd, ServiceStart and ServiceEnd are not; the
        /// non-nullable ones read DateTime.MinValue until assigned, the nullable one null.
        /// </summary>
        private DateTime? m_RevisionStart;
        private DateTime m_RevisionEnd;
        private DateTime m_ServiceStart;
        private DateTime m_ServiceEnd;
        /// <summary>
        /// The nullable timestamps from Entry through DeleteMachine, plus Charged and Gathered,
        /// start as null and can be cleared back to null by assigning null.
        /// </summary>
        private DateTime? m_Entry;
        private DateTime? m_Pool;
        private DateTime? m_Running;
        private DateTime? m_PowerOn;
        private DateTime? m_PowerOff;
        private DateTime? m_Suspend;
        private DateTime? m_Reconstruct;
        private DateTime? m_CollectSoftware;
        private DateTime? m_DeleteMachine;
        /// <summary>
        /// The four minute counters are plain int with no range check, so negative values are
        /// stored and recorded as given.
        /// </summary>
        private int m_RevisionPowerOnMinutes;
        private int m_RevisionRunningMinutes;
        private int m_TotalPowerOnMinutes;
        private int m_TotalRunningMinutes;
        private DateTime? m_Charged;
        private DateTime? m_Gathered;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            // ElementId forwards to Identifier; both are data members over the same field, and
            // neither setter records a diff.
            set { Identifier = value; }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public Guid MachineId
        {
            get { return m_MachineId; }
            set
            {
                m_MachineId = value;
                // For Guid members GetType().FullName yields System.Guid; a Guid can never be
                // null, so the call cannot throw.
                if (this.IgnoreDiffFlag == false) AddDiff("MachineId", this.m_MachineId.GetType().FullName, this.m_MachineId);
            }
        }

        [DataMember]
        public string MachineName
        {
            get { return m_MachineName; }
            set
            {
                m_MachineName = value;
                // String members use the literal System.String, because calling GetType() on a
                // null string would throw NullReferenceException; null is passed on to AddDiff as
                // is.
                if (this.IgnoreDiffFlag == false) AddDiff("MachineName", "System.String", this.m_MachineName);
            }
        }

        [DataMember]
        public Guid MachineUuid
        {
            get { return m_MachineUuid; }
            set
            {
                m_MachineUuid = value;
                // MachineUuid and MachineId are separate Guids, each with its own diff entry;
                // setting one never changes the other.
                if (this.IgnoreDiffFlag == false) AddDiff("MachineUuid", this.m_MachineUuid.GetType().FullName, this.m_MachineUuid);
            }
        }

        [DataMember]
        public Guid MachineProfileId
        {
            get { return m_MachineProfileId; }
            set
            {
                m_MachineProfileId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("MachineProfileId", this.m_MachineProfileId.GetType().FullName, this.m_MachineProfileId);
            }
        }

        [DataMember]
        public string ProfileName
        {
            get { return m_ProfileName; }
            set
            {
                m_ProfileName = value;
                // ProfileName and GroupPath are stored as given, with no trimming or validation;
                // empty strings are recorded like any other value.
                if (this.IgnoreDiffFlag == false) AddDiff("ProfileName", "System.String", this.m_ProfileName);
            }
        }

        [DataMember]
        public string GroupPath
        {
            get { return m_GroupPath; }
            set
            {
                m_GroupPath = value;
                if (this.IgnoreDiffFlag == false) AddDiff("GroupPath", "System.String", this.m_GroupPath);
            }
        }

        [DataMember]
        public Guid ResourcePoolCompoundId
        {
            get { return m_ResourcePoolCompoundId; }
            set
            {
                m_ResourcePoolCompoundId = value;
                // ResourcePoolCompoundId is tracked like the other Guids; ResourcePoolName is a
                // separate string and is not kept in step with it.
                if (this.IgnoreDiffFlag == false) AddDiff("ResourcePoolCompoundId", this.m_ResourcePoolCompoundId.GetType().FullName, this.m_ResourcePoolCompoundId);
            }
        }

        [DataMember]
        public string ResourcePoolName
        {
            get { return m_ResourcePoolName; }
            set
            {
                m_ResourcePoolName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ResourcePoolName", "System.String", this.m_ResourcePoolName);
            }
        }

        [DataMember]
        public int Revision
        {
            get { return m_Revision; }
            set
            {
                m_Revision = value;
                // Revision is an int, so the type string is System.Int32; assigning the same
                // number again still calls AddDiff, since no setter compares old and new values.
                if (this.IgnoreDiffFlag == false) AddDiff("Revision", this.m_Revision.GetType().FullName, this.m_Revision);
            }
        }

        [DataMember]
        public DateTime? RevisionStart
        {
            get { return m_RevisionStart; }
            set
            {
                m_RevisionStart = value;
                // The literal System.DateTime? is used because GetType() on a nullable boxes it
                // first: with a value it reports System.DateTime, and with null it throws. A null
                // RevisionStart reaches AddDiff as a null reference.
                if (this.IgnoreDiffFlag == false) AddDiff("RevisionStart", "System.DateTime?", this.m_RevisionStart);
            }
        }

        [DataMember]
        public DateTime RevisionEnd
        {
            get { return m_RevisionEnd; }
            set
            {
                m_RevisionEnd = value;
                // RevisionEnd cannot be null, so GetType().FullName always gives System.DateTime,
                // without the ? suffix the nullable members carry.
                if (this.IgnoreDiffFlag == false) AddDiff("RevisionEnd", this.m_RevisionEnd.GetType().FullName, this.m_RevisionEnd);
            }
        }

        [DataMember]
        public DateTime ServiceStart
        {
            get { return m_ServiceStart; }
            set
            {
                m_ServiceStart = value;
                // ServiceStart and ServiceEnd follow the same pattern; no setter checks that an
                // end follows its start, so a ServiceEnd earlier than ServiceStart is accepted.
                if (this.IgnoreDiffFlag == false) AddDiff("ServiceStart", this.m_ServiceStart.GetType().FullName, this.m_ServiceStart);
            }
        }

        [DataMember]
        public DateTime ServiceEnd
        {
            get { return m_ServiceEnd; }
            set
            {
                m_ServiceEnd = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ServiceEnd", this.m_ServiceEnd.GetType().FullName, this.m_ServiceEnd);
            }
        }

        [DataMember]
        public DateTime? Entry
        {
            get { return m_Entry; }
            set
            {
                m_Entry = value;
                // Each nullable timestamp records the new value even when it equals the old one,
                // e.g. assigning null to an already-null Entry still calls AddDiff with null.
                if (this.IgnoreDiffFlag == false) AddDiff("Entry", "System.DateTime?", this.m_Entry);
            }
        }

        [DataMember]
        public DateTime? Pool
        {
            get { return m_Pool; }
            set
            {
                m_Pool = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Pool", "System.DateTime?", this.m_Pool);
            }
        }

        [DataMember]
        public DateTime? Running
        {
            get { return m_Running; }
            set
            {
                m_Running = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Running", "System.DateTime?", this.m_Running);
            }
        }

        [DataMember]
        public DateTime? PowerOn
        {
            get { return m_PowerOn; }
            set
            {
                m_PowerOn = value;
                if (this.IgnoreDiffFlag == false) AddDiff("PowerOn", "System.DateTime?", this.m_PowerOn);
            }
        }

        [DataMember]
        public DateTime? PowerOff
        {
            get { return m_PowerOff; }
            set
            {
                m_PowerOff = value;
                if (this.IgnoreDiffFlag == false) AddDiff("PowerOff", "System.DateTime?", this.m_PowerOff);
            }
        }

        [DataMember]
        public DateTime? Suspend
        {
            get { return m_Suspend; }
            set
            {
                m_Suspend = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Suspend", "System.DateTime?", this.m_Suspend);
            }
        }

        [DataMember]
        public DateTime? Reconstruct
        {
            get { return m_Reconstruct; }
            set
            {
                m_Reconstruct = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Reconstruct", "System.DateTime?", this.m_Reconstruct);
            }
        }

        [DataMember]
        public DateTime? CollectSoftware
        {
            get { return m_CollectSoftware; }
            set
            {
                m_CollectSoftware = value;
                if (this.IgnoreDiffFlag == false) AddDiff("CollectSoftware", "System.DateTime?", this.m_CollectSoftware);
            }
        }

        [DataMember]
        public DateTime? DeleteMachine
        {
            get { return m_DeleteMachine; }
            set
            {
                m_DeleteMachine = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DeleteMachine", "System.DateTime?", this.m_DeleteMachine);
            }
        }

        [DataMember]
        public int RevisionPowerOnMinutes
        {
            get { return m_RevisionPowerOnMinutes; }
            set
            {
                m_RevisionPowerOnMinutes = value;
                // Example: setting RevisionPowerOnMinutes to 90 stores 90 and, with IgnoreDiffFlag
                // false, calls AddDiff with RevisionPowerOnMinutes, System.Int32 and a boxed 90.
                if (this.IgnoreDiffFlag == false) AddDiff("RevisionPowerOnMinutes", this.m_RevisionPowerOnMinutes.GetType().FullName, this.m_RevisionPowerOnMinutes);
            }
        }

        [DataMember]
        public int RevisionRunningMinutes
        {
            get { return m_RevisionRunningMinutes; }
            set
            {
                m_RevisionRunningMinutes = value;
                if (this.IgnoreDiffFlag == false) AddDiff("RevisionRunningMinutes", this.m_RevisionRunningMinutes.GetType().FullName, this.m_RevisionRunningMinutes);
            }
        }

        [DataMember]
        public int TotalPowerOnMinutes
        {
            get { return m_TotalPowerOnMinutes; }
            set
            {
                m_TotalPowerOnMinutes = value;
                // The total counters are independent fields, not derived from the revision
                // counters, so a caller updating both must set each one.
                if (this.IgnoreDiffFlag == false) AddDiff("TotalPowerOnMinutes", this.m_TotalPowerOnMinutes.GetType().FullName, this.m_TotalPowerOnMinutes);
            }
        }

        [DataMember]
        public int TotalRunningMinutes
        {
            get { return m_TotalRunningMinutes; }
            set
            {
                m_TotalRunningMinutes = value;
                if (this.IgnoreDiffFlag == false) AddDiff("TotalRunningMinutes", this.m_TotalRunningMinutes.GetType().FullName, this.m_TotalRunningMinutes);
            }
        }

        [DataMember]
        public DateTime? Charged
        {
            get { return m_Charged; }
            set
            {
                m_Charged = value;
                // Charged and Gathered are ordinary nullable timestamps with the same literal type
                // string; nothing ties them to the other timestamps.
                if (this.IgnoreDiffFlag == false) AddDiff("Charged", "System.DateTime?", this.m_Charged);
            }
        }

        [DataMember]
        public DateTime? Gathered
        {
            get { return m_Gathered; }
            set
            {
                m_Gathered = value;
                // With IgnoreDiffFlag true, as in every setter, the field still changes but
                // AddDiff is skipped, so the value is set without being recorded.
                if (this.IgnoreDiffFlag == false) AddDiff("Gathered", "System.DateTime?", this.m_Gathered);
            }
        }
    }
}
