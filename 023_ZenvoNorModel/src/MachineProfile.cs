/*
 * Groups a ComputerSystemProfile, CpuProfile and MemoryProfile allocations, a
 * CustomSettingProfile, arrays of network and storage profiles, and a profile name. Only
 * ProfileName goes through AddDiff, gated by IgnoreDiffFlag; every other setter just stores the
 * reference it is given.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// MachineProfile model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class MachineProfile : ModelBase
    {
        private ComputerSystemProfile m_ComputerSystemProfile;
        private ResourceAllocationBase m_CpuProfile;
        private CustomSettingProfile m_CustomSettingProfile;
        private Guid m_Identifier;
        private ResourceAllocationBase m_MemoryProfile;
        private NetworkProfile[] m_NetworkProfiles;
        private string m_ProfileName;
        private StorageProfile[] m_StorageProfiles;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public ComputerSystemProfile ComputerSystemProfile
        {
            get { return m_ComputerSystemProfile; }
            // Nested profile objects are stored by reference, so edits made to them after
            // assignment show up here without any diff being recorded.
            set { m_ComputerSystemProfile = value; }
        }

        [DataMember]
        public ResourceAllocationBase CpuProfile
        {
            get { return m_CpuProfile; }
            // CpuProfile and MemoryProfile share the type ResourceAllocationBase but are separate
            // fields; the same instance can be assigned to both.
            set { m_CpuProfile = value; }
        }

        [DataMember]
        public CustomSettingProfile CustomSettingProfile
        {
            get { return m_CustomSettingProfile; }
            set { m_CustomSettingProfile = value; }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public ResourceAllocationBase MemoryProfile
        {
            get { return m_MemoryProfile; }
            set { m_MemoryProfile = value; }
        }

        [DataMember]
        public NetworkProfile[] NetworkProfiles
        {
            get { return m_NetworkProfiles; }
            // The array setters keep the caller's array, so null, empty and element changes all
            // pass through unrecorded.
            set { m_NetworkProfiles = value; }
        }

        [DataMember]
        public string ProfileName
        {
            get { return m_ProfileName; }
            set
            {
                m_ProfileName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ProfileName", "System.String", this.m_ProfileName);
            }
        }

        [DataMember]
        public StorageProfile[] StorageProfiles
        {
            get { return m_StorageProfiles; }
            set { m_StorageProfiles = value; }
        }
    }
}
