/*
 * Describes a group of parts with counts of CPU sockets, cores, threads and logical CPUs,
 * hardware, managed and power status values, a size string, a flag and a type, plus identity and
 * Uuid Guids. Each data setter stores its value first and then, when IgnoreDiffFlag is false,
 * passes the property name, a type name and the new value to AddDiff. The identity pair ElementId
 * and Identifier bypasses AddDiff. The CPU counts are independent ints with no cross-check, so for
 * example 2 sockets, 8 cores and 4 threads are all accepted as given.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// PartsGroup model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class PartsGroup : ModelBase
    {
        /// <summary>
        /// The four CPU counts are separate fields and none is derived from another. A caller
        /// changing sockets must set cores, threads and logical CPUs itself if they are meant to
        /// agree.
        /// </summary>
        private int m_CpuCores;
        private int m_CpuSockets;
        private int m_CpuThreads;
        private string m_Description;
        private HardwareStatus m_HardwareStatus;
        /// <summary>
        /// This identity Guid is shared by ElementId and Identifier, and assigning it records no
        /// diff.
        /// </summary>
        private Guid m_Identifier;
        private int m_LogicalCpus;
        private ManagedStatus m_ManagedStatus;
        private string m_Name;
        private int m_Number;
        private PowerStatus m_PowerStatus;
        /// <summary>
        /// Size is free text, not a number, so it is recorded with the literal type name
        /// System.String and never parsed.
        /// </summary>
        private string m_Size;
        private bool m_SubstanceFlag;
        private PartsGroupType m_Type;
        private Guid m_Uuid;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public int CpuCores
        {
            get { return m_CpuCores; }
            set
            {
                m_CpuCores = value;
                // An int value boxes to System.Int32 for the type name, and the recorded value is
                // the field just written.
                if (this.IgnoreDiffFlag == false) AddDiff("CpuCores", this.m_CpuCores.GetType().FullName, this.m_CpuCores);
            }
        }

        [DataMember]
        public int CpuSockets
        {
            get { return m_CpuSockets; }
            set
            {
                m_CpuSockets = value;
                if (this.IgnoreDiffFlag == false) AddDiff("CpuSockets", this.m_CpuSockets.GetType().FullName, this.m_CpuSockets);
            }
        }

        [DataMember]
        public int CpuThreads
        {
            get { return m_CpuThreads; }
            set
            {
                m_CpuThreads = value;
                if (this.IgnoreDiffFlag == false) AddDiff("CpuThreads", this.m_CpuThreads.GetType().FullName, this.m_CpuThreads);
            }
        }

        [DataMember]
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                // The literal type name lets a null description be stored and recorded without
                // calling GetType on null.
                if (this.IgnoreDiffFlag == false) AddDiff("Description", "System.String", this.m_Description);
            }
        }

        [DataMember]
        public HardwareStatus HardwareStatus
        {
            get { return m_HardwareStatus; }
            set
            {
                m_HardwareStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("HardwareStatus", "HardwareStatus", this.m_HardwareStatus);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public int LogicalCpus
        {
            get { return m_LogicalCpus; }
            set
            {
                m_LogicalCpus = value;
                // The value is stored and recorded even when it differs from CpuThreads, because
                // nothing here ties the two together.
                if (this.IgnoreDiffFlag == false) AddDiff("LogicalCpus", this.m_LogicalCpus.GetType().FullName, this.m_LogicalCpus);
            }
        }

        [DataMember]
        public ManagedStatus ManagedStatus
        {
            get { return m_ManagedStatus; }
            set
            {
                m_ManagedStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ManagedStatus", "ManagedStatus", this.m_ManagedStatus);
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
        public int Number
        {
            get { return m_Number; }
            set
            {
                m_Number = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Number", this.m_Number.GetType().FullName, this.m_Number);
            }
        }

        [DataMember]
        public PowerStatus PowerStatus
        {
            get { return m_PowerStatus; }
            set
            {
                m_PowerStatus = value;
                // Like the other status properties in this class, PowerStatus passes its short
                // type name as a literal.
                if (this.IgnoreDiffFlag == false) AddDiff("PowerStatus", "PowerStatus", this.m_PowerStatus);
            }
        }

        [DataMember]
        public string Size
        {
            get { return m_Size; }
            set
            {
                m_Size = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Size", "System.String", this.m_Size);
            }
        }

        [DataMember]
        public bool SubstanceFlag
        {
            get { return m_SubstanceFlag; }
            set
            {
                m_SubstanceFlag = value;
                // For a bool the recorded type name is System.Boolean, and the field is written
                // whether or not AddDiff is called.
                if (this.IgnoreDiffFlag == false) AddDiff("SubstanceFlag", this.m_SubstanceFlag.GetType().FullName, this.m_SubstanceFlag);
            }
        }

        [DataMember]
        public PartsGroupType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "PartsGroupType", this.m_Type);
            }
        }

        [DataMember]
        public Guid Uuid
        {
            get { return m_Uuid; }
            set
            {
                m_Uuid = value;
                // Uuid is tracked as a change, unlike Identifier, so the two Guids may differ and
                // only this one appears in recorded diffs.
                if (this.IgnoreDiffFlag == false) AddDiff("Uuid", this.m_Uuid.GetType().FullName, this.m_Uuid);
            }
        }
    }
}
