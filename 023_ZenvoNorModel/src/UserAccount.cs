/*
 * Holds one user account's identity, contact, certification, login and disabled state for
 * data-contract serialization. Every property except Identifier, and ElementId, which forwards to
 * it, stores its field and then, unless the inherited IgnoreDiffFlag is true, calls AddDiff with
 * the member name, a type name and the new value, without comparing it to the old one. Value-type
 * members such as DateTime and bool pass GetType().FullName as the type name, enums a short
 * literal, strings System.String.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// UserAccount model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class UserAccount : ModelBase
    {
        /// <summary>
        /// Authority and Type share the type UserAccountType but are separate fields, set and
        /// recorded independently.
        /// </summary>
        private UserAccountType m_Authority;
        private DateTime m_CertificatedDate;
        private CertificationType m_CertificationType;
        private string m_Description;
        private bool m_Disabled;
        private DisabledType m_DisabledType;
        private string m_DomainName;
        private string m_EmailAddress;
        private Guid m_Identifier;
        private DateTime m_LoginDate;
        private string m_LoginIPAddress;
        private string m_Name;
        private string m_Password;
        private UserAccountType m_Type;

        /// <summary>
        /// Forwards to Identifier, so the key set through either name never reaches AddDiff; both
        /// are serialized with the same value.
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public UserAccountType Authority
        {
            get { return m_Authority; }
            set
            {
                m_Authority = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Authority", "UserAccountType", this.m_Authority);
            }
        }

        [DataMember]
        public DateTime CertificatedDate
        {
            get { return m_CertificatedDate; }
            set
            {
                m_CertificatedDate = value;
                // GetType().FullName of a DateTime is System.DateTime; the value is passed as
                // assigned, with no conversion of its Kind.
                if (this.IgnoreDiffFlag == false) AddDiff("CertificatedDate", this.m_CertificatedDate.GetType().FullName, this.m_CertificatedDate);
            }
        }

        [DataMember]
        public CertificationType CertificationType
        {
            get { return m_CertificationType; }
            set
            {
                m_CertificationType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("CertificationType", "CertificationType", this.m_CertificationType);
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
        public bool Disabled
        {
            get { return m_Disabled; }
            set
            {
                m_Disabled = value;
                // Disabled and DisabledType are separate members; setting one never changes or
                // records the other.
                if (this.IgnoreDiffFlag == false) AddDiff("Disabled", this.m_Disabled.GetType().FullName, this.m_Disabled);
            }
        }

        [DataMember]
        public DisabledType DisabledType
        {
            get { return m_DisabledType; }
            set
            {
                m_DisabledType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DisabledType", "DisabledType", this.m_DisabledType);
            }
        }

        [DataMember]
        public string DomainName
        {
            get { return m_DomainName; }
            set
            {
                m_DomainName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DomainName", "System.String", this.m_DomainName);
            }
        }

        [DataMember]
        public string EmailAddress
        {
            get { return m_EmailAddress; }
            set
            {
                m_EmailAddress = value;
                if (this.IgnoreDiffFlag == false) AddDiff("EmailAddress", "System.String", this.m_EmailAddress);
            }
        }

        /// <summary>
        /// Assigns without calling AddDiff, so a change of key is never among the recorded changes.
        /// </summary>
        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public DateTime LoginDate
        {
            get { return m_LoginDate; }
            set
            {
                m_LoginDate = value;
                // LoginDate and LoginIPAddress are independent setters; a login recorded through
                // both produces two entries, one per member.
                if (this.IgnoreDiffFlag == false) AddDiff("LoginDate", this.m_LoginDate.GetType().FullName, this.m_LoginDate);
            }
        }

        [DataMember]
        public string LoginIPAddress
        {
            get { return m_LoginIPAddress; }
            set
            {
                m_LoginIPAddress = value;
                if (this.IgnoreDiffFlag == false) AddDiff("LoginIPAddress", "System.String", this.m_LoginIPAddress);
            }
        }

        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                // Null is stored and passed to AddDiff as is; the literal type name needs no
                // instance.
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }

        [DataMember]
        public string Password
        {
            get { return m_Password; }
            set
            {
                m_Password = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Password", "System.String", this.m_Password);
            }
        }

        [DataMember]
        public UserAccountType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // Recorded under the name Type, distinct from the Authority entry even though both
                // use UserAccountType.
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "UserAccountType", this.m_Type);
            }
        }
    }
}
