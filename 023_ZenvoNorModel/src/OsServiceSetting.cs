/*
 * Holds the settings of one operating system service: its Name and DisplayName, its StartupType
 * and whether to WaitForStartup, tied to a MachineId. ElementId forwards to Identifier. Each
 * remaining setter stores its value and, unless IgnoreDiffFlag is set, passes the property name, a
 * type name string and the new value to AddDiff.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// OS service setting
    /// </summary>
    [DataContract]
    public class OsServiceSetting : ModelBase
    {
        /// <summary>
        /// ElementId of Data Contract
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            // ElementId stores nothing itself; reads and writes go to m_Identifier, and neither
            // this setter nor Identifier's calls AddDiff, so id changes are not diffed.
            get { return this.Identifier; }
            set { this.Identifier = value; }
        }
        /// <summary>
        /// Identifier
        /// </summary>
        [DataMember()]
        public Guid Identifier
        {
            get { return this.m_Identifier; }
            set { this.m_Identifier = value; }
        }
        private Guid m_Identifier;

        /// <summary>
        /// OwnerId
        /// </summary>
        [DataMember()]
        public Guid MachineId
        {
            get { return this.m_MachineId; }
            set
            {
                // The summary calls this OwnerId, but AddDiff receives the string MachineId, taken
                // from the property name rather than the summary.
                this.m_MachineId = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("MachineId", "System.Guid", this.m_MachineId);
                }
            }
        }
        private Guid m_MachineId;

        /// <summary>
        /// OS Service Name
        /// </summary>
        [DataMember()]
        public string Name
        {
            get { return this.m_Name; }
            set
            {
                // Name and DisplayName are independent strings; neither setter checks the other or
                // rejects null or empty values.
                this.m_Name = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("Name", "System.String", this.m_Name);
                }
            }
        }
        private string m_Name;

        /// <summary>
        /// Display Name
        /// </summary>
        [DataMember()]
        public string DisplayName
        {
            get { return this.m_DisplayName; }
            set
            {
                this.m_DisplayName = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("DisplayName", "System.String", this.m_DisplayName);
                }
            }
        }
        private string m_DisplayName;

        /// <summary>
        /// Startup Type
        /// </summary>
        [DataMember()]
        public ServiceStartupType StartupType
        {
            get { return this.m_StartupType; }
            set
            {
                this.m_StartupType = value;
                if (!this.IgnoreDiffFlag)
                {
                    // The type string here is the short enum name ServiceStartupType rather than a
                    // namespace-qualified one, unlike the System names used for built-in types.
                    AddDiff("StartupType", "ServiceStartupType", this.m_StartupType);
                }
            }
        }
        private ServiceStartupType m_StartupType;

        /// <summary>
        /// Option for waiting to start
        /// </summary>
        [DataMember()]
        public bool WaitForStartup
        {
            get { return this.m_WaitForStartup; }
            set
            {
                // The field defaults to false; assigning false again still calls AddDiff, because
                // no setter compares the old and new values.
                this.m_WaitForStartup = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("WaitForStartup", "System.Boolean", this.m_WaitForStartup);
                }
            }
        }
        private bool m_WaitForStartup;
    }
}
