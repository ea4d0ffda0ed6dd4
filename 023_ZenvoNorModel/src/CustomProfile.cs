/*
 * Holds one profile record as a data-contract object that groups account, property, logon-command
 * and network arrays with three single nested definitions under one Guid. Only the ProfileName
 * setter reports to AddDiff, and only while IgnoreDiffFlag is false. Every other setter just
 * stores the value or reference, so replacing an array or a nested object leaves no change entry.
 * ElementId and Identifier read and write the same m_Identifier field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// CustomProfile model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class CustomProfile : ModelBase
    {
        /// <summary>
        /// Arrays are kept by reference: a caller that edits elements of the array it passed in
        /// changes this profile too, and none of that reaches AddDiff.
        /// </summary>
        private AccountProfile[] m_AccountProfiles;
        private CustomProperty[] m_CustomProperties;
        private FirstLogonCommand[] m_FirstLogonCommands;
        private Guid m_Identifier;
        private NetworkCustomDefinition[] m_NetworkCustomDefinitions;
        private OrganizedDefinition m_OrganizedDefinition;
        private OsCustomDefinition m_OsCustomDefinition;
        private OsCustomSetting m_OsCustomSetting;
        private string m_ProfileName;

        /// <summary>
        /// Forwards to Identifier, so the base-class ElementId and Identifier always agree; both
        /// are data members, so the same Guid is written twice when serialized.
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public AccountProfile[] AccountProfiles
        {
            get { return m_AccountProfiles; }
            set { m_AccountProfiles = value; }
        }

        [DataMember]
        public CustomProperty[] CustomProperties
        {
            get { return m_CustomProperties; }
            set { m_CustomProperties = value; }
        }

        [DataMember]
        public FirstLogonCommand[] FirstLogonCommands
        {
            get { return m_FirstLogonCommands; }
            set { m_FirstLogonCommands = value; }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public NetworkCustomDefinition[] NetworkCustomDefinitions
        {
            get { return m_NetworkCustomDefinitions; }
            set { m_NetworkCustomDefinitions = value; }
        }

        [DataMember]
        public OrganizedDefinition OrganizedDefinition
        {
            get { return m_OrganizedDefinition; }
            set { m_OrganizedDefinition = value; }
        }

        [DataMember]
        public OsCustomDefinition OsCustomDefinition
        {
            get { return m_OsCustomDefinition; }
            set { m_OsCustomDefinition = value; }
        }

        [DataMember]
        public OsCustomSetting OsCustomSetting
        {
            get { return m_OsCustomSetting; }
            set { m_OsCustomSetting = value; }
        }

        [DataMember]
        public string ProfileName
        {
            get { return m_ProfileName; }
            set
            {
                // The field is written before AddDiff, so the recorded value is the new one; the
                // type name is a literal because calling GetType on a null string would throw.
                m_ProfileName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ProfileName", "System.String", this.m_ProfileName);
            }
        }
    }
}
