/*
 * Represents one condition in a smart-group rule: a formula type and value, a join type, a target
 * type, and a nested list of further conditions of the same class, so conditions form a tree. The
 * formula, join and target setters record changes through AddDiff unless IgnoreDiffFlag is set.
 * The id and the nested list never record anything.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// SmartGroupCondition model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class SmartGroupCondition : ModelBase
    {
        private Guid m_Identifier;
        /// <summary>
        /// Child conditions are held as an array of this same type. Each child tracks its own diffs
        /// on its own instance, not on the parent.
        /// </summary>
        private SmartGroupCondition[] m_ConditionList;
        private ConditionFormulaType m_FormulaType;
        private string m_FormulaValue;
        private ConditionJoinType m_JoinType;
        private ConditionTargetType m_TargetType;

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
        public SmartGroupCondition[] ConditionList
        {
            get { return m_ConditionList; }
            // The setter stores the array reference without copying it or calling AddDiff, so
            // replacing or editing the list leaves no diff on this condition.
            set { m_ConditionList = value; }
        }

        [DataMember]
        public ConditionFormulaType FormulaType
        {
            get { return m_FormulaType; }
            set
            {
                m_FormulaType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("FormulaType", "ConditionFormulaType", this.m_FormulaType);
            }
        }

        [DataMember]
        public string FormulaValue
        {
            get { return m_FormulaValue; }
            set
            {
                m_FormulaValue = value;
                // FormulaValue is kept as a string whatever FormulaType says, and no parsing
                // happens here. A null value is recorded under the literal "System.String".
                if (this.IgnoreDiffFlag == false) AddDiff("FormulaValue", "System.String", this.m_FormulaValue);
            }
        }

        [DataMember]
        public ConditionJoinType JoinType
        {
            get { return m_JoinType; }
            set
            {
                m_JoinType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("JoinType", "ConditionJoinType", this.m_JoinType);
            }
        }

        [DataMember]
        public ConditionTargetType TargetType
        {
            get { return m_TargetType; }
            set
            {
                m_TargetType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("TargetType", "ConditionTargetType", this.m_TargetType);
            }
        }
    }
}
