/*
 * Carries an owner, organization, product id, time zone code, license mode, connection limit and
 * source as a data contract record. Each of these setters first stores the value and then, when
 * IgnoreDiffFlag is false, hands AddDiff the property name, a type name and the stored value.
 * There is no equality check, so assigning the current value again still adds an entry. The Guid
 * identity, reachable as either ElementId or Identifier, is stored without a diff.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// OrganizedDefinition model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class OrganizedDefinition : ModelBase
    {
        private Guid m_Identifier;
        private string m_Owner;
        private string m_Organization;
        private string m_ProductId;
        private string m_TimezoneCustomCode;
        private LicenseMode m_LicenseMode;
        private int m_MaxConnection;
        private ProfileSource m_Source;

        /// <summary>
        /// Overrides the base key by forwarding to Identifier, so both DataMember entries serialize
        /// the same Guid.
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
            // There is no AddDiff call here, so changing the identity never appears among the
            // recorded changes.
            set { m_Identifier = value; }
        }

        [DataMember]
        public string Owner
        {
            get { return m_Owner; }
            set
            {
                m_Owner = value;
                // The type name is a literal rather than m_Owner.GetType(), which would throw
                // NullReferenceException when a null string is assigned.
                if (this.IgnoreDiffFlag == false) AddDiff("Owner", "System.String", this.m_Owner);
            }
        }

        [DataMember]
        public string Organization
        {
            get { return m_Organization; }
            set
            {
                m_Organization = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Organization", "System.String", this.m_Organization);
            }
        }

        [DataMember]
        public string ProductId
        {
            get { return m_ProductId; }
            set
            {
                m_ProductId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ProductId", "System.String", this.m_ProductId);
            }
        }

        [DataMember]
        public string TimezoneCustomCode
        {
            get { return m_TimezoneCustomCode; }
            set
            {
                m_TimezoneCustomCode = value;
                if (this.IgnoreDiffFlag == false) AddDiff("TimezoneCustomCode", "System.String", this.m_TimezoneCustomCode);
            }
        }

        [DataMember]
        public LicenseMode LicenseMode
        {
            get { return m_LicenseMode; }
            set
            {
                m_LicenseMode = value;
                // The enum's type name is passed as a fixed literal, so the recorded text does not
                // depend on where LicenseMode is declared.
                if (this.IgnoreDiffFlag == false) AddDiff("LicenseMode", "LicenseMode", this.m_LicenseMode);
            }
        }

        [DataMember]
        public int MaxConnection
        {
            get { return m_MaxConnection; }
            set
            {
                m_MaxConnection = value;
                // Here the type name comes from the boxed value, so an int always records
                // System.Int32. The property name is a plain string literal that renaming the
                // property will not update.
                if (this.IgnoreDiffFlag == false) AddDiff("MaxConnection", this.m_MaxConnection.GetType().FullName, this.m_MaxConnection);
            }
        }

        [DataMember]
        public ProfileSource Source
        {
            get { return m_Source; }
            set
            {
                m_Source = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Source", "ProfileSource", this.m_Source);
            }
        }
    }
}
