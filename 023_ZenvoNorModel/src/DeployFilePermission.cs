/*
 * Holds a serializable record of a file permission setting: the scenario image and target it
 * belongs to, its ScenarioPoint and Priority, the DeployPath, the OperationType and
 * OperatingSystemType, the UserName, and integer permissions for files and directories. ElementId
 * is a second view of Identifier. Every setter other than those two stores its value first and
 * then, while IgnoreDiffFlag is false, hands AddDiff the property name, a type name string and the
 * stored value, so a caller that wants no diff entries must set the flag before assigning.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Class definition of file attribute
    /// </summary>
    [DataContract]
    public class DeployFilePermission : ModelBase
    {
        /// <summary>
        /// ElementId of Data Contract
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            // Both ElementId and Identifier are data members backed by m_Identifier, so the
            // serialized form carries the id twice and assigning either one sets both.
            get { return this.Identifier; }
            set { this.Identifier = value; }
        }
        /// <summary>
        /// Identifier
        ///
        /// Note:
        ///    This identifier identifies the info to be configured with execute task.
        /// </summary>
        [DataMember()]
        public Guid Identifier
        {
            get { return this.m_Identifier; }
            // Identifier's setter makes no AddDiff call, so a change of id never produces a diff
            // entry.
            set { this.m_Identifier = value; }
        }
        private Guid m_Identifier;

        /// <summary>
        /// ScenarioImage Id
        /// </summary>
        [DataMember()]
        public Guid ScenarioImageId
        {
            get { return this.m_ScenarioImageId; }
            set
            {
                // Storing before the IgnoreDiffFlag test means the field changes whether or not
                // AddDiff is called; the flag only suppresses the call.
                this.m_ScenarioImageId = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("ScenarioImageId", "System.Guid", this.m_ScenarioImageId);
                }
            }
        }
        private Guid m_ScenarioImageId;

        /// <summary>
        /// TargetId
        /// </summary>
        /// <remarks>
        /// DeployFileType  OsType      targetId
        ///    OsCommon     DeployMain  MachineId
        ///    OsCommon     DeployGs    DeviceGsInfoId
        ///    ServerAgent  DeployMain  MachineId
        ///    ServerAgent  DeployDR    DeviceDrInfoId
        /// </remarks>
        [DataMember()]
        public Guid TargetId
        {
            get { return this.m_TargetId; }
            set
            {
                // Which kind of id TargetId holds depends on OperationType and
                // OperatingSystemType, as the remarks table lays out, but this setter only stores
                // the Guid and never looks at those two properties, so nothing here keeps them
                // consistent.
                this.m_TargetId = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("TargetId", "System.Guid", this.m_TargetId);
                }
            }
        }
        private Guid m_TargetId;

        /// <summary>
        /// ScenarioPoint
        /// </summary>
        [DataMember()]
        public ScenarioPoint ScenarioPoint
        {
            get { return this.m_ScenarioPoint; }
            set
            {
                this.m_ScenarioPoint = value;
                if (!this.IgnoreDiffFlag)
                {
                    // For enum-typed properties such as this one the type string is the bare enum
                    // name, while built-in types use full names such as System.Int32; a new
                    // property would follow the same pattern.
                    AddDiff("ScenarioPoint", "ScenarioPoint", this.m_ScenarioPoint);
                }
            }
        }
        private ScenarioPoint m_ScenarioPoint;

        /// <summary>
        /// Priority
        /// </summary>
        [DataMember()]
        public int Priority
        {
            get { return this.m_Priority; }
            set
            {
                this.m_Priority = value;
                if (!this.IgnoreDiffFlag)
                {
                    // Priority is stored as given, with no range check; zero and negative values
                    // are accepted and passed to AddDiff unchanged.
                    AddDiff("Priority", "System.Int32", this.m_Priority);
                }
            }
        }
        private int m_Priority;

        /// <summary>
        /// DeployPath
        /// </summary>
        [DataMember()]
        public string DeployPath
        {
            get { return this.m_DeployPath; }
            set
            {
                this.m_DeployPath = value;
                if (!this.IgnoreDiffFlag)
                {
                    // A null or empty DeployPath is accepted and forwarded to AddDiff as is;
                    // nothing here validates the path.
                    AddDiff("DeployPath", "System.String", this.m_DeployPath);
                }
            }
        }
        private string m_DeployPath;

        /// <summary>
        /// DeployFileType
        /// </summary>
        [DataMember()]
        public DeployFileType OperationType
        {
            get { return this.m_OperationType; }
            set
            {
                this.m_OperationType = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("OperationType", "DeployFileType", this.m_OperationType);
                }
            }
        }
        private DeployFileType m_OperationType;


        /// <summary>
        /// OperatingSystemType
        /// </summary>
        [DataMember()]
        public OperatingSystemType OperatingSystemType
        {
            get { return this.m_OperatingSystemType; }
            set
            {
                this.m_OperatingSystemType = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("OperatingSystemType", "OperatingSystemType", this.m_OperatingSystemType);
                }
            }
        }
        private OperatingSystemType m_OperatingSystemType;

        /// <summary>
        /// User Name
        /// </summary>
        [DataMember()]
        public string UserName
        {
            get { return this.m_UserName; }
            set
            {
                this.m_UserName = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("UserName", "System.String", this.m_UserName);
                }
            }
        }
        private string m_UserName;

        /// <summary>
        /// File Permission
        /// </summary>
        [DataMember()]
        public int FilePermission
        {
            get { return this.m_FilePermission; }
            set
            {
                // FilePermission and DirectoryPermission are plain integers with no range or
                // format check; whatever value is assigned is stored and sent to AddDiff.
                this.m_FilePermission = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("FilePermission", "System.Int32", this.m_FilePermission);
                }
            }
        }
        private int m_FilePermission;

        /// <summary>
        /// Directory Permission
        /// </summary>
        [DataMember()]
        public int DirectoryPermission
        {
            get { return this.m_DirectoryPermission; }
            set
            {
                // Assigning the same value again still calls AddDiff, because no setter in this
                // class compares the old and new values.
                this.m_DirectoryPermission = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("DirectoryPermission", "System.Int32", this.m_DirectoryPermission);
                }
            }
        }
        private int m_DirectoryPermission;
    }
}
