/*
 * Holds one object's fields for data contract serialization. Each tracked setter stores the value,
 * then passes the property name, a type name and the new value to ModelBase's AddDiff, but only
 * while IgnoreDiffFlag is false. While that flag is set, assignments reach the fields without any
 * AddDiff call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// CustomObject model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class CustomObject : ModelBase
    {
        private Guid m_Identifier;
        private string m_Name;
        private string m_Type;
        private Guid m_DeviceId;
        private System.Net.IPAddress m_IPAddress;
        private ManagedStatus m_ManagedStatus;
        private Policy[] m_Policies;
        private string m_ProductName;
        private SummaryStatus m_SummaryStatus;
        private HardwareStatus m_HardwareStatus;

        /// <summary>
        /// Forwards to Identifier, so both names read and write one field; neither calls AddDiff,
        /// so changes to the identifier are never passed on.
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
                // The field is set first, so AddDiff always receives the new value.
                m_Name = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }

        [DataMember]
        public string Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "System.String", this.m_Type);
            }
        }

        [DataMember]
        public Guid DeviceId
        {
            get { return m_DeviceId; }
            set
            {
                m_DeviceId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DeviceId", "System.Guid", this.m_DeviceId);
            }
        }

        [DataMember]
        public System.Net.IPAddress IPAddress
        {
            get { return m_IPAddress; }
            set
            {
                m_IPAddress = value;
                if (this.IgnoreDiffFlag == false) AddDiff("IPAddress", "System.Net.IPAddress", this.m_IPAddress);
            }
        }

        [DataMember]
        public ManagedStatus ManagedStatus
        {
            get { return m_ManagedStatus; }
            set
            {
                m_ManagedStatus = value;
                // Enum types are passed under their short names, while framework types such as
                // System.String and System.Guid use their full names.
                if (this.IgnoreDiffFlag == false) AddDiff("ManagedStatus", "ManagedStatus", this.m_ManagedStatus);
            }
        }

        [DataMember]
        public Policy[] Policies
        {
            get { return m_Policies; }
            // Unlike the other setters, this one never calls AddDiff, so assigning a new Policies
            // array records nothing.
            set { m_Policies = value; }
        }

        [DataMember]
        public string ProductName
        {
            get { return m_ProductName; }
            set
            {
                m_ProductName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ProductName", "System.String", this.m_ProductName);
            }
        }

        [DataMember]
        public SummaryStatus SummaryStatus
        {
            get { return m_SummaryStatus; }
            set
            {
                m_SummaryStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SummaryStatus", "SummaryStatus", this.m_SummaryStatus);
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
    }
}
