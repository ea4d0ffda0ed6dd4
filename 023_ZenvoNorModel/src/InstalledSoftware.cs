/*
 * Describes one installed software entry, tied to a target through TargetId. Its setters pass each
 * new value to AddDiff unless IgnoreDiffFlag is true, while Identifier and ElementId store without
 * recording.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// InstalledSoftware model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class InstalledSoftware : ModelBase
    {
        private string m_Description;
        private Guid m_Identifier;
        private string m_Name;
        /// <summary>
        /// Links the entry to its target and is kept apart from Identifier, which identifies the
        /// entry itself.
        /// </summary>
        private Guid m_TargetId;
        private SoftwareType m_Type;
        private string m_Version;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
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
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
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
        public Guid TargetId
        {
            get { return m_TargetId; }
            set
            {
                m_TargetId = value;
                // Unlike Identifier, a change of TargetId is recorded, with the type name
                // "System.Guid".
                if (this.IgnoreDiffFlag == false) AddDiff("TargetId", this.m_TargetId.GetType().FullName, this.m_TargetId);
            }
        }

        [DataMember]
        public SoftwareType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // Records the short name "SoftwareType" for the enum, unlike the "System.Guid"
                // that TargetId gets from GetType().FullName.
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "SoftwareType", this.m_Type);
            }
        }

        [DataMember]
        public string Version
        {
            get { return m_Version; }
            set
            {
                m_Version = value;
                // Version is kept as a free string, so no format or ordering check happens here;
                // null is recorded under the literal type name.
                if (this.IgnoreDiffFlag == false) AddDiff("Version", "System.String", this.m_Version);
            }
        }
    }
}
