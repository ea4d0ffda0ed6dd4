/*
 * Holds one protocol entry as a serializable record: its kind, a connection status, a monitoring
 * switch, a port number and a change time. Each setter stores its value and, while IgnoreDiffFlag
 * is false, passes the name, a type name and the new value to AddDiff. ElementId forwards to
 * Identifier, and neither one records a diff.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Protocol model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class Protocol : ModelBase
    {
        /// <summary>
        /// Before any assignment, PortNo is 0, MonitoringEnable is false and TimeOfLastChange is
        /// DateTime.MinValue.
        /// </summary>
        private Guid m_Identifier;
        private AccountProtocolType m_AccountProtocol;
        private ConnectionStatus m_ConnectStatus;
        private bool m_MonitoringEnable;
        private int m_PortNo;
        private DateTime m_TimeOfLastChange;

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
        public AccountProtocolType AccountProtocol
        {
            get { return m_AccountProtocol; }
            set
            {
                m_AccountProtocol = value;
                // The type name is taken from the enum value's runtime type through
                // GetType().FullName.
                if (this.IgnoreDiffFlag == false) AddDiff("AccountProtocol", this.m_AccountProtocol.GetType().FullName, this.m_AccountProtocol);
            }
        }

        [DataMember]
        public ConnectionStatus ConnectStatus
        {
            get { return m_ConnectStatus; }
            set
            {
                m_ConnectStatus = value;
                // This setter passes the short literal ConnectionStatus as its type name, while
                // AccountProtocol derives its type name from the value.
                if (this.IgnoreDiffFlag == false) AddDiff("ConnectStatus", "ConnectionStatus", this.m_ConnectStatus);
            }
        }

        [DataMember]
        public bool MonitoringEnable
        {
            get { return m_MonitoringEnable; }
            set
            {
                m_MonitoringEnable = value;
                if (this.IgnoreDiffFlag == false) AddDiff("MonitoringEnable", this.m_MonitoringEnable.GetType().FullName, this.m_MonitoringEnable);
            }
        }

        [DataMember]
        public int PortNo
        {
            get { return m_PortNo; }
            set
            {
                m_PortNo = value;
                // Any int is stored and recorded as System.Int32; no range check is made here, so
                // 0 or a negative port passes through.
                if (this.IgnoreDiffFlag == false) AddDiff("PortNo", this.m_PortNo.GetType().FullName, this.m_PortNo);
            }
        }

        [DataMember]
        public DateTime TimeOfLastChange
        {
            get { return m_TimeOfLastChange; }
            set
            {
                m_TimeOfLastChange = value;
                // No other setter updates this time, so it changes only when it is assigned
                // directly, and it is recorded as System.DateTime.
                if (this.IgnoreDiffFlag == false) AddDiff("TimeOfLastChange", this.m_TimeOfLastChange.GetType().FullName, this.m_TimeOfLastChange);
            }
        }
    }
}
