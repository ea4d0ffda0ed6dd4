/*
 * Holds one policy action as a serializable record. Each setter writes its backing field first and
 * then, unless IgnoreDiffFlag is true, passes the property name, a type name and the new value to
 * AddDiff. ElementId and Identifier share one field and never call AddDiff, so a change of
 * identity is never recorded. DataContractSerializer fills DataMember properties through these
 * setters, so deserialized values also pass the IgnoreDiffFlag check.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// PolicyAction model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class PolicyAction : ModelBase
    {
        /// <summary>
        /// Until assigned, the Guid is Guid.Empty, the strings are null and ActionIndex is zero;
        /// these defaults are not recorded, because only the setters call AddDiff.
        /// </summary>
        private Guid m_Identifier;
        private int m_ActionIndex;
        private string m_Action;
        private string m_Description;
        private string m_Condition;
        private string m_ConditionLabel;
        private PolicyActionType m_Type;

        [DataMember]
        public override Guid ElementId
        {
            // Serves the ElementId the base class declares by forwarding to Identifier, so both
            // names read and write one field.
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
        public int ActionIndex
        {
            get { return m_ActionIndex; }
            set
            {
                m_ActionIndex = value;
                // The field is read after assignment, so setting 3 records ActionIndex,
                // System.Int32 and 3. Nothing compares the old and new values, so assigning 3
                // twice calls AddDiff twice.
                if (this.IgnoreDiffFlag == false) AddDiff("ActionIndex", this.m_ActionIndex.GetType().FullName, this.m_ActionIndex);
            }
        }

        [DataMember]
        public string Action
        {
            get { return m_Action; }
            set
            {
                m_Action = value;
                // A fixed type name is passed so that a null string can be recorded without
                // calling GetType on null.
                if (this.IgnoreDiffFlag == false) AddDiff("Action", "System.String", this.m_Action);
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
        public string Condition
        {
            get { return m_Condition; }
            set
            {
                m_Condition = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Condition", "System.String", this.m_Condition);
            }
        }

        [DataMember]
        public string ConditionLabel
        {
            get { return m_ConditionLabel; }
            set
            {
                m_ConditionLabel = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ConditionLabel", "System.String", this.m_ConditionLabel);
            }
        }

        [DataMember]
        public PolicyActionType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "PolicyActionType", this.m_Type);
            }
        }
    }
}
