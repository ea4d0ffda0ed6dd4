/*
 * Represents one network device with identity, login, addressing and several status values, all as
 * data-contract members. Every setter other than Identifier assigns its field and then, unless the
 * inherited IgnoreDiffFlag is true, calls AddDiff with the property name, a type-name string and
 * the new value. Strings use the literal "System.String", enums use their short type name, and
 * FunctionType uses its runtime full name. No setter compares old and new values. Any assignment
 * records an entry unless the flag is set first, including one the deserializer makes through
 * these setters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// NetworkDevice model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class NetworkDevice : ModelBase
    {
        private string m_Account;
        private string m_ConnectedAddress;
        private string m_Description;
        private int m_FunctionType;
        private HardwareStatus m_HardwareStatus;
        private Guid m_Identifier;
        private System.Net.IPAddress m_IpAddress;
        private string m_LogOnPassword;
        private ManagedStatus m_ManagedStatus;
        private ManagedSubStatus m_ManagedSubStatus;
        private string m_ModelName;
        private string m_Name;
        private SummaryStatus m_SummaryStatus;
        private NetworkDeviceType m_Type;

        /// <summary>
        /// Forwards to Identifier, so the two serialized members always carry the same Guid and
        /// neither records a diff.
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public string Account
        {
            get { return m_Account; }
            set
            {
                m_Account = value;
                // The diff is recorded after the assignment, so it holds the new account text,
                // including null.
                if (this.IgnoreDiffFlag == false) AddDiff("Account", "System.String", this.m_Account);
            }
        }

        [DataMember]
        public string ConnectedAddress
        {
            get { return m_ConnectedAddress; }
            set
            {
                m_ConnectedAddress = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ConnectedAddress", "System.String", this.m_ConnectedAddress);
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
        public int FunctionType
        {
            get { return m_FunctionType; }
            set
            {
                m_FunctionType = value;
                // FunctionType is a plain int rather than an enum, so its type text is
                // "System.Int32" and any value is accepted.
                if (this.IgnoreDiffFlag == false) AddDiff("FunctionType", this.m_FunctionType.GetType().FullName, this.m_FunctionType);
            }
        }

        [DataMember]
        public HardwareStatus HardwareStatus
        {
            get { return m_HardwareStatus; }
            set
            {
                m_HardwareStatus = value;
                // HardwareStatus is stored on its own and does not feed into SummaryStatus or any
                // other status here.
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
        public System.Net.IPAddress IpAddress
        {
            get { return m_IpAddress; }
            set
            {
                m_IpAddress = value;
                // A null IpAddress is stored and recorded as null. Unlike ConnectedAddress, which
                // is kept as a string, this value is an IPAddress object.
                if (this.IgnoreDiffFlag == false) AddDiff("IpAddress", "System.Net.IPAddress", this.m_IpAddress);
            }
        }

        [DataMember]
        public string LogOnPassword
        {
            get { return m_LogOnPassword; }
            set
            {
                m_LogOnPassword = value;
                if (this.IgnoreDiffFlag == false) AddDiff("LogOnPassword", "System.String", this.m_LogOnPassword);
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
        public ManagedSubStatus ManagedSubStatus
        {
            get { return m_ManagedSubStatus; }
            set
            {
                m_ManagedSubStatus = value;
                // ManagedStatus and ManagedSubStatus are separate fields with separate diffs.
                // Setting one never changes or resets the other, so callers keep the pair
                // consistent.
                if (this.IgnoreDiffFlag == false) AddDiff("ManagedSubStatus", "ManagedSubStatus", this.m_ManagedSubStatus);
            }
        }

        [DataMember]
        public string ModelName
        {
            get { return m_ModelName; }
            set
            {
                m_ModelName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ModelName", "System.String", this.m_ModelName);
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
        public SummaryStatus SummaryStatus
        {
            get { return m_SummaryStatus; }
            set
            {
                m_SummaryStatus = value;
                // SummaryStatus is set independently, and nothing here derives it from
                // HardwareStatus or ManagedStatus.
                if (this.IgnoreDiffFlag == false) AddDiff("SummaryStatus", "SummaryStatus", this.m_SummaryStatus);
            }
        }

        [DataMember]
        public NetworkDeviceType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // Type uses the enum name "NetworkDeviceType" as its type text, even though the
                // property itself is called Type.
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "NetworkDeviceType", this.m_Type);
            }
        }
    }
}
