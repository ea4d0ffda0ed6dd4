/*
 * Describes a monitoring profile as a data-contract object. Its scalar settings are recorded
 * through AddDiff on each set unless IgnoreDiffFlag is true, and it also holds an array of
 * MonitoringSetting entries. Identifier and ElementId share one Guid and are never recorded. The
 * settings array is stored by reference without a diff, so replacing it or changing its items
 * leaves no entry on the profile.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// MonitoringProfile model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class MonitoringProfile : ModelBase
    {
        private Guid m_Identifier;
        private string m_Name;
        private string m_Description;
        private bool m_Enabled;
        private bool m_TakeOverFlag;
        private string m_TenantId;
        private ResourcePoolType m_ResourcePoolType;
        private MonitoringSetting[] m_MonitoringSettings;

        /// <summary>
        /// Forwards to Identifier, so when the profile is written out, ElementId and Identifier
        /// hold the same Guid, and neither setter records a diff.
        /// </summary>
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
        public bool Enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                // GetType().FullName gives "System.Boolean" here. The diff is recorded even when
                // the value equals the old one, because no comparison is made.
                if (this.IgnoreDiffFlag == false) AddDiff("Enabled", this.m_Enabled.GetType().FullName, this.m_Enabled);
            }
        }

        [DataMember]
        public bool TakeOverFlag
        {
            get { return m_TakeOverFlag; }
            set
            {
                m_TakeOverFlag = value;
                if (this.IgnoreDiffFlag == false) AddDiff("TakeOverFlag", this.m_TakeOverFlag.GetType().FullName, this.m_TakeOverFlag);
            }
        }

        [DataMember]
        public string TenantId
        {
            get { return m_TenantId; }
            set
            {
                m_TenantId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("TenantId", "System.String", this.m_TenantId);
            }
        }

        [DataMember]
        public ResourcePoolType ResourcePoolType
        {
            get { return m_ResourcePoolType; }
            set
            {
                m_ResourcePoolType = value;
                // The enum is reported by its short type name "ResourcePoolType", as the other
                // enum setters in these models are.
                if (this.IgnoreDiffFlag == false) AddDiff("ResourcePoolType", "ResourcePoolType", this.m_ResourcePoolType);
            }
        }

        /// <summary>
        /// The field has no initializer and the getter creates nothing, so reads return null until
        /// an array is assigned.
        /// </summary>
        [DataMember]
        public MonitoringSetting[] MonitoringSettings
        {
            get { return m_MonitoringSettings; }
            set { m_MonitoringSettings = value; }
        }
    }
}
