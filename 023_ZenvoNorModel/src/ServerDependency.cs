/*
 * Links a source to a destination by Guid and path, along with a dependency-setting id, as
 * data-contract members. Each setter except Identifier and ElementId stores its value first. Then,
 * while IgnoreDiffFlag is false, it passes AddDiff the member name, a type name and the stored
 * value. IgnoreDiffFlag must therefore be set before any assignment that should leave no diff.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ServerDependency model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class ServerDependency : ModelBase
    {
        private Guid m_DependencySettingId;
        private Guid m_DestinationId;
        private string m_DestinationPath;
        private Guid m_Identifier;
        private Guid m_SourceId;
        private string m_SourcePath;

        /// <summary>
        /// ElementId forwards to Identifier, so both serialized members carry the same Guid.
        /// Assigning either one changes m_Identifier without calling AddDiff.
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public Guid DependencySettingId
        {
            get { return m_DependencySettingId; }
            set
            {
                m_DependencySettingId = value;
                // Guid members pass GetType().FullName, which is "System.Guid". No comparison
                // guards the call, so reassigning the current value still records a diff.
                if (this.IgnoreDiffFlag == false) AddDiff("DependencySettingId", this.m_DependencySettingId.GetType().FullName, this.m_DependencySettingId);
            }
        }

        [DataMember]
        public Guid DestinationId
        {
            get { return m_DestinationId; }
            set
            {
                m_DestinationId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DestinationId", this.m_DestinationId.GetType().FullName, this.m_DestinationId);
            }
        }

        [DataMember]
        public string DestinationPath
        {
            get { return m_DestinationPath; }
            set
            {
                m_DestinationPath = value;
                // String members pass the literal "System.String" instead of calling GetType,
                // which would throw NullReferenceException for a null path.
                if (this.IgnoreDiffFlag == false) AddDiff("DestinationPath", "System.String", this.m_DestinationPath);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public Guid SourceId
        {
            get { return m_SourceId; }
            set
            {
                m_SourceId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SourceId", this.m_SourceId.GetType().FullName, this.m_SourceId);
            }
        }

        [DataMember]
        public string SourcePath
        {
            get { return m_SourcePath; }
            set
            {
                m_SourcePath = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SourcePath", "System.String", this.m_SourcePath);
            }
        }
    }
}
