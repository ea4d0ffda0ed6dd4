/*
 * Holds connection details: a host name and its HostnameType, a parent Guid, credentials, a
 * Protocol array, a ConnectType and a flag. Scalar setters write the field and, unless
 * IgnoreDiffFlag is true, report name, type string and new value to AddDiff; Identifier, ElementId
 * and Protocols are never reported.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// MachineAccount model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class MachineAccount : ModelBase
    {
        private string m_Hostname;
        private HostnameType m_HostnameType;
        private Guid m_Identifier;
        private Guid m_ParentId;
        private string m_Password;
        private Protocol[] m_Protocols;
        private ConnectType m_Type;
        private bool m_UrlAccess;
        private string m_UserName;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            // ElementId forwards to Identifier, declared further down; both read and write
            // m_Identifier.
            set { Identifier = value; }
        }

        [DataMember]
        public string Hostname
        {
            get { return m_Hostname; }
            set
            {
                m_Hostname = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Hostname", "System.String", this.m_Hostname);
            }
        }

        [DataMember]
        public HostnameType HostnameType
        {
            get { return m_HostnameType; }
            set
            {
                m_HostnameType = value;
                // HostnameType passes the short literal HostnameType as its type string, while
                // Type below uses GetType().FullName, which includes the enum's namespace.
                if (this.IgnoreDiffFlag == false) AddDiff("HostnameType", "HostnameType", this.m_HostnameType);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public Guid ParentId
        {
            get { return m_ParentId; }
            set
            {
                m_ParentId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ParentId", this.m_ParentId.GetType().FullName, this.m_ParentId);
            }
        }

        [DataMember]
        public string Password
        {
            get { return m_Password; }
            set
            {
                m_Password = value;
                // The password string is stored and passed to AddDiff as given, including null,
                // using the literal System.String type.
                if (this.IgnoreDiffFlag == false) AddDiff("Password", "System.String", this.m_Password);
            }
        }

        [DataMember]
        public Protocol[] Protocols
        {
            get { return m_Protocols; }
            // The setter keeps the caller's array reference, so later changes to its elements show
            // through here and are not recorded; swapping the whole array is not recorded either.
            set { m_Protocols = value; }
        }

        [DataMember]
        public ConnectType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Type", this.m_Type.GetType().FullName, this.m_Type);
            }
        }

        [DataMember]
        public bool UrlAccess
        {
            get { return m_UrlAccess; }
            set
            {
                m_UrlAccess = value;
                // For a bool, GetType().FullName gives System.Boolean; setting true over true
                // still calls AddDiff.
                if (this.IgnoreDiffFlag == false) AddDiff("UrlAccess", this.m_UrlAccess.GetType().FullName, this.m_UrlAccess);
            }
        }

        [DataMember]
        public string UserName
        {
            get { return m_UserName; }
            set
            {
                m_UserName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("UserName", "System.String", this.m_UserName);
            }
        }
    }
}
