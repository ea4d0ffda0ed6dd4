/*
 * Holds the details of one scenario image as a serializable record: type and generation numbers, a
 * creation time, host and path strings, flags and the Guid of its scenario. Each setter assigns
 * its field and then, while IgnoreDiffFlag is false, passes the property name, a type name and the
 * value just stored to AddDiff. Identifier and ElementId share one field and never record, while
 * ScenarioId is recorded. DataContractSerializer writes through the same setters when it reads an
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ScenarioImage model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class ScenarioImage : ModelBase
    {
        /// <summary>
        /// Defaults apply until a setter runs: 0 for the ints, DateTime.MinValue for CreateTime,
        /// false for the flags, Guid.Empty for the Guids and null for the strings.
        /// </summary>
        private int m_BackupImageType;
        private DateTime m_CreateTime;
        private string m_Description;
        private bool m_FixedReplicaFlag;
        private int m_GenerationNumber;
        private string m_HostName;
        private Guid m_Identifier;
        private string m_Location;
        private string m_MasterMachinePassword;
        private string m_Name;
        private string m_Path;
        private Guid m_ScenarioId;
        private string m_SnapshotName;
        private bool m_VmMode;

        [DataMember]
        public override Guid ElementId
        {
            // Routes the base class's ElementId to Identifier, so both serialized members carry
            // one value.
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public int BackupImageType
        {
            get { return m_BackupImageType; }
            set
            {
                m_BackupImageType = value;
                // BackupImageType is a plain int, recorded as System.Int32, and no check limits
                // which numbers are accepted.
                if (this.IgnoreDiffFlag == false) AddDiff("BackupImageType", this.m_BackupImageType.GetType().FullName, this.m_BackupImageType);
            }
        }

        [DataMember]
        public DateTime CreateTime
        {
            get { return m_CreateTime; }
            set
            {
                m_CreateTime = value;
                // The DateTime is passed to AddDiff as given, Kind included, and its type name
                // reads System.DateTime.
                if (this.IgnoreDiffFlag == false) AddDiff("CreateTime", this.m_CreateTime.GetType().FullName, this.m_CreateTime);
            }
        }

        [DataMember]
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                // Every string setter in this class passes the literal System.String, so a null
                // value is recorded without a GetType call on null.
                if (this.IgnoreDiffFlag == false) AddDiff("Description", "System.String", this.m_Description);
            }
        }

        [DataMember]
        public bool FixedReplicaFlag
        {
            get { return m_FixedReplicaFlag; }
            set
            {
                m_FixedReplicaFlag = value;
                // No setter links FixedReplicaFlag to GenerationNumber or VmMode; each flag is
                // stored and recorded on its own.
                if (this.IgnoreDiffFlag == false) AddDiff("FixedReplicaFlag", this.m_FixedReplicaFlag.GetType().FullName, this.m_FixedReplicaFlag);
            }
        }

        [DataMember]
        public int GenerationNumber
        {
            get { return m_GenerationNumber; }
            set
            {
                m_GenerationNumber = value;
                // Setting GenerationNumber to 5 calls AddDiff with GenerationNumber, System.Int32
                // and 5; setting 5 again adds another call.
                if (this.IgnoreDiffFlag == false) AddDiff("GenerationNumber", this.m_GenerationNumber.GetType().FullName, this.m_GenerationNumber);
            }
        }

        [DataMember]
        public string HostName
        {
            get { return m_HostName; }
            set
            {
                m_HostName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("HostName", "System.String", this.m_HostName);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            // Writes here skip AddDiff, so a change of identity is never part of the recorded
            // changes.
            set { m_Identifier = value; }
        }

        [DataMember]
        public string Location
        {
            get { return m_Location; }
            set
            {
                m_Location = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Location", "System.String", this.m_Location);
            }
        }

        [DataMember]
        public string MasterMachinePassword
        {
            get { return m_MasterMachinePassword; }
            set
            {
                m_MasterMachinePassword = value;
                // Like the other string members, the value is a DataMember and is handed to
                // AddDiff unchanged under the fixed name System.String.
                if (this.IgnoreDiffFlag == false) AddDiff("MasterMachinePassword", "System.String", this.m_MasterMachinePassword);
            }
        }

        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }

        [DataMember]
        public string Path
        {
            get { return m_Path; }
            set
            {
                m_Path = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Path", "System.String", this.m_Path);
            }
        }

        [DataMember]
        public Guid ScenarioId
        {
            get { return m_ScenarioId; }
            set
            {
                m_ScenarioId = value;
                // ScenarioId is recorded as System.Guid, and Guid.Empty is recorded like any other
                // value.
                if (this.IgnoreDiffFlag == false) AddDiff("ScenarioId", this.m_ScenarioId.GetType().FullName, this.m_ScenarioId);
            }
        }

        [DataMember]
        public string SnapshotName
        {
            get { return m_SnapshotName; }
            set
            {
                m_SnapshotName = value;
                // Null and empty snapshot names are both stored and recorded as given.
                if (this.IgnoreDiffFlag == false) AddDiff("SnapshotName", "System.String", this.m_SnapshotName);
            }
        }

        [DataMember]
        public bool VmMode
        {
            get { return m_VmMode; }
            set
            {
                m_VmMode = value;
                // VmMode is recorded as System.Boolean on every assignment, whether or not the
                // value changes.
                if (this.IgnoreDiffFlag == false) AddDiff("VmMode", this.m_VmMode.GetType().FullName, this.m_VmMode);
            }
        }
    }
}
