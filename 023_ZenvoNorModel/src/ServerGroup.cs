/*
 * Describes a server group as data-contract members: naming, links to parent and resource groups,
 * tenant, defaults, running-count and scaling settings, OS and license modes, and two IP
 * addresses. Every member except Identifier and ElementId follows one pattern: the setter
 * overwrites its backing field and then, while IgnoreDiffFlag is false, hands AddDiff the member
 * name, a type name and the new value. Callers that load or copy a group without wanting changes
 * recorded must set IgnoreDiffFlag before assigning. No setter validates or compares values, so
 * the stored state is whatever was last assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ServerGroup model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class ServerGroup : ModelBase
    {
        /// <summary>
        /// Backing fields keep their type defaults (Guid.Empty, null, 0, false, the zero enum
        /// value) until a setter runs. Those defaults are never recorded as diffs, because only the
        /// setters call AddDiff.
        /// </summary>
        private Guid m_Identifier;
        private string m_Name;
        private string m_Description;
        private ServerGroupType m_Type;
        private ServerGroupSubType m_SubType;
        private Guid m_ParentGroupId;
        private Guid m_ResourceGroupId;
        private string m_TenantId;
        private int m_Priority;
        private string m_DefaultAccount;
        private string m_DefaultPassword;
        private string m_MailTo;
        private int m_MaxRunningCount;
        private int m_MinRunningCount;
        private OperatingSystemType m_OperatingSystemType;
        private PoolRange m_PoolServerSearchMode;
        private bool m_SanBootFlag;
        private int m_ScaleInCount;
        private ScaleInMode m_ScaleInMode;
        private int m_ScaleOutCount;
        private bool m_ScaleOutGroup;
        private bool m_UseHigherPolicy;
        private VmsLicenseMode m_VmsLicenseMode;
        /// <summary>
        /// IPAddress is a reference type, so both address fields start null. The setter stores the
        /// caller's object reference rather than a copy.
        /// </summary>
        private System.Net.IPAddress m_DpmManagerIpAddress;
        private System.Net.IPAddress m_DpmWebIpAddress;

        [DataMember]
        public override Guid ElementId
        {
            // Both ElementId and Identifier are data members backed by m_Identifier, so a
            // serialized group carries the id twice. Neither setter calls AddDiff, so changing the
            // id leaves no diff.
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
                // Strings pass the literal "System.String" rather than m_Name.GetType().FullName,
                // which would throw NullReferenceException when Name is set to null.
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
        public ServerGroupType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // Enum members pass the short type name ("ServerGroupType") rather than a
                // namespace-qualified one. Guid and int members differ: their GetType().FullName
                // yields names such as "System.Guid".
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "ServerGroupType", this.m_Type);
            }
        }

        [DataMember]
        public ServerGroupSubType SubType
        {
            get { return m_SubType; }
            set
            {
                m_SubType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SubType", "ServerGroupSubType", this.m_SubType);
            }
        }

        [DataMember]
        public Guid ParentGroupId
        {
            get { return m_ParentGroupId; }
            set
            {
                m_ParentGroupId = value;
                // The value is recorded even when it equals the current one, since no comparison
                // precedes AddDiff. Assigning Guid.Empty records it too.
                if (this.IgnoreDiffFlag == false) AddDiff("ParentGroupId", this.m_ParentGroupId.GetType().FullName, this.m_ParentGroupId);
            }
        }

        [DataMember]
        public Guid ResourceGroupId
        {
            get { return m_ResourceGroupId; }
            set
            {
                m_ResourceGroupId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ResourceGroupId", this.m_ResourceGroupId.GetType().FullName, this.m_ResourceGroupId);
            }
        }

        [DataMember]
        public string TenantId
        {
            get { return m_TenantId; }
            set
            {
                m_TenantId = value;
                // TenantId is a string, not a Guid, so it is recorded under "System.String" and
                // may be null.
                if (this.IgnoreDiffFlag == false) AddDiff("TenantId", "System.String", this.m_TenantId);
            }
        }

        [DataMember]
        public int Priority
        {
            get { return m_Priority; }
            set
            {
                m_Priority = value;
                // For int members, GetType().FullName boxes the value and returns "System.Int32".
                // For example, Priority = 5 passes ("Priority", "System.Int32", 5) to AddDiff.
                if (this.IgnoreDiffFlag == false) AddDiff("Priority", this.m_Priority.GetType().FullName, this.m_Priority);
            }
        }

        [DataMember]
        public string DefaultAccount
        {
            get { return m_DefaultAccount; }
            set
            {
                m_DefaultAccount = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DefaultAccount", "System.String", this.m_DefaultAccount);
            }
        }

        [DataMember]
        public string DefaultPassword
        {
            get { return m_DefaultPassword; }
            set
            {
                m_DefaultPassword = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DefaultPassword", "System.String", this.m_DefaultPassword);
            }
        }

        [DataMember]
        public string MailTo
        {
            get { return m_MailTo; }
            set
            {
                m_MailTo = value;
                // MailTo is stored as one string; the setter does not split or check addresses.
                if (this.IgnoreDiffFlag == false) AddDiff("MailTo", "System.String", this.m_MailTo);
            }
        }

        [DataMember]
        public int MaxRunningCount
        {
            get { return m_MaxRunningCount; }
            set
            {
                m_MaxRunningCount = value;
                // No range check is made: a negative value, or a maximum below MinRunningCount, is
                // stored and recorded unchanged.
                if (this.IgnoreDiffFlag == false) AddDiff("MaxRunningCount", this.m_MaxRunningCount.GetType().FullName, this.m_MaxRunningCount);
            }
        }

        [DataMember]
        public int MinRunningCount
        {
            get { return m_MinRunningCount; }
            set
            {
                m_MinRunningCount = value;
                // Setting MinRunningCount and MaxRunningCount separately records two diffs, one
                // per call, each carrying only its own member's value.
                if (this.IgnoreDiffFlag == false) AddDiff("MinRunningCount", this.m_MinRunningCount.GetType().FullName, this.m_MinRunningCount);
            }
        }

        [DataMember]
        public OperatingSystemType OperatingSystemType
        {
            get { return m_OperatingSystemType; }
            set
            {
                m_OperatingSystemType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("OperatingSystemType", "OperatingSystemType", this.m_OperatingSystemType);
            }
        }

        [DataMember]
        public PoolRange PoolServerSearchMode
        {
            get { return m_PoolServerSearchMode; }
            set
            {
                m_PoolServerSearchMode = value;
                // The property name PoolServerSearchMode differs from its type PoolRange. The diff
                // is recorded under the property name, with "PoolRange" as the type.
                if (this.IgnoreDiffFlag == false) AddDiff("PoolServerSearchMode", "PoolRange", this.m_PoolServerSearchMode);
            }
        }

        [DataMember]
        public bool SanBootFlag
        {
            get { return m_SanBootFlag; }
            set
            {
                m_SanBootFlag = value;
                // Bool members record "System.Boolean" through GetType().FullName, so assigning
                // false is passed on as an explicit change rather than skipped.
                if (this.IgnoreDiffFlag == false) AddDiff("SanBootFlag", this.m_SanBootFlag.GetType().FullName, this.m_SanBootFlag);
            }
        }

        [DataMember]
        public int ScaleInCount
        {
            get { return m_ScaleInCount; }
            set
            {
                m_ScaleInCount = value;
                // ScaleInCount and ScaleOutCount are independent ints with no link to ScaleInMode
                // or ScaleOutGroup in this class.
                if (this.IgnoreDiffFlag == false) AddDiff("ScaleInCount", this.m_ScaleInCount.GetType().FullName, this.m_ScaleInCount);
            }
        }

        [DataMember]
        public ScaleInMode ScaleInMode
        {
            get { return m_ScaleInMode; }
            set
            {
                m_ScaleInMode = value;
                // The property shares the name ScaleInMode with its enum type; the literal
                // "ScaleInMode" passed here names that type.
                if (this.IgnoreDiffFlag == false) AddDiff("ScaleInMode", "ScaleInMode", this.m_ScaleInMode);
            }
        }

        [DataMember]
        public int ScaleOutCount
        {
            get { return m_ScaleOutCount; }
            set
            {
                m_ScaleOutCount = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ScaleOutCount", this.m_ScaleOutCount.GetType().FullName, this.m_ScaleOutCount);
            }
        }

        [DataMember]
        public bool ScaleOutGroup
        {
            get { return m_ScaleOutGroup; }
            set
            {
                m_ScaleOutGroup = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ScaleOutGroup", this.m_ScaleOutGroup.GetType().FullName, this.m_ScaleOutGroup);
            }
        }

        [DataMember]
        public bool UseHigherPolicy
        {
            get { return m_UseHigherPolicy; }
            set
            {
                m_UseHigherPolicy = value;
                if (this.IgnoreDiffFlag == false) AddDiff("UseHigherPolicy", this.m_UseHigherPolicy.GetType().FullName, this.m_UseHigherPolicy);
            }
        }

        [DataMember]
        public VmsLicenseMode VmsLicenseMode
        {
            get { return m_VmsLicenseMode; }
            set
            {
                m_VmsLicenseMode = value;
                if (this.IgnoreDiffFlag == false) AddDiff("VmsLicenseMode", "VmsLicenseMode", this.m_VmsLicenseMode);
            }
        }

        [DataMember]
        public System.Net.IPAddress DpmManagerIpAddress
        {
            get { return m_DpmManagerIpAddress; }
            set
            {
                m_DpmManagerIpAddress = value;
                // Unlike enum members, IPAddress members pass a fully qualified literal,
                // "System.Net.IPAddress". A null address is therefore recorded without calling
                // GetType.
                if (this.IgnoreDiffFlag == false) AddDiff("DpmManagerIpAddress", "System.Net.IPAddress", this.m_DpmManagerIpAddress);
            }
        }

        [DataMember]
        public System.Net.IPAddress DpmWebIpAddress
        {
            get { return m_DpmWebIpAddress; }
            set
            {
                m_DpmWebIpAddress = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DpmWebIpAddress", "System.Net.IPAddress", this.m_DpmWebIpAddress);
            }
        }
    }
}
